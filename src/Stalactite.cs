/*
 * Makes its Rigidbody2D non-kinematic and gives it velocity, (0, -8) by default, when a
 * Player-tagged collider enters its trigger. Any collision then spawns bluePieces at its position,
 * plays crackAudio at the world origin and destroys it.
 */
using UnityEngine;

[System.Serializable]
public class Stalactite : MonoBehaviour {

	public GameObject bluePieces;
	public AudioClip crackAudio;
	
	public Vector2 velocity = new Vector2(0, -8);

	// Use this for initialization
	public virtual void  Start (){
	}
	
	public virtual void OnCollisionEnter2D (){
		Instantiate(bluePieces, transform.position, Quaternion.identity);
		AudioSource.PlayClipAtPoint(crackAudio, Vector3.zero);
		Destroy(gameObject);
	}
	
	public virtual void OnTriggerEnter2D(Collider2D col){
		if(col.tag == "Player"){
			rigidbody2D.isKinematic = false;
			rigidbody2D.velocity = velocity;
		}	
	}
}
