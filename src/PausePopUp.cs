/*
 * Drives a pop-up that shows the current stage's minimap, its three star markers, the player's
 * best time and a server record. OpenInfo shows it and starts GetRecord, which fills the record
 * label and lastBest once the server replies. UpdateRecord later compares the local best with
 * lastBest. Every value comes from PlayerPrefs, keyed by the stage stored under "LoadStage" plus
 * the slot number, so for slot 1 on stage 5 the best time is read from "Record51". The
 * "InfoOpenned" flag written by OpenInfo and CloseInfo gates the button checks in Update.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PausePopUp : MonoBehaviour {

	public Texture[] minimapTextures;
	public GameObject minimapObj;
	public GameObject minimapQuad;

	public GameObject gameOverScreen;
	public GameObject pauseBtn;

	public GameObject[] objs;
	
	public SpriteText record;
	  public SpriteText yourBest;
	  
	  public float lastBest;
	  
	  public GameObject loading;
	  public bool recordLoaded;
	
	// Use this for initialization
	public virtual void  Start (){}

	public virtual void  CloseInfo (){
		pauseBtn.renderer.enabled = true;
		pauseBtn.collider2D.enabled = true;
		
		PlayerPrefs.SetInt("InfoOpenned", 0);
		PlayerPrefs.Save();
		
		// Scaling to zero hides the pop-up while leaving the object active.
		gameObject.transform.localScale = Vector3.zero;
	}

	public virtual void  OpenInfo (){

		print("OpenInfo");

		print(gameObject.transform.localScale);
		gameObject.transform.localScale = Vector3.one;
		print(gameObject.transform.localScale);

		GameObject.FindGameObjectWithTag("Player").SendMessage("HideRestartTxt");

		Vector3 pos = transform.localPosition;
		pos.z = 2;
		transform.localPosition = pos;
		
		// The texture index is the stage minus 3. Only indices from 1 to Length - 1 pass both
		// checks; otherwise the quad keeps its previous texture.
		if(PlayerPrefs.GetInt("LoadStage"+PlayerPrefs.GetInt("currentSlot")) - 3 > 0)
		if(PlayerPrefs.GetInt("LoadStage"+PlayerPrefs.GetInt("currentSlot"))-3 < minimapTextures.Length){
			minimapQuad.renderer.material.mainTexture = minimapTextures[PlayerPrefs.GetInt("LoadStage"+PlayerPrefs.GetInt("currentSlot"))-3];
			
			Vector3 scale = minimapObj.transform.localScale;
			// Width becomes the texture's aspect ratio so the minimap is not stretched: a 512x256
			// texture gives 2.0, while a 1024x256 texture gives 4.0, which the clamp below cuts to
			// 2.6.
			scale.x = minimapTextures[PlayerPrefs.GetInt("LoadStage"+PlayerPrefs.GetInt("currentSlot"))-3].width*1.0f/minimapTextures[PlayerPrefs.GetInt("LoadStage"+PlayerPrefs.GetInt("currentSlot"))-3].height*1.0f;
			minimapObj.transform.localScale = scale;
			
			scale = minimapObj.transform.localScale;
			scale.x = Mathf.Clamp(minimapObj.transform.localScale.x, 0, 2.6f);
			minimapObj.transform.localScale = scale;
		}
		
		UpdateObjs();

		// A stored 0, which PlayerPrefs also returns for an absent key, means no best time and
		// shows "-".
		float ff = PlayerPrefs.GetFloat("Record"+PlayerPrefs.GetInt("LoadStage"+PlayerPrefs.GetInt("currentSlot"))+PlayerPrefs.GetInt("currentSlot"));
		if(ff != 0)
			yourBest.text = "YOUR BEST: "+PrintRecord(ff);
		else
			yourBest.text = "YOUR BEST: -";
		yourBest.SetColor(yourBest.color);
		
		record.text = "RECORD: ";
		record.SetColor(record.color);
		  
		// Cleared here and set again by GetRecord when the reply has been applied; the loading
		// indicator stays visible in between.
		recordLoaded = false;
		loading.renderer.enabled = true;
		StartCoroutine(GetRecord());
		
		PlayerPrefs.SetInt("InfoOpenned", 1);
		PlayerPrefs.Save();
	}
	
	public virtual void UpdateRecord(){
		float ff = PlayerPrefs.GetFloat("Record"+PlayerPrefs.GetInt("LoadStage"+PlayerPrefs.GetInt("currentSlot"))+PlayerPrefs.GetInt("currentSlot"));
		if(ff != 0)
			yourBest.text = "YOUR BEST: "+PrintRecord(ff);
		else
			yourBest.text = "YOUR BEST: -";
		yourBest.SetColor(yourBest.color);
		if(ff != 0){
			// Lower times are better. The record label is rewritten when the local best beats
			// lastBest, or when lastBest is 0 because GetRecord found no record or has not
			// finished.
			if(ff < lastBest){
				record.text = "RECORD: "+PrintRecord(ff);
				record.SetColor(record.color);				
			}
			if(lastBest == 0){
				record.text = "RECORD: "+PrintRecord(ff);
				record.SetColor(record.color);				
			}
		}
	}
	
	public virtual IEnumerator GetRecord(){
		WWWForm form  = new WWWForm(); 
		form.AddField( "levelId", PlayerPrefs.GetInt("LoadStage"+PlayerPrefs.GetInt("currentSlot")) ); 
		
		WWW w = new WWW("http://scores.example/panel/getRecord.php", form); 
		yield return w;
		
		float best;
		if(!float.TryParse(w.text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out best))
			best = 0;
		
		float your = PlayerPrefs.GetFloat("Record"+PlayerPrefs.GetInt("LoadStage"+PlayerPrefs.GetInt("currentSlot"))+PlayerPrefs.GetInt("currentSlot"));
		// A nonzero local best lower than the server's value, or where the server has none, is shown
		// as the record instead.
		if(your != 0)
			if(your < best || best == 0)
				best = your;
		
		lastBest = best;
		      
		if(best != 0)
			record.text = "RECORD: "+PrintRecord(best);
		else
			record.text = "RECORD: -";
		
		record.SetColor(record.color);
		recordLoaded = true;
		loading.renderer.enabled = false;
	}
	
	public virtual void ShowRecords(){
		record.renderer.enabled = true;
		yourBest.renderer.enabled = true;
		
		if(!recordLoaded){
		}
	}

	public virtual void UpdateObjs(){
		//Update - Objs
		objs[0].SetActive(false);
		objs[1].SetActive(false);
		objs[2].SetActive(false);
		
		if(PlayerPrefs.GetInt("Star1"+PlayerPrefs.GetInt("LoadStage"+PlayerPrefs.GetInt("currentSlot"))+PlayerPrefs.GetInt("currentSlot")) == 1)
			objs[0].SetActive(true);
		if(PlayerPrefs.GetInt("Star2"+PlayerPrefs.GetInt("LoadStage"+PlayerPrefs.GetInt("currentSlot"))+PlayerPrefs.GetInt("currentSlot")) == 1)
			objs[1].SetActive(true);
		if(PlayerPrefs.GetInt("Star3"+PlayerPrefs.GetInt("LoadStage"+PlayerPrefs.GetInt("currentSlot"))+PlayerPrefs.GetInt("currentSlot")) == 1)
			objs[2].SetActive(true);
	}

	public virtual string PrintRecord (float f){
		// Whole seconds and milliseconds are joined by a colon: 12.345 gives "12:" and 345, so
		// "12:345", and 5.07 gives "05:070". Seconds above 99 keep all their digits.
		float seconds = Mathf.Floor(f);
		float fraction = f - Mathf.Floor(f);
		
		string prefix = seconds.ToString("00")+":";
		
		return prefix+(fraction*1000).ToString("000");
	}
	
	public virtual void Update (){
		// Buttons "X" and "O" act only while the flag set by OpenInfo is 1. "X" reloads the
		// current scene and "O" loads scene 2.
		if(PlayerPrefs.GetInt("InfoOpenned") == 1){
			if(Input.GetButtonDown("X")){
				Application.LoadLevel(Application.loadedLevel);
			}
			if(Input.GetButtonDown("O")){
				Application.LoadLevel(2);
			}			
		}
	}
}
