/*
 * Runs the in-game controls. Press and release buttons write the static acceleration and steering
 * inputs as -1, 0 or 1. Pause, resume, restart, home and next switch Time.timeScale and load
 * scenes by build index, and the menu scene sits one index below this one. OnNext also sets the
 * static onNext flag, which the menu screens read to skip ahead to level selection.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameUI : MonoBehaviour
{
	#region Variables
	[Tooltip ("Transform")]
	public Transform cars;

	private Transform activeCar;

	[Tooltip ("Float")]
	public static float acceleration = 0, steering;

	[Tooltip ("GameObject")]
	public GameObject pausePanel;

	public static bool onNext;
	#endregion

	#region Default Functions
	void OnEnable()
	{
		AdsNetwork.IncentiveAdReward += DoubleCoinsReward;
	}

	void OnDisable()
	{
		AdsNetwork.IncentiveAdReward -= DoubleCoinsReward;
	}

	void Start()
	{
		// Static values survive scene reloads, so they are zeroed here so that a held input is not
		// carried into a restarted level.
		acceleration = 0;

		steering = 0;

		// Uses the same 1-based CarId mapping as the bus spawner. The car's last child is hidden
		// while paused and shown again on resume.
		activeCar = cars.GetChild (PlayerPrefs.GetInt("CarId", 0) - 1);
	}
	#endregion

	#region Operations
	public void OnForwardDown()
	{
		acceleration = 1;
	}

	public void OnForwardUp()
	{
		acceleration = 0;
	}

	public void OnReverseDown()
	{
		acceleration = -1;
	}

	public void OnReverseUp()
	{
		acceleration = 0;
	}

	public void OnRightSteerDown()
	{
		steering = 1;
	}

	public void OnRightSteerUp()
	{
		steering = 0;
	}

	public void OnLeftSteerDown()
	{
		steering = -1;
	}

	public void OnLeftSteerUp()
	{
		steering = 0;
	}

	public void OnReset()
	{
		SceneManager.LoadScene (SceneManager.GetActiveScene ().buildIndex);
	}

	public void OnPause()
	{
		AdsNetwork.ShowNonIncentiveAd ("chartboost", true, false, true, true, true);
		// A time scale of zero freezes physics and timed updates until OnResume, OnHome, OnRestart
		// or OnNext sets it back to 1.
		Time.timeScale = 0;
		pausePanel.SetActive (true);
		activeCar.GetChild (activeCar.childCount - 1).gameObject.SetActive (false);
	}

	public void OnHome()
	{
		AdsNetwork.ShowNonIncentiveAd ("adcolony", true, false, true, true, true);
		Time.timeScale = 1;
		SceneManager.LoadScene (SceneManager.GetActiveScene ().buildIndex - 1);
	}

	public void OnResume()
	{
		Time.timeScale = 1;
		pausePanel.SetActive (false);
		activeCar.GetChild (activeCar.childCount - 1).gameObject.SetActive (true);
	}

	public void OnRestart()
	{
		AdsNetwork.ShowNonIncentiveAd ("adcolony", true, false, true, true, true);
		Time.timeScale = 1;
		SceneManager.LoadScene (SceneManager.GetActiveScene ().buildIndex);
	}

	public void OnRate()
	{
		Application.OpenURL (UserPreferences.rateUsLink);
	}

	public void OnNext()
	{
		AdsNetwork.ShowNonIncentiveAd ("chartboost", true, true, true, true, true);
		Time.timeScale = 1;
		onNext = true;
		SceneManager.LoadScene (SceneManager.GetActiveScene ().buildIndex - 1);
	}

	public void OnDoubleReward()
	{
		AdsNetwork.ShowIncentiveAd ("unity");
	}

	private void DoubleCoinsReward()
	{
		int winAmount = int.Parse (GameObject.Find ("WinPanel").transform.GetChild (3).GetChild (0).GetComponent<Text> ().text);
		int doubledAmount = winAmount * 2;
		GameObject.Find ("WinPanel").transform.GetChild (3).GetChild (0).GetComponent<Text> ().text = doubledAmount.ToString ();
		// The panel shows twice the win, but doubledAmount / 2 adds only the original amount: a
		// win of 200 displays 400 and adds 200 to the saved coins.
		PlayerPrefs.SetInt ("Coins", PlayerPrefs.GetInt ("Coins", 0) + (doubledAmount / 2));
		GameObject.Find ("DoubleReward").SetActive (false);
	}
	#endregion
}
