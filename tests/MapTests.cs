/*
 * Checks the map scene, level 2, for slot 1. Map writes the slot's stage, highest stage and
 * stage-to-load prefs and then loads the map. Each test taps, drags and presses buttons and keys
 * through the host and waits simulated time. Results are read from the bat's local position, the
 * swipe panel, the InfoOpenned pref and the loaded level. Stage 0 sits at bat x 0 and stage 1 at x
 * 3, and the bat flies to a stage for about a second before its info opens.
 */
using UnityEngine;
using Xunit;

public class MapTests : Game
{
	/// <summary>
	/// loadStage defaults to 3, and a tap on a stage sets it, as J16 shows with 4 for stage 1.
	/// </summary>
	static void Map(int stage, int higherStage, int loadStage = 3)
	{
		PlayerPrefs.SetInt("stage1", stage);
		PlayerPrefs.SetInt("HigherStage1", higherStage);
		PlayerPrefs.SetInt("LoadStage1", loadStage);
		Load(2);
	}

	static float BatX => Go("mapBat").transform.localPosition.x;
	static bool InfoOpen => PlayerPrefs.GetInt("InfoOpenned") == 1;

	[Fact]
	public void J14_MapOpensWithTheBatAtTheSlotsStage()
	{
		// The pref is set beforehand so the test shows that the map's start clears it.
		PlayerPrefs.SetInt("InfoOpenned", 1);
		Map(1, 4, 4);
		Assert.False(InfoOpen);
		Assert.Equal(3f, BatX);
		Assert.Equal(-3.672315f, Go("swipe").transform.position.x, 4);
		Assert.True(Go("stage1").activeSelf);
		Assert.Same(Get<map>("map"), Get<BtnStage>("stage1/BtnStage").mapScript);
		// The bat bobs, and its y falls by 0.03 to 0.1 within 0.6 s.
		float y = Go("mapBat").transform.localPosition.y;
		Host.Wait(0.6f);
		Assert.InRange(y - Go("mapBat").transform.localPosition.y, 0.03f, 0.1f);
	}

	[Fact]
	public void J15_ButtonsShowTheirStars()
	{
		PlayerPrefs.SetInt("Star131", 1);
		PlayerPrefs.SetInt("Star331", 1);
		PlayerPrefs.SetInt("Star232", 1);
		Map(0, 0);
		Assert.Equal("stars2", Get<SpriteRenderer>("stage0/stars").sprite.name);
		Assert.Equal("stars2", Get<SpriteRenderer>("quickPlayStars").sprite.name);
		Assert.False(Go("stage1").activeSelf);
	}

	[Fact]
	public void J16_TappingAStageFliesTheBatThereAndOpensItsInfo()
	{
		Map(0, 4);
		Click("stage1/BtnStage");
		Assert.Equal(4, PlayerPrefs.GetInt("LoadStage1"));
		Assert.False(InfoOpen);
		Host.Wait(1);
		Assert.Equal(3f, BatX);
		Assert.Equal(1, PlayerPrefs.GetInt("stage1"));
		Assert.True(InfoOpen);
		Host.Wait(1.5f);
		Assert.Equal(new Vector3(3, 0.7f), Go("mapBat").transform.localPosition);
		// With the info open, tapping another stage leaves the stage to load at 4.
		Click("stage0/BtnStage");
		Host.Wait(1);
		Assert.Equal(4, PlayerPrefs.GetInt("LoadStage1"));
	}

	[Fact]
	public void TappingTheBatsStageOpensItsInfoAtOnceAndADragDoesNothing()
	{
		Map(0, 4);
		// A drag over the button is not a tap, so nothing flies or opens; a tap on the bat's own
		// stage then opens its info without a flight.
		Host.Drag(Go("stage1/BtnStage"), new Vector2(0.5f, 0.5f), new Vector2(0.55f, 0.5f), 0.3f);
		Host.Wait(1);
		Assert.Equal(3, PlayerPrefs.GetInt("LoadStage1"));
		Assert.False(InfoOpen);
		Click("stage0/BtnStage");
		Assert.True(InfoOpen);
	}

