/*
 * Button on a save slot that shrinks to 90% while pressed and, when released over it, either
 * erases the slot or starts a new game depending on isErase.
 */
using UnityEngine;

[System.Serializable]
public class SlotBtn : MonoBehaviour
{
	public SaveSlot SaveSlotScript;
	private Vector3 initialSize = Vector3.zero;
	public AudioClip sound;
	public bool isErase;
	
	public virtual void Start()
	{
		initialSize = transform.localScale;
	}
	
	public virtual void OnMouseDown()
	{
		if(sound)
			AudioSource.PlayClipAtPoint(sound, Vector3.zero);
		transform.localScale = initialSize * 0.9f;
	}
	
	public virtual void OnMouseUpAsButton()
	{
		transform.localScale = initialSize;
		
		if(isErase)
			SaveSlotScript.EraseSlot();
		else
			SaveSlotScript.CreateNewGame();
	}
	
	/// <summary>
	/// Dragging off the button restores its size.
	/// </summary>
	public virtual void OnMouseExit()
	{
		transform.localScale = initialSize;
	}
}
