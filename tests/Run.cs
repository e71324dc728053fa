using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test is a new run of the game: the example's scenes, the engine's frames and the player's commands.
public abstract class Run
{
	readonly StringWriter output = new();

	protected Run() {
		Scenes.Register();
		// The game writes its log to the console, so each run's output is caught here for log.
		Console.SetOut(output);
		Engine.Start("Splash");
	}

	protected string log => output.ToString();

	protected static void Do(params string[] commands) {
		foreach (string command in commands) Commands.Do(command);
	}

	protected static T Get<T>(string path) => Engine.Find(path).GetComponent<T>();
	protected static bool Active(string path) => Engine.Find(path).activeSelf;
	protected static string TextOf(string path) => Get<Text>(path).text;

	// Frames until the condition holds, at most ten seconds.
	protected static void Until(Func<bool> condition) {
		for (int i = 0; i < 600 && !condition(); i++) Engine.Frame();
		// Fails if the condition still does not hold after the last frame.
		Assert.True(condition());
	}

	protected static void ToMenu() => Do("button Submit", "wait 0.1");

	// A new run, through the menu into a level by a click on its icon.
	protected static PlayerControl Play(int level, int unlocked = 50) {
		Engine.Start("Splash");
		ToMenu();
		// Set after the menu has started, since the menu's start writes unlocked on a first run.
		PlayerPrefs.SetInt("unlocked", unlocked);
		Click(level);
		return Get<PlayerControl>("Player");
	}

	/// <summary>
	/// A press and release with no drag counts as a click. The wait lets the level load.
	/// </summary>
	protected static void Click(int level) => Do("call onDown Menu Disk/Levels/" + level, "call onUp Menu Disk/Levels/" + level, "wait 0.1");

	protected static PlayerControl Die(int level) {
		PlayerControl player = Play(level);
		Do("button Submit");
		Until(() => player.deadMenu.activeSelf);
		return player;
	}
}
