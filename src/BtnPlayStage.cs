using UnityEngine;

public class BtnPlayStage : MonoBehaviour
{
	private Vector3 initialSize = Vector3.zero;
	
	public AudioClip sound;
	public bool enlargeOnTap = false;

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
	/// <summary>
	/// The stage to load is stored per save slot under "LoadStage" plus the slot number.
	/// </summary>
	void OnMouseUpAsButton()
	{
		transform.localScale = initialSize;
		// With nothing stored yet, the first stage (scene 3) loads, as the map reads the key.
		Application.LoadLevel(PlayerPrefs.GetInt("LoadStage" + PlayerPrefs.GetInt("currentSlot").ToString(), 3));
	}
	void OnMouseExit()
	{
		transform.localScale = initialSize;
	}
}
