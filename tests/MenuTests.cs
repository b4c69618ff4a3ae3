/*
 * Drives scene 1 through the base class helpers and checks what its buttons, slot panels and
 * decorations leave behind: transforms, PlayerPrefs keys, the loaded level and the host log. Most
 * tests call Load(1) first, so each check starts from a fresh scene, and PlayerPrefs written
 * before that call are what the scene reads when it starts.
 */
using UnityEngine;
using Xunit;

public class MenuTests : Game
{
	[Fact]
	public void J6_PlayButtonShrinksWithItsSoundAndLoadsTheMap()
	{
		Load(1);
		var play = Go("play");
		// The press shrinks the button to 0.8 and the exit restores 1, so the shrink lasts only
		// while the pointer holds it.
		play.SendMessage("OnMouseDown");
		Assert.Equal(0.8f, play.transform.localScale.x, 4);
		Assert.True(Heard("sound click"));
		play.SendMessage("OnMouseExit");
		Assert.Equal(1f, play.transform.localScale.x);
		Click("play");
		Assert.Equal(2, Application.loadedLevel);
		// Each way into scene 2 (the click, the Start button) and the Escape quit is checked from
		// a reloaded scene 1, so one route's level change cannot carry into the next.
		Load(1);
		Host.Button("Start");
		Assert.Equal(2, Application.loadedLevel);
		Load(1);
		Host.Key(KeyCode.Escape);
		Assert.True(Heard("quit"));
	}

	[Fact]
	public void J7_BackButtonSlidesTheSlotsAway()
	{
		Application.LoadLevel(1);
		Host.Frame();
		Assert.Equal(-5.189747f, Go("back").transform.localPosition.x);
		Go("menu").SendMessage("ShowSlots");
		Host.Wait(1.1f);
		Assert.Equal(-12.5f, Go("menu").transform.position.x);
		Assert.Equal(0f, Go("slots").transform.position.x);
		Click("back");
		Host.Wait(1.1f);
		Assert.Equal(0f, Go("menu").transform.position.x);
		Assert.Equal(12.5f, Go("slots").transform.position.x);
	}

	/// <summary>
	/// Each row pairs a screen size with the back button's expected x: from ratio 1.33 (1024×768)
	/// up to ratio 2 (2000×1000), a wider screen puts the button further left, reaching -5.
	/// </summary>
	[Theory]
	[InlineData(1024, 768, -3.84f)]
	[InlineData(1440, 1000, -4.21f)]
	[InlineData(1600, 1000, -4.58f)]
	[InlineData(2000, 1000, -5f)]
	public void BackButtonTakesXByScreenRatio(int width, int height, float x)
	{
		Screen.width = width;
		Screen.height = height;
		Load(1);
		Assert.Equal(x, Go("back").transform.localPosition.x);
	}

	[Fact]
	public void J8_SavedSlotShowsOccupied()
	{
		PlayerPrefs.SetInt("SlotSaved2", 1);
		Load(1);
		Assert.True(Go("slot2Occupied").activeSelf);
		Assert.True(Go("erase2").activeSelf);
		Assert.False(Go("slot2Empty").activeSelf);
		Assert.False(Go("slot1Occupied").activeSelf);
	}

	[Fact]
	public void J9_NewGameMarksTheSlotSaved()
	{
		Load(1);
		Go("newGame1").SendMessage("OnMouseDown");
		Assert.Equal(0.9f, Go("newGame1").transform.localScale.x, 4);
		Click("newGame1");
		Assert.Equal(1, PlayerPrefs.GetInt("SlotSaved1"));
		Assert.True(Go("slot1Occupied").activeSelf);
		Assert.False(Go("slot1Empty").activeSelf);
	}

	/// <summary>
	/// The slot character is appended to each key except the stage-state key, where it sits inside:
	/// Keys('1') gives "Treasure981" and "StageState_Slot1level3".
	/// </summary>
	static string[] Keys(char s) => new[] { "Treasure98" + s, "Star1_animated3" + s, "Star33" + s, "CompletedStage3" + s, "Record4" + s, "StageState_Slot" + s + "level3", "HigherStage" + s, "LoadStage" + s };

