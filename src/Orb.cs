/*
 * Component with empty Start and Update, so it adds no behaviour.
 */
using UnityEngine;

[System.Serializable]
public class Orb : MonoBehaviour
{
	public virtual void Start()
	{		
	}
	
	public virtual void Update()
	{		
	}
}
