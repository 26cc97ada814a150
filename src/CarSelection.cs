/*
 * Drives the car selection screen. It shows one car model at a time under cars, fills the stat
 * bars and price for it, and lets the player browse, buy with saved coins, earn coins from a
 * rewarded ad, or move on. Later scenes see the choice only through the CarId pref, which is
 * written only for unlocked cars. On enable it seeds first-run prefs, and when GameUI.onNext is
 * set it goes straight to level selection.
 */
using UnityEngine;
using UnityEngine.UI;

public class CarSelection : MonoBehaviour
{
	#region Variables
	[Tooltip ("Text")]
	public Text coins;

	[Tooltip ("Transform")]
	public Transform cars;

	[Tooltip ("Image")]
	public Image topSpeed;
	public Image acceleration;
	public Image control;
	public Image strength;
	public Image brake;
	public Image durability;
	public Image roadGrip;

	[Tooltip ("Text")]
	public Text carPrice;

	[Tooltip ("GameObject")]
	public GameObject carUnlock;

	private int selectedCar;
	public GameObject mainMenu, levelSelection;
	#endregion

	#region Default Functions

	void OnEnable ()
	{
		// Paired with the removal in OnDisable, so a reward credits coins only while this screen
		// is enabled.
		AdsNetwork.IncentiveAdReward += GetCoinsReward;

		SetTotalCoins ();

		if (PlayerPrefs.GetString ("Car1", "Locked").Equals ("Locked"))
		{
			PlayerPrefs.SetString ("Car1", "Unlocked");
		}

		if (PlayerPrefs.GetInt ("CarId", 0).Equals (0)) 
		{
			PlayerPrefs.SetInt ("CarId", 1);
		}

		selectedCar = PlayerPrefs.GetInt ("CarId");

		if (!GameUI.onNext) 
		{
			EnableSelectedCar ();
		}

		if (GameUI.onNext) 
		{
			// Cleared here so the next visit to this screen shows it normally.
			GameUI.onNext = false;
			gameObject.SetActive (false);
			levelSelection.SetActive (true);
		}
	}

	void OnDisable()
	{
		AdsNetwork.IncentiveAdReward -= GetCoinsReward;

		// Hides every model so the next enable starts with only the selected one visible.
		for (int i = 0;i < cars.childCount;i++) 
		{
			cars.GetChild (i).gameObject.SetActive (false);
		}
	}

	#endregion

	#region Operations	
	private void SetTotalCoins ()
	{
		coins.text = PlayerPrefs.GetInt ("Coins", 0).ToString ();
	}
	
	private void EnableSelectedCar()
	{
		cars.GetChild (selectedCar - 1).gameObject.SetActive (true);

		SetCarProperties (selectedCar);

		// Only an unlocked car is saved as CarId and enables the button at child 7; a locked one
		// shows the unlock panel and disables that button.
		if (PlayerPrefs.GetString ("Car" + selectedCar, "Locked").Equals ("Unlocked")) 
		{
			PlayerPrefs.SetInt ("CarId", selectedCar);
			carUnlock.SetActive (false);
			transform.GetChild (7).GetComponent<Button> ().interactable = true;
		} 

		else 
		{
			carUnlock.SetActive (true);
			transform.GetChild (7).GetComponent<Button> ().interactable = false;
		}
	}

	private void SetCarProperties(int carId)
	{
		switch (carId)
		{
			case 1:
			topSpeed.fillAmount = 0.6f;
			acceleration.fillAmount = 0.7f;
			control.fillAmount = 0.5f;
			strength.fillAmount = 0.4f;
			brake.fillAmount = 0.3f;
			durability.fillAmount = 0.5f;
			roadGrip.fillAmount = 0.4f;
			carPrice.text = "0";
			break;

			case 2:
			topSpeed.fillAmount = 0.7f;
			acceleration.fillAmount = 0.6f;
			control.fillAmount = 0.6f;
			strength.fillAmount = 0.5f;
			brake.fillAmount = 0.4f;
			durability.fillAmount = 0.4f;
			roadGrip.fillAmount = 0.3f;
			carPrice.text = "50000";
			break;

			case 3:
			topSpeed.fillAmount = 0.8f;
			acceleration.fillAmount = 0.8f;
			control.fillAmount = 0.4f;
			strength.fillAmount = 0.5f;
			brake.fillAmount = 0.6f;
			durability.fillAmount = 0.5f;
			roadGrip.fillAmount = 0.7f;
			carPrice.text = "75000";
			break;
		}
	}
	#endregion

	#region On Click Functions
	public void OnGetCoins()
	{
		AdsNetwork.ShowIncentiveAd ("unity");
	}

	private void GetCoinsReward()
	{
		PlayerPrefs.SetInt ("Coins", PlayerPrefs.GetInt ("Coins", 0) + 500);
		SetTotalCoins ();
	}

	public void OnRightArrow()
	{
		if (selectedCar < 3)
		{
			selectedCar = selectedCar + 1;
		}
		// selectedCar has already moved, so index selectedCar - 2 is the car just left: going from
		// 2 to 3 hides child 1 and shows child 2.
		cars.GetChild (selectedCar - 2).gameObject.SetActive (false);
		EnableSelectedCar ();
	}

	public void OnLeftArrow()
	{
		if (selectedCar > 1)
		{
			selectedCar = selectedCar - 1;
		}
		// Mirror of the right arrow: going from 3 to 2 hides child 2, the car just left.
		cars.GetChild (selectedCar).gameObject.SetActive (false);
		EnableSelectedCar ();
	}

	public void OnGetIt()
	{
		// Compares the displayed coin text with the price text; for example, 60000 coins buying
		// car 2 at 50000 saves 10000 and marks Car2 unlocked.
		if (int.Parse (coins.text) >= int.Parse (carPrice.text)) 
		{
			PlayerPrefs.SetInt ("Coins", int.Parse (coins.text) - int.Parse (carPrice.text));
			SetTotalCoins ();
			PlayerPrefs.SetString ("Car" + selectedCar, "Unlocked");
			EnableSelectedCar ();
		}
	}

	public void OnSelect()
	{
		AdsNetwork.ShowNonIncentiveAd ("admob", true, true, true, true, true);
		gameObject.SetActive (false);
		levelSelection.SetActive (true);
	}

	public void OnBack()
	{
		gameObject.SetActive (false);
		mainMenu.SetActive (true);
	}
	#endregion
}
