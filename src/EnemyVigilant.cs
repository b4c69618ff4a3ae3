using UnityEngine;

public class EnemyVigilant : MonoBehaviour
{
	private Vector3 initialPos;
	public float xAmplitude = 1.1f;
	public float yAmplitude;
	public float timeInterval = 1.8f;

	/// <summary>
	/// Positions are world space, captured once, so moving the parent later does not move the path.
	/// </summary>
	void Start () 
	{
		//Setamos a parada original
		initialPos = transform.position;
		Walk1();
	}
	//Anda pro primeiro ponto da trajetória
	public void Walk1()
	{
		// Walk1 and Walk2 chain each other, swinging between initialPos plus and minus the
		// amplitudes forever.
		iTween.MoveTo(this.gameObject, iTween.Hash("position",new Vector3(initialPos.x + xAmplitude,initialPos.y + yAmplitude,initialPos.z),"time",timeInterval,"easetype","easeInOutQuad","oncomplete","Walk2"));
	}
	//Anda pro segundo ponto da trajetória
	public void Walk2()
	{
		iTween.MoveTo(this.gameObject, iTween.Hash("position",new Vector3(initialPos.x - xAmplitude,initialPos.y - yAmplitude,initialPos.z),"time",timeInterval,"easetype","easeInOutQuad","oncomplete","Walk1"));
	}
}