	[Fact]
	public void J17_StageInfoShowsMinimapStarsAndTimes()
	{
		// German culture writes decimals with a comma, yet the times must still read with a colon
		// and three digits.
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
		PlayerPrefs.SetInt("Star241", 1);
		PlayerPrefs.SetFloat("Record41", 12.5f);
		Ask("bat_insertRecord.php", 4, "20.25");
		Map(0, 4);
		Click("stage1/BtnStage");
		Host.Wait(1.5f);
		Assert.Equal("minimap1", Go("minimapQuad").renderer.material.mainTexture.name);
		Assert.Equal(2.6f, Go("minimap").transform.localScale.x);
		Assert.False(Go("infoStar1").activeSelf);
		Assert.True(Go("infoStar2").activeSelf);
		Assert.Equal("YOUR BEST: 12:500", Text("yourBest"));
		// The posted record of 20.25 is slower than the slot's own best of 12.5, and the panel
		// shows 12.5.
		Assert.Equal("RECORD: 12:500", Text("record"));
		Assert.False(Shown("loading"));
		Assert.Equal(1f, Go("stageinfo").transform.localScale.x);
		Ask("bat_insertRecord.php", 4, "5.25");
		// O closes the info and X opens it again, which fetches the new record of 5.25.
		Host.Button("O");
		Host.Button("X");
		Host.Frame();
		Assert.Equal("RECORD: 05:250", Text("record"));
	}

	[Fact]
	public void J18_ClosingTheInfoShrinksIt()
	{
		Map(0, 4);
		Click("stage0/BtnStage");
		Host.Wait(0.5f);
		Click("closeInfo");
		Assert.False(InfoOpen);
		Host.Wait(0.3f);
		Assert.Equal(0f, Go("stageinfo").transform.localScale.x);
		// X reopens the info and O closes it again, so the map stays loaded; J20 shows a second O
		// going back to the menu.
		Host.Button("X");
		Host.Button("O");
		Assert.False(InfoOpen);
		Assert.Equal(2, Application.loadedLevel);
		Host.Wait(0.5f);
		Assert.Equal(0f, Go("stageinfo").transform.localScale.x);
	}

	[Fact]
	public void J19_PlayLoadsTheChosenStage()
	{
		Load(2);
		Click("playStage");
		Assert.Equal(3, Application.loadedLevel);
		Map(0, 4);
		Click("stage1/BtnStage");
		Host.Wait(1.1f);
		Click("playStage");
		Assert.Equal(4, Application.loadedLevel);
		Map(0, 4);
		Click("stage0/BtnStage");
		Host.Button("Start");
		Assert.Equal(3, Application.loadedLevel);
	}

	[Fact]
	public void J20_MapKeysStepTheBatWithinTheUnlockedStages()
	{
		Map(0, 3);
		Host.Button("RightArrow");
		Host.Wait(1);
		Assert.Equal(3f, BatX);
		Assert.Equal(-3.672315f, Go("swipe").transform.position.x, 1);
		Host.Button("RightArrow");
		Host.Axis("Horizontal", 1);
		Assert.Equal(4, PlayerPrefs.GetInt("LoadStage1"));
		Host.Axis("Horizontal", -1);
		Host.Axis("Horizontal", -1);
		Host.Button("LeftArrow");
		Host.Wait(1);
		Assert.Equal(0f, BatX);
		Host.Button("X");
		Assert.True(InfoOpen);
		Host.Button("O");
		Assert.False(InfoOpen);
		Host.Button("O");
		Assert.Equal(1, Application.loadedLevel);
		Map(0, 3);
		Host.Key(KeyCode.Escape);
		Assert.Equal(1, Application.loadedLevel);
		// An axis keeps its last value until it is set again, so it is reset before the next map
		// load.
		Host.Axis("Horizontal", 0);
		Map(1, 4, 4);
		Host.Button("RightArrow");
		Host.Axis("Horizontal", 1);
		Host.Button("X");
		Assert.True(InfoOpen);
		Assert.Equal(1, PlayerPrefs.GetInt("stage1"));
	}

