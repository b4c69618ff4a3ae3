/*
 * Menu button that shows the stars earned on its level in the current save slot, resizes while
 * pressed and loads a scene on release. Replay reloads the current scene, Next goes to the map
 * scene 2 and records the stage to move to, and on the map a stage loads only after a tap, not a
 * drag.
 */
using UnityEngine;

[System.Serializable]
public class MenuBtn : MonoBehaviour
{
	public int loadLevel = 1;

	public SpriteRenderer stars;
	public Sprite[] starsSprites;

	private Vector3 initialSize = Vector3.zero;
	public AudioClip sound;
	public bool enlargeOnTap;
	//postion in where mouse down
	private Vector3 mouseDownPos;
	
	public bool isReplayBtn;
	public bool isNextBtn;
	
	public virtual void Start()
	{
		initialSize = transform.localScale;
		//star level
		int starsQuantity = 0;
		// Star keys join star number, level and slot with no separator, e.g. star 1 of level 5 in
		// slot 2 reads "Star152"; the resulting count of 0 to 3 indexes starsSprites.
		if(PlayerPrefs.GetInt("Star1"+loadLevel.ToString()+PlayerPrefs.GetInt("currentSlot").ToString()) == 1)
			starsQuantity++;
		if(PlayerPrefs.GetInt("Star2"+loadLevel.ToString()+PlayerPrefs.GetInt("currentSlot").ToString()) == 1)
			starsQuantity++;
		if(PlayerPrefs.GetInt("Star3"+loadLevel.ToString()+PlayerPrefs.GetInt("currentSlot").ToString()) == 1)
			starsQuantity++;
		if(starsSprites != null && starsQuantity < starsSprites.Length)
			stars.sprite = starsSprites[starsQuantity];
		
		if(loadLevel == 1 && !isReplayBtn)
		{
			// Only the level 1 non-replay button is shifted by screen aspect; at 1920x1080 the
			// ratio 1.78 falls in the below-1.9 band and x becomes -5.066254, while ratios of 1.9
			// and above keep the scene position.
			float ratio = Screen.width*1.0f/Screen.height*1.0f;
			print("ratio = " + ratio);
			Vector3 pos = transform.localPosition;
			if(ratio < 1.4f)
			{
				pos.x = -3.59f;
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
				pos.x = -5.066254f;
				transform.localPosition = pos;
			}
		}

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
		if(isReplayBtn)
			Application.LoadLevel(Application.loadedLevel);
		else if(isNextBtn)
		{
			if(Application.loadedLevel+1 < Application.levelCount)
			{
				Application.LoadLevel(2);//go to map
				// Stage numbers are scene indices minus 3, so leaving scene 5 stores stage 3 for
				// the map to go to.
				PlayerPrefs.SetInt("GoToStage"+PlayerPrefs.GetInt("currentSlot").ToString(), Application.loadedLevel+1-3);
				PlayerPrefs.Save();
			}
		}
		else if(Application.loadedLevel == 2)//if it is on map
		{
			if(loadLevel != 1)
			{
				// Moves under 0.1 world units count as a tap; anything larger is treated as
				// dragging the map and loads nothing.
				if(Vector3.Distance(mouseDownPos, Camera.main.ScreenToWorldPoint(Input.mousePosition)) < 0.1f)
				{
					if((loadLevel-3) >= 0)//only save completed stages
					{
						PlayerPrefs.SetInt("stage"+PlayerPrefs.GetInt("currentSlot").ToString(), loadLevel-3);
						PlayerPrefs.Save();
					}
					Application.LoadLevel(loadLevel);
				}
			}
			else
			{
				int n = PlayerPrefs.GetInt("nPlayers");
				PlayerPrefs.SetFloat("TotalTime_"+"player"+n, Time.time - PlayerPrefs.GetFloat("StartTime"+n));
				PlayerPrefs.Save();
				Application.LoadLevel(loadLevel);
			}
		}
		else
		{
			Application.LoadLevel(loadLevel);
		}
		transform.localScale = initialSize;
	}
	
	public virtual void OnMouseExit()
	{
		transform.localScale = initialSize;
	}
	
	public virtual void Save(int mode)
	{
	}
	
}
