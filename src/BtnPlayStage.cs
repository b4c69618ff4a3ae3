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
		// Throws if nothing is stored, since the key then reads 0 and reloads the first scene.
		Application.LoadLevel(PlayerPrefs.GetInt("LoadStage" + PlayerPrefs.GetInt("currentSlot").ToString()));
	}
	void OnMouseExit()
	{
		transform.localScale = initialSize;
	}
}
