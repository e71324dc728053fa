// Stands in for Unity's vectors, rotations, colours, Mathf and Random: only what the game calls.
using System;

namespace UnityEngine;

public struct Vector2
{
	public float x, y;
	public Vector2(float x, float y) { this.x = x; this.y = y; }
	public static Vector2 zero => new();
	public float magnitude => (float)Math.Sqrt(x * x + y * y);
	public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
	public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
	public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
	public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
	public static float Distance(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y).magnitude;
	public static Vector2 Lerp(Vector2 a, Vector2 b, float t) => Vector3.Lerp(a, b, t);
}

public struct Vector3
{
	public float x, y, z;
	public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	public static Vector3 zero => new();
	public static Vector3 one => new Vector3(1, 1, 1);
	public static Vector3 up => new Vector3(0, 1, 0);
	public static Vector3 right => new Vector3(1, 0, 0);
	public static Vector3 left => new Vector3(-1, 0, 0);
	public static Vector3 forward => new Vector3(0, 0, 1);
	public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
	public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
	public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
	public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
	public static Vector3 operator *(float d, Vector3 a) => a * d;
	public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
	public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);
	public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
}

// Every rotation in the game is about z, so only z and w are kept.
public struct Quaternion
{
	float z, w;
	public static Quaternion identity => Euler(0, 0, 0);
	public static Quaternion Euler(float x, float y, float z) {
		double half = z * Math.PI / 360;
		return new Quaternion { z = (float)Math.Sin(half), w = (float)Math.Cos(half) };
	}
	public Vector3 eulerAngles {
		get {
			float angle = (float)(Math.Atan2(z, w) * 360 / Math.PI) % 360;
			return new Vector3(0, 0, angle < 0 ? angle + 360 : angle);
		}
	}
	public static Quaternion Lerp(Quaternion a, Quaternion b, float t) {
		t = Mathf.Clamp01(t);
		float z = a.z + (b.z - a.z) * t, w = a.w + (b.w - a.w) * t;
		float length = (float)Math.Sqrt(z * z + w * w);
		return new Quaternion { z = z / length, w = w / length };
	}
}

public struct Color
{
	public float r, g, b, a;
	public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	public static Color white => new Color(1, 1, 1, 1);
	public static Color clear => new();
	public static Color operator +(Color x, Color y) => new Color(x.r + y.r, x.g + y.g, x.b + y.b, x.a + y.a);
	public static Color operator -(Color x, Color y) => new Color(x.r - y.r, x.g - y.g, x.b - y.b, x.a - y.a);
	public static bool operator ==(Color x, Color y) {
		Color d = x - y;
		return d.r * d.r + d.g * d.g + d.b * d.b + d.a * d.a < 1e-9f;
	}
	public static bool operator !=(Color x, Color y) => !(x == y);
	public static Color Lerp(Color x, Color y, float t) {
		t = Mathf.Clamp01(t);
		return new Color(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);
	}
	public override string ToString() => $"RGBA({r:0.##}, {g:0.##}, {b:0.##}, {a:0.##})";
}

public static class Mathf
{
	public const float PI = (float)Math.PI;
	public const float Rad2Deg = 180 / PI;
	public static float Abs(float f) => Math.Abs(f);
	public static float Sin(float f) => (float)Math.Sin(f);
	public static float Cos(float f) => (float)Math.Cos(f);
	public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
	public static float Pow(float f, float p) => (float)Math.Pow(f, p);
	public static float Log(float f, float p) => (float)Math.Log(f, p);
	public static float Round(float f) => (float)Math.Round(f);
	public static int RoundToInt(float f) => (int)Math.Round(f);
	public static int FloorToInt(float f) => (int)Math.Floor(f);
	public static float Clamp01(float f) => f < 0 ? 0 : f > 1 ? 1 : f;
}

public static class Random
{
	static System.Random random = new System.Random(0);
	public static int seed { set { random = new System.Random(value); } }
	/// <summary>
	/// This never gives 1, since NextDouble stops short of it; Unity's Random.value can return 1.
	/// </summary>
	public static float value => (float)random.NextDouble();
	public static int Range(int min, int max) => random.Next(min, max);
	public static Vector3 onUnitSphere {
		get {
			float z = 2 * value - 1, angle = 2 * Mathf.PI * value, r = (float)Math.Sqrt(1 - z * z);
			return new Vector3(r * Mathf.Cos(angle), r * Mathf.Sin(angle), z);
		}
	}
}
