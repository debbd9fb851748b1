/*
 * The tests start at the main menu that Play's constructor opens with saved progress at zero. They
 * drive it with MainMenu and Briefing commands and check the active lock icons, Engine.Scene,
 * GlobalGameHandler.LevelNo, and logged ads, store pages and quitting.
 */
using UnityEngine;
using Xunit;

public class MenuTests : Play
{
	[Fact]
	public void TheMenuOpensWithTheFirstLevelUnlockedAndTheBanner()
	{
		// The constructor saved 0, so the menu itself raises progress to 1.
		Assert.Equal(1, PlayerPrefs.GetInt("LevelOpen"));
		Assert.True(On("UnLockLevel1"));
		Assert.False(On("LockLevel1"));
		Assert.False(On("UnLockLevel2"));
		Assert.True(On("LockLevel2"));
		// Opening is the log of the first start, which shows a banner but no interstitial.
		Assert.Contains("banner shown", Opening);
		Assert.DoesNotContain("ad shown", Opening);
	}

	[Fact]
	public void BackFromAWonLevelTheInterstitialShowsAndTheNextLevelIsOpen()
	{
		Level(1);
		// 7.1 s covers the delay after level 1's single kill, so the level is won before leaving.
		Run("Robot1.healthValue=0", "wait 7.1");
		Assert.Contains("ad shown: interstitial-on-gameplay-end", Run("Game.OnMainMenuButtonPress", "wait 0.02"));
		Assert.True(On("UnLockLevel2"));
		Assert.False(On("UnLockLevel3"));
		// Pressing a locked level leaves the menu in place, and LevelNo 1 stands for level 2.
		Run("MainMenu.OnPlayButtonPress", "MainMenu.LevelSelectButtonPress 3");
		Assert.Equal("Main", Engine.Scene);
		Run("MainMenu.LevelSelectButtonPress 2");
		Assert.Equal("Mission", Engine.Scene);
		Assert.Equal(1, GlobalGameHandler.LevelNo);
	}

	[Fact]
	public void PlayOpensTheListWhereOnlyAnOpenLevelLoadsItsBriefing()
	{
		Run("MainMenu.OnPlayButtonPress");
		Assert.True(On("ModeSelection"));
		Assert.False(On("MainMenuPanal"));
		Run("MainMenu.LevelSelectButtonPress 2");
		Assert.Equal("Main", Engine.Scene);
		Run("MainMenu.LevelSelectButtonPress 1");
		Assert.Equal("Mission", Engine.Scene);
		Assert.Equal(0, GlobalGameHandler.LevelNo);
	}

	[Fact]
	public void EscapeAndBackStepBackAndExitYesQuits()
	{
		// Escape opens the exit panel from the main menu, closes it again, and leaves the level
		// list just as the back button does.
		Run("key Escape");
		Assert.True(On("ExitPanal"));
		Assert.False(On("MainMenuPanal"));
		Run("key Escape");
		Assert.False(On("ExitPanal"));
		Assert.True(On("MainMenuPanal"));
		Run("MainMenu.OnPlayButtonPress", "key Escape");
		Assert.False(On("ModeSelection"));
		Assert.True(On("MainMenuPanal"));
		Run("MainMenu.OnPlayButtonPress", "MainMenu.OnBackButtonPress");
		Assert.False(On("ModeSelection"));
		Assert.Contains("quit", Run("MainMenu.OnExitYesButtonPress"));
		Assert.True(Engine.Quit);
	}

	[Fact]
	public void FeedbackAndMoreAppsOpenTheirStorePages()
	{
		// Only the start of each logged address is checked.
		Assert.Contains("open https://play.google.com/store/apps/details?id=", Run("MainMenu.OnFeedbackButtonPress"));
		Assert.Contains("open https://play.google.com/store/apps/developer?id=", Run("MainMenu.OnMoreAppsButtonPress"));
	}

	[Fact]
	public void TheBriefingTypesALetterATenthWithATickAndOkLoadsTheLevel()
	{
		Run("MainMenu.OnPlayButtonPress", "MainMenu.LevelSelectButtonPress 1", "wait 0.02");
		// The first five ticks match the five letters "Trans" after 0.55 s; 5 s later the sentence
		// is complete.
		Assert.Contains("Briefing plays tick (x5)", Run("wait 0.55"));
		Assert.Equal("Trans", Label("missionText"));
		Assert.Contains("Briefing plays tick (x47)", Run("wait 5"));
		Assert.Equal("Transform into a monster truck and destroy 1 robot!", Label("missionText"));
		Run("Briefing.OnButtonOK");
		// OK moves to the loading scene and marks the game as starting.
		Assert.Equal("Loading", Engine.Scene);
		Assert.Equal(GlobalGameHandler.GameState.GameStart, GlobalGameHandler.gameState);
	}

	[Fact]
	public void BackFromTheBriefingLoadsTheMenu()
	{
		Run("MainMenu.OnPlayButtonPress", "MainMenu.LevelSelectButtonPress 1", "wait 1", "Briefing.Back");
		Assert.Equal("Main", Engine.Scene);
	}
}
