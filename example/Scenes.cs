// The host's part of Unity's saved scenes: each builder makes the objects that the scene holds, with the
// fields that the Inspector would set, and the prefabs that the scripts clone. Art is a blank placeholder.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	public static void Register() {
		Engine.Scene("Splash", 0, Splash);
		Engine.Scene("Menu", 1, Menu);
		Engine.Scene("Game", 2, Game);
	}

	// A new object at a path whose parent is already made.
	static GameObject Make(string path) {
		int slash = path.LastIndexOf('/');
		GameObject g = new GameObject(path.Substring(slash + 1));
		if (slash > 0) g.transform.SetParent(Engine.Find(path.Substring(0, slash)).transform);
		return g;
	}

	static Text MakeText(string path) => Make(path).AddComponent<Text>();

	static void Splash() {
		Make("Canvas");
		GameObject splash = Make("Canvas/Splash");
		splash.AddComponent<Image>().color = new Color(0, 0, 0, 1);
		Splash_fade fade = splash.AddComponent<Splash_fade>();
		fade.fade = true;
		fade.fadeTime = 1;
		fade.waitTime = 1.5f;
		GameObject loading = Make("Canvas/Loading");
		loading.AddComponent<Text>().enabled = false;
		loading.AddComponent<Loading>();
	}

	static void Menu() {
		GameObject disk = Make("Menu Disk");
		disk.AddComponent<AudioSource>().length = .5f;
		MenuControl menu = disk.AddComponent<MenuControl>();
		menu.levels = Make("Menu Disk/Levels");
		menu.maxLevels = 50;
		menu.level = Engine.Prefab("Level");
		menu.level.AddComponent<SpriteRenderer>().color = new Color(.5f, .5f, .5f, 1);
		menu.level.AddComponent<LevelControl>();
		menu.music = Engine.Prefab("Music");
		AudioSource music = menu.music.AddComponent<AudioSource>();
		music.loop = music.playOnAwake = true;
		menu.music.AddComponent<MusicControl>();

		Make("Canvas");
		Make("Canvas/Quit");
		Make("Canvas/Leaderboards");
		MakeText("Canvas/Selected");
		Make("Canvas/Music").AddComponent<Image>();

		Make("Stars");
		menu.star = Make("Stars/Star");
		menu.star.AddComponent<Rigidbody2D>();
		menu.star.AddComponent<ParticleSystem>();
		StarControl star = menu.star.AddComponent<StarControl>();
		star.speed = 300;
		star.spawnRate = .5f;

		Make("Playing").AddComponent<selectedLevel>();
	}

	static void Game() {
		GameObject camera = Make("Main Camera");
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0, 0, -10);
		camera.AddComponent<Camera>();

		Make("Canvas");
		Image panel = Make("Canvas/Panel").AddComponent<Image>();
		panel.enabled = false;
		panel.color = Color.clear;
		GameObject dead = Make("Canvas/Dead");
		dead.AddComponent<RectTransform>();
		MakeText("Canvas/Dead/Message");
		MakeText("Canvas/Dead/Tip");
		dead.SetActive(false);
		GameObject paused = Make("Canvas/Paused");
		MakeText("Canvas/Paused/Level");
		paused.SetActive(false);
		GameObject gameUI = Make("Canvas/GameUI");
		Make("Canvas/GameUI/Play");
		Sprite play = new Sprite { name = "play" };
		Make("Canvas/GameUI/Play/Icon").AddComponent<Image>().sprite = play;
		Make("Canvas/GameUI/Pause");
		Make("Canvas/GameUI/Speed").AddComponent<Slider>();
		GameObject complete = Make("Canvas/Complete");
		MakeText("Canvas/Complete/Message");
		Make("Canvas/Complete/Next");
		Make("Canvas/Complete/Gold").AddComponent<Image>().enabled = false;
		complete.SetActive(false);

		// The Player comes before Levels, so that the Submit that ends the tutorial does not also launch.
		GameObject player = Make("Player");
		player.tag = "Player";
		player.AddComponent<SpriteRenderer>();
		player.AddComponent<Rigidbody2D>().isKinematic = true;
		player.AddComponent<Collider2D>().radius = .25f;
		player.AddComponent<AudioSource>().length = .5f;
		player.AddComponent<Leaderboards>();
		PlayerControl control = player.AddComponent<PlayerControl>();
		control.accel = 3;
		control.launched = false; // the ship waits at its start, ready to launch
		control.pausedMenu = paused;
		control.deadMenu = dead;
		control.gameUI = gameUI;
		control.play = play;
		control.restart = new Sprite { name = "restart" };
		control.gold = new Sprite { name = "gold" };
		control.tips = new List<string> { "Drag planets before you launch.", "Black holes pull hard.", "Nebulae slow you down." };
		GameObject flame = Make("Player/Flame");
		flame.transform.localPosition = new Vector3(0, -.4f, 0);
		flame.AddComponent<SpriteRenderer>().enabled = false;
		flame.AddComponent<FlameControl>().burnOut = 1;

		GameObject wormhole = Make("Wormhole");
		wormhole.tag = "Finish";
		wormhole.transform.localScale = new Vector3(.4f, .4f, 1);
		wormhole.AddComponent<Collider2D>().radius = .5f;
		wormhole.AddComponent<AudioSource>().length = 1.5f;
		wormhole.AddComponent<ParticleSystem>();
		Make("Planets");

		GameObject levels = Make("Levels");
		Make("Levels/Filter").transform.position = 100 * Vector3.right;
		LevelManager manager = levels.AddComponent<LevelManager>();
		GameObject explosion = Engine.Prefab("Explosion");
		AudioSource boom = explosion.AddComponent<AudioSource>();
		boom.playOnAwake = true;
		boom.length = 1;
		explosion.AddComponent<ParticleSystem>();
		manager.planet = Body("Planet", PlanetControl.bodyType.Planet, .5f, 1, explosion);
		manager.asteroid = Body("Asteroid", PlanetControl.bodyType.Asteroid, .3f, 1, explosion);
		manager.blackhole = Body("Blackhole", PlanetControl.bodyType.Blackhole, .25f, 2, explosion);
		manager.nebula = Body("Nebula", PlanetControl.bodyType.Nebula, 1, 1, explosion);
		manager.station = Prefab("Station", .5f, 2);
		manager.station.AddComponent<StationControl>();
		manager.player = player;
		manager.wormhole = wormhole;
		manager.complete = complete;
		manager.currentLevel = 1;
		manager.maxLevels = 50;
		TutorialControl tutorial = levels.AddComponent<TutorialControl>();
		tutorial.top = MakeText("Canvas/Top");
		tutorial.bottom = MakeText("Canvas/Bottom");
		tutorial.filter = Engine.Find("Levels/Filter");
		tutorial.gameUI = gameUI;
	}

	static GameObject Prefab(string name, float radius, int sounds) {
		GameObject g = Engine.Prefab(name);
		g.tag = "Planet";
		g.AddComponent<SpriteRenderer>();
		g.AddComponent<Collider2D>().radius = radius;
		for (int i = 0; i < sounds; i++) g.AddComponent<AudioSource>().length = .5f;
		return g;
	}

	static GameObject Body(string name, PlanetControl.bodyType type, float radius, int sounds, GameObject explosion) {
		GameObject g = Prefab(name, radius, sounds);
		PlanetControl body = g.AddComponent<PlanetControl>();
		body.type = type;
		body.explosion = explosion;
		body.images = new List<Sprite> { new Sprite(), new Sprite(), new Sprite() };
		return g;
	}
}
