/*
 * Loads a StartApp ad at start and quits the app when Escape is released, unless onBackPressed
 * returns true.
 */
using UnityEngine;

public class StartAppBackPlugin : MonoBehaviour
{
	#region Default Functions
	void Start()
	{
		StartApp.StartAppWrapper.loadAd ();
	}
	#endregion

	#region Operations
	void Update()
	{
		if(Input.GetKeyUp(KeyCode.Escape) && StartApp.StartAppWrapper.onBackPressed(gameObject.name) == false)
		{
			exit();
		}
	}

	void exit()
	{// Quit app on back
		Application.Quit();
	}
	#endregion
}
