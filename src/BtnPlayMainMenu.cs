/*
 * Main-menu button that shrinks while pressed and, on release, either slides the save slots back
 * out or loads scene 2. As the back button it also shifts its x position to fit the screen's
 * aspect ratio. Update also quits on Escape and loads scene 2 on the X or Start buttons.
 */
using System;
using UnityEngine;

[Serializable]
public class BtnPlayMainMenu : MonoBehaviour
{
	public MainMenu MainMenuScript;
	private Vector3 initialSize = Vector3.zero;
	public AudioClip sound;
	public bool isBackBtn;
	
	public virtual void Start ()
	{
		initialSize = transform.localScale;
		
		if(isBackBtn)
		{
			// Width over height: 1024x768 gives 1.33 and sets x to -3.84, while 1920x1080 gives
			// 1.78 and sets -5.189747. At 1.9 or more the position stays as placed.
			float ratio = Screen.width*1.0f/Screen.height*1.0f;
			print("ratio = " + ratio);
			Vector3 pos = transform.localPosition;
			if(ratio < 1.4f)
			{
				pos.x = -3.84f;
				transform.localPosition = pos;
			}
			else if(ratio < 1.55f)
			{
				pos.x = -4.21f;
				transform.localPosition = pos;
			}
			else if(ratio < 1.75f)
			{
				pos.x = -4.58f;
				transform.localPosition = pos;
			}
			else if(ratio < 1.9f)
			{
				pos.x = -5.189747f;
				transform.localPosition = pos;
			}
		}
	}
	
	public virtual void OnMouseDown ()
	{
		if(sound)
			AudioSource.PlayClipAtPoint(sound, Vector3.zero);
		transform.localScale = initialSize * 0.8f;
	}
	
	public virtual void OnMouseUpAsButton ()
	{
		transform.localScale = initialSize;
		if(isBackBtn)
			MainMenuScript.HideSlots();
		else
			Application.LoadLevel(2);
	}
	
	public virtual void OnMouseExit ()
	{
		transform.localScale = initialSize;
	}
	
	public virtual void Update ()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
			Application.Quit();
		if(Input.GetButtonDown("X"))
			Application.LoadLevel(2);
		if(Input.GetButtonDown("Start"))
			Application.LoadLevel(2);
	}
}
