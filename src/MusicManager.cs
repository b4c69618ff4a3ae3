/*
 * Persists across scene loads, caps the frame rate at 60 and controls music per scene: the first
 * load of scene 1 plays a two-second camera pan and zoom-out instead of starting audio, later
 * loads of scene 1 play the music, and scene 2 stops it.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MusicManager : MonoBehaviour
{
	public bool neverLoadedLvl1 = true;
	
	public virtual void Start()
	{
		float desiredFPS=60.0f; 
		Application.targetFrameRate=(int)desiredFPS;
		DontDestroyOnLoad(gameObject);
	}
	
	public virtual void OnLevelWasLoaded(int level)
	{
		if(level == 1)
			if(neverLoadedLvl1)
			{
				neverLoadedLvl1 = false;
				Camera.main.orthographicSize = 0.46f;
				Camera.main.transform.position = new Vector3(3.433807f, 2.444103f, -10f);
				iTween.MoveTo(Camera.main.gameObject, new Hashtable() { { "position", new Vector3(0f, 0f, -10f) }, { "time", 2f }, { "easetype", "easeInOutQuad" } });
				iTween.ValueTo(gameObject, new Hashtable(){{"from", 0.46f}, {"to", 3.3f}, {"time", 2f}, {"easetype", "easeInOutQuad"}, {"onupdate", "UpdateCamera"}});
			}
			else
				audio.Play();
		else if(level == 2)//if it is really the way back to map, then stop music
			audio.Stop();
	}
	
	public virtual void UpdateCamera(float v)
	{
		Camera.main.orthographicSize = v;
	}
	
	public virtual void Update()
	{
		if(Application.loadedLevel > 0)
		{
			if(Input.touchCount == 3)
			{
				// With exactly three touches outside scene 0, all saved preferences are wiped and
				// the current scene is reloaded.
				PlayerPrefs.DeleteAll();
				Application.LoadLevel(Application.loadedLevel);
			}
			
		}
	}	
}
