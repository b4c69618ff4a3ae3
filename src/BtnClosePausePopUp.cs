/*
 * Closes the pause popup: pressed, it scales to 1.2 or 0.8 of its start size; released over it, it
 * restores time and size, closes the popup and messages the Player.
 */
using UnityEngine;

public class BtnClosePausePopUp : MonoBehaviour
{
	private Vector3 initialSize = Vector3.zero;
	
	public AudioClip sound;
	public bool enlargeOnTap = false;
	
	public PausePopUp StageInfoPopUpScript;

	void Start () 
	{
		//Setamos o tamanho inicial
		initialSize = transform.localScale;
	}
	
	void OnMouseDown()
	{
		if(sound)
			AudioSource.PlayClipAtPoint(sound,Vector3.zero);
		
		if(enlargeOnTap)
			transform.localScale = initialSize * 1.2f;
		else
			transform.localScale = initialSize * 0.8f;
	}
	void OnMouseUpAsButton()
	{
		// Time scale returns to 1 before the popup closes.
		Time.timeScale = 1;
		transform.localScale = initialSize;
		StageInfoPopUpScript.CloseInfo();
		// Sends ShowThumbs to the object tagged Player.
		GameObject.FindGameObjectWithTag("Player").SendMessage("ShowThumbs");
	}
	void OnMouseExit()
	{
		transform.localScale = initialSize;
	}
}
