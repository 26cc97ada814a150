// The host's part, which Unity plays in the game: builds the menu (0) and game (1) scenes from code,
// loads the menu and feeds it the commands read from standard input, one a line.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public static class Example
{
	#region Start
	public static void Main ()
	{
		Begin ();
		// Application.quit is checked before ReadLine, so a command that quits ends the loop
		// without waiting for another line. End of input also ends it.
		for (string line; !Application.quit && (line = Console.ReadLine ()) != null;)
		{
			try
			{
				// Any exception, including one thrown inside a clicked game method, is printed as
				// one error line, and the loop goes on to the next command.
				Run (line);
			}
			catch (Exception e)
			{
				Console.WriteLine ("error: " + e.Message);
			}
		}
	}

	/// <summary>
	/// Clearing first keeps Menu at index 0 and Game at index 1 when Begin runs again, as each
	/// test's constructor does. LoadScene looks builders up by these indexes, so the order of the
	/// two Adds is the build order. Settle then runs the first frame, so Start runs on the menu's
	/// active behaviours before the first command is read.
	/// </summary>
	public static void Begin ()
	{
		SceneManager.scenes.Clear ();
		SceneManager.scenes.Add (Menu);
		SceneManager.scenes.Add (Game);
		SceneManager.LoadScene (0);
		Settle ();
	}
	#endregion

	#region Scenes
	/// <summary>
	/// The GameObject constructor makes the object a root of the loading scene, and SetParent takes
	/// it out of the roots again. So only objects made without a parent are roots. The active flag
	/// is set before components are added, so no behaviour is enabled yet; LoadScene's final pass
	/// over the roots raises OnEnable.
	/// </summary>
	private static GameObject Make (string name, GameObject parent = null, bool active = true)
	{
		var o = new GameObject (name);
		o.SetActive (active);
		if (parent)
		{
			o.transform.SetParent (parent.transform);
		}
		return o;
	}

	private static void Menu ()
	{
		var main = Make ("MainMenu").AddComponent<MainMenu> ();
		foreach (var name in new[] { "Play", "Rate", "More" })
		{
			Make (name, main.gameObject);
		}
		var strip = Make ("Promotion", main.gameObject);
		strip.AddComponent<IconWisePromotion> ();
		Make ("PromotionTitle", strip);
		for (int i = 1; i <= 5; i++)
		{
			var icon = Make ("Promo" + i, strip);
			icon.AddComponent<Image> ();
			icon.AddComponent<Button> ();
		}
		main.exitPanel = Make ("ExitPanel", null, false);

		// CarSelection and the other screens are inactive roots, so their behaviours stay disabled
		// until a script or the show command activates them.
		var car = Make ("CarSelection", null, false).AddComponent<CarSelection> ();
		// Children 0 to 6 are the stat bars, named after their fields; child 7 is Select.
		foreach (var f in typeof (CarSelection).GetFields ().Where (f => f.FieldType == typeof (Image)))
		{
			// Each public Image field of CarSelection gets its own child of the same name. These
			// are children 0 to 6, which the tests read by index.
			f.SetValue (car, Make (f.Name, car.gameObject).AddComponent<Image> ());
		}
		Make ("Select", car.gameObject).AddComponent<Button> ();
		car.coins = Make ("Coins", car.gameObject).AddComponent<Text> ();
		car.carPrice = Make ("CarPrice", car.gameObject).AddComponent<Text> ();
		car.carUnlock = Make ("CarUnlock", car.gameObject, false);

		var level = Make ("LevelSelection", null, false).AddComponent<LevelSelection> ();
		level.levels = Make ("Levels", level.gameObject).transform;
		// The level buttons are named "1" to "10", so a command such as "LevelSelection.OnLevel 3"
		// passes button 3 as its target. Each button holds a Lock child and a Selected child, and
		// Selected starts hidden.
		for (int i = 1; i <= 10; i++)
		{
			var button = Make (i.ToString (), level.levels.gameObject);
			Make ("Lock" + i, button);
			Make ("Selected" + i, button, false);
		}
		Make ("UnlockLevel", level.gameObject).AddComponent<Button> ();
		Make ("PlayLevel", level.gameObject).AddComponent<Button> ();
		level.loading = Make ("Loading", null, false);
		level.loading.AddComponent<Loading> ();

		// Showroom is an active root holding Car1 to Car3, all hidden; selecting a car in
		// CarSelection activates its model.
		car.cars = Make ("Showroom").transform;
		for (int i = 1; i <= 3; i++)
		{
			Make ("Car" + i, car.cars.gameObject, false);
		}
		// These links let each screen open the next one and return to the one before.
		main.carSelection = level.carSelection = car.gameObject;
		car.mainMenu = main.gameObject;
		car.levelSelection = level.gameObject;
		Make ("StartApp").AddComponent<StartAppBackPlugin> ();
	}

	private static void Game ()
	{
		var buses = Make ("Buses").AddComponent<CarManager> ();
		for (int i = 1; i <= 3; i++)
		{
			// Each bus starts hidden and holds a Body child and a Light child.
			var bus = Make ("Bus" + i, buses.gameObject, false);
			Make ("Body" + i, bus);
			Make ("Light" + i, bus);
		}
		var levels = Make ("Levels").AddComponent<LevelManager> ();
		for (int i = 1; i <= 10; i++)
		{
			Make ("Level" + i, levels.gameObject, false);
		}
		// The camera's behaviour is handed to CarManager.
		buses.vehicleCameraController = Make ("Camera").AddComponent<EVP.VehicleCameraController> ();

		var ui = Make ("Canvas").AddComponent<GameUI> ();
		ui.cars = buses.transform;
		ui.pausePanel = Make ("PausePanel", null, false);
		var win = Make ("WinPanel", null, false);
		foreach (var name in new[] { "WinNext", "WinRate", "WinHome", "Reward", "DoubleReward" })
		{
			Make (name, win);
		}
		// The win panel's children are WinNext (0), WinRate (1), WinHome (2), Reward (3) and
		// DoubleReward (4), in the order of the array above. Index 3 gets the Amount text starting
		// at "200", and index 4 gets the button.
		Make ("Amount", win.transform.GetChild (3).gameObject).AddComponent<Text> ().text = "200";
		win.transform.GetChild (4).gameObject.AddComponent<Button> ();
	}
	#endregion

	#region Commands
	/// <summary>
	/// Any object of the loaded scene, active or not.
	/// </summary>
	public static GameObject Named (string name)
	{
		// The search covers active and inactive objects, depth first through each root in order.
		// It returns the first name that matches, or null when none does.
		return SceneManager.GetActiveScene ().GetRootGameObjects ().SelectMany (r => r.GetComponentsInChildren<Transform> (true)).FirstOrDefault (t => t.gameObject.name == name)?.gameObject;
	}

	/// <summary>
	/// Handles one command line, runs a frame and prints the active screens and the PlayerPrefs.
	/// </summary>
	public static void Run (string line)
	{
		// Runs of spaces count as one separator. A blank line returns before any frame is run or
		// anything is printed.
		var words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
		{
			return;
		}
		// The second word is looked up for every command, so "key Escape" also searches for an
		// object named Escape; the key branch never reads the result.
		var target = words.Length > 1 ? Named (words [1]) : null;
		if (words.Length > 1 && words [0] == "key" && Enum.TryParse (words [1], out KeyCode key))
		{
			// The key is held for one frame and released in the next, so both GetKey and GetKeyUp
			// checks see it. Each of these frames has zero time, so waiting coroutines do not
			// count down.
			Input.held = key;
			MonoBehaviour.Frame (0);
			Input.held = KeyCode.None;
			Input.released = key;
			MonoBehaviour.Frame (0);
			Input.released = KeyCode.None;
		}
		else if (words.Length > 1 && words [0] == "wait" && float.TryParse (words [1], out float seconds))
		{
			// Time advances in frames of at most 0.25 s. For example, "wait 2.75" runs eleven full
			// frames, and "wait 0.6" runs frames of 0.25, 0.25 and about 0.1. A zero or negative
			// wait runs no frame but still settles.
			for (; seconds > 0; seconds -= 0.25f)
			{
				MonoBehaviour.Frame (Math.Min (seconds, 0.25f));
			}
		}
		else if (words [0] == "show" && target)
		{
			target.SetActive (true);
		}
		else if (words [0] == "print" && target)
		{
			Print (target);
		}
		else if (!(words.Length == 1 || target) || !Click (words [0], target))
		{
			Console.WriteLine ("unknown: " + line);
			return;
		}
		Settle ();
	}

	/// <summary>
	/// A button's click: the public method on the active behaviour of that type, given the target
	/// object or its component of the parameter's type.
	/// </summary>
	private static bool Click (string call, GameObject target)
	{
		var names = call.Split ('.');
		// Only behaviours on active objects are found, because GetComponentsInChildren is called
		// without includeInactive. The first behaviour whose type name matches is used.
		var behaviour = SceneManager.GetActiveScene ().GetRootGameObjects ().SelectMany (r => r.GetComponentsInChildren<MonoBehaviour> ()).FirstOrDefault (b => b.GetType ().Name == names [0]);
		var method = names.Length == 2 ? behaviour?.GetType ().GetMethod (names [1]) : null;
		if (method == null)
		{
			return false;
		}
		// A GameObject parameter receives the target itself. Any other parameter receives the
		// target's component of that type, or null when there is no target.
		var args = method.GetParameters ().Select (p => p.ParameterType == typeof (GameObject) ? target : (object)target?.GetComponent (p.ParameterType)).ToArray ();
		// DoNotWrapExceptions lets the method's own exception reach Main's handler.
		method.Invoke (behaviour, BindingFlags.DoNotWrapExceptions, null, args, null);
		return true;
	}

	private static void Print (GameObject o)
	{
		var text = o.GetComponent<Text> ();
		var image = o.GetComponent<Image> ();
		var button = o.GetComponent<Button> ();
		// Only the parts whose component is present are printed. "punched" means iTween still
		// records a tween on the object.
		Console.WriteLine (o.name + " active=" + o.activeSelf + (text ? " text=" + text.text : "") + (image ? " fill=" + image.fillAmount + " sprite=" + image.sprite?.name : "")
			+ (button ? " interactable=" + button.interactable : "") + (iTween.running.ContainsKey (o) ? " punched" : ""));
	}

	private static void Settle ()
	{
		// A zero-length frame runs Start on newly active behaviours. The line then lists the
		// active roots, every saved pref in key order, and, in the game scene, the current pedal
		// and steering values.
		MonoBehaviour.Frame (0);
		var scene = SceneManager.GetActiveScene ();
		Console.WriteLine ("scene " + scene.buildIndex + ": " + string.Join (" ", scene.GetRootGameObjects ().Where (o => o.activeSelf).Select (o => o.name))
			+ " | " + string.Join (" ", PlayerPrefs.values.Select (v => v.Key + "=" + v.Value))
			+ (scene.buildIndex == 1 ? " | acceleration=" + GameUI.acceleration + " steering=" + GameUI.steering : ""));
	}
	#endregion
}
