// Stand-in for the Unity engine, the host of the scripts in src/. It is not Unity: it holds only
// the types and members that the scripts call, keeps the engine's state and writes one line to
// standard output for each effect that a script has on the engine. The host (example/) sets the
// clock, the key down, the click and the screen size.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }

		internal static void Log(FormattableString line)
		{
			Console.WriteLine(FormattableString.Invariant(line));
		}

		public static void Destroy(Object obj)
		{
			if (obj == null)
				return;
			// Removes and logs at once, and only a GameObject leaves the scene. Unity destroys
			// after the current frame's Update, and a component passed to it is removed from its
			// object.
			GameObject.scene.Remove(obj as GameObject);
			Log($"destroy {obj}");
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// Only a GameObject can be cloned here, and the rotation is ignored. Unity's
			// Instantiate takes any Object and applies the rotation.
			var source = (GameObject)original;
			var clone = new GameObject(source.name + "(Clone)");
			// The clone has a Transform of its own; the other components are copied.
			clone.components.AddRange(source.components.Skip(1).Select(c => c.CopyTo(clone)));
			clone.transform.position = position;
			Log($"instantiate {clone}");
			return clone;
		}
	}

	public class GameObject : Object
	{
		// The objects of the scene, the newest last.
		public static List<GameObject> scene = new List<GameObject>();
		public List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public bool activeSelf = true;

		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
			scene.Add(this);
		}

		public Transform transform { get { return GetComponent<Transform>(); } }

		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public void SetActive(bool value)
		{
			activeSelf = value;
			Log($"{name} active {value}");
		}

		public static GameObject Find(string name)
		{
			return scene.LastOrDefault(o => o.name == name && o.activeSelf);
		}

		public override string ToString()
		{
			return FormattableString.Invariant($"{name} at {transform.position}");
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return gameObject.GetComponent<Renderer>(); } }
		public AudioSource audio { get { return gameObject.GetComponent<AudioSource>(); } }
		public Collider collider { get { return gameObject.GetComponent<Collider>(); } }

		public Component GetComponent(Type type)
		{
			return gameObject.components.FirstOrDefault(type.IsInstanceOfType);
		}

		internal Component CopyTo(GameObject owner)
		{
			var copy = (Component)MemberwiseClone();
			copy.gameObject = owner;
			return copy;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public static void print(object message)
		{
			Log($"{message}");
		}
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Vector3 eulerAngles;
	}

	public class Renderer : Component
	{
		public Material material;
	}

	public class AudioSource : Behaviour
	{
		public void PlayOneShot(AudioClip clip)
		{
			Log($"play {clip.name}");
		}
	}

	public class Collider : Component
	{
		bool on = true;

		public bool enabled
		{
			get { return on; }
			set { on = value; Log($"{name} collider enabled {value}"); }
		}
	}

	public class Collision
	{
		public GameObject gameObject;
	}

	public class Texture : Object { }

	public class AudioClip : Object { }

	public class Material : Object
	{
		Color value;

		public Color color
		{
			get { return value; }
			set { this.value = value; Log($"{name} color {value}"); }
		}
	}

	public class GUIStyle
	{
		public int fontSize;
	}

	public class GUISkin
	{
		public GUIStyle[] customStyles;
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public override string ToString()
		{
			return FormattableString.Invariant($"({x:0.###}, {y:0.###}, {z:0.###})");
		}
	}

	public struct Quaternion
	{
		public static Quaternion identity = new Quaternion();
	}

	// Only the scale is kept: the GUI draws through it, and clicks come in GUI units.
	public struct Matrix4x4
	{
		public Vector3 scale;

		public static Matrix4x4 TRS(Vector3 position, Quaternion rotation, Vector3 scale)
		{
			// The position and rotation are dropped, unlike Unity's full transform matrix.
			return new Matrix4x4 { scale = scale };
		}
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public bool Contains(Vector3 point)
		{
			return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
		}

		public override string ToString()
		{
			return FormattableString.Invariant($"({x:0.###}, {y:0.###}, {width:0.###}, {height:0.###})");
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white { get { return new Color(1, 1, 1, 1); } }
		public static Color red { get { return new Color(1, 0, 0, 1); } }

		public static Color Lerp(Color a, Color b, float t)
		{
			t = Math.Clamp(t, 0, 1);
			return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}

		public override string ToString()
		{
			return FormattableString.Invariant($"RGBA({r:0.###}, {g:0.###}, {b:0.###}, {a:0.###})");
		}
	}

	public static class Mathf
	{
		public static float PingPong(float t, float length)
		{
			return length - Math.Abs(t % (length * 2) - length);
		}
	}

	public static class Random
	{
		static System.Random source = new System.Random();

		public static int Range(int min, int max)
		{
			return source.Next(min, max);
		}
	}

	public static class Time
	{
		public static float time, timeSinceLevelLoad;
		static float scale = 1;

		public static float timeScale
		{
			get { return scale; }
			set { scale = value; Object.Log($"timeScale {value}"); }
		}
	}

	public static class AudioListener
	{
		static float level = 1;

		public static float volume
		{
			get { return level; }
			set { level = value; Object.Log($"volume {value}"); }
		}
	}

	public static class RenderSettings
	{
		static Material sky;

		public static Material skybox
		{
			get { return sky; }
			set { sky = value; Object.Log($"skybox {value.name}"); }
		}
	}

	public static class Screen
	{
		public static int width, height, sleepTimeout;
	}

	public enum KeyCode { Escape }

	public static class Input
	{
		// Set by the host for one frame; the click is in the GUI's units.
		public static KeyCode? keyDown;
		public static Vector3? click;

		public static bool GetKeyDown(KeyCode key)
		{
			return keyDown == key;
		}
	}

	public static class GUI
	{
		public static Matrix4x4 matrix;

		public static void DrawTexture(Rect position, Texture image)
		{
			var scale = matrix.scale;
			Object.Log($"draw {image.name} {new Rect(position.x * scale.x, position.y * scale.y, position.width * scale.x, position.height * scale.y)}");
		}

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			// Draws nothing and ignores the text and style. It is true in the frame whose host
			// click lies in the rect, while Unity draws the button and answers to mouse input.
			return Input.click.HasValue && position.Contains(Input.click.Value);
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> prefs = new Dictionary<string, string>();

		public static int GetInt(string key, int defaultValue = 0)
		{
			int value;
			// Every pref is stored as a string and parsed here. Unity keeps the type, so a key set
			// with SetString reads as the default in GetInt.
			return prefs.ContainsKey(key) && int.TryParse(prefs[key], out value) ? value : defaultValue;
		}

		public static string GetString(string key)
		{
			return prefs.ContainsKey(key) ? prefs[key] : "";
		}

		public static void SetString(string key, string value)
		{
			prefs[key] = value;
		}

		public static void DeleteAll()
		{
			prefs.Clear();
		}
	}

	public static class Application
	{
		public static void LoadLevel(int index)
		{
			// Only logs; Unity loads the scene.
			Object.Log($"load level {index}");
		}
	}

	public enum AndroidActivityIndicatorStyle { Large }

	public static class Handheld
	{
		public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style)
		{
			Object.Log($"activity indicator style {style}");
		}

		public static void StartActivityIndicator()
		{
			Object.Log($"activity indicator started");
		}
	}

	public class WaitForSeconds
	{
		public float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}
}
