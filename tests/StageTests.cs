/*
 * Loads stage scenes with chosen PlayerPrefs, plays them through simulated keys, touches, contacts
 * and waits, then checks the bat, the stage objects, the camera, the pause and end screens and the
 * per-try statistics in PlayerPrefs. Stage seeds two players and a stage state under slot 1 before
 * loading, so statistics keys name player 2 and the stage, and the try number grows with each load
 * inside one test. The state picks the run: 0 collects drops, 1 carries the orb and 2 races the
 * clock. Finish skips the drops by showing the finish object and entering it.
 */
using UnityEngine;
using Xunit;

public class StageTests : Game
{
	static bat Bat => Get<bat>("bat");
	static Rigidbody2D Body => Get<Rigidbody2D>("bat");
	static string Sprite(string name) => Get<SpriteRenderer>(name).sprite.name;
	/// <summary>
	/// Samples the sprite name each frame for the given time and returns how many distinct names
	/// appeared: a flapping bat gives 2, a still sprite gives 1.
	/// </summary>
	static int Sprites(string name, float seconds)
	{
		var seen = new System.Collections.Generic.HashSet<string>();
		// The sample is taken before each Host.Frame, and t advances one frame time per step, so
		// the loop covers about seconds / frameTime frames.
		for (float t = 0; t < seconds; t += Host.frameTime, Host.Frame())
			seen.Add(Sprite(name));
		return seen.Count;
	}

	static Vector3 At(string name) => Go(name).transform.position;

	static void Stage(int state, int level = 3)
	{
		PlayerPrefs.SetInt("nPlayers", 2);
		PlayerPrefs.SetInt("StageState_Slot1level" + level, state);
		Load(level);
	}

	static void Finish()
	{
		Go("finish").SetActive(true);
		Enter("bat", "finish");
	}

	/// <summary>
	/// The velocity goes along with the contact, so a test can choose the impact direction.
	/// </summary>
	static void Hit(string other, float vx = 0, float vy = 0) => Host.Contact(Go("bat"), Go(other), "OnCollisionEnter2D", new Vector2(vx, vy));

	[Fact]
	public void J25_StageStartRecordsTheTryAndHovers()
	{
		// From a stored try order of 4, the load raises it to 5 and stores 5 for try 1.
		PlayerPrefs.SetInt("TryOrder_player2", 4);
		PlayerPrefs.SetInt("InfoOpenned", 1);
		Stage(0);
		Assert.Equal(1, PlayerPrefs.GetInt("nTimes_player2stage3"));
		Assert.Equal(5, PlayerPrefs.GetInt("TryOrder_player2"));
		Assert.Equal(5, PlayerPrefs.GetInt("TryOrder_player2stage3try1"));
		Assert.NotEqual("", PlayerPrefs.GetString("TryDateTime_player2stage3try1"));
		Assert.Equal(3, PlayerPrefs.GetInt("PlayerMaxStage_player2"));
		// The -1 default makes the 0 prove that the objective key was written.
		Assert.Equal(0, PlayerPrefs.GetInt("Objective_player2stage3try1", -1));
		Assert.Equal(0, PlayerPrefs.GetInt("InfoOpenned"));
		// Gravity stays at zero until the first flap, so the bat hovers, bobbing down to -0.1
		// within a second.
		Assert.Equal(0f, Body.gravityScale);
		Assert.False(Go("finish").activeSelf || Go("orb").activeSelf || Go("clock").activeSelf);
		Assert.Equal("00/03", Text("dropsTxt"));
		Host.Wait(1);
		Assert.Equal(-0.1f, At("bat").y, 3);
		Assert.Equal(2, Sprites("bat", 0.5f));
	}

