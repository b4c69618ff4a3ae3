using UnityEngine;
using Xunit;

public class IntroTests : Game
{
	[Fact]
	public void J2_SkipIntroLoadsTheMenuAtOnce()
	{
		new GameObject("skip").AddComponent<SkipIntro>();
		Host.Frame();
		Assert.Equal(1, Application.loadedLevel);
	}
}
