/*
 * Opens or closes the treasures view through TreasuresScroll: it shrinks or enlarges while
 * pressed, restores the size on release or exit, then calls ShowTreasures or HideTreasures.
 */
using UnityEngine;

public class BtnBook : MonoBehaviour
{
	public TreasuresScroll TreasuresScrollScript;
	public bool isQuitTreasures;
	public GameObject book;
	
	private Vector3 initialSize = Vector3.zero;
	
	public bool enlargeOnTap = false;
	public AudioClip sound;

	void Start()
	{
		// isQuitTreasures picks whose scale changes: this object's own, otherwise the book
		// object's, which must then be assigned.
		if(isQuitTreasures)
			initialSize = transform.localScale;
		else
			initialSize = book.transform.localScale;
	}
	
	void OnMouseDown()
	{
		if(sound)
			AudioSource.PlayClipAtPoint(sound,Vector3.zero);
		// A start scale of 1 becomes 1.2 with enlargeOnTap, otherwise 0.8.
		if(enlargeOnTap)
			if(isQuitTreasures)
				transform.localScale = initialSize * 1.2f;
			else
				book.transform.localScale = initialSize * 1.2f;
		else
			if(isQuitTreasures)
				transform.localScale = initialSize * 0.8f;
			else
				book.transform.localScale = initialSize * 0.8f;
	}
	void OnMouseUpAsButton()
	{
		if(isQuitTreasures)
		{
			transform.localScale = initialSize;
			TreasuresScrollScript.HideTreasures();
		}
		else
		{
			book.transform.localScale = initialSize;
			TreasuresScrollScript.ShowTreasures();
		}
	}
	
	void OnMouseExit()
	{
		if(isQuitTreasures)
			transform.localScale = initialSize;
		else
			book.transform.localScale = initialSize;
	}
}
