/*
 * Checks the intro scene and the first visits to the menu. Every test starts from scene 0 through
 * the Game base class, moves simulated time with Host.Wait, and reads positions, prefs, the loaded
 * level and the host's log. Timings are checked at fixed moments, so the scenes' animation speeds
 * must keep to them.
 */
using UnityEngine;
using Xunit;

public class IntroTests : Game
{
	[Fact]
	public void J1_IntroRaisesTheCameraFadesTheLogoAndLoadsTheMenu()
	{
		// At 3.05 s the camera is still rising, at 3.55 s the logo is half faded and the menu is
		// not yet loaded, and by 4.05 s it is.
		Host.Wait(3.05f);
		Assert.Equal(2.444103f, Go("camera").transform.position.y, 4);
		Host.Wait(0.5f);
		Assert.InRange(Go("cafeLogo").renderer.material.color.a, 0.3f, 0.7f);
		Assert.Equal(0, Application.loadedLevel);
		Host.Wait(0.5f);
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void J2_SkipIntroLoadsTheMenuAtOnce()
	{
		new GameObject("skip").AddComponent<SkipIntro>();
		Host.Frame();
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void J3_MusicZoomsTheFirstMenuThenPlaysAndStops()
	{
		Assert.Equal(60, Application.targetFrameRate);
		Load(1);
		var cam = Go("camera");
		Assert.InRange(cam.GetComponent<Camera>().orthographicSize, 0.46f, 0.5f);
		Assert.InRange(cam.transform.position.x, 3.3f, 3.433807f);
		Host.Wait(2);
		Assert.Equal(3.3f, cam.GetComponent<Camera>().orthographicSize);
		Assert.Equal("(0.0, 0.0, -10.0)", cam.transform.position.ToString());
		// The first arrival at the menu from the intro stays silent, and only a later load of the
		// menu plays the theme.
		Assert.False(Heard("music play theme"));
		Load(1);
		Assert.True(Heard("music play theme"));
		Load(2);
		Assert.True(Heard("music stop theme"));
	}

	[Fact]
	public void J4_ThreeFingersWipeProgressAfterTheIntroOnly()
	{
		PlayerPrefs.SetInt("SlotSaved1", 1);
		// Three fingers during the intro leave the saved slot alone; on the menu, two fingers do
		// nothing and three clear it.
		Host.Touch(0.5f, 0.5f, 3);
		Assert.Equal(1, PlayerPrefs.GetInt("SlotSaved1"));
		Load(1);
		Host.Touch(0.5f, 0.5f, 2);
		Assert.Equal(1, PlayerPrefs.GetInt("SlotSaved1"));
		Host.Touch(0.5f, 0.5f, 3);
		Assert.Equal(0, PlayerPrefs.GetInt("SlotSaved1"));
		Assert.Equal(2, Host.log.FindAll(l => l == "scene 1 loaded").Count);
	}

	[Fact]
	public void J5_DontDestroyOnLoadKeepsOnlyItsObject()
	{
		new GameObject("kept").AddComponent<DontDestroyOnLoad>();
		new GameObject("gone");
		Load(1);
		Assert.NotNull(Go("kept"));
		Assert.Null(Go("gone"));
		Assert.NotNull(Go("MusicManager"));
	}
}
