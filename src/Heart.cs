/*
 * Pulses its object endlessly between 110% and 90% of its starting scale, one second per half,
 * with each tween's completion starting the other. Its shine objects start hidden and are toggled
 * together by Shine.
 */
using UnityEngine;
using System;
using System.Collections;

[Serializable]
public class Heart : MonoBehaviour
{
	public Vector3 initialSize = Vector3.zero;
	public GameObject[] shines;
	
	public virtual void Start ()
	{
		initialSize = transform.localScale;
		ScaleUp();
		Shine(false);
	}
	
	public virtual void ScaleUp ()
	{
		iTween.ScaleTo(gameObject, new Hashtable { { "scale", initialSize * 1.1f }, { "time", 1.0f }, { "easetype", "easeInOutQuad" }, { "oncomplete", "ScaleDown" } });
	}
	
	public virtual void ScaleDown ()
	{
		iTween.ScaleTo(gameObject, new Hashtable { { "scale", initialSize * 0.9f }, { "time", 1.0f }, { "easetype", "easeInOutQuad" }, { "oncomplete", "ScaleUp" } });
	}
	
	public virtual void Shine (bool show)
	{
		foreach(GameObject shine in shines)
			shine.SetActive(show);
	}
}
