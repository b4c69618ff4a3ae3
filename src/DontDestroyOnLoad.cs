using UnityEngine;

/// <summary>
/// Keeps its object, with its children, across scene loads.
/// </summary>
public class DontDestroyOnLoad : MonoBehaviour
{
	void Start () {
		DontDestroyOnLoad(gameObject);
	}
	
	void Update () 
	{
	}
}
