/*
 * Shows a stage-info pop-up with the stage's minimap, three star markers, the player's best time
 * and a server record, and grows it in and shrinks it out with iTween scale tweens. OpenInfo fills
 * the labels from PlayerPrefs, keyed by the stage stored under "LoadStage" plus the slot number,
 * and starts GetRecord. Once that reply sets lastBest, UpdateRecord can replace the record label
 * when the local best is lower. OpenInfo and CloseInfo also write the "InfoOpenned" flag.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class StageInfoPopUp : MonoBehaviour {

	public Texture[] minimapTextures;
	public GameObject minimapObj;
	public GameObject minimapQuad;

	public GameObject gameOverScreen;
	public GameObject quitBtn;
	public GameObject replayBtn;

	public GameObject[] objs;
	
	public SpriteText record;
	  public SpriteText yourBest;
	  public SpriteText yourTime;
	  
	  public float lastBest;
	  
	  public GameObject loading;
	  public bool recordLoaded;
	
	// Use this for initialization
	public virtual void  Start (){}

	public virtual void  CloseInfo (){
			
		PlayerPrefs.SetInt("InfoOpenned", 0);
		PlayerPrefs.Save();

		Hashtable args = new Hashtable();
		args.Add("scale", Vector3.zero);
		args.Add("time", 0.3f);
		args.Add("easetype", "easeInQuad");
		// Shrinks to zero over 0.3 s instead of hiding at once; the object stays active.
		iTween.ScaleTo(gameObject, args);
	}

	public virtual void  OpenInfo (){
		// There is no range check here: the stored stage must be at least 3, and stage minus 3
		// must be below minimapTextures.Length, or the array access throws.
		minimapQuad.renderer.material.mainTexture = minimapTextures[PlayerPrefs.GetInt("LoadStage"+PlayerPrefs.GetInt("currentSlot"))-3];
		
		Vector3 scale = minimapObj.transform.localScale;
		// Width follows the texture's aspect ratio, so a 640x320 texture gives 2.0; the clamp
		// below limits it to 2.6.
		scale.x = minimapTextures[PlayerPrefs.GetInt("LoadStage"+PlayerPrefs.GetInt("currentSlot"))-3].width*1.0f/minimapTextures[PlayerPrefs.GetInt("LoadStage"+PlayerPrefs.GetInt("currentSlot"))-3].height*1.0f;
		minimapObj.transform.localScale = scale;
		
		scale = minimapObj.transform.localScale;
		scale.x = Mathf.Clamp(minimapObj.transform.localScale.x, 0, 2.6f);
		minimapObj.transform.localScale = scale;
		
		UpdateObjs();
		
		
		//-- record text
		float f = PlayerPrefs.GetFloat("Record"+PlayerPrefs.GetInt("LoadStage"+PlayerPrefs.GetInt("currentSlot"))+PlayerPrefs.GetInt("currentSlot"));
		if(f != 0)
			yourBest.text = "YOUR BEST: "+PrintRecord(f);
		else
			yourBest.text = "YOUR BEST: -";
		yourBest.SetColor(yourBest.color);
		
		record.text = "RECORD: ";
		record.SetColor(record.color);
		  
		recordLoaded = false;
		loading.renderer.enabled = true;
		// GetRecord runs while the pop-up grows in. recordLoaded and the loading indicator report
		// when its reply has been applied.
		StartCoroutine(GetRecord());
		
		PlayerPrefs.SetInt("InfoOpenned", 1);

		Hashtable args = new Hashtable();
		args.Add("scale", Vector3.one);
		args.Add("time", 0.4f);
		args.Add("easetype", "easeOutBack");
		iTween.ScaleTo(gameObject, args);

		PlayerPrefs.Save();
	}
	
	public virtual void UpdateRecord(){
		float f = PlayerPrefs.GetFloat("Record"+PlayerPrefs.GetInt("LoadStage"+PlayerPrefs.GetInt("currentSlot"))+PlayerPrefs.GetInt("currentSlot"));
		if(f != 0)
			yourBest.text = "YOUR BEST: "+PrintRecord(f);
		else
			yourBest.text = "YOUR BEST: -";
		yourBest.SetColor(yourBest.color);
		if(f != 0){
			// Lower times win. The local best replaces the record label when it beats lastBest, or
			// when lastBest is 0 because no record was found or GetRecord has not finished.
			if(f < lastBest){
				record.text = "RECORD: "+PrintRecord(f);
				record.SetColor(record.color);				
			}
			if(lastBest == 0){
				record.text = "RECORD: "+PrintRecord(f);
				record.SetColor(record.color);				
			}
		}
	}
	
	/// <summary>
	/// An unparseable reply counts as 0, shown as "-". A nonzero local best replaces the server
	/// value when lower, or when the server has none.
	/// </summary>
	public virtual IEnumerator GetRecord(){
		WWWForm form  = new WWWForm(); 
		form.AddField( "levelId", PlayerPrefs.GetInt("LoadStage"+PlayerPrefs.GetInt("currentSlot")) ); 
		
		WWW w = new WWW("http://scores.example/panel/getRecord.php", form); 
		yield return w;
		
		float best;
		if(!float.TryParse(w.text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out best))
			best = 0;
		
		float your = PlayerPrefs.GetFloat("Record"+PlayerPrefs.GetInt("LoadStage"+PlayerPrefs.GetInt("currentSlot"))+PlayerPrefs.GetInt("currentSlot"));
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
		
		// Each star marker is switched on only when its flag, such as "Star2" + stage + slot,
		// equals 1; the others stay off from the resets above.
		if(PlayerPrefs.GetInt("Star1"+PlayerPrefs.GetInt("LoadStage"+PlayerPrefs.GetInt("currentSlot"))+PlayerPrefs.GetInt("currentSlot")) == 1)
			objs[0].SetActive(true);
		if(PlayerPrefs.GetInt("Star2"+PlayerPrefs.GetInt("LoadStage"+PlayerPrefs.GetInt("currentSlot"))+PlayerPrefs.GetInt("currentSlot")) == 1)
			objs[1].SetActive(true);
		if(PlayerPrefs.GetInt("Star3"+PlayerPrefs.GetInt("LoadStage"+PlayerPrefs.GetInt("currentSlot"))+PlayerPrefs.GetInt("currentSlot")) == 1)
			objs[2].SetActive(true);
	}

	public virtual string PrintRecord (float f){
		float seconds = Mathf.Floor(f);
		float fraction = f - Mathf.Floor(f);
		
		string prefix = seconds.ToString("00")+":";
		
		// With this formatting, 12.345 becomes "12:345" and 5.07 becomes "05:070".
		return prefix+(fraction*1000).ToString("000");
	}
}
