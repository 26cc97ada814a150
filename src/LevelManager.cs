/*
 * Activates the level child that matches the saved LevelId, counting from 1, so LevelId 3 turns on
 * child 2.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour
{
	#region Variables
	private Transform activeLevel;
	#endregion

	#region Default Functions
	void Start ()
	{
		EnableSelectedLevel(PlayerPrefs.GetInt ("LevelId", 0));
	}
	#endregion

	#region Operations
	private void EnableSelectedLevel(int _levelId)
	{
		activeLevel = transform.GetChild (_levelId - 1);
		activeLevel.gameObject.SetActive (true);
	}
	#endregion
}