	[Fact]
	public void J26_FlapsLaunchTheBatAndCountTaps()
	{
		Stage(0);
		// A right flap turns gravity on and sets x velocity 1.5; the touch at (0.2, 0.5) gives
		// -1.5.
		Host.Key(KeyCode.RightArrow);
		Assert.Equal(1, Body.gravityScale);
		Assert.Equal(1.5f, Body.velocity.x);
		Assert.True(Heard("sound flap"));
		Assert.Equal("bat1", Sprite("bat"));
		Assert.False(Go("thumb1").activeSelf);
		Assert.True(Go("thumb0").activeSelf);
		Host.Wait(0.1f);
		Assert.Equal("bat0", Sprite("bat"));
		Host.Touch(0.2f, 0.5f);
		Assert.Equal(-1.5f, Body.velocity.x);
		Assert.False(Go("thumb0").activeSelf);
		Host.Button("JumpRight");
		Host.Key(KeyCode.D);
		// The arrow key, the JumpRight button and D make 3 right taps; the touch is the only left
		// tap.
		Assert.Equal(3, PlayerPrefs.GetInt("nTapsDir_player2stage3try1"));
		Assert.Equal(1, PlayerPrefs.GetInt("nTapsEsq_player2stage3try1"));
		PlayerPrefs.SetInt("InfoOpenned", 1);
		Host.Key(KeyCode.A);
		Bat.canControl = false;
		PlayerPrefs.SetInt("InfoOpenned", 0);
		Host.Key(KeyCode.A);
		// Neither A press counts: one came while InfoOpenned was 1, the other while canControl was
		// false.
		Assert.Equal(1, PlayerPrefs.GetInt("nTapsEsq_player2stage3try1"));
	}

	[Fact]
	public void J27_DropsCountUpAndTheLastShowsTheFinish()
	{
		Stage(0);
		Assert.Equal(5.53601f, Go("totalDrops").transform.localPosition.x);
		Enter("bat", "drop0");
		Assert.Equal("01/03", Text("dropsTxt"));
		Assert.False(Shown("drop0"));
		// Enter returns false once drop0 is gone, so one drop cannot count twice.
		Assert.False(Enter("bat", "drop0"));
		Assert.NotNull(Go("dropPieces"));
		Assert.Contains(Host.log, l => l.StartsWith("sound drop"));
		Enter("bat", "drop1");
		// After two of the three drops, the finish and its sound are still held back.
		Assert.False(Go("finish").activeSelf);
		Assert.False(Heard("sound sword"));
		Enter("bat", "drop2");
		Assert.Equal("03/03", Text("dropsTxt"));
		Assert.True(Go("finish").activeSelf);
		Assert.True(Heard("sound sword"));
		// A stage with no finish object still counts its last drop.
		Stage(0);
		Bat.heart = null;
		for (int i = 0; i < 3; i++)
			Enter("bat", "drop" + i);
		Assert.Equal("03/03", Text("dropsTxt"));
	}

	[Fact]
	public void J28_FinishSavesTheStarAndProgressThenShowsTheEndScreen()
	{
		Stage(0);
		Host.Wait(0.5f);
		Finish();
		Assert.Equal(1, PlayerPrefs.GetInt("StageState_Slot1level3"));
		Assert.Equal(1, PlayerPrefs.GetInt("Star131"));
		Assert.Equal(1, PlayerPrefs.GetInt("CompletedStage31"));
		Assert.Equal(3, PlayerPrefs.GetInt("HigherStage1"));
		// The -1 default makes the 0 prove the time was written; a run without the clock stores 0
		// for both the time and the record.
		Assert.Equal(0f, PlayerPrefs.GetFloat("CurrentTime1", -1));
		Assert.Equal(0f, PlayerPrefs.GetFloat("Record31"));
		Assert.True(PlayerPrefs.GetFloat("TryDuration_player2stage3try1") > 0);
		Assert.True(Body.isKinematic && Bat.gameOver);
		Assert.True(Heard("sound win"));
		Assert.False(Go("thumb0").activeSelf || Go("thumb1").activeSelf);
		Assert.False(Go("endScreen").activeSelf);
		// A second later the bat has moved to x 4 and the end screen is up.
		Host.Wait(1);
		Assert.Equal(4f, At("bat").x);
		Assert.True(Go("endScreen").activeSelf);
	}

