using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void IntroFadesItsLogoAndLoadsTheMainMenu()
	{
		Host.Start("Intro");
		Assert.Equal("Intro", Application.loadedLevelName);
		Host.Wait(5f);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}
}
