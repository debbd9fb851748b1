// The host's part: lays out the scenes "Main", "Mission" and "Loading" as the scene scripts' fields
// and look-ups expect, each object named after its field, and registers them with the engine
// stand-in. What happens in them comes from the scripts.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each builder makes a scene's objects from nothing: Engine.Frame clears Engine.Objects and then
/// calls the builder, so only static state carries over from the scene before.
/// </summary>
public static class Scenes
{
	// The enemies of each level, as its briefing names them: R robot, H helicopter, C car.
	static readonly string[] Enemies = { "R", "C", "RH", "RHC", "RRR", "RRHC", "RHC", "RRHC", "RRHCC", "RRHHCC" };
	/// <summary>
	/// The time limit of each level, indexed from 0 like Enemies; both arrays and the loops below
	/// have ten entries.
	/// </summary>
	static readonly int[] TimeLimits = { 120, 120, 150, 180, 180, 210, 180, 210, 240, 300 };

	/// <summary>
	/// Must run before the first LoadScene, because Engine.Frame looks the pending name up in
	/// Engine.Scenes and the dictionary indexer throws for a name it does not hold.
	/// </summary>
	public static void Register()
	{
		Engine.Scenes["Main"] = MainMenu;
		Engine.Scenes["Mission"] = Briefing;
		Engine.Scenes["Loading"] = Level;
	}

	/// <summary>
	/// The GameObject constructor adds every object to Engine.Objects. Passing false only clears
	/// activeSelf, so Awake, Update and GameObject.Find skip the object until a script activates
	/// it.
	/// </summary>
	static GameObject Make(string name, GameObject parent = null, bool active = true)
	{
		var made = new GameObject(name);
		// A null parent leaves a root object. Setting a parent keeps the world pose, so a child
		// made here starts at its parent's world origin only because it had none of its own.
		made.transform.parent = parent?.transform;
		made.SetActive(active);
		return made;
	}

	static T Make<T>(string name, GameObject parent = null, bool active = true) where T : Component, new() =>
		Make(name, parent, active).AddComponent<T>();

	/// <summary>
	/// Only MainMenuPanal starts active, so the menu opens on it.
	/// </summary>
	static void MainMenu()
	{
		var menu = Make<MainMenuController>("MainMenu");
		menu.MainMenuPanal = Make("MainMenuPanal");
		menu.ModeSelection = Make("ModeSelection", null, false);
		menu.ExitPanal = Make("ExitPanal", null, false);
		menu.Loading = Make("Loading", null, false);
		menu.UnLockLevels = new GameObject[10];
		menu.LockLevels = new GameObject[10];
		for (int i = 0; i < 10; i++)
		{
			// The level buttons are named 1 to 10 and are children of ModeSelection, so they are
			// hidden with it. As laid out, each shows its lock marker, and its unlocked marker
			// starts off.
			var button = Make<Button>((i + 1).ToString(), menu.ModeSelection).gameObject;
			menu.UnLockLevels[i] = Make("UnLockLevel" + (i + 1), button, false);
			menu.LockLevels[i] = Make("LockLevel" + (i + 1), button);
		}
		// These mode buttons are root objects, so they are active from the start, unlike
		// ModeSelection.
		menu.ModeSprits = new[] { Make<Button>("ModeSprit1").gameObject, Make<Button>("ModeSprit2").gameObject };
	}

	static void Briefing()
	{
		var briefing = Make<AnimSceneController>("Briefing");
		// The AudioSource is on the controller's own object, so its plays print as "Briefing
		// plays" followed by tick or click.
		briefing.gameObject.AddComponent<AudioSource>();
		briefing.missionPanel = Make("missionPanel", null, false);
		// missionText is a child of the hidden missionPanel, so it shows only once the panel is
		// turned on.
		briefing.missionText = Make<Text>("missionText", briefing.missionPanel);
		briefing.loadingPanel = Make("loadingPanel", null, false);
		briefing.clip = new AudioClip { name = "tick" };
		briefing.btnPress = new AudioClip { name = "click" };
	}