	[Fact]
	public void EachFinishRaisesTheStateAndGivesItsStar()
	{
		Stage(1);
		Finish();
		// A finish moves state 1 to 2 and gives star 2, without star 1; from state 2 the state
		// stays 2 and star 3 is given.
		Assert.Equal(2, PlayerPrefs.GetInt("StageState_Slot1level3"));
		Assert.Equal(1, PlayerPrefs.GetInt("Star231"));
		Assert.Equal(0, PlayerPrefs.GetInt("Star131"));
		Stage(2);
		Finish();
		Assert.Equal(2, PlayerPrefs.GetInt("StageState_Slot1level3"));
		Assert.Equal(1, PlayerPrefs.GetInt("Star331"));
		// The key ends in try2 because this is the stage's second load in the test.
		Assert.Equal("0.000", PlayerPrefs.GetString("ClockTime_player2stage3try2"));
		PlayerPrefs.SetInt("HigherStage1", 4);
		Stage(2);
		Finish();
		// A higher stage already stored as 4 is not lowered to 3.
		Assert.Equal(4, PlayerPrefs.GetInt("HigherStage1"));
	}

	[Fact]
	public void J29_EndScreenAnimatesNewStarsOnce()
	{
		Stage(0);
		Assert.Equal(-4.49f, Go("thumb0").transform.localPosition.x);
		Assert.Equal(-4.9f, Go("quit").transform.localPosition.x);
		// Star 1 is earned and already animated, star 2 is earned but not yet animated, and star 3
		// is not earned.
		PlayerPrefs.SetInt("Star131", 1);
		PlayerPrefs.SetInt("Star231", 1);
		PlayerPrefs.SetInt("Star1_animated31", 1);
		Go("gameover").SendMessage("ShowEndScreen");
		Host.Frame();
		Assert.False(Go("quit").activeSelf);
		// Star 1 starts at scale 1 since it was animated, star 2 starts at 15 to shrink in, and
		// star 3 stays hidden.
		Assert.Equal(1f, Go("star1").transform.localScale.x);
		Assert.Equal(15f, Go("star2").transform.localScale.x);
		Assert.True(Go("orbReplay").activeSelf && Go("clockReplay").activeSelf);
		Assert.False(Go("star3").activeSelf);
		Host.Wait(0.45f);
		Assert.True(Heard("sound star2"));
		Assert.False(Heard("sound star1"));
		// By 1.05 s star 2 has reached scale 1, and its animated flag is saved so it will not
		// animate again.
		Host.Wait(0.6f);
		Assert.Equal(1f, Go("star2").transform.localScale.x);
		Assert.Equal(1, PlayerPrefs.GetInt("Star2_animated31"));
		Assert.False(Shown("yourTime"));
		PlayerPrefs.SetInt("Star331", 1);
		PlayerPrefs.SetFloat("CurrentTime1", 7.25f);
		Go("gameover").SendMessage("ShowEndScreen");
		Host.Wait(0.1f);
		Assert.Equal(7f, Go("star3").transform.localScale.x, 0);
		Assert.Equal(0f, Go("record").transform.localPosition.x);
		Assert.True(Shown("record") && Shown("yourBest"));
		// 7.25 seconds shows as two-digit seconds and three-digit milliseconds: 07:250.
		Assert.Equal("YOUR TIME: 07:250", Text("yourTime"));
		Host.Button("O");
		Assert.Equal(2, Application.loadedLevel);
	}

