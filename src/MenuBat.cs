/*
 * Bobs a menu bat and flaps its wings. BatUp and BatDown call each other through iTween's
 * oncomplete, so once started the bobbing loops endlessly; FlapWing0 and FlapWing1 re-schedule
 * each other every 0.2 seconds until CancelFlap cancels both.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MenuBat : MonoBehaviour
{
	public bool startMoving=true;
	public Sprite[] textures;
	public SpriteRenderer sprite;
	public float initialY;
	public float amplitude = 0.1f;
	public float tempo = 1.1f;
	
	public virtual void Start()
	{
		if(startMoving)
		{
			// Bobbing is centred on this local y; with amplitude 0.1 the bat swings between y-0.1
			// and y+0.1.
			initialY = transform.localPosition.y;
			BatDown();
		}
		if(textures.Length > 1)
			FlapWing1();
	}
	public virtual void BatUp()
	{
		iTween.MoveTo(gameObject, new Hashtable(){{"y", initialY + amplitude}, {"time", tempo},{"easetype", "easeInOutQuad"}, {"oncomplete", "BatDown"}, {"islocal", true}});
	}
	
	public virtual void BatDown()
	{
		iTween.MoveTo(gameObject, new Hashtable(){{"y", initialY - amplitude}, {"time", tempo},{"easetype", "easeInOutQuad"}, {"oncomplete", "BatUp"}, {"islocal", true}});
	}
	
	public virtual void FlapWing0()
	{
		sprite.sprite = textures[0];
		Invoke("FlapWing1", 0.2f);
	}
	
	public virtual void FlapWing1()
	{
		sprite.sprite = textures[1];
		Invoke("FlapWing0", 0.2f);
	}
	
	public virtual void CancelFlap()
	{
		CancelInvoke("FlapWing0");
		CancelInvoke("FlapWing1");
	}
}
