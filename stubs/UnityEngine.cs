// Stand-in for the Unity engine: the members that the game calls, and Engine, the host part that the example drives
// (frames with Awake, Start and Update, timers, the scene's objects).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;
		/// <summary>
		/// This returns the original object itself, unlike Unity, which returns a new copy.
		/// </summary>
		public static Object Instantiate(Object original) { return original; }
		static bool Dead(Object o) { return (object)o == null || o.destroyed; }
		public static bool operator ==(Object a, Object b) { return (object)a == b || Dead(a) && Dead(b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return gameObject.GetComponentInChildren<T>(); }
	}

	public class GameObject : Object
	{
		public Transform transform = new Transform();
		public bool activeSelf { get; private set; }
		internal List<Component> components = new List<Component>();

		public GameObject(string name = "")
		{
			this.name = name;
			activeSelf = true;
			transform.gameObject = this;
			Engine.objects.Add(this);
		}

		public void SetActive(bool value)
		{
			activeSelf = value;
			if (value) components.ForEach(Engine.Awake);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T { gameObject = this };
			components.Add(component);
			if (activeSelf) Engine.Awake(component);
			return component;
		}

		public T GetComponent<T>() where T : Component { return components.Find(c => c is T) as T; }

		public T GetComponentInChildren<T>() where T : Component
		{
			// This search includes inactive objects, unlike Unity's default, which skips them.
			foreach (var g in Engine.objects)
				if (g.GetComponent<T>() != null && g.transform.IsChildOf(transform)) return g.GetComponent<T>();
			return null;
		}

		public static GameObject Find(string name) { return Engine.objects.Find(g => g.activeSelf && g.name == name); }
	}

	public class Transform : Component
	{
		Transform _parent;
		public Vector3 localPosition, eulerAngles;
		public Transform parent { get { return _parent; } set { var p = position; _parent = value; position = p; } }
		public Vector3 position
		{
			// Positions only add the parent's position, ignoring parent rotation and scale, which
			// Unity applies.
			get { return _parent == null ? localPosition : _parent.position + localPosition; }
			set { localPosition = _parent == null ? value : value - _parent.position; }
		}
		public Quaternion rotation { get { return new Quaternion { eulerAngles = eulerAngles }; } set { eulerAngles = value.eulerAngles; } }
		public Transform FindChild(string name)
		{
			var child = Engine.objects.Find(g => g.transform._parent == this && g.name == name);
			return child == null ? null : child.transform;
		}
		public bool IsChildOf(Transform t) { return this == t || _parent != null && _parent.IsChildOf(t); }
	}

	public class Behaviour : Component { public bool enabled = true; }

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		public void Invoke(string methodName, float time) { Engine.Delay(time, true, () => SendMessage(methodName)); }
		public void SendMessage(string methodName, object value = null)
		{
			foreach (var c in gameObject.components.ToArray())
				if (c is MonoBehaviour) ((MonoBehaviour)c).Call(methodName, value);
		}
		internal void Call(string methodName, object value)
		{
			var m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null) m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
		}
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
	}

	public struct Quaternion { public Vector3 eulerAngles; }

	public class Rigidbody : Component { public Vector3 centerOfMass; }

	public class ContextMenu : Attribute { public ContextMenu(string itemName) { } }

	public static class Time { public static float deltaTime, unscaledTime, timeScale = 1; }

	public static class Screen
	{
		public static int width = 1280;
		/// <summary>
		/// Height and fullscreen are ignored, and only width is stored. Unity applies all three.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; }
	}

	public static class Debug { public static void Log(object message) { Console.WriteLine(message); } }

	public static class Random
	{
		static System.Random random = new System.Random();
		public static int Range(int min, int max) { return random.Next(min, max); }
	}

	public static class Resources
	{
		public static Dictionary<string, Func<Object>> assets = new Dictionary<string, Func<Object>>();
		public static Object Load(string path) { return assets.ContainsKey(path) ? assets[path]() : null; }
	}

	public static class Application
	{
		public static string loadedLevelName = "";
		public static void LoadLevel(string name)
		{
			loadedLevelName = name;
			// This only destroys the current objects and clears timers, building nothing of the
			// named scene, unlike Unity, which loads it.
			foreach (var g in Engine.objects)
			{
				g.destroyed = true;
				g.components.ForEach(c => c.destroyed = true);
			}
			Engine.objects.Clear();
			Engine.timers.Clear();
		}
	}

	public static class Engine
	{
		public static List<GameObject> objects = new List<GameObject>();
		internal static List<Timer> timers = new List<Timer>();
		internal class Timer { public float left; public bool scaled; public Action call; }

		public static void Delay(float time, bool scaled, Action call) { timers.Add(new Timer { left = time, scaled = scaled, call = call }); }

		internal static void Awake(Component component)
		{
			var m = component as MonoBehaviour;
			if ((object)m == null || m.awoken) return;
			m.awoken = true;
			m.Call("Awake", null);
		}

		public static void Step(float seconds)
		{
			Time.unscaledTime += seconds;
			Time.deltaTime = seconds * Time.timeScale;
			foreach (var t in timers.ToArray())
			{
				t.left -= t.scaled ? Time.deltaTime : seconds;
				if (t.left <= 0 && timers.Remove(t)) t.call();
			}
			foreach (var g in objects.ToArray())
				foreach (var c in g.components.ToArray())
				{
					var m = c as MonoBehaviour;
					if ((object)m == null || !g.activeSelf || !m.enabled || m.destroyed) continue;
					if (!m.started) { m.started = true; m.Call("Start", null); }
					m.Call("Update", null);
				}
		}
	}
}

namespace UnityEngine.UI
{
	public class Button : MonoBehaviour { public bool interactable = true; }
	public class Text : MonoBehaviour { public string text; }
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
}
