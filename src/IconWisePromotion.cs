/*
 * Shows five promotional icons on children 1 to 5, each with a looping punch-scale animation.
 * Every five seconds it swaps in a new set of five distinct random icon sprites loaded from
 * Resources. Clicking an icon maps its sprite name to a bundle id and opens the store page for it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class IconWisePromotion : MonoBehaviour
{
	#region Variables
	private string iconPath = "GFX/GamesPromotion/Icons/Icon";
	private int[] iconIds = new int[5];
	#endregion

	#region Default Functions
	void OnEnable ()
	{
		StartCoroutine (LoadIcons ());
		for (int i = 1; i <= iconIds.Length; i++) 
		{
			iTween.PunchScale (transform.GetChild(i).gameObject, iTween.Hash ("x", 0.2f, "y", 0.2f, "time", 3f, "loopType", iTween.LoopType.loop));
		}
	}
	#endregion

	#region Coroutines
	private IEnumerator LoadIcons()
	{
		// Yields one frame before the first draw.
		yield return new WaitForSeconds (0);
		SetIconIds ();
		for (int i = 1; i <= iconIds.Length; i++) 
		{
			transform.GetChild (i).GetComponent<Image> ().sprite = Resources.Load<Sprite> (iconPath + iconIds [i - 1]);
		}
		yield return new WaitForSeconds (5);
		// Restarts itself instead of looping, so the refresh keeps going until disabling the
		// object stops its coroutines.
		StartCoroutine (LoadIcons ());
	}
	#endregion

	#region Operations
	private void SetIconIds()
	{
		for (int i = 0; i < iconIds.Length; i++) 
		{
			// With int bounds the upper one is excluded, giving ids 1 to 10.
			iconIds [i] = Random.Range (1, 11);
		}
		if (IsDuplicateEntryFound ()) 
		{
			// Redraws the whole set until all five ids differ.
			SetIconIds ();
		}
	}

	private bool IsDuplicateEntryFound()
	{
		for (int i = 0;i < iconIds.Length;i++) 
		{
			// j + 1 runs from i + 1 to the end, so each later element is compared with element i
			// exactly once.
			for (int j = i;j < iconIds.Length - 1;j++) 
			{
				if (iconIds [i] == iconIds [j + 1]) 
				{
					return true;
				}
			}
		}
		return false;
	}
	#endregion

	#region On Click Functions
	public void OnButtonClick(Button _button)
	{
		string appLink = "https://play.google.com/store/apps/details?id=" + GetIconBundleId(_button.GetComponent<Image>().sprite);
		Application.OpenURL (appLink);
	}

	private string GetIconBundleId(Sprite _sprite)
	{
		switch (_sprite.name) 
		{
			case "Icon1":
			return "com.example.monster.superhero.future.fight.city.battle.game";

			case "Icon2":
			return "com.example.ninja.assassin.combat.warrior.war.hero.survival";
						
			case "Icon3":
			return "com.example.critical.strike.shoot.target.sniper.death.shooter";
						
			case "Icon4":
			return "com.example.horse.carriage.transport.simulator.horse.riding";
									
			case "Icon5":
			return "com.example.gyroscopic.bus.simulator.future.transport";
						
			case "Icon6":
			return "com.example.superhero.battle.justice.city.crime.fighter";
						
			case "Icon7":
			return "com.example.usarmy.commando.training.courses.special.forces";
						
			case "Icon8":
			return "com.example.lifeguard.beach.rescue.team.rescue.duty.game";
			
			case "Icon9":
			return "com.example.coach.bus.simulator2018.newyork.city.bus.driver";
						
			case "Icon10":
			return "com.example.crazy.city.taxi.driver2018.christmas.taxi.duty";

			default:
			return string.Empty;
		}
	}
	#endregion
}
