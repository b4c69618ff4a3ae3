using UnityEngine;

public class BtnStage : MonoBehaviour
{
	public map mapScript; 
	public int loadLevel = 1;
	
	public SpriteRenderer stars;
	public Sprite[] starsSprites;
	
	private Vector3 initialSize = Vector3.zero;
	
	public AudioClip sound;
	public bool enlargeOnTap = false;
	
	private Vector3 mouseDownPos;
	public bool isReplayBtn;
	public bool isNextBtn;

	/// <summary>
	/// Stars are stored per star number, stage and slot; starCounter ends between 0 and 3.
	/// </summary>
	void Start () 
	{
		//Setamos o tamanho inicial
		initialSize = transform.localScale;
		
		//Setamos o count de estrelas
		int starCounter = 0;
		
		//Valses que computam a soma de estrelas ( Se for 1, adiciona 1 )
		if(PlayerPrefs.GetInt("Star1" + loadLevel.ToString() + PlayerPrefs.GetInt("currentSlot").ToString()) == 1)
			starCounter ++;
		
		// Each star key is only counted when it holds exactly 1.
		if(PlayerPrefs.GetInt("Star2" + loadLevel.ToString() + PlayerPrefs.GetInt("currentSlot").ToString()) == 1)
			starCounter ++;
			
		if(PlayerPrefs.GetInt("Star3" + loadLevel.ToString() + PlayerPrefs.GetInt("currentSlot").ToString()) == 1)
			starCounter ++;
		
		//Mudamos as estrelas do fundo de acordo com o numero total
		if(starsSprites != null && starCounter < starsSprites.Length)
			stars.sprite = starsSprites[starCounter];
	}
	
	
	void OnMouseDown()
	{
		// On scene 2 presses are ignored while the info pop-up is open.
		if(Application.loadedLevel == 2 && PlayerPrefs.GetInt("InfoOpenned") == 1)
			return;
		//Som do botão
		if(sound)
			AudioSource.PlayClipAtPoint(sound,Vector3.zero);
		//Se aumenta ou diminui o tamanho
		if(enlargeOnTap)
			transform.localScale = initialSize * 1.2f;
		else
			transform.localScale = initialSize * 0.8f;
		
		//Setamos a posição em que o player tocou
		mouseDownPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
	}
	/// <summary>
	/// OnMouseUp also fires when released off the button, unlike OnMouseUpAsButton.
	/// </summary>
	void OnMouseUp()
	{
		if(isReplayBtn)
			Application.LoadLevel(Application.loadedLevel);
		else if(isNextBtn)
		{
			// Next only loads if a following scene exists; on the last scene nothing happens.
			if(Application.loadedLevel + 1 < Application.levelCount)
			{
				Application.LoadLevel(Application.loadedLevel + 1);
				// Saves the next scene index minus 3 as the stage; this matches the loadLevel - 3
				// stage indices used on the map.
				PlayerPrefs.SetInt("stage" + PlayerPrefs.GetInt("currentSlot").ToString(),Application.loadedLevel + 1 - 3);
				PlayerPrefs.Save();
			}
		}
		//Se for do mapa
		else if(Application.loadedLevel == 2)
		{
			//Só rolaremos se o player não dragar
			if(Vector3.Distance(mouseDownPos,Camera.main.ScreenToWorldPoint(Input.mousePosition)) < 0.1f)
				if(PlayerPrefs.GetInt("InfoOpenned") == 0)
				
					if(PlayerPrefs.GetInt("LoadStage" + PlayerPrefs.GetInt("currentSlot").ToString(),3) != loadLevel)
						mapScript.MoveBatTo(loadLevel - 3);
					else
						mapScript.DirectOpenInfo(loadLevel - 3);
		}
		else
			Application.LoadLevel(loadLevel);
		
		transform.localScale = initialSize;
	}
	
	void ShowInfo()
	{
		
	}
}
