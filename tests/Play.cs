using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the example's scenes as a player would, from a fresh start in the main menu.
/// </summary>
public abstract class Play
{
	protected readonly string Opening;

	protected Play()
	{
		// What a player's earlier runs leave and no script resets: saved progress, the menu's
		// statics and the scene still running.
		PlayerPrefs.SetInt("LevelOpen", 0);
		MainMenuController.isBack = MainMenuController.isExit = false;
		Engine.Quit = false;
		Engine.Objects.Clear();
		Opening = Host.Start();
	}

	protected static string Run(params string[] commands) => string.Concat(commands.Select(Host.Run));
	protected static bool On(string name) => Host.Find(name).activeSelf;
	protected static T Get<T>(string name) => Host.Find(name).GetComponent<T>();
	protected static string Label(string name) => Get<Text>(name).text;
	protected static int Bullets => Engine.Objects.Count(o => o.name == "EnemyBullet(Clone)");

	/// <summary>Into level n from the main menu, as earlier wins would have opened it.</summary>
	protected static void Level(int n)
	{
		if (PlayerPrefs.GetInt("LevelOpen") < n)
			PlayerPrefs.SetInt("LevelOpen", n);
		Run("MainMenu.OnPlayButtonPress", "MainMenu.LevelSelectButtonPress " + n, "wait 0.1", "Briefing.OnButtonOK", "wait 0.1");
	}
}
