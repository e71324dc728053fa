using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests : Run
{
	static PlanetControl Body(PlanetControl.bodyType type) =>
		GameObject.FindGameObjectsWithTag("Planet").Select(g => g.GetComponent<PlanetControl>()).First(b => b && b.type == type);

	[Fact]
	public void EveryLevelLaysItsBodiesAndTheLastIsAsWritten() {
		Play(50);
		LevelManager levels = Get<LevelManager>("Levels");
		Assert.Equal(50, levels.currentLevel);
		Assert.Equal(new Vector3(-6, -4, 0), Engine.Find("Player").transform.position);
		Assert.Equal(new Vector3(6, -4, 0), Engine.Find("Wormhole").transform.position);
		Assert.Equal(new Vector3(120, 120, 0), levels.boost);
		string[] bodies = GameObject.FindGameObjectsWithTag("Planet").Select(g => g.name).OrderBy(n => n).ToArray();
		Assert.Equal(new[] { "Asteroid(Clone)", "Blackhole(Clone)", "Nebula(Clone)", "Planet(Clone)", "Station(Clone)" }, bodies);
		Assert.Equal(3, Engine.Find("Planets").transform.GetChild(0).localScale.x);

		for (int level = 1; level <= 50; level++) {
			levels.levelSpawn(level);
			Engine.Frame();
			Assert.NotEmpty(GameObject.FindGameObjectsWithTag("Planet"));
			Assert.Equal(levels.ss, Engine.Find("Player").transform.position);
		}
		Assert.Equal(2, Application.loadedLevel);
	}

	[Fact]
	public void PutWithAWrongCountAndALevelPastTheLastAreRefused() {
		Play(1);
		MethodInfo put = typeof(LevelManager).GetMethod("put", BindingFlags.Instance | BindingFlags.NonPublic);
		LevelManager levels = Get<LevelManager>("Levels");
		Assert.Null(put.Invoke(levels, new object[] { levels.planet, new float[] { 1 } }));
		Assert.Contains("Error: You fucked up the number of arguments in put()", log);

		Do("call menu Levels", "wait 0.1");
		Get<MenuControl>("Menu Disk").playLevel(51);
		Do("wait 0.1");
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void LaunchTurnsAndLightsTheShipAndTheNextPressResets() {
		PlayerControl player = Play(2);
		Rigidbody2D body = player.GetComponent<Rigidbody2D>();
		Do("button Submit", "wait 0.1");
		Assert.True(player.launched);
		Assert.Equal(6, body.velocity.x, 0);
		Assert.True(Get<SpriteRenderer>("Player/Flame").enabled);
		Assert.Equal("restart", Get<Image>("Canvas/GameUI/Play/Icon").sprite.name);
		Assert.Equal(270, player.transform.eulerAngles.z, 0);

		Do("call replayButton Player");
		Assert.False(player.launched);
		Assert.Equal(new Vector3(-8, 0, 0), player.transform.position);
		Assert.Equal(0, body.velocity.magnitude);
		Assert.False(Get<SpriteRenderer>("Player/Flame").enabled);
		Assert.Equal("play", Get<Image>("Canvas/GameUI/Play/Icon").sprite.name);

		Do("button Submit", "wait 0.2");
		Input.touches = new[] { new Touch { position = new Vector2(640, 100) } };
		Do("call onClick Planets/Planet(Clone)");
		Assert.False(player.launched);
	}

	[Fact]
	public void PlanetsPullAndNebulaeSlowTheShip() {
		PlayerControl player = Play(1);
		Do("button Submit", "wait 1");
		Assert.True(player.GetComponent<Rigidbody2D>().velocity.y > 0);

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
		PlayerControl player = Die(2);
		Assert.Equal("You crashed into a planet", Get<Text>("Canvas/Dead/Message").text);
		Assert.True(Get<AudioSource>("Explosion(Clone)").isPlaying);

		Die(11);
		Assert.Equal("You crashed into an asteroid", Get<Text>("Canvas/Dead/Message").text);

		Die(21);
		Assert.Equal("You were sucked into a black hole", Get<Text>("Canvas/Dead/Message").text);
		Assert.Null(GameObject.Find("Explosion(Clone)"));
		Assert.True(Body(PlanetControl.bodyType.Blackhole).GetComponents<AudioSource>()[1].isPlaying);
	}

	[Fact]
	public void PlanetsAndNebulaeDragBeforeLaunchWithinTheScreenAndNotOntoBodies() {
		Play(2);
		Transform planet = Engine.Find("Planets/Planet(Clone)").transform;
		Do("drag Planets/Planet(Clone) 3 -2");
		Assert.Equal(new Vector3(3, -2, 0), planet.position);
		Do("drag Planets/Planet(Clone) 20 0");
		Assert.Equal(new Vector3(3, -2, 0), planet.position);
		Do("drag Planets/Planet(Clone) 0 0.5", "wait 0.2");
		Assert.Equal(new Vector3(3, -2, 0), planet.position);
		Do("button Submit", "drag Planets/Planet(Clone) 0 -4");
		Assert.Equal(new Vector3(3, -2, 0), planet.position);

		Play(11);
		Transform asteroid = Body(PlanetControl.bodyType.Asteroid).transform;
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
		Transform station = Engine.Find("Planets/Station(Clone)").transform;
		Assert.Equal(0, Vector2.Distance(station.position, player.transform.position), 2);
		float turn = player.transform.eulerAngles.z;
		Do("wait 0.5");
		Assert.NotEqual(turn, player.transform.eulerAngles.z);

		Do("call onClick Planets/Station(Clone)");
		Assert.False(player.docked);
		Assert.Equal(speed, body.velocity.magnitude, 1);
	}

	[Fact]
	public void DeathShowsTheDeadMenuAndTheAdAndReportsTheLaunches() {
		PlayerControl player = Die(2);
		Assert.StartsWith("Tip: ", Get<Text>("Canvas/Dead/Tip").text);
		Assert.True(Get<AdControl>("iAds").banner.visible);
		Assert.Equal(1, PlayerPrefs.GetInt("launches"));
		Assert.Equal(1, Social.scores["launches"]);
		Assert.Contains("Reported 1 launches", log);
		Do("wait 1");
		Assert.Equal(Vector2.zero, player.deadMenu.GetComponent<RectTransform>().offsetMin);

		Do("call replay Player");
		Assert.False(Get<AdControl>("iAds").banner.visible);
		Assert.False(player.deadMenu.activeSelf);
		Assert.Equal(new Vector3(-8, 0, 0), player.transform.position);

		Die(2);
		Do("call menu Levels");
		Assert.False(Get<AdControl>("iAds").banner.visible);

		player = Play(2);
		PlayerPrefs.SetInt("ads", 0);
		Do("button Submit");
		Until(() => player.deadMenu.activeSelf);
		Assert.False(Get<AdControl>("iAds").banner.visible);
	}

	[Fact]
	public void WinningShrinksTheWormholeShowsCompleteAndUnlocksTheNext() {
		PlayerControl player = Play(1, 1);
		Do("key space", "key space", "key space", "drag Planets/Planet(Clone) -2 -2", "button Submit");
		Until(() => player.won);
		Assert.True(Get<AudioSource>("Wormhole").isPlaying);
		Until(() => Engine.Find("Canvas/Complete").activeSelf);
		Assert.True(Engine.Find("Wormhole").transform.localScale.magnitude < .05f);
		Assert.Equal(2, PlayerPrefs.GetInt("unlocked"));
		Assert.True(Engine.Find("Canvas/Complete/Next").activeSelf);

		Do("call next Levels");
		Assert.Equal(2, Get<LevelManager>("Levels").currentLevel);
		Assert.False(Engine.Find("Canvas/Complete").activeSelf);
		Assert.Equal(new Vector3(-8, 0, 0), player.transform.position);

		player = Play(50);
		Assert.Equal("gold", player.GetComponent<SpriteRenderer>().sprite.name);
		Do("drag Planets/Planet(Clone) -3.5 -0.5", "button Submit");
		Until(() => Engine.Find("Canvas/Complete").activeSelf);
		Assert.Equal("Congratulations, you've beaten Graviton!", Get<Text>("Canvas/Complete/Message").text);
		Assert.False(Engine.Find("Canvas/Complete/Next").activeSelf);
		Assert.True(Get<Image>("Canvas/Complete/Gold").enabled);
	}

	[Fact]
	public void CancelPausesAndResumes() {
		Play(2);
		Do("button Cancel");
		Assert.Equal(0, Time.timeScale);
		Assert.Equal("Level 2", Get<Text>("Canvas/Paused/Level").text);
		Assert.False(Engine.Find("Canvas/GameUI").activeSelf);
		Do("button Cancel");
		Assert.Equal(1, Time.timeScale);
		Assert.False(Engine.Find("Canvas/Paused").activeSelf);
		Assert.True(Engine.Find("Canvas/GameUI").activeSelf);
	}

	[Fact]
	public void TheSpeedSliderSetsTheTimeScaleKeptAcrossScenes() {
		Play(2);
		Do("slide Canvas/GameUI/Speed 5");
		Assert.Equal(2, Time.timeScale);
		Do("call menu Levels", "wait 0.1");
		Assert.Equal(1, Time.timeScale);
		Do("call onDown Menu Disk/Levels/2", "call onUp Menu Disk/Levels/2", "wait 0.1");
		Assert.Equal(2, Time.timeScale);
		Assert.Equal(5, Get<Slider>("Canvas/GameUI/Speed").value, 3);
	}

	[Fact]
	public void TheFlameFadesOverItsBurnOutAndGoesOutOnDeath() {
		Play(2);
		SpriteRenderer flame = Get<SpriteRenderer>("Player/Flame");
		Do("button Submit", "wait 0.5");
		Assert.Equal(.5f, flame.color.a, 1);
		Do("wait 0.6");
		Assert.False(flame.enabled);

		PlayerControl player = Play(4);
		flame = Get<SpriteRenderer>("Player/Flame");
		Do("button Submit");
		Until(() => player.dead);
		Do("wait 0.1");
		Assert.False(flame.enabled);
		Assert.True(Time.time < 1);
	}

	[Fact]
	public void TheTutorialStepsOnWithKeysNotCancelAndHoldsBackTheLaunch() {
		PlayerControl player = Play(1, 1);
		Text top = Get<Text>("Canvas/Top");
		Do("wait 0.1");
		Assert.Equal("This is the wormhole. It's where you're trying to go.", top.text);
		Assert.Equal(new Vector3(7, -3, 0), Engine.Find("Levels/Filter").transform.position);
		Assert.False(Engine.Find("Canvas/GameUI").activeSelf);

		Do("button Cancel", "button Cancel", "button Submit", "wait 0.1");
		Assert.False(player.launched);
		Assert.StartsWith("This is a planet.", Get<Text>("Canvas/Bottom").text);
		Assert.False(top.gameObject.activeSelf);

		Do("key space", "key space", "wait 0.1");
		Assert.True(Engine.Find("Canvas/GameUI").activeSelf);
		Assert.Equal(100, Engine.Find("Levels/Filter").transform.position.x);
		Do("button Submit");
		Assert.True(player.launched);
	}
}
