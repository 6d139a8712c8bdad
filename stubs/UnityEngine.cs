// A stand-in for Unity's UnityEngine API: only the members that the game's scripts call, done
// plainly. There is no physics and no rendering: the host sets positions, velocities and wheel rpm.
// Engine.cs beside this file plays the scripts' messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }

		public override string ToString()
		{
			return name;
		}

		// The copy is live and active: an inactive object stands for a prefab asset.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// Only a GameObject can be copied here, unlike Unity, which accepts any Object. The
			// components after the Transform are shallow copies, and the rotation is ignored.
			GameObject source = (GameObject)original;
			GameObject copy = new GameObject(source.name + "(Clone)");
			copy.tag = source.tag;
			copy.transform.position = position;
			foreach (Component component in source.components.Skip(1)) {
				Component clone = (Component)component.MemberwiseClone();
				clone.gameObject = copy;
				copy.components.Add(clone);
			}
			return copy;
		}

		public static void Destroy(Object obj)
		{
			GameObject gameObject = (GameObject)obj;
			// The object goes at once, whereas Unity destroys it after the current frame's
			// updates; a Component fails the cast, whereas Unity would remove just that component.
			gameObject.active = false;
			GameObject.live.Remove(gameObject);
		}

		public static Object FindObjectOfType(Type type)
		{
			return GameObject.live.Where(g => g.active).SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType);
		}
	}

	public class GameObject : Object
	{
		internal static readonly List<GameObject> live = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
			live.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			// As Unity's serializer does, the public GUIStyle fields start filled.
			foreach (FieldInfo field in typeof(T).GetFields())
				if (field.FieldType == typeof(GUIStyle))
					field.SetValue(component, new GUIStyle());
			return component;
		}

		public T GetComponent<T>() where T : Component
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public void SetActive(bool value)
		{
			active = value;
		}

		public static GameObject Find(string name)
		{
			return live.FirstOrDefault(g => g.active && g.name == name);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public Rigidbody rigidbody { get { return gameObject.GetComponent<Rigidbody>(); } }
		public AudioSource audio { get { return gameObject.GetComponent<AudioSource>(); } }

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public void SendMessage(string methodName, object value = null)
		{
			// A method that no script has is skipped silently, whereas Unity's default logs an
			// error when a message has no receiver.
			foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().ToArray())
				Engine.Call(behaviour, methodName, value == null ? new object[0] : new[] { value });
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool awake;
		internal bool started;

		public static void print(object message)
		{
			Debug.Log(message);
		}

		public void Invoke(string methodName, float time)
		{
			Engine.StartCoroutine(Later(methodName, time));
		}

		IEnumerator Later(string methodName, float time)
		{
			yield return new WaitForSeconds(time);
			Engine.Call(this, methodName);
		}
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Vector3 eulerAngles;

		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			eulerAngles = eulerAngles + new Vector3(xAngle, yAngle, zAngle);
		}
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3
	{
		public float x, y, z;
		public static readonly Vector3 zero = new Vector3(0, 0, 0);

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}
	}

	public struct Quaternion
	{
		/// <summary>
		/// All zero, unlike Unity's identity, whose w is 1.
		/// </summary>
		public static readonly Quaternion identity = new Quaternion();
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

		public bool Contains(Vector2 point)
		{
			return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
		}
	}

	public static class Mathf
	{
		public static float Abs(float f)
		{
			return Math.Abs(f);
		}
	}

	public class Texture : Object
	{
	}

	// Stands for the missing art: a blank texture that only has its name.
	public class Texture2D : Texture
	{
	}

	public class GUIStyleState
	{
		public Texture2D background;
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
		public GUIStyleState hover = new GUIStyleState();
		public GUIStyleState active = new GUIStyleState();
		public int fontSize;
	}

	public class GUITexture : Component
	{
		public Rect pixelInset;
		public Texture texture;

		// The texture sits at the screen's origin, so its inset is its place on the screen.
		public bool HitTest(Vector2 screenPosition)
		{
			return pixelInset.Contains(screenPosition);
		}
	}

	public class GUIText : Component
	{
		public string text;
	}

	public static class GUI
	{
		// What this frame's OnGUI drew: each control's text, or its background's name when it has none.
		public static readonly List<string> shown = new List<string>();
		internal static Vector2? click;

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			Box(position, text, style);
			// GUI y counts from the top, a click's from the bottom.
			return click.HasValue && position.Contains(new Vector2(click.Value.x, Screen.height - click.Value.y));
		}

		public static void Box(Rect position, string text, GUIStyle style)
		{
			shown.Add(text != "" ? text : style.normal.background == null ? "" : style.normal.background.name);
		}
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Component
	{
		public float pitch = 1;
		public bool isPlaying;
		public readonly List<AudioClip> oneShots = new List<AudioClip>();

		public void Play()
		{
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
		}

		public void PlayOneShot(AudioClip clip)
		{
			oneShots.Add(clip);
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 centerOfMass;
		public float drag;
		public Vector3 velocity;
	}

	public class Collider : Component
	{
	}

	public class Collision
	{
		public Collider collider;
	}

	public struct JointSpring
	{
		public float targetPosition;
	}

	public struct WheelFrictionCurve
	{
		public float extremumSlip;
	}

	public class WheelCollider : Collider
	{
		public JointSpring suspensionSpring;
		public WheelFrictionCurve forwardFriction;
		public float motorTorque;
		public float brakeTorque;
		public float rpm;
		public float steerAngle;
	}

	public class WaitForSeconds
	{
		public readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	public static class Input
	{
		public static Touch[] touches = new Touch[0];
		public static Vector3 acceleration;
		public static int touchCount { get { return touches.Length; } }
	}

	public static class Time
	{
		public static float deltaTime;
		public static float timeScale = 1;
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed 800 by 480, whereas Unity reports the real screen; the GUI rects and click tests
		/// rely on these numbers.
		/// </summary>
		public static int width = 800;
		public static int height = 480;
	}

	// Values live for the run.
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		static T Get<T>(string key, T fallback)
		{
			object value;
			return values.TryGetValue(key, out value) && value is T ? (T)value : fallback;
		}

		public static int GetInt(string key) { return Get(key, 0); }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static string GetString(string key) { return Get(key, ""); }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static void DeleteAll() { values.Clear(); }
		public static void Save() { }
	}

	public static class Resources
	{
		public static Object Load(string path)
		{
			// Always a new blank texture named by the path, whereas Unity returns null when no
			// asset lies there.
			return new Texture2D { name = path };
		}
	}

	public static class Application
	{
		public static int loadedLevel;
		// Set by LoadLevel for the host, which builds that scene.
		public static int levelToLoad = -1;

		public static void LoadLevel(int index)
		{
			levelToLoad = index;
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.Error.WriteLine(message);
		}
	}
}
