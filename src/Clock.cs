/*
 * Start and Update are empty, so it adds no behaviour.
 */
using UnityEngine;

public class Clock : MonoBehaviour {

	void Start () {
	
	}

	void Update () {
	
	}
}