	[Fact]
	public void J10_EraseWipesOnlyThatSlot()
	{
		// Iterating the string "12" yields the chars '1' and '2', which join the key names as
		// digits.
		foreach (var slot in "12")
		{
			PlayerPrefs.SetInt("SlotSaved" + slot, 1);
			foreach (var key in Keys(slot))
				PlayerPrefs.SetInt(key, 1);
		}
		Load(1);
		Click("erase1");
		Assert.Equal(0, PlayerPrefs.GetInt("SlotSaved1"));
		Assert.All(Keys('1'), key => Assert.Equal(0, PlayerPrefs.GetInt(key)));
		// Slot 2's keys still reading 1 shows that the erase touched only slot 1.
		Assert.All(Keys('2'), key => Assert.Equal(1, PlayerPrefs.GetInt(key)));
		Assert.True(Go("slot1Empty").activeSelf);
		Assert.False(Go("erase1").activeSelf);
	}

	[Fact]
	public void J11_PlayingASlotCountsAPlayerAndOpensTheMap()
	{
		PlayerPrefs.SetInt("SlotSaved2", 1);
		PlayerPrefs.SetInt("nPlayers", 4);
		Load(1);
		Click("playSlot2");
		Assert.Equal(2, PlayerPrefs.GetInt("currentSlot"));
		// Four stored players become five, and 5 is the index in the new player's keys.
		Assert.Equal(5, PlayerPrefs.GetInt("nPlayers"));
		Assert.Equal(2, PlayerPrefs.GetInt("PlayerChooseSlot5"));
		Assert.True(PlayerPrefs.GetFloat("StartTime5") > 0);
		// With -1 as the default, reading 0 proves the key was written and is not merely absent.
		Assert.Equal(0, PlayerPrefs.GetInt("TryOrder_player5", -1));
		Assert.Equal(2, Application.loadedLevel);
	}

	[Fact]
	public void J12_LikeUsOpensThePage()
	{
		Load(1);
		Go("likeUs").SendMessage("OnMouseDown");
		Assert.Contains(Host.log, l => l.StartsWith("open URL http"));
	}

	[Fact]
	public void J13_MenuDecorationsMove()
	{
		Load(1);
		var bat = Go("menuBat");
		float y = bat.transform.localPosition.y;
		Host.Wait(1.1f);
		// The bat bobs 0.1 down by 1.1 s and 0.1 above its start by 2.2 s, checked to three
		// decimals.
		Assert.Equal(y - 0.1f, bat.transform.localPosition.y, 3);
		Host.Wait(1.1f);
		Assert.Equal(y + 0.1f, bat.transform.localPosition.y, 3);
		string sprite = bat.GetComponent<SpriteRenderer>().sprite.name;
		Host.Wait(0.25f);
		Assert.NotEqual(sprite, bat.GetComponent<SpriteRenderer>().sprite.name);
		// After CancelFlap the sprite must hold for 0.5 s, twice the gap in which it changed
		// before.
		bat.SendMessage("CancelFlap");
		sprite = bat.GetComponent<SpriteRenderer>().sprite.name;
		Host.Wait(0.5f);
		Assert.Equal(sprite, bat.GetComponent<SpriteRenderer>().sprite.name);
		float z = Go("rotate").transform.localEulerAngles.z;
		Host.Wait(1);
		// The rotation gains 100 degrees per second, checked to one decimal.
		Assert.Equal(z + 100, Go("rotate").transform.localEulerAngles.z, 1);
		Assert.InRange(Go("background").renderer.material.mainTextureOffset.x, 0, 1);
		Host.Wait(1);
		Assert.InRange(Go("background").renderer.material.mainTextureOffset.x, 0, 0.55f);
	}
}
