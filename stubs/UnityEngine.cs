// Stand-in for Unity, the engine that hosts the game's scripts (UnityEngine, .UI, .SceneManagement):
// only what the scripts and the example call, with no renderer, physics or device behind it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		public static implicit operator bool (Object o)
		{
			return o != null;
		}
	}

	public class Sprite : Object
	{
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform => gameObject.transform;

		public T GetComponent<T> ()
		{
			return gameObject.GetComponent<T> ();
		}
	}

	public class Transform : Component
	{
		public Transform parent;
		private readonly List<Transform> children = new ();

		public int childCount => children.Count;

		public Transform GetChild (int index)
		{
			return children [index];
		}

		public void SetParent (Transform p)
		{
			if (parent)
			{
				parent.children.Remove (this);
			}
			SceneManager.roots.Remove (gameObject);
			parent = p;
			p.children.Add (this);
		}
	}

	public class GameObject : Object
	{
		private readonly List<Component> components = new ();
		public readonly Transform transform;

		public bool activeSelf { get; private set; } = true;

		public bool activeInHierarchy => activeSelf && (!transform.parent || transform.parent.gameObject.activeInHierarchy);

		/// <summary>
		/// A new object is a root of the scene that is loading.
		/// </summary>
		public GameObject (string name)
		{
			this.name = name;
			transform = AddComponent<Transform> ();
			SceneManager.roots.Add (this);
		}

		public T AddComponent<T> () where T : Component, new ()
		{
			var c = new T { gameObject = this };
			components.Add (c);
			return c;
		}

		public Component GetComponent (Type type)
		{
			return components.Find (type.IsInstanceOfType);
		}

		public T GetComponent<T> ()
		{
			return components.OfType<T> ().FirstOrDefault ();
		}

		public T[] GetComponentsInChildren<T> (bool includeInactive = false)
		{
			if (!includeInactive && !activeInHierarchy)
			{
				return new T[0];
			}
			var all = components.OfType<T> ().ToList ();
			for (int i = 0; i < transform.childCount; i++)
			{
				all.AddRange (transform.GetChild (i).gameObject.GetComponentsInChildren<T> (includeInactive));
			}
			return all.ToArray ();
		}

		/// <summary>
		/// The flag is set first; then each behaviour below gets OnEnable or OnDisable as its
		/// hierarchy state changes.
		/// </summary>
		public void SetActive (bool value)
		{
			activeSelf = value;
			foreach (var b in GetComponentsInChildren<MonoBehaviour> (true))
			{
				b.Enable (b.gameObject.activeInHierarchy);
			}
		}

		public static GameObject Find (string name)
		{
			return SceneManager.roots.SelectMany (r => r.GetComponentsInChildren<Transform> ()).FirstOrDefault (t => t.gameObject.name == name)?.gameObject;
		}
	}

	public class MonoBehaviour : Component
	{
		private class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator steps;
			public float wait;

			public bool Next ()
			{
				if (!steps.MoveNext ())
				{
					return false;
				}
				wait = (steps.Current as WaitForSeconds)?.seconds ?? 0;
				return true;
			}
		}

		private static readonly List<Routine> routines = new ();
		private bool on, started;

		/// <summary>
		/// Runs the routine to its first yield at once; Frame resumes it.
		/// </summary>
		public void StartCoroutine (IEnumerator routine)
		{
			var r = new Routine { owner = this, steps = routine };
			if (r.Next ())
			{
				routines.Add (r);
			}
		}

		internal void Enable (bool value)
		{
			if (on != value)
			{
				on = value;
				routines.RemoveAll (r => r.owner == this);
				Call (value ? "OnEnable" : "OnDisable");
			}
		}

		private void Call (string method)
		{
			GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke (this, BindingFlags.DoNotWrapExceptions, null, null, null);
		}

		/// <summary>
		/// One frame, as the host runs it: Start, then Update, then coroutines advanced by the
		/// frame's scaled time.
		/// </summary>
		public static void Frame (float deltaTime)
		{
			var live = SceneManager.roots.SelectMany (r => r.GetComponentsInChildren<MonoBehaviour> ()).ToArray ();
			foreach (var b in live.Where (b => b.on && !b.started))
			{
				b.started = true;
				b.Call ("Start");
			}
			foreach (var b in live.Where (b => b.on))
			{
				b.Call ("Update");
			}
			foreach (var r in routines.ToArray ())
			{
				if (routines.Contains (r) && (r.wait -= deltaTime * Time.timeScale) <= 0 && !r.Next ())
				{
					routines.Remove (r);
				}
			}
		}
	}

	public class WaitForSeconds
	{
		public readonly float seconds;

		public WaitForSeconds (float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class TooltipAttribute : Attribute
	{
		public TooltipAttribute (string tooltip)
		{
		}
	}

	/// <summary>
	/// Saved in memory for the run; values lists them for the host.
	/// </summary>
	public static class PlayerPrefs
	{
		public static readonly SortedDictionary<string, object> values = new ();

		public static int GetInt (string key, int defaultValue = 0)
		{
			return values.TryGetValue (key, out var v) ? (int)v : defaultValue;
		}

		public static void SetInt (string key, int value)
		{
			values [key] = value;
		}

		public static string GetString (string key, string defaultValue = "")
		{
			return values.TryGetValue (key, out var v) ? (string)v : defaultValue;
		}

		public static void SetString (string key, string value)
		{
			values [key] = value;
		}

		public static void DeleteAll ()
		{
			values.Clear ();
		}
	}

	public static class Time
	{
		public static float timeScale = 1;
	}

	public enum KeyCode
	{
		None,
		Escape
	}

	/// <summary>
	/// The host sets the key held, or released, for one frame.
	/// </summary>
	public static class Input
	{
		public static KeyCode held, released;

		public static bool GetKey (KeyCode key)
		{
			return key == held;
		}

		public static bool GetKeyUp (KeyCode key)
		{
			return key == released;
		}
	}

	public static class Application
	{
		public static bool quit;

		public static void OpenURL (string url)
		{
			Console.WriteLine ("OpenURL " + url);
		}

		public static void Quit ()
		{
			quit = true;
			Console.WriteLine ("Quit");
		}
	}

	public static class Random
	{
		private static readonly System.Random random = new ();

		public static int Range (int min, int max)
		{
			return random.Next (min, max);
		}
	}

	/// <summary>
	/// Loads PATH.png from the Resources folder beside the program, named after the file.
	/// </summary>
	public static class Resources
	{
		public static T Load<T> (string path) where T : Object, new ()
		{
			return File.Exists (Path.Combine (AppContext.BaseDirectory, "Resources", path + ".png")) ? new T { name = Path.GetFileName (path) } : null;
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text;
	}

	public class Image : Component
	{
		public float fillAmount = 1;
		public Sprite sprite;
	}

	public class Button : Component
	{
		public bool interactable = true;
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public int buildIndex;

		public GameObject[] GetRootGameObjects ()
		{
			return SceneManager.roots.ToArray ();
		}
	}

	/// <summary>
	/// The host registers each scene's builder under its build index.
	/// </summary>
	public static class SceneManager
	{
		public static readonly List<Action> scenes = new ();
		internal static List<GameObject> roots = new ();
		private static int active;

		public static Scene GetActiveScene ()
		{
			return new Scene { buildIndex = active };
		}

		public static void LoadScene (int sceneBuildIndex)
		{
			Console.WriteLine ("LoadScene " + sceneBuildIndex);
			foreach (var o in roots)
			{
				o.SetActive (false);
			}
			roots = new ();
			active = sceneBuildIndex;
			scenes [sceneBuildIndex] ();
			foreach (var o in roots.ToArray ())
			{
				o.SetActive (o.activeSelf);
			}
		}
	}
}
