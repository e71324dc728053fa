// Stands in for Unity's objects, game objects, components and transforms: only what the game calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Object
{
	internal bool destroyed;
	public virtual string name { get; set; }
	internal virtual bool alive => !destroyed;

	// A destroyed object equals null and is false, as in Unity.
	public static implicit operator bool(Object o) => !(o is null) && o.alive;
	public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
	public static bool operator !=(Object a, Object b) => !(a == b);

	/// <summary>
	/// Only a game object can be cloned in this stub; Unity also clones a component, copying its
	/// object and returning the copied component.
	/// </summary>
	public static T Instantiate<T>(T original) where T : Object => (T)(Object)Engine.Clone((GameObject)(Object)original, null);
	public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
		Transform t = Engine.Clone((GameObject)(Object)original, null).transform;
		t.position = position;
		t.rotation = rotation;
		return (T)(Object)t.gameObject;
	}
	public static void Destroy(Object obj, float t = 0) {
		// Only game objects are destroyed here; Unity also removes a component passed to Destroy.
		if (obj is GameObject g) Engine.destroys.Add((g, Time.time + t));
	}
	// Keeps the object, moved to the root, through scene loads.
	public static void DontDestroyOnLoad(Object target) {
		((GameObject)target).kept = true;
		((GameObject)target).transform.SetParent(null);
	}
}

public class GameObject : Object
{
	internal readonly List<Component> components = new();
	internal bool kept, inScene = true;
	public string tag = "Untagged";
	public bool activeSelf { get; internal set; } = true;
	public Transform transform { get; }

	public GameObject() : this("New Game Object") { }
	public GameObject(string name) {
		this.name = name;
		transform = new Transform { gameObject = this };
		components.Add(transform);
		Engine.objects.Add(this);
	}
	public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
	public void SetActive(bool value) => activeSelf = value;
	public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
	public T[] GetComponents<T>() => components.OfType<T>().ToArray();
	public T AddComponent<T>() where T : Component, new() {
		T c = new T();
		Engine.Attach(this, c);
		return c;
	}
	public void SendMessage(string methodName) => Engine.Send(this, methodName, null);
	public static GameObject Find(string name) => Engine.Find(name, false);
	/// <summary>
	/// A tag that matches nothing gives null here, even if it was never defined; Unity throws for
	/// an undefined tag.
	/// </summary>
	public static GameObject FindWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
	public static GameObject[] FindGameObjectsWithTag(string tag) =>
		Engine.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
}

public class Component : Object
{
	public GameObject gameObject { get; internal set; }
	public Transform transform => gameObject.transform;
	public string tag => gameObject.tag;
	public override string name { get => gameObject.name; set => gameObject.name = value; }
	internal override bool alive => gameObject.alive;
	public T GetComponent<T>() => gameObject.GetComponent<T>();
	public T[] GetComponents<T>() => gameObject.GetComponents<T>();
}

public class Behaviour : Component
{
	public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
	internal bool started;
}

public class HideInInspectorAttribute : Attribute { }

// Place, turn (about z only) and scale, each relative to the parent.
public class Transform : Component
{
	public Vector3 localPosition;
	public Vector3 localScale = Vector3.one;
	internal float angle;
	internal Transform parent;
	internal readonly List<Transform> children = new();

	internal float worldAngle => (parent?.worldAngle ?? 0) + angle;
	internal Vector3 lossyScale => parent is null ? localScale : Scale(parent.lossyScale, localScale, false);
	static Vector3 Scale(Vector3 v, Vector3 s, bool inverse) =>
		inverse ? new Vector3(v.x / s.x, v.y / s.y, v.z / s.z) : new Vector3(v.x * s.x, v.y * s.y, v.z * s.z);
	static Vector3 Turn(Vector3 v, float degrees) {
		double r = degrees * Math.PI / 180;
		float c = (float)Math.Cos(r), s = (float)Math.Sin(r);
		return new Vector3(v.x * c - v.y * s, v.x * s + v.y * c, v.z);
	}

	public Vector3 position {
		get => parent is null ? localPosition : parent.position + parent.TransformVector(localPosition);
		set => localPosition = parent is null ? value : parent.InverseTransformVector(value - parent.position);
	}
	public Quaternion rotation {
		get => Quaternion.Euler(0, 0, worldAngle);
		set => angle = value.eulerAngles.z - (parent?.worldAngle ?? 0);
	}
	public Vector3 eulerAngles => rotation.eulerAngles;
	public Vector3 TransformVector(Vector3 v) => Turn(Scale(v, lossyScale, false), worldAngle);
	public Vector3 InverseTransformVector(Vector3 v) => Scale(Turn(v, -worldAngle), lossyScale, true);
	public void Rotate(Vector3 eulers) => angle += eulers.z;
	public void Rotate(float x, float y, float z) => angle += z;
	public Transform GetChild(int index) => children[index];

	/// <summary>
	/// World position and turn are kept but not scale; Unity's SetParent also keeps the world
	/// scale.
	/// </summary>
	public void SetParent(Transform p) {
		Vector3 pos = position;
		float turn = worldAngle;
		parent?.children.Remove(this);
		parent = p;
		p?.children.Add(this);
		position = pos;
		angle = turn - (p?.worldAngle ?? 0);
	}
}
