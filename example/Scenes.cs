// Unity's saved scenes: each builder makes the scene's objects, Inspector fields and prefabs. Art is blank.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>
	/// Each builder is keyed by its scene's name, which Engine.Start and Application.LoadLevel look
	/// up, so loading an unregistered name throws. The number becomes Application.loadedLevel:
	/// Splash 0, Menu 1, Game 2.
	/// </summary>
	public static void Register() {
		Engine.Scene("Splash", 0, Splash);
		Engine.Scene("Menu", 1, Menu);
		Engine.Scene("Game", 2, Game);
	}

	// A new object at a path, its parents made where they are missing.
	static GameObject Make(string path) {
		// This splits off the last name and finds the parent, inactive or not, making it first by
		// recursion when it is absent. For example, "Canvas/Paused/Level" with only Canvas present
		// makes Paused under Canvas, then Level under Paused. The leaf is always new, so making an
		// existing path adds a second object, which Find, taking the first match, will not return.
		int slash = path.LastIndexOf('/');
		if (slash < 0) return new GameObject(path);
		GameObject parent = Engine.Find(path.Substring(0, slash)) ?? Make(path.Substring(0, slash));
		GameObject g = new GameObject(path.Substring(slash + 1));
		g.transform.SetParent(parent.transform);
		return g;
	}

	/// <summary>
	/// The object is already in the scene, so AddComponent runs the script's Awake at once. Fields
	/// that the builders set afterwards are therefore unseen in Awake but in place by Start, which
	/// waits for the next frame.
	/// </summary>
	static T Make<T>(string path) where T : Component, new() => Make(path).AddComponent<T>();

	static void Splash() {
		Make<Image>("Canvas/Splash").color = new Color(0, 0, 0, 1);
		Splash_fade fade = Engine.Find("Canvas/Splash").AddComponent<Splash_fade>();
		fade.fade = true;
		fade.fadeTime = 1;
		fade.waitTime = 1.5f;
		Make<Text>("Canvas/Loading").enabled = false;
		Engine.Find("Canvas/Loading").AddComponent<Loading>();
	}

	static void Menu() {
		Make<AudioSource>("Menu Disk");
		MenuControl menu = Engine.Find("Menu Disk").AddComponent<MenuControl>();
		menu.levels = Make("Menu Disk/Levels");
		menu.maxLevels = 50;
		// Engine.Prefab keeps this object out of the scene, so its scripts get no Awake, Start or
		// Update. Each Instantiate copies them, with their public fields, into a live object whose
		// scripts do get these messages.
		menu.level = Engine.Prefab("Level");
		menu.level.AddComponent<SpriteRenderer>().color = new Color(.5f, .5f, .5f, 1);
		menu.level.AddComponent<LevelControl>();
		menu.music = Engine.Prefab("Music");
		AudioSource music = menu.music.AddComponent<AudioSource>();
		music.loop = music.playOnAwake = true;
		menu.music.AddComponent<MusicControl>();

		Make("Canvas/Quit");
		Make("Canvas/Leaderboards");
		Make<Text>("Canvas/Selected");
		Make<Image>("Canvas/Music");

		// Unlike the prefabs, the star is a live object under Stars, so its StarControl also gets
		// Awake at once and Start and Update in frames.
		menu.star = Make("Stars/Star");
		menu.star.AddComponent<Rigidbody2D>();
		menu.star.AddComponent<ParticleSystem>();
		StarControl star = menu.star.AddComponent<StarControl>();
		star.speed = 300;
		star.spawnRate = .5f;

		Make<selectedLevel>("Playing");
	}

	static void Game() {
		Make<Camera>("Main Camera").gameObject.tag = "MainCamera";

		Image panel = Make<Image>("Canvas/Panel");
		panel.enabled = false;
		panel.color = Color.clear;
		Make<RectTransform>("Canvas/Dead");
		Make<Text>("Canvas/Dead/Message");
		Make<Text>("Canvas/Dead/Tip");
		// Paused, GameUI and Complete come into being here only as parents of their first
		// children; the Finds further down fetch them.
		Make<Text>("Canvas/Paused/Level");
		Sprite play = new Sprite { name = "play" };
		Make<Image>("Canvas/GameUI/Play/Icon").sprite = play;
		Make("Canvas/GameUI/Pause");
		Make<Slider>("Canvas/GameUI/Speed");
		Make<Text>("Canvas/Complete/Message");
		Make("Canvas/Complete/Next");
		Make<Image>("Canvas/Complete/Gold").enabled = false;

		// The Player comes before Levels, so that the Submit that ends the tutorial does not also launch.
		GameObject player = Make("Player");
		player.tag = "Player";
		player.AddComponent<SpriteRenderer>();
		// Being kinematic, the player is never moved by the physics step, and forces added to it
		// are cleared each step.
		player.AddComponent<Rigidbody2D>().isKinematic = true;
		player.AddComponent<Collider2D>().radius = .25f;
		player.AddComponent<AudioSource>();
		player.AddComponent<Leaderboards>();
		PlayerControl control = player.AddComponent<PlayerControl>();
		control.accel = 3;
		control.launched = false; // the ship waits at its start, ready to launch
		control.pausedMenu = Engine.Find("Canvas/Paused");
		control.deadMenu = Engine.Find("Canvas/Dead");
		control.gameUI = Engine.Find("Canvas/GameUI");
		control.play = play;
		control.restart = new Sprite { name = "restart" };
		control.gold = new Sprite { name = "gold" };
		control.tips = new List<string> { "Drag planets before you launch.", "Black holes pull hard." };
		Make<SpriteRenderer>("Player/Flame").enabled = false;
		Engine.Find("Player/Flame").AddComponent<FlameControl>().burnOut = 1;

		GameObject wormhole = Make("Wormhole");
		wormhole.tag = "Finish";
		wormhole.transform.localScale = new Vector3(.4f, .4f, 1);
		wormhole.AddComponent<Collider2D>().radius = .5f;
		wormhole.AddComponent<AudioSource>().length = 2.5f;
		wormhole.AddComponent<ParticleSystem>();
		Make("Planets");

		// Behaviours run in the order their objects were made, so each message, such as Update,
		// reaches the Player's scripts before those on Levels.
		LevelManager manager = Make<LevelManager>("Levels");
		Make("Levels/Filter").transform.position = 100 * Vector3.right;
		// The four body prefabs below share this one explosion prefab.
		GameObject explosion = Engine.Prefab("Explosion");
		explosion.AddComponent<AudioSource>().playOnAwake = true;
		explosion.AddComponent<ParticleSystem>();
		manager.planet = Body("Planet", PlanetControl.bodyType.Planet, .5f, 1, explosion);
		manager.asteroid = Body("Asteroid", PlanetControl.bodyType.Asteroid, .3f, 1, explosion);
		manager.blackhole = Body("Blackhole", PlanetControl.bodyType.Blackhole, .25f, 2, explosion);
		manager.nebula = Body("Nebula", PlanetControl.bodyType.Nebula, 1, 1, explosion);
		manager.station = Prefab("Station", .5f, 2);
		manager.station.AddComponent<StationControl>();
		manager.player = player;
		manager.wormhole = wormhole;
		manager.complete = Engine.Find("Canvas/Complete");
		manager.currentLevel = 1;
		manager.maxLevels = 50;
		TutorialControl tutorial = manager.gameObject.AddComponent<TutorialControl>();
		tutorial.top = Make<Text>("Canvas/Top");
		tutorial.bottom = Make<Text>("Canvas/Bottom");
		tutorial.filter = Engine.Find("Levels/Filter");
		tutorial.gameUI = control.gameUI;
		// These menus are turned off last, after the Finds above have fetched them. While they are
		// off, neither they nor their children run scripts, and GameObject.Find, which sees only
		// active objects, cannot reach their buttons.
		foreach (GameObject menu in new[] { control.deadMenu, control.pausedMenu, manager.complete }) menu.SetActive(false);
	}

	/// <summary>
	/// Every body, the station included, is tagged Planet. The sounds argument adds that many
	/// AudioSources, which GetComponents returns in the order they were added.
	/// </summary>
	static GameObject Prefab(string name, float radius, int sounds) {
		GameObject g = Engine.Prefab(name);
		g.tag = "Planet";
		g.AddComponent<SpriteRenderer>();
		g.AddComponent<Collider2D>().radius = radius;
		for (int i = 0; i < sounds; i++) g.AddComponent<AudioSource>();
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
