/*
 * Follows the Player once it enters this trigger and stops when it leaves, moving about speed
 * units per second.
 */
using UnityEngine;

public class EnemyStalker : MonoBehaviour {

	public bool isStalking = true;
	public float speed = 1.5f;
	
	private GameObject target;

	void Start () {
	
	}
	
	void OnTriggerEnter2D(Collider2D col)
	{
		if(col.tag == "Player")
		{
			target = col.gameObject;
			isStalking = true;
		}
	}
	
	void OnTriggerExit2D(Collider2D col)
	{
		if(col.tag == "Player")
			isStalking = false;
	}
	
	void Update ()
	{
		// Dividing by distance keeps each step at speed times deltaTime: at distance 4 and step
		// 0.03, t is 0.0075.
		if(isStalking && target != null)
			transform.position = Vector3.Lerp(transform.position,target.transform.position,(speed * Time.deltaTime)/Vector3.Distance(transform.position,target.transform.position));
	}
}
