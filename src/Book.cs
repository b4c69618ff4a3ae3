/*
 * Bobs a treasure up and down by amplitude around its starting local height, or removes it at
 * start if the current save slot already marks it collected.
 */
using UnityEngine;

public class Book : MonoBehaviour
{
	private float initialY;
	
	public float amplitude = 0.1f;
	public float tempo = 1.1f;
	public int treasureId;

	void Start () 
	{
		// The key joins treasureId and the slot number; treasure 2 in slot 1 reads "Treasure21".
		if(PlayerPrefs.GetInt("Treasure"+treasureId.ToString()+PlayerPrefs.GetInt("currentSlot").ToString()) == 1)
		{
			Destroy(this.gameObject);
			return;
		}
		initialY = transform.localPosition.y;
		// BatDown and BatUp name each other as oncomplete, so the tweens alternate endlessly.
		BatDown();
	}
	
	public void BatUp()
	{
		iTween.MoveTo(this.gameObject, iTween.Hash("y",(initialY + amplitude),"time",tempo,"easetype","easeInOutQuad","oncomplete","BatDown","islocal",true));
	}
	
	public void BatDown()
	{
		iTween.MoveTo(this.gameObject, iTween.Hash("y",(initialY - amplitude),"time",tempo,"easetype","easeInOutQuad","oncomplete","BatUp","islocal",true));
	}
	
	public void CancelFlap()
	{
		CancelInvoke("FlapWing0");
		CancelInvoke("FlapWing1");
	}
	
	public void SaveTreasure()
	{
		PlayerPrefs.SetInt("Treasure"+treasureId.ToString()+PlayerPrefs.GetInt("currentSlot").ToString(),1);
		PlayerPrefs.Save();
	}
}
