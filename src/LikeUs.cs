/*
 * Opens a fixed web page in the default browser when clicked.
 */
using System;
using UnityEngine;

[Serializable]
public class LikeUs : MonoBehaviour
{
	public virtual void Start ()
	{
		
	}
	
	public virtual void OnMouseDown ()
	{
		Application.OpenURL("http://www.facebook.com/privovex");
	}
}
