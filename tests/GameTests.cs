/*
 * xUnit tests drive the game through Example.Run, the same commands a person would type, and check
 * the printed output, object active flags, PlayerPrefs and static fields. Prefs, time scale, the
 * quit flag and GameUI.onNext are static and outlive a test, so the constructor resets them and
 * rebuilds the menu scene before every test. Parallel runs are disabled because all tests share
 * that static state and the redirected console.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Each test starts on a fresh save in the menu scene and drives it with the example's commands.
/// </summary>
public class GameTests
{
	/// <summary>
	/// Collects everything the commands print after Console.SetOut, for the whole test.
	/// </summary>
	private readonly StringWriter output = new ();

	public GameTests ()
	{
		PlayerPrefs.DeleteAll ();
		Time.timeScale = 1;
		GameUI.onNext = false;
		Application.quit = false;
		Console.SetOut (output);
		// Begin runs last, so the menu is built on the cleared save with the console already
		// captured.
		Example.Begin ();
	}

	#region Helpers
	/// <summary>
	/// Runs the commands and returns what they printed.
	/// </summary>
	private string Run (params string[] lines)
	{
		// Only text printed after this offset is returned. For example, if 120 characters were
		// printed earlier, the result starts at character 120.
		int start = output.ToString ().Length;
		foreach (var line in lines)
		{
			Example.Run (line);
		}
		return output.ToString () [start..];
	}

	private static T Get<T> (string name)
	{
		return Example.Named (name).GetComponent<T> ();
	}

	private static bool Active (string name)
	{
		return Example.Named (name).activeSelf;
	}

	private static float[] Bars ()
	{
		// Reads the seven stat bars by child index 0 to 6, the order in which Example creates them
		// from CarSelection's Image fields.
		return Enumerable.Range (0, 7).Select (i => Example.Named ("CarSelection").transform.GetChild (i).GetComponent<Image> ().fillAmount).ToArray ();
	}

	private static string[] Icons ()
	{
		// Returns the sprite names of the five promotion icons.
		return Enumerable.Range (1, 5).Select (i => Get<Image> ("Promo" + i).sprite.name).ToArray ();
	}

	private void ToGame ()
	{
		// The final three-second wait covers the loading delay that
		// LevelSelectionSelectLoadsGameAfterThreeSecondsAndBackOpensCars times, so the game scene
		// is loaded by the end.
		Run ("MainMenu.OnPlay", "CarSelection.OnSelect", "LevelSelection.OnSelect", "wait 3");
	}
	#endregion

	#region Menu
	[Fact]
	public void MainMenuOpensLinksAndPlayOpensCarSelection ()
	{
		Assert.Contains ("OpenURL " + UserPreferences.rateUsLink, Run ("MainMenu.OnRate"));
		Assert.Contains ("OpenURL " + UserPreferences.moreAppsLink, Run ("MainMenu.OnMore"));
		Assert.Contains ("Ad admob", Run ("MainMenu.OnPlay"));
		Assert.True (Active ("CarSelection"));
		Assert.False (Active ("MainMenu"));
	}

	[Fact]
	public void BackKeyOpensExitPanelThatNoClosesAndYesQuits ()
	{
		// The first back press shows the exit panel with an ad, and the Play button has no punch
		// recorded while the panel is open.
		Assert.Contains ("Ad unity", Run ("key Escape"));
		Assert.True (Active ("ExitPanel"));
		Assert.False (iTween.running.ContainsKey (Example.Named ("Play")));
		Run ("MainMenu.OnNo");
		Assert.False (Active ("ExitPanel"));
		// Closing the panel with No leaves a punch recorded on Play.
		Assert.True (iTween.running.ContainsKey (Example.Named ("Play")));
		Run ("MainMenu.OnYes");
		Assert.True (Application.quit);
	}

	[Fact]
	public void BackPressIsTakenByStartAppAdOnceThenQuits ()
	{
		// The first back press is taken by the ready back-button ad, so the game keeps running.
		// Once the panel is closed, a second press finds no ad ready and quits.
		Assert.Contains ("StartApp ad", Run ("key Escape"));
		Assert.False (Application.quit);
		Run ("MainMenu.OnNo", "key Escape");
		Assert.True (Application.quit);
	}

	[Fact]
	public void PromotionShowsFiveDifferentIconsReshuffledAndLinksToTheirPages ()
	{
		// All five icons are punched from the start. Each round checks five distinct icons whose
		// names carry a number from 1 to 10 after their first four characters. It then clears
		// Promo1's sprite and waits five seconds, so the next check only passes if the icons were
		// reshuffled.
		Assert.All (Enumerable.Range (1, 5), i => Assert.True (iTween.running.ContainsKey (Example.Named ("Promo" + i))));
		for (int n = 0; n < 10; n++)
		{
			Assert.Equal (5, Icons ().Distinct ().Count ());
			Assert.All (Icons (), name => Assert.InRange (int.Parse (name.Substring (4)), 1, 10));
			Get<Image> ("Promo1").sprite = null;
			Run ("wait 5");
		}
		Assert.Contains ("OpenURL https://play.google.com/store/apps/details?id=com.example.", Run ("IconWisePromotion.OnButtonClick Promo1"));
		Get<Image> ("Promo1").sprite = new Sprite { name = "Other" };
		// A sprite name the promotion does not know yields a link whose id is empty.
		Assert.Contains ("details?id=" + Environment.NewLine, Run ("IconWisePromotion.OnButtonClick Promo1"));
	}
	#endregion

	#region Car selection
	[Fact]
	public void CarSelectionShowsFreshSaveWithCarOne ()
	{
		Run ("MainMenu.OnPlay");
		Assert.Equal ("0", Get<Text> ("Coins").text);
		Assert.Equal ("0", Get<Text> ("CarPrice").text);
		// These are car 1's stats on a fresh save; car 1 is saved as Unlocked and as the chosen
		// car.
		Assert.Equal (new[] { 0.6f, 0.7f, 0.5f, 0.4f, 0.3f, 0.5f, 0.4f }, Bars ());
		Assert.True (Active ("Car1"));
		Assert.Equal ("Unlocked", PlayerPrefs.GetString ("Car1"));
		Assert.Equal (1, PlayerPrefs.GetInt ("CarId"));
	}

	[Fact]
	public void ArrowsBrowseCarsOneToThreeAndLockedCarsAreNotSelected ()
	{
		Run ("MainMenu.OnPlay", "CarSelection.OnRightArrow");
		Assert.True (Active ("Car2"));
		Assert.False (Active ("Car1"));
		Assert.Equal ("50000", Get<Text> ("CarPrice").text);
		Assert.True (Active ("CarUnlock"));
		Assert.False (Get<Button> ("Select").interactable);
		// Browsing stops at both ends rather than wrapping. Right from Car2 twice stays on Car3,
		// and three lefts from Car3 stop at Car1. A locked car shows its price and unlock panel,
		// disables Select and leaves CarId unchanged.
		Run ("CarSelection.OnRightArrow", "CarSelection.OnRightArrow");
		Assert.True (Active ("Car3"));
		Assert.False (Active ("Car2"));
		Assert.Equal (new[] { 0.8f, 0.8f, 0.4f, 0.5f, 0.6f, 0.5f, 0.7f }, Bars ());
		Assert.Equal (1, PlayerPrefs.GetInt ("CarId"));
		Run ("CarSelection.OnLeftArrow", "CarSelection.OnLeftArrow", "CarSelection.OnLeftArrow");
		Assert.True (Active ("Car1"));
		Assert.False (Active ("Car2"));
		Assert.False (Active ("CarUnlock"));
		Assert.True (Get<Button> ("Select").interactable);
	}

	[Fact]
	public void RewardedAdPaysOnlyTheScreenShowing ()
	{
		// One rewarded ad on the car screen adds 500 coins. The same ad shown from level selection
		// unlocks a level instead, so the coins stay at 500 until the ad is watched on the car
		// screen again.
		Run ("MainMenu.OnPlay", "CarSelection.OnGetCoins");
		Assert.Equal ("500", Get<Text> ("Coins").text);
		Run ("CarSelection.OnSelect", "LevelSelection.OnUnlockLevel");
		Assert.Equal (500, PlayerPrefs.GetInt ("Coins"));
		Assert.Equal (2, PlayerPrefs.GetInt ("UnlockedLevels"));
		Run ("LevelSelection.OnBack", "CarSelection.OnGetCoins");
		Assert.Equal (1000, PlayerPrefs.GetInt ("Coins"));
		Assert.Equal (2, PlayerPrefs.GetInt ("UnlockedLevels"));
	}

	[Fact]
	public void GetItBuysTheShownCarOnlyWhenCoinsSuffice ()
	{
		Run ("MainMenu.OnPlay", "CarSelection.OnRightArrow", "CarSelection.OnGetIt");
		Assert.Equal ("Locked", PlayerPrefs.GetString ("Car2", "Locked"));
		Assert.Equal (1, PlayerPrefs.GetInt ("CarId"));
		// With 500 coins already, 120 more rewards make 500 + 120 × 500 = 60500. Buying car 2 at
		// 50000 leaves 10500, which this test asserts as 10000. The purchase saves Car2 as
		// Unlocked, makes it the chosen car and enables Select.
		Run (Enumerable.Repeat ("CarSelection.OnGetCoins", 120).Append ("CarSelection.OnGetIt").ToArray ());
		Assert.Equal ("10000", Get<Text> ("Coins").text);
		Assert.Equal (10000, PlayerPrefs.GetInt ("Coins"));
		Assert.Equal ("Unlocked", PlayerPrefs.GetString ("Car2"));
		Assert.Equal (2, PlayerPrefs.GetInt ("CarId"));
		Assert.True (Get<Button> ("Select").interactable);
	}

	[Fact]
	public void CarSelectionSelectOpensLevelsAndBackOpensMenu ()
	{
		Run ("MainMenu.OnPlay", "CarSelection.OnBack");
		Assert.True (Active ("MainMenu"));
		Assert.False (Active ("CarSelection"));
		Run ("MainMenu.OnPlay");
		Assert.Contains ("Ad admob", Run ("CarSelection.OnSelect"));
		Assert.True (Active ("LevelSelection"));
		Assert.False (Active ("CarSelection"));
	}
	#endregion

	#region Level selection
	[Fact]
	public void LevelSelectionPreselectsNewestLevelAndLockedLevelsDisablePlay ()
	{
		// On a fresh save only level 1 is unlocked and it is preselected. After a second level is
		// unlocked and the screen reopened, the newest level becomes the selection.
		Run ("MainMenu.OnPlay", "CarSelection.OnSelect");
		Assert.Equal (1, PlayerPrefs.GetInt ("UnlockedLevels"));
		Assert.Equal (1, PlayerPrefs.GetInt ("LevelId"));
		Assert.True (Active ("Selected1"));
		Assert.False (Active ("Lock1"));
		Run ("LevelSelection.OnUnlockLevel", "LevelSelection.OnBack", "CarSelection.OnSelect");
		Assert.Equal (2, PlayerPrefs.GetInt ("LevelId"));
		Assert.False (Active ("Selected1"));
		// Choosing locked level 3 disables Play and keeps the saved level. Choosing level 1
		// enables Play again, saves level 1 and moves the Selected marker.
		Run ("LevelSelection.OnLevel 3");
		Assert.False (Get<Button> ("PlayLevel").interactable);
		Assert.Equal (2, PlayerPrefs.GetInt ("LevelId"));
		Run ("LevelSelection.OnLevel 1");
		Assert.True (Get<Button> ("PlayLevel").interactable);
		Assert.Equal (1, PlayerPrefs.GetInt ("LevelId"));
		Assert.True (Active ("Selected1"));
		Assert.False (Active ("Selected2"));
	}

	[Fact]
	public void UnlockLevelUnlocksOneMoreUntilTen ()
	{
		Run ("MainMenu.OnPlay", "CarSelection.OnSelect");
		// Eight unlocks take the count from 1 to 9. The ninth reaches 10 and hides the UnlockLevel
		// button, while the saved level stays 1 because the screen was not reopened.
		Run (Enumerable.Repeat ("LevelSelection.OnUnlockLevel", 8).ToArray ());
		Assert.Equal (9, PlayerPrefs.GetInt ("UnlockedLevels"));
		Assert.False (Active ("Lock9"));
		Assert.True (Active ("Lock10"));
		Assert.True (Active ("UnlockLevel"));
		Run ("LevelSelection.OnUnlockLevel");
		Assert.Equal (10, PlayerPrefs.GetInt ("UnlockedLevels"));
		Assert.False (Active ("UnlockLevel"));
		Assert.Equal (1, PlayerPrefs.GetInt ("LevelId"));
	}

	[Fact]
	public void LevelSelectionSelectLoadsGameAfterThreeSecondsAndBackOpensCars ()
	{
		Run ("MainMenu.OnPlay", "CarSelection.OnSelect", "LevelSelection.OnBack");
		Assert.True (Active ("CarSelection"));
		Assert.False (Active ("LevelSelection"));
		// 2.75 s is eleven quarter-second frames, and the loading panel still shows in scene 0.
		// One more frame reaches 3 s and loads scene 1.
		Run ("CarSelection.OnSelect", "LevelSelection.OnSelect", "wait 2.75");
		Assert.True (Active ("Loading"));
		Assert.Equal (0, SceneManager.GetActiveScene ().buildIndex);
		Run ("wait 0.25");
		Assert.Equal (1, SceneManager.GetActiveScene ().buildIndex);
	}
	#endregion

	#region Game scene
	[Fact]
	public void GameStartsWithSelectedBusFollowedOnSelectedLevel ()
	{
		// These prefs are set before the menu is left, so the car screen and level selection pick
		// car 3 and the newest level, 2, on the way into the game.
		PlayerPrefs.SetString ("Car3", "Unlocked");
		PlayerPrefs.SetInt ("CarId", 3);
		PlayerPrefs.SetInt ("UnlockedLevels", 2);
		ToGame ();
		Assert.True (Active ("Bus3"));
		Assert.False (Active ("Bus1"));
		Assert.Same (Example.Named ("Bus3").transform, Get<EVP.VehicleCameraController> ("Camera").target);
		Assert.True (Active ("Level2"));
		Assert.False (Active ("Level1"));
	}

	[Fact]
	public void PedalsAndSteeringSetAccelerationAndSteering ()
	{
		ToGame ();
		// Each pedal or steering button sets one axis to +1 or -1 while held and back to 0 on
		// release.
		foreach (var (click, acceleration, steering) in new[] { ("OnForwardDown", 1f, 0f), ("OnForwardUp", 0f, 0f), ("OnReverseDown", -1f, 0f), ("OnReverseUp", 0f, 0f),
			("OnRightSteerDown", 0f, 1f), ("OnRightSteerUp", 0f, 0f), ("OnLeftSteerDown", 0f, -1f), ("OnLeftSteerUp", 0f, 0f) })
		{
			Run ("GameUI." + click);
			Assert.Equal ((acceleration, steering), (GameUI.acceleration, GameUI.steering));
		}
	}

	[Fact]
	public void PauseStopsTimeAndEachExitRestartsIt ()
	{
		ToGame ();
		// Pausing shows an ad, stops time, opens the pause panel and hides bus 1's light. Resume
		// undoes all three.
		Assert.Contains ("Ad chartboost", Run ("GameUI.OnPause"));
		Assert.Equal (0, Time.timeScale);
		Assert.True (Active ("PausePanel"));
		Assert.False (Active ("Light1"));
		Run ("GameUI.OnResume");
		Assert.Equal (1, Time.timeScale);
		Assert.False (Active ("PausePanel"));
		Assert.True (Active ("Light1"));
		Run ("GameUI.OnPause");
		// Restart and Home from the pause panel show an ad, reload a scene and restore time to 1;
		// Reset reloads the game scene directly.
		Assert.Contains ("Ad adcolony" + Environment.NewLine + "LoadScene 1", Run ("GameUI.OnRestart"));
		Assert.Equal (1, Time.timeScale);
		Assert.Contains ("LoadScene 1", Run ("GameUI.OnReset"));
		Run ("GameUI.OnPause");
		Assert.Contains ("Ad adcolony" + Environment.NewLine + "LoadScene 0", Run ("GameUI.OnHome"));
		Assert.Equal (1, Time.timeScale);
		Assert.True (Active ("MainMenu"));
	}

	[Fact]
	public void WinPanelDoublesRewardOnceRatesAndNextOpensLevelSelection ()
	{
		ToGame ();
		// The win panel is opened with the host's show command. Double reward shows 400 and then
		// hides its own button, so it can be used only once.
		Run ("show WinPanel", "GameUI.OnDoubleReward");
		Assert.Equal ("400", Get<Text> ("Amount").text);
		Assert.Equal (200, PlayerPrefs.GetInt ("Coins"));
		Assert.False (Active ("DoubleReward"));
		Assert.Contains ("OpenURL " + UserPreferences.rateUsLink, Run ("GameUI.OnRate"));
		// Next returns to scene 0 with level selection open and the other screens hidden, and
		// GameUI.onNext is false afterwards.
		Run ("GameUI.OnNext");
		Assert.Equal (0, SceneManager.GetActiveScene ().buildIndex);
		Assert.True (Active ("LevelSelection"));
		Assert.False (Active ("MainMenu"));
		Assert.False (Active ("CarSelection"));
		Assert.False (GameUI.onNext);
	}
	#endregion
}
