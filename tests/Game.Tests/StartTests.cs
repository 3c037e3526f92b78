using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void IntroFadesItsLogoAndShowsTheMainMenu()
	{
		Host.Start("Intro");
		Assert.Equal("Intro", Application.loadedLevelName);
		Host.Wait(5f);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		// The menu's intro done, its buttons take taps; its windows are shut, so no text of theirs shows.
		Host.Wait(3f);
		Assert.Equal(25, GuiManager.instance.buttonLayer);
		Assert.Empty(Host.Texts());
		Assert.True(Host.Tap("settingsButton"));
		Host.Wait(4f);
		Assert.Equal(new[] { "SETTINGS", TextManager.GetText("settings text") }, Host.Texts());
	}
}
