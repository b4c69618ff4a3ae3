/*
 * Start and Update are empty, so it adds no behaviour.
 */
using UnityEngine;

public class BtnGameOver : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
