/*
 * Enables the icon's renderer when the current slot marks treasure id collected, using Book's save
 * key.
 */
using UnityEngine;

public class GaleryItem : MonoBehaviour
{
	public int id;
	public GameObject descTxt;
	public GameObject icon;

	void Start () 
	{
		if(PlayerPrefs.GetInt("Treasure"+ id.ToString() + PlayerPrefs.GetInt("currentSlot").ToString()) == 1)
			icon.renderer.enabled = true;
	}

	void Update () {
	
	}
}
