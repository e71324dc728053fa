// Stands in for Unity's components, UI, event system, social API and iAd banner: state only, no output.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		public Vector2 velocity { get; set; }
		public float drag;
		public bool isKinematic;
		internal Vector2 force;
		public void AddForce(Vector2 f) => force += f;
	}

	// A circle: its radius times the object's scale.
	public class Collider2D : Behaviour
	{
		public float radius = .5f;
		internal float size => radius * Math.Max(Math.Abs(transform.lossyScale.x), Math.Abs(transform.lossyScale.y));
	}

	// Plays for its clip's length (1 s unless the host sets it), or on and on when it loops.
	public class AudioSource : Behaviour
	{
		public float volume = 1, length = 1;
		public bool loop, playOnAwake;
		bool playing;
		float start;
		public bool isPlaying => playing && (loop || Time.realtime - start < length);
		public void Play() {
			playing = true;
			start = Time.realtime;
		}
		public void Pause() => playing = false;
		void Awake() {
			if (playOnAwake) Play();
		}
	}

	public class SpriteRenderer : Behaviour
	{
		public Color color = Color.white;
		public Sprite sprite;
	}

	// A blank placeholder for the game's art.
	public class Sprite : Object { }

	public class Material : Object { }

	public class ParticleSystem : Component
	{
		public bool enableEmission;
		public Color startColor = Color.white;
	}

	public class RectTransform : Component
	{
		public Vector2 offsetMin, offsetMax;
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();
		public Vector3 WorldToViewportPoint(Vector3 p) {
			Vector3 d = p - transform.position;
			return new Vector3(d.x * Screen.height / (2 * orthographicSize * Screen.width) + .5f, d.y / (2 * orthographicSize) + .5f, d.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p) {
			Vector3 v = WorldToViewportPoint(p);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}
	}

	// Game Center's leaderboards: the scores reported to each board, kept for the run.
	public static class Social
	{
		public static readonly Dictionary<string, long> scores = new();
		/// <summary>
		/// Stores the last score for each board and always calls back with true at once; Unity's
		/// Social sends the score to the platform and reports its result.
		/// </summary>
		public static void ReportScore(long score, string board, Action<bool> callback) {
			scores[board] = score;
			callback(true);
		}
	}
}

namespace UnityEngine.iOS
{
	// The iAd banner: no ad network, only whether it shows.
	public class ADBannerView
	{
		public enum Type { Banner }
		public enum Layout { Bottom }
		public bool visible;
		public ADBannerView(Type type, Layout layout) { }
	}
}

namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		public Color color = Color.white;
		public Sprite sprite;
	}

	public class Text : Behaviour
	{
		public string text = string.Empty;
	}

	public class Slider : Behaviour
	{
		public float value;
	}
}

namespace UnityEngine.EventSystems
{
	public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }

	public class PointerEventData
	{
		public RaycastResult pointerCurrentRaycast;
	}

	public struct RaycastResult
	{
		public Vector3 worldPosition;
	}
}
