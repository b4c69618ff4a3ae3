/*
 * Pauses the game from a tap or from the Start button or Escape key: it stops camera movement,
 * hides the thumb controls, hides and disables this button, sets time scale to 0 and opens the
 * info popup. When PlayerPrefs flags the popup as open, the key instead resumes time, shows the
 * thumbs, closes the popup and restores the button.
 */
using UnityEngine;

[System.Serializable]
public class PauseBtn : MonoBehaviour
{
	private bat batScript;
	
	
	public PausePopUp StageInfoPopUpScript;
	private Vector3 initialSize = Vector3.zero;
	public AudioClip sound;
	public bool enlargeOnTap;
	//postion in where mouse down
	private Vector3 mouseDownPos;
	
	public virtual void Start()
	{
		// Needs an object tagged Player carrying the bat component, since Update reads its
		// gameOver flag every frame.
		batScript = (bat)GameObject.FindGameObjectWithTag("Player").GetComponent("bat");
		initialSize = transform.localScale;
	}
	
	public virtual void OnMouseDown()
	{
		if(sound)
			AudioSource.PlayClipAtPoint(sound, Vector3.zero);
		if(enlargeOnTap)
			transform.localScale = initialSize * 1.2f;
		else
			transform.localScale = initialSize * 0.8f;
		mouseDownPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
	}
	
	public virtual void OnMouseUpAsButton()
	{
		iTween.Stop(Camera.main.gameObject);//( para de mover a camera )
		GameObject.FindGameObjectWithTag("gameover").SendMessage("HideThumb0");
		GameObject.FindGameObjectWithTag("gameover").SendMessage("HideThumb1");
		renderer.enabled = false;
		collider2D.enabled = false;
		// Time scale 0 freezes time-scaled motion; the key path in Update sets it back to 1.
		Time.timeScale = 0f;
		StageInfoPopUpScript.OpenInfo();
		transform.localScale = initialSize;
	}
	
	public virtual void OnMouseExit()
	{
		transform.localScale = initialSize;
	}
	public virtual void Update()
	{
		// Key input is ignored once the game is over.
		if(!batScript.gameOver)
			if(Input.GetButtonDown("Start") || Input.GetKeyDown(KeyCode.Escape))
				if(PlayerPrefs.GetInt("InfoOpenned") == 1)
				{
					Time.timeScale = 1f;
					GameObject.FindGameObjectWithTag("Player").SendMessage("ShowThumbs");
					StageInfoPopUpScript.CloseInfo();
					renderer.enabled = true;
					collider2D.enabled = true;
				}
				else
				{
					iTween.Stop(Camera.main.gameObject);//( para de mover a camera )
					GameObject.FindGameObjectWithTag("gameover").SendMessage("HideThumb0");
					GameObject.FindGameObjectWithTag("gameover").SendMessage("HideThumb1");
					renderer.enabled = false;
					collider2D.enabled = false;
					Time.timeScale = 0f;
					StageInfoPopUpScript.OpenInfo();
				}
	}

}
