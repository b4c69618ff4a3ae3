/*
 * Pushes this piece away from its parent's position with a random explosion force.
 */
using UnityEngine;

public class ExplodePiece : MonoBehaviour {

	void Start () {
		rigidbody.AddExplosionForce(Random.Range(30f,70f),transform.parent.transform.position,0);
	}

	void Update () {
	
	}
}