	[Fact]
	public void J30_EndScreenShowsTheRecordsAndABetterTime()
	{
		// A culture that writes decimal commas checks that the shown times keep their colon and
		// that the server value keeps a point.
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
		Stage(2);
		// With no local best and no record yet, both lines show a dash.
		Assert.Equal("YOUR BEST: -", Text("yourBest"));
		Assert.Equal("RECORD: -", Text("record"));
		Assert.False(Shown("loading"));
		Ask("bat_insertRecord.php", 3, "30");
		PlayerPrefs.SetFloat("Record31", 20.5f);
		Stage(2);
		// With 30 given to the insert call and a local best of 20.5, the record line shows 20:500,
		// the smaller time.
		Assert.Equal("YOUR BEST: 20:500", Text("yourBest"));
		Assert.Equal("RECORD: 20:500", Text("record"));
		Enter("bat", "clock");
		Assert.True(Shown("record"));
		Assert.False(Shown("loading"));
		Host.Wait(2);
		for (int i = 0; i < 3; i++)
			Enter("bat", "drop" + i);
		Enter("bat", "finish");
		// A clock run of about two seconds beats 20.5, so it becomes the best and the record line
		// matches it.
		Assert.StartsWith("YOUR BEST: 02:", Text("yourBest"));
		Assert.Equal(Text("record").Replace("RECORD", "YOUR BEST"), Text("yourBest"));
		Host.Frame();
		Assert.StartsWith("2.", Ask("getRecord.php", 3));
		PlayerPrefs.DeleteKey("Record31");
		Stage(2);
		// With the local best deleted, the record line still shows the server's two-second time.
		Assert.StartsWith("RECORD: 02:", Text("record"));
		// With the server out of reach, the own best is the record.
		System.Environment.SetEnvironmentVariable("WWW_HOST", "localhost:1");
		PlayerPrefs.SetFloat("Record31", 20.5f);
		Stage(2);
		Assert.Equal("RECORD: 20:500", Text("record"));
		Assert.False(Shown("loading"));
	}

	[Fact]
	public void J31_OrbRunFocusesTheOrbThenTheBat()
	{
		Stage(1);
		var cam = Get<Camera>("camera");
		Assert.False(Go("drop0").activeSelf);
		// Before the orb run, the camera sits zoomed in at x 3 and the drops are hidden.
		Assert.Equal(0.57f, cam.orthographicSize);
		Assert.Equal(3f, cam.transform.position.x);
		Host.Key(KeyCode.D);
		// D gives no flap while the orb intro plays.
		Assert.False(Heard("sound flap"));
		Host.Wait(0.3f);
		Assert.True(Heard("sound popOrb"));
		Host.Wait(1.1f);
		Assert.Equal(5f, Go("orb").transform.localScale.x);
		Host.Wait(1.2f);
		// By about 2.6 s the camera has zoomed out to 3.3 and moved to x 0, and control and
		// following are back.
		Assert.Equal(3.3f, cam.orthographicSize);
		Assert.Equal(0f, cam.transform.position.x);
		Assert.True(Bat.canControl && Get<SmoothFollow2D>("camera").canFollow);
		Enter("bat", "orb");
		Assert.True(Go("finish").activeSelf);
		Assert.Same(Go("bat").transform, Go("orb").transform.parent);
		// Taking the orb shows the finish and parents the orb to the bat, 0.06 above it.
		Assert.Equal(0.06f, Go("orb").transform.localPosition.y);
	}

	[Fact]
	public void J32_AHitBreaksTheCarriedOrb()
	{
		Stage(1);
		Host.Wait(0.5f);
		Enter("bat", "orb");
		Hit("ceiling");
		Assert.NotNull(Go("orbPieces"));
		Assert.True(Heard("sound orbCrash"));
		Assert.False(Go("finish").activeSelf);
		Assert.Null(Go("orb").transform.parent);
		// The broken orb returns to x 3, unparented at scale 0, and cannot be taken until it
		// regrows to 5 after 1.5 s.
		Assert.Equal(3f, At("orb").x);
		Assert.Equal(0f, Go("orb").transform.localScale.x);
		Assert.Equal(1, PlayerPrefs.GetInt("OrbBroked_player2stage3try1"));
		Assert.False(Enter("bat", "orb"));
		Host.Wait(1.5f);
		Assert.Equal(5f, Go("orb").transform.localScale.x);
		Assert.True(Enter("bat", "orb"));
		// On a stage with no finish object the orb breaks all the same.
		Bat.heart = null;
		// The half-second wait clears the gap between hits that J34 checks before the orb is hit
		// again.
		Host.Wait(0.5f);
		Hit("ceiling");
		Assert.Null(Go("orb").transform.parent);
	}

