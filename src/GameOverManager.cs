/*
 * Drives the end-of-level screen. Start shows the current slot's best time, begins fetching an
 * online record and shifts widgets to fit the aspect ratio. ShowEndScreen reveals earned stars,
 * animating each only the first time. GetRecord and UpdateRecord keep the RECORD label at the
 * lower of the online value and the slot's best, sharing lastBest. While the screen is active,
 * Update lets X replay the level and O load scene 2.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class GameOverManager : MonoBehaviour
{
	public GameObject gameOverScreen;
	public GameObject quitBtn;
	public GameObject[] objs;
	public AudioClip[] sounds;
	
	public SpriteText record;
	public SpriteText yourBest;
	public SpriteText yourTime;
	
	/// <summary>
	/// Best time settled by GetRecord. It is 0 while unknown or when neither source has a time, and
	/// UpdateRecord compares new bests against it.
	/// </summary>
	public float lastBest;
	
	public GameObject loading;
	
	/// <summary>
	/// Set once GetRecord finishes, so ShowRecords shows the loading indicator only while the
	/// request is pending.
	/// </summary>
	public bool recordLoaded =  false;
	
	public GameObject[] thumb;
	
	public GameObject orbReplay;
	public GameObject clockReplay;
	
	public virtual void Start ()
	{
		// The key is plain concatenation: level 3 in slot 2 reads Record32. A missing key reads 0,
		// which is shown as a dash.
		var myBest = PlayerPrefs.GetFloat("Record" + Application.loadedLevel + PlayerPrefs.GetInt("currentSlot"));
		if (myBest != 0)
			yourBest.text = "YOUR BEST: " + PrintRecord(myBest);
		else
			yourBest.text = "YOUR BEST: -";
		yourBest.SetColor(yourBest.color);
		StartCoroutine(GetRecord());
		
		
		// Same aspect test as the menu buttons. 1024x768 (1.33) matches no branch and keeps the
		// scene layout, and 1920x1080 (1.78) takes the third branch. At 1.9 or more only the
		// thumbs and the quit button move.
		float ratio = Screen.width * 1.0f / Screen.height * 1.0f;
		print("ratio = " + ratio);
		if(ratio >= 1.4f && ratio < 1.55f)
		{
			SetLocalX(thumb[0].transform, -3.54f);
			SetLocalX(thumb[1].transform, 3.54f);
			SetLocalX(quitBtn.transform, -4.04f);
			SetLocalX(loading.transform, -2.339714f);
			SetLocalX(record.transform, -3.613521f);
			SetLocalX(yourBest.transform, -3.602773f);
		}
		else if(ratio >= 1.55f && ratio < 1.75f)
		{
			SetLocalX(thumb[0].transform, -4.09f);
			SetLocalX(thumb[1].transform, 4.09f);
			SetLocalX(quitBtn.transform, -4.57f);
			SetLocalX(loading.transform, -2.869411f);
			SetLocalX(record.transform, -4.143223f);
			SetLocalX(yourBest.transform, -4.132475f);
		}
		else if(ratio >= 1.75f && ratio < 1.9f)
		{
			SetLocalX(thumb[0].transform, -4.49f);
			SetLocalX(thumb[1].transform, 4.49f);
			SetLocalX(quitBtn.transform, -4.9f);
			SetLocalX(loading.transform, -3.187232f);
			SetLocalX(record.transform, -4.461034f);
			SetLocalX(yourBest.transform, -4.450285f);
		}
		else if(ratio >= 1.9f)
		{
			SetLocalX(thumb[0].transform, -5.083027f);
			SetLocalX(thumb[1].transform, 5.083027f);
			SetLocalX(quitBtn.transform, -5.497883f);
		}
	}
	
	private static void SetLocalX (Transform target, float x)
	{
		Vector3 pos = target.localPosition;
		pos.x = x;
		target.localPosition = pos;
	}
	
	public virtual void HideThumb0 ()
	{
		thumb[0].SetActive(false);
	}
	
	public virtual void HideThumb1 ()
	{
		thumb[1].SetActive(false);
	}
	
	public virtual void ShowThumb0 ()
	{
		thumb[0].SetActive(true);
	}
	
	public virtual void ShowThumb1 ()
	{
		thumb[1].SetActive(true);
	}
	
	/// <summary>
	/// Refreshes both labels after the slot's best may have changed. RECORD is replaced only when
	/// the new best beats lastBest or lastBest is 0: with lastBest 12.0, a best of 11.4 shows 11.4,
	/// while 13.0 leaves 12.0.
	/// </summary>
	public virtual void UpdateRecord ()
	{
		var myBest = PlayerPrefs.GetFloat("Record" + Application.loadedLevel + PlayerPrefs.GetInt("currentSlot"));
		if (myBest != 0)
			yourBest.text = "YOUR BEST: " + PrintRecord(myBest);
		else
			yourBest.text = "YOUR BEST: -";
		yourBest.SetColor(yourBest.color);
		if(myBest != 0)
		{
			if(myBest < lastBest)
			{
				record.text = "RECORD: " + PrintRecord(myBest);
				record.SetColor(record.color);
			}
			if(lastBest == 0)
			{
				record.text = "RECORD: " + PrintRecord(myBest);
				record.SetColor(record.color);
			}
		}
	}
	
	/// <summary>
	/// Fetches the online record for this level and shows the lower of it and the slot's own best;
	/// a reply that is not a number counts as 0, meaning no record.
	/// </summary>
	public virtual IEnumerator GetRecord ()
	{
		var form = new WWWForm();
		form.AddField("levelId", Application.loadedLevel);
		WWW w = new WWW("http://privovex.com/alsavo/bat_getRecord.php", form);
		
		yield return w;
		
		float best;
		// Invariant culture makes a reply such as 12.5 parse the same on any locale. Empty or
		// non-numeric replies fall to 0.
		if(!float.TryParse(w.text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out best))
			best = 0;
		
		var your = PlayerPrefs.GetFloat("Record" + Application.loadedLevel + PlayerPrefs.GetInt("currentSlot"));
		
		// Keeps the lower positive time. Online 12.5 and own 10.2 give 10.2, online 0 and own 8
		// give 8, and own 0 keeps the online value.
		if(your != 0 && (your < best || best == 0))
			best = your;
		
		lastBest = best;
	
		if(best != 0)
			record.text = "RECORD: " + PrintRecord(best);
		else
			record.text = "RECORD: -";
		record.SetColor(record.color);
		
		recordLoaded = true;
		// The loading indicator is hidden whether or not a record was found.
		loading.renderer.enabled = false;
	}
	
	public virtual void ShowRecords ()
	{
		record.renderer.enabled = true;
		yourBest.renderer.enabled = true;
		if(!recordLoaded)
			loading.renderer.enabled = true;
	}
	
	public virtual void ShowEndScreen()
	{
		loading.renderer.enabled = false;
		gameOverScreen.SetActive(true);
		quitBtn.SetActive(false);
		
		// Staggers first-time star animations. Three new stars start at 0, 0.5 and 1.0 seconds; if
		// star 1 was already shown, stars 2 and 3 start at 0 and 0.5.
		float delay = 0;
		
		//FIRST STAR
		if(PlayerPrefs.GetInt("Star1"+Application.loadedLevel+PlayerPrefs.GetInt("currentSlot")) == 1)
		{
			var star1anim = PlayerPrefs.GetInt("Star1_animated"+Application.loadedLevel+PlayerPrefs.GetInt("currentSlot"));
			if(star1anim == 0)
			{
				// The flag is written before animating, so the bounce plays once per level and
				// slot; later visits just activate the star.
				PlayerPrefs.SetInt("Star1_animated" + Application.loadedLevel+PlayerPrefs.GetInt("currentSlot"), 1);
				AnimateObj0();
				delay += 0.5f;
			}
			else
			{
				objs[0].SetActive(true);
			}
			orbReplay.SetActive(true);
		}
		
		//SECOND STAR
		if(PlayerPrefs.GetInt("Star2"+Application.loadedLevel+PlayerPrefs.GetInt("currentSlot")) == 1)
		{
			var star2anim = PlayerPrefs.GetInt("Star2_animated"+Application.loadedLevel+PlayerPrefs.GetInt("currentSlot"));
			if(star2anim == 0)
			{
				PlayerPrefs.SetInt("Star2_animated" + Application.loadedLevel+PlayerPrefs.GetInt("currentSlot"), 1);
				Invoke("AnimateObj1", delay);
				delay += 0.5f;
			}
			else
			{
				objs[1].SetActive(true);
			}
			clockReplay.SetActive(true);
		}
		
		//THIRD STAR
		if(PlayerPrefs.GetInt("Star3"+Application.loadedLevel+PlayerPrefs.GetInt("currentSlot")) == 1)
		{
			var star3anim = PlayerPrefs.GetInt("Star3_animated"+Application.loadedLevel+PlayerPrefs.GetInt("currentSlot"));
			if(star3anim == 0)
			{
				PlayerPrefs.SetInt("Star3_animated" + Application.loadedLevel+PlayerPrefs.GetInt("currentSlot"), 1);
				Invoke("AnimateObj2", delay);
			}
			else
			{
				objs[2].SetActive(true);
			}
			
			// With the third star, both record labels are shown centred under the stars and the
			// clock replay is enabled.
			record.renderer.enabled = true;
			yourBest.renderer.enabled = true;
			record.anchor = SpriteText.Anchor_Pos.Middle_Center;
			yourBest.anchor = SpriteText.Anchor_Pos.Middle_Center;
			record.transform.localPosition = new Vector3(0, -2.626774f, 4);
			yourBest.transform.localPosition = new Vector3(0, -2.966672f, 4);
			record.SetColor(record.color);
			yourBest.SetColor(yourBest.color);
			
			clockReplay.SetActive(true);
		}
		PlayerPrefs.Save();
		
		// A stored current time of 0 means none, so YOUR TIME stays hidden.
		if(PlayerPrefs.GetFloat("CurrentTime" + PlayerPrefs.GetInt("currentSlot")) != 0)
		{
			yourTime.renderer.enabled = true;
			yourTime.text = "YOUR TIME: " + PrintRecord(PlayerPrefs.GetFloat("CurrentTime" + PlayerPrefs.GetInt("currentSlot")));
			yourTime.SetColor(yourTime.color);
		}
	}
	
	/// <summary>
	/// Star pops in: the sound plays after 0.4 seconds, and the scale jumps to 10 then bounces back
	/// over one second. The target is the scale read before it is overwritten.
	/// </summary>
	public virtual void AnimateObj0 ()
	{
		Invoke("Sound0", 0.4f);
		objs[0].SetActive(true);
		Vector3 tScale = objs[0].transform.localScale;
		objs[0].transform.localScale = new Vector3(10, 10, 10);
		iTween.ScaleTo(objs[0], new Hashtable { { "scale", tScale }, { "time", 1.0f }, { "easetype", "easeOutBounce" } });
	}
	public virtual void AnimateObj1 ()
	{
		Invoke("Sound1", 0.4f);
		objs[1].SetActive(true);
		Vector3 tScale = objs[1].transform.localScale;
		objs[1].transform.localScale = new Vector3(15, 15, 15);
		// Stars 2 and 3 also start at local z -0.2 and drift to -0.1 during the bounce.
		Vector3 pos = objs[1].transform.localPosition;
		pos.z = -0.2f;
		objs[1].transform.localPosition = pos;
		iTween.ScaleTo(objs[1], new Hashtable { { "scale", tScale }, { "time", 1.0f }, { "easetype", "easeOutBounce" } });

		iTween.MoveTo(objs[1], new Hashtable { { "z", -0.1f }, { "time", 1.0f }, { "easetype", "linear" }, { "islocal", true } });
	}
	public virtual void AnimateObj2 ()
	{
		Invoke("Sound2", 0.4f);
		objs[2].SetActive(true);
		Vector3 tScale = objs[2].transform.localScale;
		objs[2].transform.localScale = new Vector3(7, 7, 7);
		Vector3 pos = objs[2].transform.localPosition;
		pos.z = -0.2f;
		objs[2].transform.localPosition = pos;
		iTween.ScaleTo(objs[2], new Hashtable { { "scale", tScale }, { "time", 1.0f }, { "easetype", "easeOutBounce" } });
		
		iTween.MoveTo(objs[2], new Hashtable { { "z", -0.1f }, { "time", 1.0f }, { "easetype", "linear" }, { "islocal", true } });
	}
	
	public virtual void Sound0 ()
	{
		AudioSource.PlayClipAtPoint(sounds[0], Vector3.zero);
	}
	public virtual void Sound1 ()
	{
		AudioSource.PlayClipAtPoint(sounds[1], Vector3.zero);
	}
	public virtual void Sound2 ()
	{
		AudioSource.PlayClipAtPoint(sounds[2], Vector3.zero);
	}
	
	/// <summary>
	/// Whole seconds, a colon, then milliseconds, with no minute split: 75.25 gives 75:250 and 3.5
	/// gives 03:500.
	/// </summary>
	public virtual string PrintRecord (float f)
	{
		var seconds = Mathf.Floor(f);
		var fraction = f - Mathf.Floor(f);
		return seconds.ToString("00") + ":" + (fraction*1000).ToString("000");
	}
	
	public virtual void Update ()
	{
		// Replay and menu keys respond only while the end screen is active: X reloads this level
		// and O loads scene 2.
		if(gameOverScreen.active)
		{
			if(Input.GetButtonDown("X"))
			{
				Application.LoadLevel(Application.loadedLevel);
			}
			if(Input.GetButtonDown("O"))
			{
				Application.LoadLevel(2);
			}
		}
	}
}
