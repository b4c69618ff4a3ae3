/*
 * Slides the menu and the save slots sideways together over one second. ShowSlots moves the menu
 * to x -12.5 and brings the slots to 0, and HideSlots reverses both.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class MainMenu : MonoBehaviour
{
	public GameObject slots;
	
	public virtual void Start ()
	{
		
	}
	
	public virtual void ShowSlots ()
	{
		iTween.MoveTo(gameObject, new Hashtable { { "x", -12.5f }, { "time", 1.0f }, { "easetype", "easeInOutQuad" } });
		iTween.MoveTo(slots.gameObject, new Hashtable { { "x", 0.0f }, { "time", 1.0f }, { "easetype", "easeInOutQuad" } });
	}
	
	public virtual void HideSlots ()
	{
		iTween.MoveTo(gameObject, new Hashtable { { "x", 0.0f }, { "time", 1.0f }, { "easetype", "easeInOutQuad" } });
		iTween.MoveTo(slots.gameObject, new Hashtable { { "x", 12.5f }, { "time", 1.0f }, { "easetype", "easeInOutQuad" } });
	}
}
