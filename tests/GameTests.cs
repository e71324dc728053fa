/*
 * Drives whole levels through the shared Run helpers: each test enters a level from the menu, acts
 * through the same text commands the example reads, and asserts on scene objects, PlayerPrefs, the
 * log and the stub Social and banner state. Play, Die and Click always start a fresh run from
 * Splash, so one test can visit several levels in turn. Until steps single frames while the player
 * flies, whereas "wait" advances a span of time. Level numbers select the scenario: 1 is the
 * tutorial, and 11, 21, 31 and 41 are the first levels asserted to hold an asteroid, black hole,
 * nebula and station.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests : Run
{
	/// <summary>
	/// Takes the first Planet-tagged object whose PlanetControl has the given type, skipping
	/// objects without one; First throws if the level holds no such body.
	/// </summary>
	static PlanetControl Body(PlanetControl.bodyType type) =>
		GameObject.FindGameObjectsWithTag("Planet").Select(g => g.GetComponent<PlanetControl>()).First(b => b && b.type == type);

	[Fact]
	public void EveryLevelLaysItsBodiesAndTheLastIsAsWritten() {
		// Level 50 is asserted to lay exactly one body of each of the five kinds.
		Play(50);
		LevelManager levels = Get<LevelManager>("Levels");
		Assert.Equal(new Vector3(-6, -4, 0), Engine.Find("Player").transform.position);
		Assert.Equal(new Vector3(120, 120, 0), levels.boost);
		string[] bodies = GameObject.FindGameObjectsWithTag("Planet").Select(g => g.name).OrderBy(n => n).ToArray();
		Assert.Equal(new[] { "Asteroid(Clone)", "Blackhole(Clone)", "Nebula(Clone)", "Planet(Clone)", "Station(Clone)" }, bodies);

		// levelSpawn is called directly and followed by one frame so that the new bodies and the
		// player's start point are in place before the checks.
		for (int level = 1; level <= 50; level++) {
			levels.levelSpawn(level);
			Engine.Frame();
			Assert.NotEmpty(GameObject.FindGameObjectsWithTag("Planet"));
			Assert.Equal(levels.ss, Engine.Find("Player").transform.position);
		}
	}

	[Fact]
	public void PutWithAWrongCountAndALevelPastTheLastAreRefused() {
		Play(1);
		LevelManager levels = Get<LevelManager>("Levels");
		// put is non-public, so it is reached through reflection; a one-element array is the wrong
		// count and must give null plus the logged error.
		MethodInfo put = typeof(LevelManager).GetMethod("put", BindingFlags.Instance | BindingFlags.NonPublic);
		Assert.Null(put.Invoke(levels, new object[] { levels.planet, new float[] { 1 } }));
		Assert.Contains("Error: You fucked up the number of arguments in put()", log);

		// Level 51 is past the last level, so the game goes back to scene 1, the menu that Splash
		// loads.
		levels.levelSpawn(51);
		Do("wait 0.1");
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void LaunchTurnsAndLightsTheShipAndTheNextPressResets() {
		PlayerControl player = Play(2);
		Rigidbody2D body = player.GetComponent<Rigidbody2D>();
		Image button = Get<Image>("Canvas/GameUI/Play/Icon");
		Do("button Submit", "wait 0.1");
		// The precision argument rounds to that many decimals, so 0 means the speed rounds to 6.
		Assert.Equal(6, body.velocity.x, 0);
		Assert.Equal(270, player.transform.eulerAngles.z, 0);
		Assert.True(Get<SpriteRenderer>("Player/Flame").enabled);
		Assert.Equal(player.restart, button.sprite);

		// "call" takes the method first and the path after it, so this sends replayButton to
		// Player.
		Do("call replayButton Player");
		Assert.Equal(new Vector3(-8, 0, 0), player.transform.position);
		Assert.False(Get<SpriteRenderer>("Player/Flame").enabled);
		Assert.Equal(player.play, button.sprite);

		Do("button Submit", "wait 0.2");
		// The click on the planet happens after a second launch, with a touch at screen point
		// (640, 100) present, and must leave the ship unlaunched.
		Input.touches = new[] { new Touch { position = new Vector2(640, 100) } };
		Do("call onClick Planets/Planet(Clone)");
		Assert.False(player.launched);
	}

	[Fact]
	public void PlanetsPullAndNebulaeSlowTheShip() {
		PlayerControl player = Play(1);
		Do("button Submit", "wait 1");
		Assert.True(player.GetComponent<Rigidbody2D>().velocity.y > 0);

		// Level 31 has a nebula; dragging it to (1, 0) puts it in the path. The speed is taken on
		// entry, when drag becomes 1, and compared on exit, when drag is back to 0.
		player = Play(31);
		Rigidbody2D body = player.GetComponent<Rigidbody2D>();
		Do("drag Planets/Nebula(Clone) 1 0", "button Submit");
		Until(() => body.drag == 1);
		float speed = body.velocity.magnitude;
		Until(() => body.drag == 0);
		Assert.True(body.velocity.magnitude < speed / 2);
	}

	[Fact]
	public void PlanetsAsteroidsAndBlackHolesEachKillWithTheirOwnMessageAndSound() {
		// Die launches and then runs frames until the dead menu shows, so each level here ends in
		// its first crash.
		Die(2);
		Assert.Equal("You crashed into a planet", TextOf("Canvas/Dead/Message"));
		Assert.True(Get<AudioSource>("Explosion(Clone)").isPlaying);
		Die(11);
		Assert.Equal("You crashed into an asteroid", TextOf("Canvas/Dead/Message"));
		Die(21);
		Assert.Equal("You were sucked into a black hole", TextOf("Canvas/Dead/Message"));
		Assert.Null(GameObject.Find("Explosion(Clone)"));
		// A black hole plays its own second AudioSource instead of spawning an explosion.
		Assert.True(Body(PlanetControl.bodyType.Blackhole).GetComponents<AudioSource>()[1].isPlaying);
	}

	[Fact]
	public void PlanetsAndNebulaeDragBeforeLaunchWithinTheScreenAndNotOntoBodies() {
		Play(2);
		Transform planet = Engine.Find("Planets/Planet(Clone)").transform;
		Do("drag Planets/Planet(Clone) 3 -2");
		Assert.Equal(new Vector3(3, -2, 0), planet.position);
		// Refused moves: off screen at x 20, onto another body at (0, 0.5), and any drag after
		// launch; the planet must stay at (3, -2).
		Do("drag Planets/Planet(Clone) 20 0", "drag Planets/Planet(Clone) 0 0.5", "wait 0.2", "button Submit", "drag Planets/Planet(Clone) 0 -4");
		Assert.Equal(new Vector3(3, -2, 0), planet.position);

		Play(11);
		Transform asteroid = Body(PlanetControl.bodyType.Asteroid).transform;
		// Asteroids start at the origin, ignore the drag, and play their sound when clicked.
		Do("drag Planets/Asteroid(Clone) 2 2", "call onClick Planets/Asteroid(Clone)");
		Assert.Equal(Vector3.zero, asteroid.position);
		Assert.True(asteroid.GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void StationsDockTheShipAndAClickSendsItOffAsItCame() {
		PlayerControl player = Play(41);
		Rigidbody2D body = player.GetComponent<Rigidbody2D>();
		Do("button Submit");
		Until(() => player.docked);
		float speed = body.velocity.magnitude;
		Do("wait 1.5");
		// Rounded to two decimals, the docked ship sits on the station after 1.5 s, then keeps
		// turning.
		Assert.Equal(0, Vector2.Distance(Engine.Find("Planets/Station(Clone)").transform.position, player.transform.position), 2);
		float turn = player.transform.eulerAngles.z;
		Do("wait 0.5");
		Assert.NotEqual(turn, player.transform.eulerAngles.z);

		Do("call onClick Planets/Station(Clone)");
		Assert.False(player.docked);
		// The speed on undocking matches the speed recorded at docking, to one decimal.
		Assert.Equal(speed, body.velocity.magnitude, 1);
	}

	[Fact]
	public void DeathShowsTheDeadMenuAndTheAdAndReportsTheLaunches() {
		PlayerControl player = Die(2);
		AdControl ads = Get<AdControl>("iAds");
		Assert.StartsWith("Tip: ", TextOf("Canvas/Dead/Tip"));
		Assert.True(ads.banner.visible);
		// One launch was made before the crash, so the launches board holds 1.
		Assert.Equal(1, Social.scores["launches"]);
		Do("wait 1");
		Assert.Equal(Vector2.zero, player.deadMenu.GetComponent<RectTransform>().offsetMin);
		Do("call replay Player");
		Assert.False(ads.banner.visible || player.deadMenu.activeSelf);

		// With ads set to 0, showAd leaves the banner hidden on the next death.
		PlayerPrefs.SetInt("ads", 0);
		Do("button Submit");
		Until(() => player.deadMenu.activeSelf);
		Assert.False(ads.banner.visible);
	}

	[Fact]
	public void WinningShowsCompleteUnlocksTheNextAndTheLastShowsGold() {
		PlayerControl player = Play(1, 1);
		// The key presses step past the tutorial; the planet is then dragged to (-2, -2) so that
		// the launch reaches the wormhole.
		Do("key space", "key space", "key space", "drag Planets/Planet(Clone) -2 -2", "button Submit");
		Until(() => player.won);
		Assert.True(Get<AudioSource>("Wormhole").isPlaying);
		Until(() => Active("Canvas/Complete"));
		// Only level 1 was unlocked, so winning it raises the count to 2.
		Assert.Equal(2, PlayerPrefs.GetInt("unlocked"));
		Do("call next Levels");
		Assert.Equal(2, Get<LevelManager>("Levels").currentLevel);
		Assert.False(Active("Canvas/Complete"));

		player = Play(50);
		Assert.Equal(player.gold, player.GetComponent<SpriteRenderer>().sprite);
		Do("drag Planets/Planet(Clone) -3.5 -0.5", "button Submit");
		Until(() => Active("Canvas/Complete"));
		Assert.Equal("Congratulations, you've beaten Graviton!", TextOf("Canvas/Complete/Message"));
		Assert.False(Active("Canvas/Complete/Next"));
		Assert.True(Get<Image>("Canvas/Complete/Gold").enabled);
		// The banner is forced visible so that the menu button can be shown to hide it.
		Get<AdControl>("iAds").showAd();
		Do("call menu Levels");
		Assert.False(Get<AdControl>("iAds").banner.visible);
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void CancelPausesAndResumes() {
		Play(2);
		Do("button Cancel");
		Assert.Equal(0, Time.timeScale);
		Assert.Equal("Level 2", TextOf("Canvas/Paused/Level"));
		Assert.False(Active("Canvas/GameUI"));
		Do("button Cancel");
		Assert.Equal(1, Time.timeScale);
		Assert.True(!Active("Canvas/Paused") && Active("Canvas/GameUI"));
	}

	[Fact]
	public void TheSpeedSliderSetsTheTimeScaleKeptAcrossScenes() {
		Play(2);
		Do("slide Canvas/GameUI/Speed 5");
		Assert.Equal(2, Time.timeScale);
		// Back in the menu the time scale returns to 1; entering a level restores the slider's 5
		// and the time scale of 2.
		Do("call menu Levels", "wait 0.1");
		Assert.Equal(1, Time.timeScale);
		Click(2);
		Assert.Equal(2, Time.timeScale);
		Assert.Equal(5, Get<Slider>("Canvas/GameUI/Speed").value, 3);
	}

	[Fact]
	public void TheFlameFadesOverItsBurnOutAndGoesOutOnDeath() {
		Play(2);
		SpriteRenderer flame = Get<SpriteRenderer>("Player/Flame");
		Do("button Submit", "wait 0.5");
		// After 0.5 s the alpha rounds to 0.5; after 1.1 s the flame is off.
		Assert.Equal(.5f, flame.color.a, 1);
		Do("wait 0.6");
		Assert.False(flame.enabled);

		PlayerControl player = Play(4);
		Do("button Submit");
		Until(() => player.dead);
		Do("wait 0.1");
		Assert.False(Get<SpriteRenderer>("Player/Flame").enabled);
	}

	[Fact]
	public void TheTutorialStepsOnWithKeysNotCancelAndHoldsBackTheLaunch() {
		PlayerControl player = Play(1, 1);
		Do("wait 0.1");
		Assert.Equal("This is the wormhole. It's where you're trying to go.", TextOf("Canvas/Top"));
		Assert.Equal(new Vector3(7, -3, 0), Engine.Find("Levels/Filter").transform.position);
		Assert.False(Active("Canvas/GameUI"));

		// Cancel and Submit must not launch during the tutorial; two space presses then open
		// GameUI and allow the launch.
		Do("button Cancel", "button Cancel", "button Submit", "wait 0.1");
		Assert.False(player.launched);
		Assert.StartsWith("This is a planet.", TextOf("Canvas/Bottom"));

		Do("key space", "key space", "wait 0.1");
		Assert.True(Active("Canvas/GameUI"));
		Do("button Submit");
		Assert.True(player.launched);
	}
}
