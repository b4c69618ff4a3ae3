/*
 * Manages one save slot chosen by slotId: Start shows the occupied view when the slot's SlotSaved
 * flag is 1, CreateNewGame sets that flag, and EraseSlot deletes the slot's per-stage and general
 * keys, clears the flag and shows the empty view. Each write is followed by PlayerPrefs.Save so
 * changes are written out at once.
 */
using UnityEngine;

[System.Serializable]
public class SaveSlot : MonoBehaviour
{
	public int slotId;
	public SpriteText[] objsTxt;
	public SpriteText progressTxt;
	public GameObject slotEmpty;
	public GameObject btnErase;
	public GameObject slotOccupied;
	
	public virtual void Start()
	{
		if(PlayerPrefs.GetInt("SlotSaved"+slotId.ToString()) == 1)
			ShowSlotOccupied();
	}
	
	public virtual void EraseSlot()
	{		
		//stages
		for(int i=0; i<99; i++)
		{
			PlayerPrefs.DeleteKey("Treasure"+ i.ToString()+slotId.ToString());
			PlayerPrefs.DeleteKey("Star1_animated"+ i.ToString()+slotId.ToString());
			PlayerPrefs.DeleteKey("Star2_animated"+ i.ToString()+slotId.ToString());
			PlayerPrefs.DeleteKey("Star3_animated"+ i.ToString()+slotId.ToString());
			PlayerPrefs.DeleteKey("StageState_Slot"+slotId.ToString()+"level"+ i.ToString());
			PlayerPrefs.DeleteKey("Star1"+ i.ToString()+slotId.ToString());
			PlayerPrefs.DeleteKey("Star2"+ i.ToString()+slotId.ToString());
			PlayerPrefs.DeleteKey("Star3"+ i.ToString()+slotId.ToString());
			PlayerPrefs.DeleteKey("CompletedStage"+ i.ToString()+slotId.ToString());
			PlayerPrefs.DeleteKey("Record"+ i.ToString()+slotId.ToString());
		}
		//information
		PlayerPrefs.DeleteKey("stage"+slotId.ToString());
		PlayerPrefs.DeleteKey("GoToStage"+slotId.ToString());
		PlayerPrefs.DeleteKey("CurrentTime"+slotId.ToString());
		PlayerPrefs.DeleteKey("HigherStage"+slotId.ToString());
		PlayerPrefs.DeleteKey("LoadStage"+slotId.ToString());

		// The flag is set to 0 rather than deleted; Start treats only 1 as occupied, so both leave
		// the slot shown as empty.
		PlayerPrefs.SetInt("SlotSaved"+slotId.ToString(), 0);
		
		PlayerPrefs.Save();
		ShowSlotEmpty();
	}
	
	public virtual void CreateNewGame()
	{
		PlayerPrefs.SetInt("SlotSaved"+slotId.ToString(), 1);
		PlayerPrefs.Save();
		
		ShowSlotOccupied();
	}
	
	public virtual void ShowSlotEmpty()
	{
		slotEmpty.SetActive(true);
		slotOccupied.SetActive(false);
		btnErase.SetActive(false);
	}	
	
	public virtual void ShowSlotOccupied()
	{
		slotEmpty.SetActive(false);
		slotOccupied.SetActive(true);
		btnErase.SetActive(true);
	}
}
