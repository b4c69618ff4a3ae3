/*
 * Once Attack starts it, throws a bone every second after a half-second delay until StopAttack
 * cancels it.
 */
using UnityEngine;

public class Boss : MonoBehaviour {
	public Rigidbody2D bonePrefab;

	void Start () {
	}

	public void Attack()
	{
		InvokeRepeating("CreateBone",0.5f,1);
	}

	public void StopAttack()
	{
		CancelInvoke("CreateBone");
	}
	
	public void CreateBone()
	{
		Rigidbody2D bone =(Rigidbody2D)Instantiate(bonePrefab,transform.position + new Vector3(0,0,-1),Quaternion.identity);
		// Horizontal speed falls in -5 to 5, vertical in 1 to 7, so each bone starts rising.
		bone.velocity = new Vector2(Random.Range(-5f,5f),bone.velocity.y);
		bone.velocity = new Vector2(bone.velocity.x,Random.Range(1f,7f));
		bone.AddTorque(Random.Range(5f,10f));
	}
}