	[Fact]
	public void J33_ClockRunTimesTheDrops()
	{
		Stage(2);
		Assert.False(Shown("drop0"));
		Enter("bat", "clock");
		Assert.True(Shown("drop0"));
		Assert.True(Shown("timer") && Shown("record") && Shown("yourBest"));
		// The clock run leaves a single life and removes the clock.
		Assert.Equal(1, Bat.nLives);
		Assert.Null(Go("clock"));
		Host.Wait(1.5f);
		// After 1.5 s the timer reads 01:5 followed by two digits.
		Assert.Matches("^01:5[0-9]{2}$", Text("timer"));
		for (int i = 0; i < 3; i++)
			Enter("bat", "drop" + i);
		Enter("bat", "finish");
		Assert.Equal(1, PlayerPrefs.GetInt("Star331"));
		// The finish stores the timer value as both the record and the current time.
		Assert.Equal(Bat.timer, PlayerPrefs.GetFloat("Record31"));
		Assert.Equal(Bat.timer, PlayerPrefs.GetFloat("CurrentTime1"));
	}

	[Fact]
	public void J34_AHitCostsALifeOncePerHalfSecond()
	{
		Stage(0);
		Host.Key(KeyCode.D);
		Hit("wall", 2, 0);
		Assert.Equal(7, Bat.nLives);
		Assert.Equal("life7", Sprite("life"));
		Assert.True(Shown("life"));
		Assert.Equal("batClosed0", Sprite("bat"));
		// The hit at x velocity 2 sends the bat back at -0.4, and the camera gets a tween.
		Assert.Equal(-0.4f, Body.velocity.x, 3);
		Assert.Equal(1, PlayerPrefs.GetInt("nHits_player2stage3try1"));
		Assert.StartsWith("(", PlayerPrefs.GetString("hitPos1_player2stage3try1"));
		Assert.NotNull(Go("camera").GetComponent<iTween>());
		Hit("vigilant");
		// The vigilant hit comes too soon after the last one, so no life goes.
		Assert.Equal(7, Bat.nLives);
		Host.Wait(0.4f);
		Assert.Equal("bat0", Sprite("bat"));
		Host.Wait(0.1f);
		Go("bat").transform.position = new Vector3(0, 1);
		Hit("ceiling", 0, 3);
		// Half a second after the first hit, a hit counts again: 7 lives become 6, with the same
		// -0.4 rebound.
		Assert.Equal(6, Bat.nLives);
		Assert.Equal(-0.4f, Body.velocity.x, 3);
		Host.Wait(1);
		Assert.False(Shown("life"));
	}

	[Fact]
	public void J35_TheLastLifeEndsTheRunUntilARestart()
	{
		Stage(0);
		Bat.nLives = 1;
		Hit("door", 3, 6);
		Assert.Equal("batDead", Sprite("bat"));
		Assert.True(Bat.gameOver);
		Assert.Equal(1, PlayerPrefs.GetInt("Died_player2stage3try1"));
		Assert.Equal(1f, Body.velocity.x, 1);
		Host.Wait(0.5f);
		Assert.Equal("batDead", Sprite("bat"));
		Assert.True(Shown("restartTxt"));
		Input.mousePosition = new Vector3(10, 1075);
		Click("camera");
		// The count includes the stage's own load, so a single entry means the click at (10, 1075)
		// reloaded nothing; A and later R each reload.
		Assert.Single(Host.log.FindAll(l => l == "scene 3 loaded"));
		Host.Key(KeyCode.A);
		Assert.Equal(2, Host.log.FindAll(l => l == "scene 3 loaded").Count);
		Host.Frame();
		Host.Key(KeyCode.R);
		Assert.Equal(3, Host.log.FindAll(l => l == "scene 3 loaded").Count);
	}

