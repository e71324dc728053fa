// Stands in for the Unity engine's host side: scenes, the frame loop, messages and a plain physics step.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

// What the host calls: register scenes, start, run frames, find objects.
public static class Engine
{
	internal static readonly List<GameObject> objects = new();
	internal static readonly List<(GameObject obj, float at)> destroys = new();
	static readonly Dictionary<string, (int index, Action build)> scenes = new();
	static readonly HashSet<(Collider2D, Collider2D)> touching = new();
	internal static string pendingScene;
	static double fixedTime;
	public static bool quit;

	public static void Scene(string name, int index, Action build) => scenes[name] = (index, build);

	// An object outside the scene, to be cloned; it gets no messages.
	public static GameObject Prefab(string name) {
		GameObject g = new GameObject(name) { inScene = false };
		objects.Remove(g);
		return g;
	}

	// A new run: an empty scene, time at 0, empty PlayerPrefs, a desktop player.
	public static void Start(string scene) {
		objects.Clear();
		destroys.Clear();
		touching.Clear();
		Social.scores.Clear();
		PlayerPrefs.DeleteAll();
		Input.Clear();
		Time.time = Time.realtime = 0;
		Time.timeScale = 1;
		fixedTime = 0;
		Random.seed = 0;
		Application.platform = RuntimePlatform.LinuxPlayer;
		quit = false;
		pendingScene = null;
		Build(scene);
	}

	public static void Run(float seconds) {
		for (int i = 0; i < Math.Round(seconds * 60) && !quit; i++) Frame();
	}

	// A fixed 1/60 s: Starts, fixed steps with physics, Update, then destroys and a scene load.
	public static void Frame() {
		EndOfFrame();
		Time.deltaTime = Time.unscaledDeltaTime * Time.timeScale;
		Time.time += Time.deltaTime;
		Time.realtime += Time.unscaledDeltaTime;
		for (MonoBehaviour b; (b = Behaviours().FirstOrDefault(x => !x.started)) != null; ) {
			b.started = true;
			Call(b, "Start");
		}
		float frameDelta = Time.deltaTime;
		Time.deltaTime = 0.02f;
		for (fixedTime += frameDelta; fixedTime >= 0.02; fixedTime -= 0.02) {
			Broadcast("FixedUpdate");
			Physics(0.02f);
		}
		Time.deltaTime = frameDelta;
		Broadcast("Update");
		EndOfFrame();
		Input.Clear();
	}

	// The object at a name or path, active or not.
	public static GameObject Find(string path, bool all = true) {
		string[] names = path.TrimStart('/').Split('/');
		IEnumerable<GameObject> found = objects.Where(g => g.name == names[0] && !(path.StartsWith("/") && g.transform.parent != null));
		foreach (string n in names.Skip(1))
			found = found.SelectMany(g => g.transform.children).Select(t => t.gameObject).Where(g => g.name == n);
		return found.FirstOrDefault(g => all || g.activeInHierarchy);
	}

	internal static void Attach(GameObject g, Component c) {
		c.gameObject = g;
		g.components.Add(c);
		if (g.inScene) Call(c, "Awake");
	}

	// Public fields are copied; private ones start from their initializers.
	internal static GameObject Clone(GameObject original, Transform parent) {
		GameObject copy = new GameObject(parent is null ? original.name + "(Clone)" : original.name) {
			tag = original.tag, activeSelf = original.activeSelf
		};
		Transform from = original.transform, to = copy.transform;
		to.localPosition = parent is null ? from.position : from.localPosition;
		to.angle = parent is null ? from.worldAngle : from.angle;
		to.localScale = from.localScale;
		to.parent = parent;
		parent?.children.Add(to);
		foreach (Component c in original.components.Where(c => !(c is Transform))) {
			Component fresh = (Component)Activator.CreateInstance(c.GetType());
			// Only references are copied, so a field pointing into the original's own hierarchy
			// still points there; Unity points such fields at the matching parts of the copy.
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
				f.SetValue(fresh, f.GetValue(c));
			Attach(copy, fresh);
		}
		foreach (Transform child in from.children) Clone(child.gameObject, to);
		return copy;
	}

