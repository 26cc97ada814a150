/*
 * Waits three seconds after being enabled, then loads the scene one build index after the current
 * one.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class Loading : MonoBehaviour
{
	#region Default Functions
	void OnEnable()
	{
		StartCoroutine (WaitForNextScene (3));
	}
	#endregion

	#region Coroutines
	private IEnumerator WaitForNextScene(float waitTime)
	{
		yield return new WaitForSeconds (waitTime);
		SceneManager.LoadScene (SceneManager.GetActiveScene ().buildIndex + 1);
	}
	#endregion
}
