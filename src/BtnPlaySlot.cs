/*
 * Save-slot button: a click stores the chosen slot as current, opens a new numbered player entry
 * in PlayerPrefs and loads scene 2.
 */
using System;
using UnityEngine;

[Serializable]
public class BtnPlaySlot : MonoBehaviour
{
	public SaveSlot SaveSlotScript;
	private Vector3 initialSize = Vector3.zero;
	public AudioClip sound;
	
	public virtual void Start ()
	{
		initialSize = transform.localScale;
	}
	
	public virtual void OnMouseDown ()
	{
		if(sound)
			AudioSource.PlayClipAtPoint(sound, Vector3.zero);
		transform.localScale = initialSize * 0.9f;
	}
	
	public virtual void OnMouseUpAsButton ()
	{
		transform.localScale = initialSize;
		PlayerPrefs.SetInt("currentSlot", SaveSlotScript.slotId);
		// A missing count reads as 0, so the first click makes player 1. With 2 stored, the keys
		// become PlayerChooseSlot3, StartTime3 and TryOrder_player3.
		var nPlayers = PlayerPrefs.GetInt("nPlayers");
		nPlayers++;
		PlayerPrefs.SetInt("nPlayers", nPlayers);
		PlayerPrefs.SetInt("PlayerChooseSlot" + nPlayers, SaveSlotScript.slotId);
		PlayerPrefs.SetFloat("StartTime" + nPlayers, Time.time);
		PlayerPrefs.SetInt("TryOrder_" + "player" + nPlayers, 0);
		PlayerPrefs.Save();
		Application.LoadLevel(2);
	}
	
	public virtual void OnMouseExit ()
	{
		transform.localScale = initialSize;
	}
}
