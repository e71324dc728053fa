// Unity's host part: loads Splash, then runs frames by the player's typed commands.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

Scenes.Register();
Engine.Start("Splash");
for (string line; !Engine.quit && (line = Console.ReadLine()) != null; ) Commands.Do(line);

public static class Commands
{
	// One act of the player; each but wait and show takes one frame.
	public static void Do(string line) {
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length < 2) return;
		string Path(int first, int last) => string.Join(" ", words[first..^last]);
		float Number(int fromEnd) => float.Parse(words[^fromEnd], CultureInfo.InvariantCulture);
		switch (words[0]) {
			case "wait":
				Engine.Run(Number(1));
				return;
			case "show":
				Show(Path(1, 0));
				return;
			case "key":
			case "button":
				Input.down.Add(words[1]);
				break;
			case "scroll":
				Input.axes["Mouse ScrollWheel"] = Number(1);
				break;
			case "call":
				Call(Path(2, 0), words[1]);
				break;
			case "drag":
				Drag(Path(1, 2), new Vector3(Number(2), Number(1), 0));
				break;
			case "slide":
				GameObject.Find(Path(1, 1)).GetComponent<Slider>().value = Number(1);
				Call("Player", "onSlide");
				break;
			default:
				Console.WriteLine("Unknown command: " + line);
				return;
		}
		Engine.Frame();
	}

	// What a button, event trigger or click does: the method on the object's scripts.
	static void Call(string path, string method) {
		GameObject g = GameObject.Find(path);
		if (g) g.SendMessage(method);
		else Console.WriteLine("Nothing active at " + path);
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
