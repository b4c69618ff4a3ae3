/*
 * Component holding an integer keyId; its Start and Update are empty.
 */
using System;
using UnityEngine;

[Serializable]
public class Key : MonoBehaviour
{
	public int keyId;
	public virtual void Start ()
	{
		
	}
	
	public virtual void Update ()
	{
		
	}
}