	[Fact]
	public void J36_ACheckpointHoldsTheBatUntilItLeaves()
	{
		Stage(0);
		Host.Key(KeyCode.D);
		Enter("bat", "checkpoint");
		// The checkpoint stops the fall with no gravity and no vertical speed, and drops are not
		// taken while it holds the bat.
		Assert.Equal(0f, Body.gravityScale);
		Assert.Equal(0f, Body.velocity.y);
		Enter("bat", "drop0");
		Assert.Equal("00/03", Text("dropsTxt"));
		Host.Wait(1);
		Assert.Equal(2f, At("bat").x);
		Host.Wait(1);
		// While held, the bat moves to x 2 after one second and to y 0.9 after two.
		Assert.Equal(0.9f, At("bat").y, 2);
		Host.Contact(Go("bat"), Go("checkpoint"), "OnTriggerExit2D");
		Enter("bat", "drop0");
		Assert.Equal("01/03", Text("dropsTxt"));
	}

	[Fact]
	public void J37_OnlyTheMatchingKeyOpensTheDoor()
	{
		Stage(0);
		Assert.False(Enter("bat", "door"));
		Enter("bat", "key2");
		Assert.Same(Go("bat").transform, Go("key2").transform.parent);
		Assert.True(Heard("sound coin"));
		Enter("bat", "door");
		// key2 does not match, so the door stays solid; DoorTriggerTrue turns its collider back
		// into a trigger.
		Assert.False(Go("door").collider2D.isTrigger);
		Go("bat").SendMessage("DoorTriggerTrue");
		Assert.True(Go("door").collider2D.isTrigger);
		Enter("bat", "key1");
		Enter("bat", "door");
		Assert.True(Heard("sound unlock"));
		Assert.Null(Go("door"));
		Assert.Null(Go("key1"));
	}

	[Fact]
	public void J38_TheBookBobsAndIsKeptOnce()
	{
		Stage(0);
		Host.Wait(1.15f);
		Assert.Equal(0.9f, At("book").y, 2);
		Enter("bat", "book");
		Assert.Equal(1, PlayerPrefs.GetInt("Treasure11"));
		Assert.True(Heard("sound treasure"));
		Assert.Null(Go("book"));
		// With Treasure11 saved, the reloaded stage has no book.
		Stage(0);
		Assert.Null(Go("book"));
	}

	[Fact]
	public void J39_TheBossThrowsBonesUntilTheBatReachesIt()
	{
		Load(1);
		Stage(0);
		var boss = At("boss");
		Enter("bat", "bossTrigger");
		// Entering the trigger twice starts the music only once.
		Enter("bat", "bossTrigger");
		Assert.Single(Host.log.FindAll(l => l == "music play theme"));
		Host.Wait(0.5f);
		Assert.NotEqual(boss.ToString(), At("boss").ToString());
		Host.Wait(1);
		var bones = Host.objects.FindAll(o => o.name == "bone");
		// By 1.5 s two bones have been thrown, with velocity and spin in the ranges below.
		Assert.Equal(2, bones.Count);
		var velocity = bones[1].GetComponent<Rigidbody2D>().velocity;
		Assert.InRange(velocity.x, -5, 5);
		Assert.InRange(velocity.y, -1, 7);
		Assert.InRange(bones[1].GetComponent<Rigidbody2D>().spin, 5, 10);
		Enter("bat", "boss");
		Assert.True(Bat.gameOver);
		Assert.Null(Go("boss").GetComponent<iTween>());
		Host.Wait(2);
		// Reaching the boss ends the run and stops its tween, and no further bones appear.
		Assert.Equal(2, Host.objects.FindAll(o => o.name == "bone").Count);
	}

