/*
 * Stores an opensWithKeyId value; Start and Update do nothing.
 */
using UnityEngine;

public class Door : MonoBehaviour {
	
	public int opensWithKeyId;

	void Start () {
	
	}

	void Update () {
	
	}
}