	/// <summary>
	/// Builds all ten levels at once. Each LevelN group starts inactive, so none of its enemies
	/// wake until a script activates that group.
	/// </summary>
	static void Level()
	{
		var car = Make("Car");
		car.AddComponent<VehicleControl>();
		car.AddComponent<VehicleGUI>();
		var robot = Make("Robot", null, false);
		robot.AddComponent<Animator>();
		robot.AddComponent<CharacterController>();
		var transformer = Make("Transformer", null, false);
		transformer.AddComponent<Animation>().AddClip("Transformation", 3f);
		Make("TransformerCamera", transformer);
		// All three player forms share the Player tag. FindWithTag returns the first active match
		// in Engine.Objects order, so it finds whichever form is active, and Car if more than one
		// is.
		car.tag = robot.tag = transformer.tag = "Player";

		// The bullet is a prefab: an asset, not an object of the scene.
		var bullet = new GameObject("EnemyBullet");
		// Taken out of Engine.Objects right after it is made, so it is never updated or found by
		// name. Instantiate puts each copy, named with "(Clone)", into the scene.
		Engine.Objects.Remove(bullet);
		var levels = Make("AllLevels");
		var starts = new GameObject[10];
		for (int i = 0; i < 10; i++)
		{
			var level = Make("Level" + (i + 1), levels, false);
			starts[i] = Make("Start" + (i + 1));
			// The starts are 1000 apart on x: level 1 starts at (0, 0, 0) and level 3 at (2000, 0,
			// 0).
			starts[i].transform.position = new Vector3(i * 1000f, 0f, 0f);
			for (int e = 0; e < Enemies[i].Length; e++)
			{
				char kind = Enemies[i][e];
				// Each kind is numbered on its own: level 6, RRHC, gives Robot1, Robot2, Heli1 and
				// Car1.
				string name = (kind == 'R' ? "Robot" : kind == 'H' ? "Heli" : "Car") + (Enemies[i].Take(e).Count(k => k == kind) + 1);
				// The second enemy of level 2 lands at 1000 + 15 * 2 on x and 30 on z, that is
				// (1030, 0, 30).
				Enemy(kind, name, level, starts[i].transform.position + new Vector3(15f * (e + 1), 0f, 30f), bullet);
			}
		}

		// The manager last, so that it sees in a frame what the enemies did in it.
		var game = Make<GamPlayController>("Game");
		var player = game.gameObject.AddComponent<PlayerManager>();
		game.gameObject.AddComponent<RadarSystem>();
		game.gameObject.AddComponent<EVP.VehicleCameraController>();
		game.GamePlay = Make("GamePlay");
		game.timeUILabel = Make<Text>("timeUILabel", game.GamePlay);
		game.LevelLabel = Make<Text>("LevelLabel", game.GamePlay);
		game.EnemyCount = Make<Text>("EnemyCount", game.GamePlay);
		game.CarControl = player.CarControl = Make("CarControl");
		// game.Robot is the RobotControl object, not the robot made above.
		game.Robot = player.RobotControl = Make("RobotControl", null, false);
		game.SuccessPanal = Make("SuccessPanal", null, false);
		game.GameOverPanal = Make("GameOverPanal", null, false);
		game.TimesUpPanal = Make("TimesUpPanal", null, false);
		game.PausePanel = Make("PausePanel", null, false);
		game.SettingPanel = Make("SettingPanel", null, false);
		game.LeftArrow = Make("LeftArrow");
		game.RightArrow = Make("RightArrow");
		game.PlayerStartPosition = starts;
		game.timeLimit = TimeLimits;
		// The counts come from the briefing strings, so level 10's RRHHCC gives 6.
		game.TotalEnemyCount = Enemies.Select(e => e.Length).ToArray();

		player.Car = car;
		player.Robot = robot;
		player.Transformer = transformer;
		player.PlayerExplostion = Make("PlayerExplostion", null, false);
		player.healthbar = Make<Image>("healthbar", game.GamePlay);
		// Kick, Punch and jump are children of RobotControl, which starts inactive, so they are
		// hidden with it.
		player.Kick = Make<Button>("Kick", player.RobotControl);
		player.Punch = Make<Button>("Punch", player.RobotControl);
		player.jump = Make<Button>("jump", player.RobotControl);
		player.KickCol = Make<BoxCollider>("KickCol", robot).gameObject;
		player.PunchCol = Make<BoxCollider>("PunchCol", robot).gameObject;
		player.Kick2Col = Make<BoxCollider>("Kick2Col", robot).gameObject;
		// All three hit boxes start disabled until a script enables one.
		player.KickCol.GetComponent<BoxCollider>().enabled = player.PunchCol.GetComponent<BoxCollider>().enabled = player.Kick2Col.GetComponent<BoxCollider>().enabled = false;
		player.Map = Make<MapCanvasController>("Map");
	}

	/// <summary>
	/// Places one enemy under its level group. A car gets a separate turret child for its gun; a
	/// robot or helicopter carries the gun on itself.
	/// </summary>
	static void Enemy(char kind, string name, GameObject level, Vector3 position, GameObject bullet)
	{
		var enemy = Make(name, level);
		enemy.transform.position = position;
		var turret = enemy;
		if (kind == 'C')
		{
			// Child 0 the tyres, child 1 the turret.
			enemy.AddComponent<hoMove>();
			enemy.AddComponent<TyerRotation>().tyres = new[] { Make(name + "Tyres", enemy).transform };
			turret = Make(name + "Turret", enemy);
		}
		else
		{
			enemy.AddComponent<Animator>();
			enemy.AddComponent<BoxCollider>().enabled = false;
			enemy.AddComponent<CharacterController>();
			enemy.AddComponent<MapMarker>();
			if (kind == 'H')
				enemy.AddComponent<RotationObject>();
		}
		var health = enemy.AddComponent<EnemyHealthController>();
		health.isRobot = kind == 'R';
		health.IsHeli = kind == 'H';
		health.IsCar = kind == 'C';
		// The health Image sits three levels down, under NameBar and NameHealthBack; the host
		// prints its fill.
		health.health = Make<Image>(name + "Health", Make(name + "HealthBack", Make(name + "Bar", enemy)));
		health.fire = new[] { Make(name + "Fire1", enemy, false), Make(name + "Fire2", enemy, false), Make(name + "Fire3", enemy, false) };
		var gun = turret.AddComponent<RotateTurret1>();
		gun.shootDuration = 2f;
		gun.EnemyBulletDefault = bullet;
		// The single muzzle is a child of the turret, so it follows the turret's pose.
		gun.BulletPos = new[] { Make(name + "Muzzle", turret) };
	}
}