	[Fact]
	public void J40_TheStalkerFollowsThePlayerInsideItsTrigger()
	{
		Stage(0);
		Enter("stalker", "bat");
		Host.Wait(1);
		// After a second inside the trigger the stalker is 3.5 from the bat; after the exit it
		// stays where it is.
		Assert.Equal(3.5f, Vector3.Distance(At("stalker"), At("bat")), 1);
		Host.Contact(Go("stalker"), Go("bat"), "OnTriggerExit2D");
		var at = At("stalker");
		Host.Wait(1);
		Assert.Equal(at.ToString(), At("stalker").ToString());
	}

	[Fact]
	public void J41_TheVigilantSwingsAboutItsStart()
	{
		Stage(0);
		Host.Wait(1.8f);
		// The vigilant reaches +1.1 at 1.8 s and -1.1 at 3.6 s.
		Assert.Equal(1.1f, At("vigilant").x, 3);
		Host.Wait(1.8f);
		Assert.Equal(-1.1f, At("vigilant").x, 3);
	}

	[Fact]
	public void J42_TheStalactiteFallsAndShatters()
	{
		Stage(0);
		Host.Wait(0.5f);
		Assert.Equal(2.5f, At("stalactite").y);
		Enter("stalactite", "bat");
		// The bat entering its trigger makes it drop from 2.5 straight away.
		Assert.InRange(At("stalactite").y, 2.3f, 2.4f);
		var at = At("stalactite");
		Host.Contact(Go("stalactite"), Go("wall"), "OnCollisionEnter2D");
		Assert.Null(Go("stalactite"));
		Assert.True(Heard("sound crack"));
		// The pieces appear where it broke, with piece0 pushed to the left.
		Assert.Equal(at.ToString(), At("bluePieces").ToString());
		Assert.True(Go("bluePieces/piece0").transform.localPosition.x < -0.1f);
	}

	[Fact]
	public void J43_TheCameraFollowsWithinItsLimits()
	{
		Stage(0, 4);
		var cam = Go("camera").transform;
		// Stopping the bat's tween keeps the position set next.
		iTween.Stop(Go("bat"));
		Go("bat").transform.position = new Vector3(9, 0.5f);
		Host.Wait(0.3f);
		// After 0.3 s the camera is partway toward the bat's height; after 2.3 s it stops at x 5.5
		// though the bat is at 9.
		Assert.InRange(cam.position.y, 0.2f, 0.45f);
		Host.Wait(2);
		Assert.Equal(5.5f, cam.position.x);
		Go("camera").SendMessage("CanFollow", false);
		Go("bat").transform.position = new Vector3(0, -2);
		Host.Wait(1);
		Assert.Equal(5.5f, cam.position.x);
		Go("camera").SendMessage("MoveToInitialPos");
		Host.Wait(1);
		// MoveToInitialPos returns the camera to the origin at z -10.
		Assert.Equal("(0.0, 0.0, -10.0)", cam.position.ToString());
	}

	[Fact]
	public void J44_ShadowsFollowTheBatAndGrowNearIt()
	{
		Stage(0, 4);
		iTween.Stop(Go("bat"));
		Go("bat").transform.position = new Vector3(2, -1);
		Host.Frame();
		Host.Frame();
		// Shadow 0 follows the bat's x and shadow 2 its y; only shadows 0 and 3 are shown.
		Assert.Equal(2f, At("shadow0").x);
		Assert.Equal(-1f, At("shadow2").y);
		Assert.Equal(0.5f, Go("shadow0").transform.localScale.x, 3);
		Assert.True(Shown("shadow0"));
		Assert.False(Shown("shadow1"));
		Assert.False(Shown("shadow2"));
		Assert.True(Shown("shadow3"));
	}

