/*
 * Each test enters a level through the menu and briefing with Level(n), then feeds Host scripted
 * commands: field assignments such as "Robot1.healthValue=0", handler calls such as
 * "Game.OnPauseButtonPress", "key" presses and "wait" seconds. The tests then check which objects
 * are active, label text, Time.timeScale and saved PlayerPrefs. Run returns the joined log of its
 * commands, and tests search that log for animation, ad and sound lines. Delays are pinned by
 * checking just before and just after a deadline. GlobalGameHandler statics are set directly
 * between commands to shorten clocks.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : Play
{
	/// <summary>
	/// The level label pads the number to two digits, and the enemy label reads "[ killed/total ]",
	/// with 2 enemies on level 3 and 6 on level 10.
	/// </summary>
	[Theory]
	[InlineData(3, "Level 03", "[ 0/2 ]", "02:29")]
	[InlineData(10, "Level 10", "[ 0/6 ]", "04:59")]
	public void ALevelStartsAtItsStartPointWithItsEnemiesClockAndLabels(int level, string label, string count, string clock)
	{
		Level(level);
		// Only the x coordinate of the car is compared with its level's start marker.
		Assert.Equal(Host.Find("Start" + level).transform.position.x, Host.Find("Car").transform.position.x);
		Assert.True(On("Level" + level));
		// Another level's root must stay hidden, so only the chosen level's objects are live.
		Assert.False(On("Level1"));
		Assert.Equal(label, Label("LevelLabel"));
		Assert.Equal(count, Label("EnemyCount"));
		Assert.Equal(clock, Label("timeUILabel"));
		Assert.Equal(1f, Get<Image>("healthbar").fillAmount);
	}

	[Fact]
	public void SevenSecondsAfterTheLastKillTheLevelIsWonAndNextBriefs()
	{
		Level(3);
		Run("Robot1.healthValue=0");
		Assert.Equal("[ 1/2 ]", Label("EnemyCount"));
		// The last kill starts a delay: 6.9 s later the success panel is still hidden, and 7.1 s
		// after the kill it shows.
		Run("Heli1.healthValue=0", "wait 6.9");
		Assert.False(On("SuccessPanal"));
		Run("wait 0.2");
		Assert.True(On("SuccessPanal"));
		Assert.False(On("GamePlay"));
		Assert.Equal(0f, Time.timeScale);
		// Winning level 3 opens level 4 in saved progress.
		Assert.Equal(4, PlayerPrefs.GetInt("LevelOpen"));
		// Next briefs the following level; LevelNo is zero-based, so 3 means level 4.
		Run("Game.OnNextButtonPress");
		Assert.Equal("Mission", Engine.Scene);
		Assert.Equal(3, GlobalGameHandler.LevelNo);
	}

	[Fact]
	public void AWinInTheFrameTheClockRunsOutCountsAndEscapeThenDoesNothing()
	{
		Level(1);
		// A zero clock runs out on the next frame, the same one that sees the success flag, so
		// this checks that the win takes precedence and that Escape cannot pause over the success
		// panel.
		GlobalGameHandler.LevelTime = 0;
		Run("GlobalGameHandler.LevelSuccessFlag=true", "key Escape");
		Assert.True(On("SuccessPanal"));
		Assert.False(On("TimesUpPanal"));
		Assert.False(On("PausePanel"));
	}

	[Fact]
	public void AWinNeverLowersLevelOpen()
	{
		// Progress of 5 is already saved, so Level(1) leaves it, and a level-1 win, which would
		// give 2, must not overwrite it.
		PlayerPrefs.SetInt("LevelOpen", 5);
		Level(1);
		Run("GlobalGameHandler.LevelSuccessFlag=true");
		Assert.Equal(5, PlayerPrefs.GetInt("LevelOpen"));
	}

	[Fact]
	public void NextAfterLevelTenGoesToTheMenuWhichKeepsLevelOpenAtTen()
	{
		Level(10);
		Run("GlobalGameHandler.LevelSuccessFlag=true");
		// The win after the last level writes 11, and the menu must bring that down to 10 once it
		// has had 0.02 s to start.
		Assert.Equal(11, PlayerPrefs.GetInt("LevelOpen"));
		Run("Game.OnNextButtonPress", "wait 0.02");
		Assert.Equal("Main", Engine.Scene);
		Assert.Equal(10, PlayerPrefs.GetInt("LevelOpen"));
		Assert.True(On("UnLockLevel10"));
	}

	[Fact]
	public void PauseFreezesTheCountdownToTheWin()
	{
		Level(1);
		// Level 1's only enemy dies, starting the win countdown, but 10 paused seconds must not
		// complete it; 7 running seconds after resuming must.
		Run("Robot1.healthValue=0", "Game.OnPauseButtonPress", "wait 10");
		Assert.False(On("SuccessPanal"));
		Run("Game.OnResumeButtonPress", "wait 7");
		Assert.True(On("SuccessPanal"));
	}

	[Fact]
	public void TheClockCountsDownAsMinutesAndSecondsAndAtZeroTimesUpShows()
	{
		Level(1);
		// 61.5 minus 1 is 60.5 and shows "01:00"; a further 0.6 gives 59.9 and "00:59", so seconds
		// are truncated, not rounded.
		GlobalGameHandler.LevelTime = 61.5f;
		Run("wait 1");
		Assert.Equal("01:00", Label("timeUILabel"));
		Run("wait 0.6");
		Assert.Equal("00:59", Label("timeUILabel"));
		// 0.05 s left and a 0.1 s wait cross zero.
		GlobalGameHandler.LevelTime = 0.05f;
		Run("wait 0.1");
		Assert.True(On("TimesUpPanal"));
		Assert.False(On("CarControl"));
		Assert.Equal(0f, Time.timeScale);
	}

	[Fact]
	public void TwoSecondsAfterTheHealthRunsOutGameOverShowsAndRestartBriefsAgain()
	{
		Level(1);
		// Zero health empties the bar at once, but the game-over panel waits until 2 s have
		// passed.
		Run("GlobalGameHandler.damage_player=0", "wait 1.9");
		Assert.Equal(0f, Get<Image>("healthbar").fillAmount);
		Assert.False(On("GameOverPanal"));
		Run("wait 0.2");
		Assert.True(On("GameOverPanal"));
		Run("Game.OnRestartButtonPress");
		Assert.Equal("Mission", Engine.Scene);
		// Restart briefs the same level, level 1 being LevelNo 0.
		Assert.Equal(0, GlobalGameHandler.LevelNo);
	}

	[Fact]
	public void PauseButtonOrEscapePausesAndResumeOrEscapeResumes()
	{
		Level(1);
		// The log of the pause press must report both an interstitial and a banner.
		string paused = Run("Game.OnPauseButtonPress");
		Assert.True(On("PausePanel"));
		Assert.False(On("CarControl"));
		Assert.Equal(0f, Time.timeScale);
		Assert.Contains("ad shown: interstitial-on-exit", paused);
		Assert.Contains("banner shown", paused);
		// Escape toggles the pause panel, resuming play at time scale 1 and pausing again on the
		// next press.
		Run("key Escape");
		Assert.False(On("PausePanel"));
		Assert.True(On("CarControl"));
		Assert.Equal(1f, Time.timeScale);
		Run("key Escape");
		Assert.True(On("PausePanel"));
		Run("Game.OnResumeButtonPress");
		Assert.False(On("PausePanel"));
	}

	[Fact]
	public void SettingsComeSixSecondsAfterControlsPanelsAndBringBackTheControlsShowing()
	{
		Level(1);
		// T plus 7.1 s completes the change to the robot; the settings panel must then appear
		// between 5.9 and 6.1 s after ControlsPanels.
		Run("key T", "wait 7.1", "Game.ControlsPanels", "wait 5.9");
		Assert.False(On("SettingPanel"));
		Run("wait 0.2");
		Assert.True(On("SettingPanel"));
		Assert.False(On("RobotControl"));
		Assert.Equal(0f, Time.timeScale);
		// Choosing arrows brings back the robot's controls, not the car's, because the robot is
		// the active body.
		Run("Game.SettingPanelArrows");
		Assert.True(On("RobotControl"));
		Assert.False(On("CarControl"));
		Assert.True(On("LeftArrow"));
		Assert.False(GlobalGameHandler.TiltControl);
		// Choosing tilt hides the arrows and turns TiltControl on.
		Run("Game.SettingPanelControl", "Game.SettingPanelTilt");
		Assert.True(On("RobotControl"));
		Assert.False(On("LeftArrow"));
		Assert.True(GlobalGameHandler.TiltControl);
	}

	[Fact]
	public void TTurnsTheCarIntoTheRobotAndBack()
	{
		Level(1);
		var camera = Get<EVP.VehicleCameraController>("Game");
		// The car is turned to 90 degrees first so that the transformer and robot must take over
		// its heading.
		Host.Find("Car").transform.rotation = Quaternion.Euler(new Vector3(0, 90, 0));
		Run("key T");
		Assert.Equal(90f, Host.Find("Transformer").transform.rotation.eulerAngles.y, 0.01f);
		Assert.True(On("Transformer"));
		Assert.False(On("Car"));
		Assert.False(On("CarControl"));
		Assert.Equal("TransformerCamera", camera.target.name);
		// The forward transformation plays at speed 1 from time 0, and the reverse one later plays
		// at speed -1 from time 3.
		Assert.Contains("Transformer plays Transformation at speed 1 from 0", Run("wait 2.1"));
		Run("wait 5");
		Assert.True(On("Robot"));
		Assert.True(On("RobotControl"));
		Assert.False(On("Transformer"));
		Assert.Equal("Robot", camera.target.name);
		// The follow distance differs per body, 10.32 for the robot and 11.4 for the car, and the
		// map and radar must track whichever is active.
		Assert.Equal(10.32f, camera.smoothFollowSettings.distance);
		Assert.Equal("Robot", Get<MapCanvasController>("Map").playerTransform.name);
		Assert.Equal("Robot", Get<RadarSystem>("Game").Player.name);
		Assert.Equal(90f, Host.Find("Robot").transform.rotation.eulerAngles.y, 0.01f);
		Assert.Contains("Transformer plays Transformation at speed -1 from 3", Run("key T", "wait 2.1"));
		Run("wait 5");
		Assert.True(On("Car"));
		Assert.True(On("CarControl"));
		Assert.False(On("Robot"));
		Assert.Equal(11.4f, camera.smoothFollowSettings.distance);
		Assert.Equal("Car", Get<MapCanvasController>("Map").playerTransform.name);
		Assert.Equal("Car", Get<RadarSystem>("Game").Player.name);
		Assert.True(Get<VehicleControl>("Car").enabled);
		Assert.Equal(90f, Host.Find("Car").transform.rotation.eulerAngles.y, 0.01f);
	}

	[Fact]
	public void AKickLocksTheAttackButtonsForOneAndAHalfSecondsAndAJumpForThree()
	{
		Level(1);
		Run("key T", "wait 7.1");
		// RobotKick 0 is the kick: its collider is on and Punch is locked until 1.5 s have passed.
		Assert.Contains("Robot animator plays Kick", Run("Game.RobotKick 0"));
		Assert.True(Get<BoxCollider>("KickCol").enabled);
		Assert.False(Get<Button>("Punch").interactable);
		Run("wait 1.5");
		Assert.True(Get<Button>("Punch").interactable);
		Assert.False(Get<BoxCollider>("KickCol").enabled);
		// RobotKick 2 is the jump, which keeps Kick locked at 2.9 s and frees it by 3.1 s.
		Assert.Contains("Robot animator plays Jump", Run("Game.RobotKick 2"));
		Assert.True(Get<BoxCollider>("Kick2Col").enabled);
		Run("wait 2.9");
		Assert.False(Get<Button>("Kick").interactable);
		Run("wait 0.2");
		Assert.True(Get<Button>("Kick").interactable);
		Assert.False(Get<BoxCollider>("Kick2Col").enabled);
	}

	[Fact]
	public void ARobotAHelicopterAndACarDieEachCountingOnce()
	{
		// Level 4 has three enemies; each is killed a different way, and the final "[ 3/3 ]" shows
		// that none counted twice.
		Level(4);
		Assert.Contains("Robot1 animator plays DeathBack", Run("Robot1.healthValue=0", "wait 1"));
		var robot = Host.Find("Robot1");
		Assert.Equal("Dead", robot.tag);
		Assert.True(robot.GetComponent<BoxCollider>().enabled);
		Assert.Equal(100f, robot.GetComponent<Rigidbody>().mass);
		Assert.Null(robot.GetComponent<CharacterController>());
		Assert.Null(robot.GetComponent<MapMarker>());
		Assert.False(robot.GetComponent<RotateTurret1>().enabled);
		// LevelTargetCount drops from 3 to 2 after the first kill.
		Assert.Equal(2, GlobalGameHandler.LevelTargetCount);
		// The bar is the health image's grandparent; it is still shown 1 s after death and hidden
		// by 2.1 s.
		var bar = robot.GetComponent<EnemyHealthController>().health.transform.parent.parent.gameObject;
		Assert.True(bar.activeSelf);
		Run("wait 1.1");
		Assert.False(bar.activeSelf);
		Run("Heli1.healthValue=0", "wait 4.9");
		Assert.Equal("Dead", Host.Find("Heli1").tag);
		// The helicopter's third fire effect starts between 4.9 and 5.1 s after its death.
		Assert.False(On("Heli1Fire3"));
		Run("wait 0.2");
		Assert.True(On("Heli1Fire3"));
		// OnFire kills the car directly, stopping its turret and removing its movement components.
		Run("Car1.OnFire");
		var car = Host.Find("Car1");
		Assert.Equal("Dead", car.tag);
		Assert.True(On("Car1Fire1"));
		Assert.False(Get<RotateTurret1>("Car1Turret").enabled);
		Assert.Null(car.GetComponent<hoMove>());
		Assert.Null(car.GetComponent<TyerRotation>());
		Assert.Equal("[ 3/3 ]", Label("EnemyCount"));
	}

	[Fact]
	public void ATurretTurnsTowardThePlayerAndFiresEveryShootDuration()
	{
		Level(1);
		Run("wait 1.5");
		// Bullets counts live "EnemyBullet(Clone)" objects: none at 1.5 s, one at 2.5 s and two at
		// 4.5 s.
		Assert.Equal(0, Bullets);
		var turret = Host.Find("Robot1").transform;
		var toPlayer = (Host.Find("Car").transform.position - turret.position).normalized;
		var facing = turret.rotation * new Vector3(0, 0, 1);
		// A dot product above 0.99 in the ground plane means the turret faces within about 8
		// degrees of the car.
		Assert.True(facing.x * toPlayer.x + facing.z * toPlayer.z > 0.99f);
		Run("wait 1");
		Assert.Equal(1, Bullets);
		Run("wait 2");
		Assert.Equal(2, Bullets);
	}

	[Fact]
	public void ATurretHoldsFireBeyondDistanceAndWhilePaused()
	{
		Level(1);
		// Distance 10 leaves the car beyond range, and the pause in the second run holds fire even
		// when the range is 100.
		Run("Robot1.Distance=10", "wait 3");
		Assert.Equal(0, Bullets);
		Run("Robot1.Distance=100", "Game.OnPauseButtonPress", "wait 3");
		Assert.Equal(0, Bullets);
	}
}
