/*
 * Runs the main menu. It animates the Play button, opens an exit confirmation on Escape, and goes
 * straight to car selection when GameUI.onNext is set.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
	#region Variables
	public GameObject exitPanel, carSelection;
	#endregion

	#region Default Functions
	void OnEnable()
	{
		if (GameObject.Find ("Play")) 
		{
			// The Find check skips the animation when no active object named Play exists.
			iTween.PunchPosition (GameObject.Find ("Play"), iTween.Hash ("x", 10f, "time", 2f, "loopType", iTween.LoopType.loop));
		}
		if (GameUI.onNext) 
		{
			gameObject.SetActive (false);
			carSelection.SetActive (true);
		}
	}
	public void Update()
	{
		// The activeSelf check makes a held key act only once, until OnNo closes the panel.
		if (Input.GetKey (KeyCode.Escape) && !exitPanel.activeSelf) 
		{
			AdsNetwork.ShowNonIncentiveAd ("unity", true, true, true, true, true);
			exitPanel.SetActive (true);
			iTween.Stop (GameObject.Find ("Play"));
		}
	}
	#endregion

	#region On Click Functions
	public void OnPlay()
	{
		AdsNetwork.ShowNonIncentiveAd ("admob", true, true, true, true, true);
		gameObject.SetActive (false);
		carSelection.SetActive (true);
	}

	public void OnRate()
	{
		Application.OpenURL (UserPreferences.rateUsLink);
	}

	public void OnMore()
	{
		Application.OpenURL (UserPreferences.moreAppsLink);
	}

	public void OnYes()
	{
		Application.Quit ();
	}

	public void OnNo()
	{
		exitPanel.SetActive (false);
		// Restarts the Play animation that opening the exit panel stopped.
		iTween.PunchPosition (GameObject.Find ("Play"), iTween.Hash ("x", 10f, "time", 2f, "loopType", iTween.LoopType.loop));
	}
	#endregion
}