	[Fact]
	public void J21_ArrivingFromNextFliesToTheStageAndOpensItsInfo()
	{
		PlayerPrefs.SetInt("GoToStage1", 1);
		Map(0, 4);
		Host.Wait(1);
		Assert.Equal(3f, BatX);
		Assert.True(InfoOpen);
		Assert.Equal(0, PlayerPrefs.GetInt("GoToStage1"));
		Assert.Equal(1, PlayerPrefs.GetInt("stage1"));
	}

	[Fact]
	public void J22_SwipeDragsAndGlidesWithinItsLimits()
	{
		Map(1, 4);
		var panel = Go("swipe").transform;
		// A tenth of the screen's width moves the panel 0.1 × 2 × 3.3 × 1920 / 1080 ≈ 1.1733 world
		// units at a camera size of 3.3. The slow 0.5 s drag leaves no glide, while the quick 0.1
		// s one below keeps moving after release.
		Host.Drag(Go("swipe"), new Vector2(0.5f, 0.5f), new Vector2(0.6f, 0.5f), 0.5f);
		float x = panel.position.x;
		Assert.Equal(-3.672315f + 1.1733f, x, 2);
		Host.Wait(0.5f);
		Assert.Equal(x, panel.position.x);
		Host.Drag(Go("swipe"), new Vector2(0.5f, 0.5f), new Vector2(0.55f, 0.5f), 0.1f);
		Assert.Equal(x + 0.5867f, panel.position.x, 2);
		x = panel.position.x;
		Host.Wait(0.5f);
		Assert.True(panel.position.x > x);
		// A drag across most of the screen to the right stops at x 0, the panel's limit.
		Host.Drag(Go("swipe"), new Vector2(0.1f, 0.5f), new Vector2(0.9f, 0.5f), 0.5f);
		Assert.Equal(0f, panel.position.x);
		Click("stage1/BtnStage");
		Host.Wait(1.1f);
		Host.Drag(Go("swipe"), new Vector2(0.5f, 0.5f), new Vector2(0.1f, 0.5f), 0.5f);
		Assert.Equal(0f, panel.position.x);
	}

	[Fact]
	public void J23_TreasuresSlideInAndOut()
	{
		PlayerPrefs.SetInt("Treasure11", 1);
		Map(0, 0);
		Assert.True(Shown("galery1Icon"));
		var swipe = Get<Swipe>("treasures");
		Click("btnBook");
		Assert.False(swipe.isActive);
		Host.Wait(0.3f);
		Assert.Equal(-0.4095993f, swipe.transform.position.y);
		Assert.True(swipe.isActive);
		Click("quitTreasures");
		Assert.False(swipe.isActive);
		Host.Wait(0.3f);
		Assert.Equal(-7f, swipe.transform.position.y);
	}

	[Fact]
	public void J24_BackToTheMenuSavesThePlayersTime()
	{
		PlayerPrefs.SetInt("nPlayers", 2);
		PlayerPrefs.SetFloat("StartTime2", 0.5f);
		Map(0, 0);
		Click("toMenu");
		Assert.Equal(Time.time - 0.5f, PlayerPrefs.GetFloat("TotalTime_player2"), 1);
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void AStageButtonOnTheMapPlaysOnATapOnly()
	{
		Map(1, 4);
		Assert.Equal(-5.066254f, Go("toMenu").transform.localPosition.x);
		// A drag on the quick-play button doesn't play, while a tap loads level 3 and sets the
		// slot's stage pref to 0.
		Host.Drag(Go("quickPlay"), new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.6f), 0.5f);
		Assert.Equal(2, Application.loadedLevel);
		Click("quickPlay");
		Assert.Equal(3, Application.loadedLevel);
		Assert.Equal(0, PlayerPrefs.GetInt("stage1"));
	}
}
