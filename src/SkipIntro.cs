using UnityEngine;

[System.Serializable]
public class SkipIntro : MonoBehaviour {

	// Use this for initialization
	public virtual void  Start (){
		// Loads scene 1 at once, so this scene is only passed through.
		Application.LoadLevel(1);
	}
	
	// Update is called once per frame
	public virtual void  Update (){
		
	}
}