	static IEnumerable<MonoBehaviour> Behaviours() =>
		objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.enabled);

	static void Broadcast(string message) {
		foreach (MonoBehaviour b in Behaviours().Where(b => b.started).ToList())
			if (b.enabled && b.gameObject.activeInHierarchy && b) Call(b, message);
	}

	// Messages are found by name, as Unity does.
	internal static void Send(GameObject g, string message, object arg) {
		// Disabled scripts are skipped here; Unity sends trigger messages to disabled scripts as
		// well.
		foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
			if (b.enabled) Call(b, message, arg);
	}

	// A script's exception is logged and the frame goes on, as in Unity.
	static void Call(Component c, string message, params object[] args) {
		MethodInfo m = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		if (m == null) return;
		try {
			m.Invoke(c, m.GetParameters().Length == 0 ? null : args);
		} catch (TargetInvocationException e) {
			Debug.LogError(e.InnerException);
		}
	}

	// Forces and drag move the bodies (mass 1); circles that meet, stay and part get trigger messages.
	static void Physics(float step) {
		List<GameObject> active = objects.Where(g => g.activeInHierarchy).ToList();
		foreach (Rigidbody2D body in active.Select(g => g.GetComponent<Rigidbody2D>()).Where(b => b != null)) {
			if (!body.isKinematic) {
				body.velocity = (Vector3)(body.velocity + body.force * step) / (1 + body.drag * step);
				body.transform.position += (Vector3)(body.velocity * step);
			}
			body.force = Vector2.zero;
		}
		List<Collider2D> colliders = active.Select(g => g.GetComponent<Collider2D>()).Where(c => c != null && c.enabled).ToList();
		touching.RemoveWhere(p => !colliders.Contains(p.Item1) || !colliders.Contains(p.Item2));
		for (int i = 0; i < colliders.Count; i++)
			for (int j = i + 1; j < colliders.Count; j++) {
				Collider2D a = colliders[i], b = colliders[j];
				string message = null;
				// Any two enabled colliders meet here; in Unity, a trigger message needs one of
				// them marked as a trigger and at least one with a Rigidbody2D.
				if (Vector2.Distance(a.transform.position, b.transform.position) < a.size + b.size)
					message = touching.Add((a, b)) ? "OnTriggerEnter2D" : "OnTriggerStay2D";
				else if (touching.Remove((a, b))) message = "OnTriggerExit2D";
				if (message == null) continue;
				Send(a.gameObject, message, b);
				Send(b.gameObject, message, a);
			}
	}

	// Due destroys, then a scene load: all but the kept roots go.
	static void EndOfFrame() {
		foreach (var d in destroys.Where(d => d.at <= Time.time).ToList()) {
			destroys.Remove(d);
			Remove(d.obj);
		}
		if (pendingScene == null) return;
		string scene = pendingScene;
		pendingScene = null;
		foreach (GameObject g in objects.Where(g => g.transform.parent is null && !g.kept).ToList()) Remove(g);
		Build(scene);
		foreach (GameObject g in objects.Where(g => g.activeInHierarchy).ToList())
			Send(g, "OnLevelWasLoaded", Application.loadedLevel);
	}

	static void Build(string scene) {
		scenes[scene].build();
		Application.loadedLevel = scenes[scene].index;
	}

	static void Remove(GameObject g) {
		if (g.destroyed) return;
		g.destroyed = true;
		objects.Remove(g);
		g.transform.parent?.children.Remove(g.transform);
		foreach (Transform child in g.transform.children.ToList()) Remove(child.gameObject);
	}
}

public enum RuntimePlatform { LinuxPlayer, WindowsWebPlayer, IPhonePlayer, WebGLPlayer }

public static class Application
{
	public static RuntimePlatform platform;
	public static bool isMobilePlatform => platform == RuntimePlatform.IPhonePlayer;
	public static bool isWebPlayer => platform == RuntimePlatform.WindowsWebPlayer;
	public static int loadedLevel { get; internal set; }
	public static void LoadLevel(string name) => Engine.pendingScene = name;
	public static void Quit() => Engine.quit = true;
}

public static class Time
{
	public static float time { get; internal set; }
	public static float deltaTime { get; internal set; }
	/// <summary>
	/// The frame time is fixed at 1/60 s in this stub; Unity measures the real time since the last
	/// frame.
	/// </summary>
	public static float unscaledDeltaTime => 1 / 60f;
	public static float timeScale = 1;
	internal static float realtime;
}

// Answers from what the host pressed for this one frame.
public static class Input
{
	public static readonly HashSet<string> down = new();
	public static readonly Dictionary<string, float> axes = new();
	public static Touch[] touches = new Touch[0];
	public static bool touchSupported;
	public static bool anyKeyDown => down.Count > 0;
	public static int touchCount => touches.Length;
	public static bool GetKeyDown(string key) => down.Contains(key);
	/// <summary>
	/// This is true only in the frame the host pressed the button, like GetButtonDown; in Unity,
	/// GetButton stays true for as long as the button is held.
	/// </summary>
	public static bool GetButton(string buttonName) => down.Contains(buttonName);
	public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);
	public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;
	public static Touch GetTouch(int index) => touches[index];
	internal static void Clear() {
		down.Clear();
		axes.Clear();
		touches = new Touch[0];
	}
}

public enum TouchPhase { Began, Ended }

public struct Touch
{
	public Vector2 position, deltaPosition;
	public TouchPhase phase;
}

// Kept in memory for the run; 0 when unset.
public static class PlayerPrefs
{
	static readonly Dictionary<string, object> values = new();
	public static int GetInt(string key) => values.TryGetValue(key, out object v) && v is int i ? i : 0;
	public static float GetFloat(string key) => values.TryGetValue(key, out object v) && v is float f ? f : 0;
	public static void SetInt(string key, int value) => values[key] = value;
	public static void SetFloat(string key, float value) => values[key] = value;
	public static void DeleteAll() => values.Clear();
}

public static class Debug
{
	public static void Log(object message) => Console.WriteLine(message);
	public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
	public static void LogError(object message) => Console.WriteLine("Error: " + message);
}

public static class Cursor
{
	public static bool visible = true;
}

public static class Screen
{
	/// <summary>
	/// These are fixed values in this stub; Unity reports the size of the actual screen or window.
	/// </summary>
	public static int width = 1280, height = 720;
}
