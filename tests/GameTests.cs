/*
 * Drives the game's scene through text commands and checks what it shows, stores and prints. Each
 * test starts from the constructor's relaunch, then feeds lines such as "swipe up", "wait 3" or
 * "tap styleRE" through Play, which returns the visible items joined with " | ". Log runs the same
 * commands but returns the console output instead, for effects that only appear as printed lines.
 * Assertions then read GUIscript and moveCar fields, PlayerPrefs keys and static flags on Engine,
 * AdColony and Advertisement.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

// The engine's state is static: one test at a time, each from a fresh scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The jobs, played through the example's scene as the console plays them.</summary>
public class GameTests {
	/// <summary>
	/// Tests that check what survives a relaunch call Launch again with the same temp file path.
	/// </summary>
	public GameTests() { Host.Launch(null); }

	/// <summary>
	/// Host.Do returns null for a command it accepted, so a rejected line fails the test before the
	/// screen is read; the title screen, for example, reads "accelerate | [styleCar] | [styleSet]".
	/// </summary>
	static string Play(params string[] lines) {
		foreach (string line in lines) Assert.Null(Host.Do(line));
		return string.Join(" | ", Host.Shown());
	}

	/// <summary>
	/// Console.Out is restored in finally, so a failed assert inside Play cannot leave later tests
	/// writing into this buffer.
	/// </summary>
	static string Log(params string[] lines) {
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try { Play(lines); } finally { Console.SetOut(console); }
		return log.ToString();
	}

	/// <summary>
	/// The lookup runs on every call, so after a relaunch it reaches the new scene's component
	/// rather than one from an earlier scene.
	/// </summary>
	static T Find<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }
	static GUIscript Gui { get { return Find<GUIscript>("gui"); } }
	static moveCar Car { get { return Find<moveCar>("car"); } }
	/// <summary>
	/// Starts the run, swipes right twice and waits 3 seconds, long enough to reach the game-over
	/// screen, which it returns.
	/// </summary>
	static string Crash() { return Play("swipe up", "swipe right", "swipe right", "wait 3"); }

	[Fact]
	public void FirstLaunchGivesWelcomeCoinsOnceAndShowsTheTitle() {
		string prefs = Path.GetTempFileName();
		Host.Launch(prefs);
		// At 0.02 s the volume is still near 0, and by 1.5 s it is 1, so the sound fades in at
		// launch.
		Play("wait 0.02");
		Assert.True(AudioListener.volume < 0.1f);
		Assert.Equal("accelerate | [styleCar] | [styleSet]", Play("wait 1.5"));
		Assert.Equal(1, AudioListener.volume);
		Assert.NotEqual("", PlayerPrefs.GetString("sysString"));
		// A second launch on the same prefs must leave money at 300, so the welcome coins are paid
		// only once.
		Host.Launch(prefs);
		Play("wait 0.1");
		Assert.Equal(300, Gui.money);
		Assert.Equal(300, PlayerPrefs.GetInt("money"));
	}

	[Fact]
	public void SwipesStartTheRunAndSteer() {
		Assert.DoesNotContain("accelerate", Play("swipe up", "wait 1"));
		Assert.False(GameObject.Find("hand"));
		Assert.Equal(6, Find<Rigidbody>("traffic0").velocity.z);
		Assert.True(GameObject.Find("munt").transform.position.z > Car.transform.position.z);
		Assert.InRange(Car.transform.position.z - GameObject.Find("police").transform.position.z, 5.5f, 6.5f);
		Play("swipe left", "wait 1");
		// One left swipe moves the car to x = -0.5, compared to one decimal place.
		Assert.Equal(-0.5f, Car.transform.position.x, 1);
		Assert.InRange(Car.transform.position.z - GameObject.Find("camm").transform.position.z, 8.5f, 9.5f);
		Play("wait 4");
		Assert.True(GameObject.Find("fence").transform.position.z > Car.transform.position.z - 70);
	}

	[Fact]
	public void PassingTrafficScoresAndCoinsAreSaved() {
		Play("swipe up");
		bool plusOne = false;
		// "+ 1" is shown only briefly, so the screen is sampled every 0.1 s for 8 seconds.
		for (int f = 0; f < 80; f++) plusOne |= Play("wait 0.1").Contains("+ 1");
		Assert.True(plusOne);
		Assert.True(Gui.score >= 1);
		Assert.True(Gui.money > 300);
		Assert.Equal(Gui.money, PlayerPrefs.GetInt("money"));
	}

	[Theory]
	[InlineData("left,left", "boomLinks")]
	[InlineData("left", "car")]
	[InlineData("right", "trein")]
	[InlineData("right,right", "water")]
	public void EachCrashEndsOnTheGameOverScreen(string swipes, string crash) {
		Play("swipe up", "wait 1");
		foreach (string way in swipes.Split(',')) Play("swipe " + way);
		Play("wait 10");
		// The crash name is read as a public bool field by reflection, so each InlineData value
		// must name a moveCar field.
		Assert.True((bool)typeof(moveCar).GetField(crash).GetValue(Car));
		Assert.Contains("top# " + Gui.score, Play("wait 0.1"));
		Assert.Equal(Gui.score, PlayerPrefs.GetInt("best"));
		Assert.NotNull(Gui.RenderResult);
	}

	[Fact]
	public void RestartReloadsTheLevelAndKeepsOneAdAndBillingObject() {
		Crash();
		Assert.Equal("accelerate | [styleCar] | [styleSet]", Play("tap styleRE", "wait 1.5"));
		// The reload must not add a second ad or billing object.
		Assert.Single(Engine.objects, g => g.tag == "admob");
		Assert.Single(Engine.objects, g => g.tag == "unibill");
	}

	[Fact]
	public void TheLeaderboardShowsTheBestScore() {
		// Driving for 4 s before crashing makes the score, and so the best shown on the
		// leaderboard, greater than 0.
		Play("swipe up", "wait 4");
		Crash();
		Assert.Contains("leaderboard YOUR_LEADERBOARD_ID: best " + Gui.score, Log("tap styleLEA"));
		Assert.True(Gui.score > 0);
	}

	[Fact]
	public void ThePrizeWheelTakes200CoinsAndUnlocksTheCarItStopsOn() {
		Crash();
		Assert.Contains("[styleMoney]", Play("tap stylePrize", "wait 0.1"));
		// The wheel costs 200 coins, so 300 leaves 100, and it stops on Racer, which sets price1
		// to 1.
		Assert.Equal("100 | 0 | Racer | new | [styleRE] | [styleLEA] | [styleSet]", Play("tap styleMoney", "wait 4"));
		Assert.Equal(1, PlayerPrefs.GetInt("price1"));
		Assert.Equal(100, PlayerPrefs.GetInt("money"));
	}

	[Fact]
	public void TheWheelSaysTryAgainOnAnOwnedCarAndNeeds200Coins() {
		// Cars 1 to 3 are marked owned, so wherever the wheel stops it lands on an owned car.
		for (int n = 1; n < 4; n++) PlayerPrefs.SetInt("price" + n, 1);
		Crash();
		Assert.Contains("try again", Play("tap stylePrize", "wait 0.1", "tap styleMoney", "wait 4"));
		Host.Launch(null);
		PlayerPrefs.SetInt("first2", 1);
		PlayerPrefs.SetInt("money", 150);
		// With 150 coins the screen shows 200 - 150 = 50 coins to go and no prize button.
		string screen = Crash();
		Assert.Contains("50 coins to go", screen);
		Assert.DoesNotContain("stylePrize", screen);
	}

	[Fact]
	public void AVideoAfterGameOverGives50CoinsOnce() {
		Crash();
		Play("tap styleVideo", "wait 3");
		Assert.Equal(350, PlayerPrefs.GetInt("money"));
		Assert.Equal(350, Gui.money);
		Assert.DoesNotContain("Earn coins", Play("wait 0.1"));
	}

	[Theory]
	[InlineData(ShowResult.Finished, 330)]
	[InlineData(ShowResult.Skipped, 315)]
	[InlineData(ShowResult.Failed, 300)]
	public void UnityAdsPayForFinishedAndSkippedVideosOnly(ShowResult result, int money) {
		// With the other video source off, the reward depends on the next ad result: 300 + 30 when
		// finished, 300 + 15 when skipped, and nothing on failure.
		AdColony.videosOff = true;
		Advertisement.nextResult = result;
		Assert.Contains("Earn coins", Crash());
		Assert.DoesNotContain("Earn coins", Play("tap styleVideo", "wait 2"));
		Assert.Equal(money, PlayerPrefs.GetInt("money"));
		Assert.Equal(money, Gui.money);
	}

	[Fact]
	public void FreeCoinsComeFiveHoursAfterTheStoredTimeAndTheTimerStartsAgain() {
		string prefs = Path.GetTempFileName();
		PlayerPrefs.Load(prefs);
		PlayerPrefs.SetInt("firstPlay", 1);
		PlayerPrefs.SetInt("first2", 1);
		// A stored time 6 hours back pays 300 and restarts the timer, so the next game over shows
		// 4#59 left and money stays at 300.
		PlayerPrefs.SetString("sysString", DateTime.Now.AddHours(-6).ToBinary().ToString());
		Host.Launch(prefs);
		Play("wait 0.1");
		Assert.Equal(300, PlayerPrefs.GetInt("money"));
		Host.Launch(prefs);
		AdColony.videosOff = Advertisement.noAdReady = true;
		Assert.Contains("free coins in 4#59", Crash());
		Assert.Equal(300, PlayerPrefs.GetInt("money"));
		// A time 26 hours back still pays exactly 300 more, 600 in total, rather than one payment
		// for each 5 hours that passed.
		PlayerPrefs.SetString("sysString", DateTime.Now.AddHours(-26).ToBinary().ToString());
		Host.Launch(prefs);
		Play("wait 0.1");
		Assert.Equal(600, PlayerPrefs.GetInt("money"));
	}

	[Fact]
	public void SettingsAreSavedAndAppliedAtTheNextLaunch() {
		string prefs = Path.GetTempFileName();
		Host.Launch(prefs);
		Assert.Contains("restore purchases", Play("wait 2", "tap styleSet"));
		// Mute and shadows are toggled here; the relaunch must restore mute 1 and quality 1.
		Play("tap styleMuteBtn", "tap styleShadowBtn");
		Assert.Equal(0, AudioListener.volume);
		Assert.Contains("Transactions restored", Play("tap styleEmpty"));
		Assert.Contains("accelerate", Play("tap styleBack"));
		Host.Launch(prefs);
		Play("wait 2");
		Assert.Equal(0, AudioListener.volume);
		Assert.Equal(1, PlayerPrefs.GetInt("mute"));
		Assert.Equal(1, PlayerPrefs.GetInt("quality"));
	}

	[Fact]
	public void BackPausesTheRunAsksBeforeQuittingAndLeavesTheChooser() {
		// Back during a run pauses it with timeScale 0, and a second back resumes at 1.
		Assert.Contains("game paused", Play("swipe up", "back"));
		Assert.Equal(0, Time.timeScale);
		Assert.DoesNotContain("game paused", Play("back"));
		Assert.Equal(1, Time.timeScale);
		Host.Launch(null);
		Assert.Contains("want to quit", Play("wait 0.1", "back"));
		Assert.Equal("accelerate | [styleCar] | [styleSet]", Play("tap No"));
		// From the chooser, back returns to the title screen instead of asking to quit.
		Assert.Equal("accelerate | [styleCar] | [styleSet]", Play("tap styleCar", "back", "wait 1.5"));
		Play("back", "tap Yes");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void TheChooserSellsLockedCarsAndPlaysTheChosenOne() {
		Assert.Equal("Rookie | [styleRE]", Play("wait 0.1", "tap styleCar"));
		Assert.Equal("Racer | [EUR 0.99]", Play("swipe left"));
		// A purchase fails unless LetNextPurchaseComplete was called, and price1 stays at 0.
		Assert.Contains("Purchase failed", Play("tap EUR 0.99"));
		Assert.Equal(0, PlayerPrefs.GetInt("price1"));
		Unibiller.LetNextPurchaseComplete();
		Assert.Contains("Purchase succesfull", Play("tap EUR 0.99"));
		// After the purchase the chooser shows Racer as playable, and chooseCar is saved as 1, so
		// the next run spawns car1.
		Assert.Equal("Racer | [styleRE]", Play("wait 3.5"));
		Assert.Equal(1, PlayerPrefs.GetInt("chooseCar"));
		Assert.Equal("accelerate | [styleCar] | [styleSet]", Play("tap styleRE", "wait 1.5"));
		Assert.True(GameObject.Find("car1(Clone)"));
	}

	[Fact]
	public void ThePromoOpensTheStorePageOrCloses() {
		PlayerPrefs.SetInt("stylePromo", 1);
		Assert.Contains("[stylePromoAd]", Play("wait 0.1"));
		// Yes opens the store page, No closes the promo without opening anything, and either way
		// it is gone afterwards.
		Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.example.promogame", Log("tap styleYes"));
		Assert.DoesNotContain("stylePromoAd", Play("wait 0.1"));
		Host.Launch(null);
		PlayerPrefs.SetInt("stylePromo", 1);
		Play("wait 0.1");
		Assert.DoesNotContain("OpenURL", Log("tap styleNo"));
		Assert.DoesNotContain("stylePromoAd", Play("wait 0.1"));
	}

	[Fact]
	public void BrakeSlowsTo5AndUpBoostsFrom13To16() {
		// Two up swipes boost the car to about 16, and braking drops it to between 5 and 6 while
		// maxSpeed stays at 13.
		Play("swipe up", "swipe up", "wait 3");
		Assert.InRange(Car.speed, 15.5f, 16);
		Play("swipe down", "wait 3");
		Assert.Equal(13, Car.maxSpeed);
		Assert.InRange(Car.speed, 5, 6);
		Play("swipe up", "wait 3");
		Assert.Equal(13, Car.maxSpeed);
		Assert.InRange(Car.speed, 12.5f, 13);
	}

	[Fact]
	public void TheInterstitialShowsOnceTheCountPasses3AndResetsIt() {
		// Starting the count at 3, the first crash raises it to 4 with no interstitial, and the
		// next game over shows one and resets the count to 0.
		PlayerPrefs.SetInt("ads", 3);
		Play("swipe up", "swipe right", "swipe right");
		Assert.DoesNotContain("HandleInterstitialOpened", Log("wait 3"));
		Assert.Equal(4, PlayerPrefs.GetInt("ads"));
		Play("tap styleRE", "wait 1.5");
		Play("swipe up", "swipe right", "swipe right");
		Assert.Contains("HandleInterstitialOpened", Log("wait 3"));
		Assert.Equal(0, PlayerPrefs.GetInt("ads"));
	}
}
