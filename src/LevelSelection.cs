/*
 * Drives the level selection screen. The first unlockedLevels buttons are shown as available, one
 * is highlighted, and its number is saved as LevelId for the gameplay scene. A rewarded ad raises
 * the unlocked count by one. On each level button, an active child 0 blocks choosing it and child
 * 1 marks it as selected.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelection : MonoBehaviour 
{
	#region Variables
	[Tooltip ("Transform")]
	public Transform levels;

	private int unlockedLevels;
	public GameObject carSelection, loading;
	#endregion

	#region Default Functions
	void OnEnable ()
	{
		AdsNetwork.IncentiveAdReward += UnlockLevelReward;

		if (PlayerPrefs.GetInt ("UnlockedLevels", 0).Equals (0))
		{
			PlayerPrefs.SetInt ("UnlockedLevels", 1);
		}

		unlockedLevels = PlayerPrefs.GetInt ("UnlockedLevels");

		SetCurrentLevel ();
	}

	void OnDisable()
	{
		AdsNetwork.IncentiveAdReward -= UnlockLevelReward;
	}

	void Update ()
	{
		// Once ten levels are unlocked, the unlock control is hidden on any frame it is found
		// active.
		if (PlayerPrefs.GetInt ("UnlockedLevels", 0).Equals (10)) 
		{
			if (GameObject.Find ("UnlockLevel")) 
			{
				GameObject.Find ("UnlockLevel").SetActive (false);
			}
		}
	}
	#endregion

	#region Operations
	private void SetCurrentLevel()
	{
		for (int i = 1;i <= unlockedLevels;i++) 
		{
			levels.GetChild (i - 1).GetChild (0).gameObject.SetActive (false);
			levels.GetChild (i - 1).GetChild (1).gameObject.SetActive (false);
		}
		// Defaults the selection to the newest unlocked level.
		levels.GetChild (unlockedLevels - 1).GetChild (1).gameObject.SetActive (true);
		PlayerPrefs.SetInt ("LevelId", unlockedLevels);
		transform.GetChild (2).GetComponent<Button> ().interactable = true;
	}
	#endregion

	#region On Click Functions
	public void OnUnlockLevel()
	{
		AdsNetwork.ShowIncentiveAd ("unity");
	}

	private void UnlockLevelReward()
	{
		PlayerPrefs.SetInt ("UnlockedLevels", PlayerPrefs.GetInt ("UnlockedLevels", 0) + 1);
		unlockedLevels = PlayerPrefs.GetInt ("UnlockedLevels");
		for (int i = 1;i <= unlockedLevels;i++) 
		{
			// Only the blocking markers are cleared; the current highlight stays as it is.
			levels.GetChild (i - 1).GetChild (0).gameObject.SetActive (false);
		}
	}

	public void OnLevel(GameObject levelButton)
	{
		// Button names must be level numbers. With three levels unlocked and button "2" clicked,
		// levels 1 and 3 lose their highlight and LevelId becomes 2.
		if (!levelButton.transform.GetChild (0).gameObject.activeSelf) 
		{
			for (int i = 1;i <= unlockedLevels;i++) 
			{
				if (i.ToString() == levelButton.name) 
				{
					levelButton.transform.GetChild (1).gameObject.SetActive (true);
				} 
				else 
				{
					levels.GetChild(i - 1).GetChild(1).gameObject.SetActive(false);
				}
			}
			PlayerPrefs.SetInt ("LevelId", int.Parse (levelButton.name));
			transform.GetChild (2).GetComponent<Button> ().interactable = true;
		}
		else 
		{
			transform.GetChild (2).GetComponent<Button> ().interactable = false;
		}
	}

	public void OnSelect()
	{
		AdsNetwork.ShowNonIncentiveAd ("admob", true, true, true, true, true);
		gameObject.SetActive (false);
		loading.SetActive (true);
	}

	public void OnBack()
	{
		gameObject.SetActive (false);
		carSelection.SetActive (true);
	}
	#endregion
}
