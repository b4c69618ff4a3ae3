/*
 * Closes the stage info popup: pressed, it plays its optional sound and scales to 1.2 or 0.8 of
 * its start size; released over it, it restores the size and calls CloseInfo.
 */
using UnityEngine;

public class BtnCloseStageInfo : MonoBehaviour
{
	private Vector3 initialSize = Vector3.zero;
	
	public AudioClip sound;
	public bool enlargeOnTap = false;
	
	public StageInfoPopUp StageInfoPopUpScript;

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
	void OnMouseUpAsButton()
	{
		transform.localScale = initialSize;
		StageInfoPopUpScript.CloseInfo();
	}
	void OnMouseExit()
	{
		transform.localScale = initialSize;
	}
}
