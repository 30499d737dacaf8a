// A plain stand-in for Unity, the host engine, which can't run here: not Unity, only the types and
// members that the game's scripts and the start call. No physics, rendering or sound: components
// keep their state, GUI calls are recorded, and Engine.cs runs the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

	public class Object {
		public virtual string name { get; set; }

		public static void Destroy (Object obj, float t = 0){
			Engine.doomed.Add((obj, Engine.time + t));
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public readonly List<Component> components = new List<Component>();

		public GameObject (string name){
			this.name = name;
			Engine.objects.Add(this);
			AddComponent(typeof(Transform));
		}

		public Transform transform { get { return GetComponent<Transform>(); } }

		public Component AddComponent (Type type){
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			if(c is MonoBehaviour b) Engine.fresh.Add(b);
			return c;
		}

		public T GetComponent<T> () where T : Component { return components.Find(c => c is T) as T; }
	}

	public class Component : Object {
		public GameObject gameObject;
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } }
		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody rigidbody { get { return gameObject.GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return gameObject.GetComponent<Renderer>(); } }
		public AudioSource audio { get { return gameObject.GetComponent<AudioSource>(); } }
		public Camera camera { get { return gameObject.GetComponent<Camera>(); } }
		public Collider collider { get { return gameObject.GetComponent<Collider>(); } }
		public ParticleSystem particleSystem { get { return gameObject.GetComponent<ParticleSystem>(); } }
	}

	/// <summary>Positions add up along the parents; rotation turns nothing, it only adds to the angles.</summary>
	public class Transform : Component {
		private Transform above;
		public Vector3 localPosition;
		public Vector3 eulerAngles;

		public Transform parent {
			get { return above; }
			set { var world = position; above = value; position = world; }
		}
		public Vector3 position {
			get { return above == null ? localPosition : above.position + localPosition; }
			set { localPosition = above == null ? value : value - above.position; }
		}
		public Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public Vector3 up { get { return new Vector3(0, 1, 0); } }

		public void Rotate (Vector3 eulers){ eulerAngles = eulerAngles + eulers; }
	}

	public class MonoBehaviour : Component {
		public static void print (object message){ Console.WriteLine(message); }

		public void StartCoroutine (IEnumerator routine){ Engine.Resume(this, routine); }
	}

	public class Renderer : Component {
		public bool enabled = true;
		public Material material;
	}

	public class Collider : Component {
		public bool enabled = true;
	}

	/// <summary>Keeps the sum of the forces added, in place of moving.</summary>
	public class Rigidbody : Component {
		public bool isKinematic;
		public Vector3 force;

		public void AddForce (Vector3 f){ force = force + f; }
	}

	/// <summary>Remembers what it played, in place of sound.</summary>
	public class AudioSource : Component {
		public AudioClip clip;
		public readonly List<AudioClip> played = new List<AudioClip>();

		public void Play (){ played.Add(clip); }
		public void PlayOneShot (AudioClip c){ played.Add(c); }
	}

	public class Camera : Component { public Color backgroundColor; }
	public class ParticleSystem : Component {}
	public class GUITexture : Component { public Color color; }
	public class Material : Object {}
	public class AudioClip : Object {}
	public class GUISkin : Object {}

	public class Texture2D : Object {
		public int width;
		public int height;

		public Texture2D (int width, int height){ this.width = width; this.height = height; }
	}

	public record struct Vector3(float x, float y, float z) {
		public static Vector3 operator + (Vector3 a, Vector3 b){ return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b){ return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float d){ return new Vector3(a.x * d, a.y * d, a.z * d); }
		public override string ToString (){ return "(" + x + ", " + y + ", " + z + ")"; }
	}

	public record struct Color(float r, float g, float b, float a);

	public record struct Color32(byte r, byte g, byte b, byte a) {
		public static implicit operator Color (Color32 c){ return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }
	}

	public record struct Rect(float x, float y, float width, float height);

	/// <summary>Draws nothing: each call is recorded in Engine.drawn, and a button answers the
	/// start's click or hold of a text it starts with.</summary>
	public static class GUI {
		public static GUISkin skin;

		public static void BeginGroup (Rect position){}
		public static void EndGroup (){}
		public static void Label (Rect position, Texture2D image){ Engine.drawn.Add(("Label", position, image.name)); }
		public static void Box (Rect position, string text){ Engine.drawn.Add(("Box", position, text)); }

		public static bool Button (Rect position, string text){
			Engine.drawn.Add(("Button", position, text));
			return Engine.click != null && text.StartsWith(Engine.click);
		}

		public static bool RepeatButton (Rect position, string text){
			Engine.drawn.Add(("RepeatButton", position, text));
			return Engine.hold != null && text.StartsWith(Engine.hold);
		}
	}

	/// <summary>Kept in memory for the run.</summary>
	public static class PlayerPrefs {
		public static readonly SortedDictionary<string, int> keys = new SortedDictionary<string, int>();

		public static bool HasKey (string key){ return keys.ContainsKey(key); }
		public static int GetInt (string key){ return keys.TryGetValue(key, out var v) ? v : 0; }
		public static void SetInt (string key, int value){ keys[key] = value; }
		public static void DeleteAll (){ keys.Clear(); }
	}

	/// <summary>Loads nothing: the name of the level asked for is kept for the start.</summary>
	public static class Application {
		public static string loadedLevelName;

		public static void LoadLevel (string name){ loadedLevelName = name; }
	}

	public static class Screen { public static int width = 480; }

	public enum TouchPhase { Began }
	public struct Touch { public TouchPhase phase; }

	/// <summary>Only touches that begin, one a frame, as the start gives them.</summary>
	public static class Input {
		public static int touchCount;

		public static Touch GetTouch (int index){ return new Touch { phase = TouchPhase.Began }; }
	}

	public class WaitForSeconds {
		public readonly float seconds;

		public WaitForSeconds (float seconds){ this.seconds = seconds; }
	}

	public static class Random {
		private static readonly System.Random draw = new System.Random();

		public static int Range (int min, int max){ return draw.Next(min, max); }
	}
}
