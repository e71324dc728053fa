// Does Unity's part as host: loads the Splash scene and runs frames, one typed command of the player's a line.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

Scenes.Register();
Engine.Start("Splash");
for (string line; !Engine.quit && (line = Console.ReadLine()) != null; ) Commands.Do(line);

public static class Commands
{
	static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

	// One act of the player; each but wait and show takes one frame.
	public static void Do(string line) {
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length < 2) return;
		string path = string.Join(" ", words.Skip(1));
		switch (words[0]) {
			case "wait":
				Engine.Run(Number(words[1]));
				return;
			case "show":
				Show(path);
				return;
			case "key":
			case "button":
				Input.down.Add(words[1]);
				break;
			case "scroll":
				Input.axes["Mouse ScrollWheel"] = Number(words[1]);
				break;
			case "call":
				Call(string.Join(" ", words.Skip(2)), words[1]);
				break;
			case "drag":
				Drag(string.Join(" ", words.Skip(1).SkipLast(2)), new Vector3(Number(words[^2]), Number(words[^1]), 0));
				break;
			case "slide":
				GameObject.Find(string.Join(" ", words.Skip(1).SkipLast(1))).GetComponent<Slider>().value = Number(words[^1]);
				Call("Player", "onSlide");
				break;
			default:
				Console.WriteLine("Unknown command: " + line);
				return;
		}
		Engine.Frame();
	}

	// What a button, event trigger or click does: the public method on the object's scripts.
	static void Call(string path, string method) {
		GameObject g = GameObject.Find(path);
		if (!g) {
			Console.WriteLine("Nothing active at " + path);
			return;
		}
		foreach (MonoBehaviour script in g.GetComponents<MonoBehaviour>())
			try {
				script.GetType().GetMethod(method, Type.EmptyTypes)?.Invoke(script, null);
			} catch (TargetInvocationException e) {
				Debug.LogError(e.InnerException);
			}
	}

	// Begin, drag and end, as the event system sends them, from the object's place to the point.
	static void Drag(string path, Vector3 point) {
		GameObject g = GameObject.Find(path);
		PointerEventData data = new PointerEventData();
		data.pointerCurrentRaycast.worldPosition = g.transform.position;
		foreach (IBeginDragHandler h in g.GetComponents<IBeginDragHandler>()) h.OnBeginDrag(data);
		data.pointerCurrentRaycast.worldPosition = point;
		foreach (IDragHandler h in g.GetComponents<IDragHandler>()) h.OnDrag(data);
		foreach (IEndDragHandler h in g.GetComponents<IEndDragHandler>()) h.OnEndDrag(data);
	}

	// Active or not, the place, and a text, colour or value where the object has one.
	static void Show(string path) {
		GameObject g = Engine.Find(path);
		string state = path + ": " + (!g ? "none" : (g.activeInHierarchy ? "active" : "inactive") + " at " + g.transform.position);
		foreach (Behaviour b in g ? g.GetComponents<Behaviour>() : new Behaviour[0])
			foreach (string name in new[] { "text", "color", "value" })
				if (b.GetType().GetField(name)?.GetValue(b) is object value)
					state += ", " + name + " " + value + (b.enabled ? "" : " (hidden)");
		Console.WriteLine(state);
	}
}
