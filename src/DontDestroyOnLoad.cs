using UnityEngine;

/// <summary>
/// Does not call DontDestroyOnLoad; the object is destroyed on scene load.
/// </summary>
public class DontDestroyOnLoad : MonoBehaviour
{
	void Start () {
	}
	
	void Update () 
	{
	}
}