	[Fact]
	public void J13_TheHeartPulsesWithItsShinesHiddenAndTheThumbsTap()
	{
		Stage(0);
		Go("finish").SetActive(true);
		Host.Frame();
		Assert.False(Go("shine0").activeSelf || Go("shine1").activeSelf);
		Host.Wait(1);
		// The heart pulses from scale 1.1 at one second to 0.9 at two, while the thumbs show
		// different sprites and alternate.
		Assert.Equal(1.1f, Go("finish").transform.localScale.x, 3);
		Host.Wait(1);
		Assert.Equal(0.9f, Go("finish").transform.localScale.x, 3);
		Assert.NotEqual(Sprite("thumb0"), Sprite("thumb1"));
		Assert.Equal(2, Sprites("thumb0", 0.6f));
	}

	[Fact]
	public void J45_PauseStopsTimeAndShowsTheStage()
	{
		PlayerPrefs.SetInt("LoadStage1", 4);
		PlayerPrefs.SetInt("Star141", 1);
		PlayerPrefs.SetFloat("Record41", 9.5f);
		Stage(0, 4);
		Click("pause");
		// Pausing sets timeScale to 0 and hides the thumbs, the pause button and the restart text.
		Assert.Equal(0f, Time.timeScale);
		Assert.False(Go("thumb0").activeSelf || Shown("pause") || Shown("restartTxt"));
		Assert.Equal(1f, Go("pausePopUp").transform.localScale.x);
		Assert.Equal(2f, Go("pausePopUp").transform.localPosition.z);
		Assert.Equal("minimap1", Go("pauseMinimapQuad").renderer.material.mainTexture.name);
		Assert.True(Go("pauseStar1").activeSelf && !Go("pauseStar2").activeSelf);
		// The pause view shows one star and the 9.5 s best as 09:500; the record line fills in a
		// frame later.
		Assert.Equal("YOUR BEST: 09:500", Text("pauseBest"));
		Host.Frame();
		Assert.Equal("RECORD: 09:500", Text("pauseRecord"));
		Host.Key(KeyCode.Escape);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(0f, Go("pausePopUp").transform.localScale.x);
		Assert.True(Go("thumb0").activeSelf && Shown("pause"));
		// Start pauses and closePause resumes; Start then X reloads scene 4, its second load in
		// the log.
		Host.Button("Start");
		Click("closePause");
		Assert.Equal(1f, Time.timeScale);
		Host.Button("Start");
		Host.Button("X");
		Assert.Equal(2, Host.log.FindAll(l => l == "scene 4 loaded").Count);
	}

	[Fact]
	public void NoPauseAfterGameOverButTheRestartComesBack()
	{
		Stage(0);
		Bat.nLives = 1;
		Hit("wall");
		Host.Button("Start");
		// After game over, the Start button does not pause.
		Assert.Equal(1f, Time.timeScale);
		Host.Wait(0.5f);
		Input.mousePosition = new Vector3(50, 1050);
		Click("pause");
		Assert.Equal(0f, Time.timeScale);
		Assert.False(Shown("restartTxt"));
		Click("closePause");
		// Closing the pause brings the restart text back and keeps canRestart set.
		Assert.True(Shown("restartTxt") && Bat.canRestart);
	}

	[Fact]
	public void J46_EndScreenButtonsReplayOrGoOn()
	{
		Stage(0);
		// The end screen is switched on by hand so its buttons can be clicked.
		Go("endScreen").SetActive(true);
		Click("replay");
		Assert.Equal(2, Host.log.FindAll(l => l == "scene 3 loaded").Count);
		Host.Frame();
		Go("endScreen").SetActive(true);
		Click("next");
		Assert.Equal(2, Application.loadedLevel);
		// next goes to scene 2 and sets GoToStage1; nextStage loads scene 4 and sets stage1; toMap
		// returns to scene 2.
		Assert.Equal(1, PlayerPrefs.GetInt("GoToStage1"));
		Stage(0);
		Go("endScreen").SetActive(true);
		Click("nextStage");
		Assert.Equal(4, Application.loadedLevel);
		Assert.Equal(1, PlayerPrefs.GetInt("stage1"));
		Host.Frame();
		Go("endScreen").SetActive(true);
		Click("toMap");
		Assert.Equal(2, Application.loadedLevel);
	}
}
