using System;
using System.IO;
using System.Linq;
using GooglePlayGames;
using OnePF;
using UnityEngine;
using Xunit;

// The game's jobs (../shared/JOBS.md) through the scenes the example builds. The engine's state is
// static, so the tests stay in this one class and run one at a time.
public class JobTests {
	readonly StringWriter output = new StringWriter();

	public JobTests() {
		PlayerPrefs.DeleteAll();
		PlayGamesPlatform.signInFails = false;
		OpenIAB.paidInventory = null;
		OpenIABEventManager.billingSupportedEvent = null;
		OpenIABEventManager.queryInventorySucceededEvent = null;
		OpenIABEventManager.purchaseSucceededEvent = null;
		Console.SetOut(output);
		Program.Start();
	}

	static void Open(int level) {
		Player.Load(Settings.firstLevelNum + level - 1);
		Program.Settle();
	}

	static void Click(string name, int scene) {
		Assert.True(Program.Click(name), name);
		Assert.Equal(scene, Application.loadedLevel);
	}

	static BlockStats Box(int i) { return GameObject.Find("Box" + i).GetComponent<BlockStats>(); }
	static string Look(int i) { return GameObject.Find("Box" + i).renderer.material.name; }
	static string Text(string name) { return GameObject.Find(name).GetComponent<TextMesh>().text; }

	[Theory]
	[InlineData(false, "ok")]
	[InlineData(true, "not ok")]
	public void StartUpSignsInMapsTheSkusStartsTheStoreAndOpensTheMenu(bool signInFails, string log) {
		PlayGamesPlatform.signInFails = signInFails;
		Player.Load(0);
		TextMesh text = GameObject.Find("log").GetComponent<TextMesh>();
		Player.Frame();
		Assert.Equal(log, text.text);
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal("10_click_pack", OpenIAB.skus[OpenIAB_Android.STORE_GOOGLE + "/10_click_pack"]);
		Assert.Equal("full_version_no_ads", OpenIAB.skus[OpenIAB_Android.STORE_GOOGLE + "/full_version_no_ads"]);
		Assert.Equal(SearchStrategy.INSTALLER_THEN_BEST_FIT, OpenIAB.options.storeSearchStrategy);
	}

	[Fact]
	public void ButtonsOpenTheirScreens() {
		Click("PlayButton", 2);
		Player.Load(1);
		Click("OptionsButton", 3);
		Player.Load(1);
		Click("ShopButton", 4);
		Click("ShopBack", 1);
		Open(3);
		Click("Box0", 7);
		Assert.Equal(1, Main.clicks);
		Click("Level_restart", 7);
		Assert.Equal(2, Main.clicks);
		Click("Go_menu", 1);
	}

	[Fact]
	public void BackKeyStepsBackAndOnTheMenuAsksForARating() {
		foreach (int scene in new[] { 2, 3, 4, 7 }) {
			Player.Load(scene);
			Program.Escape();
			Assert.Equal(scene == 7 ? 2 : 1, Application.loadedLevel);
		}
		Player.Load(1);
		Program.Escape();
		Assert.Equal(new[] { "ratePop" }, GUI.drawn);
		Click("yes_rate", 1);
		Assert.Contains("open URL market://details?id=", output.ToString());
		Assert.Empty(GUI.drawn);
		Program.Escape();
		Click("no_rate", 1);
		Assert.True(Player.quit);
	}

	[Fact]
	public void RatingShowsTheLeaderboardOnlyOnceSignedIn() {
		Open(1);
		Click("Box0", 5);
		Player.Load(1);
		Click("Rating", 1);
		Assert.Contains("leaderboard YOUR_LEADERBOARD_ID: 200", output.ToString());
		PlayGamesPlatform.signInFails = true;
		Click("Rating", 1);
		Assert.Single(output.ToString().Split('\n'), l => l.StartsWith("leaderboard"));
	}

	[Fact]
	public void LevelSelectOpensALevelOnceTheOneBeforeIsCleared() {
		Click("PlayButton", 2);
		Click("Level2", 2);
		Click("Level1", 5);
		Click("Box0", 5);
		Click("select_level_button", 2);
		Click("Level2", 6);
		Player.Load(2);
		Click("ForwardButton", 2);
		Assert.Equal(0, Camera.main.transform.position.x);
		Assert.False(Program.Click("Level15"));
	}

	[Fact]
	public void LevelStartShowsItsClicksNumberAndScore() {
		PlayerPrefs.SetInt("Score", 400);
		Open(3);
		Assert.Equal(2, Main.clicks);
		Assert.Equal("w2", Main.currClicks.GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal("Level: 3", Text("Level_num"));
		Assert.Equal("Score  400", Text("Score_num"));
	}

	[Fact]
	public void TapsHitBoxesAndABurstHitsEachNextBoxOnce() {
		Open(4); // wood, stone, ice, bubble; 2 clicks
		Assert.Equal(new[] { 1, 4, 3, 2 }, Enumerable.Range(0, 4).Select(i => Box(i).HP));
		Click("Box0", 8);
		Assert.Null(GameObject.Find("Box0"));
		Assert.Equal(3, Box(1).HP);
		Assert.Equal("IceBoxMat", Look(1));
		Assert.Equal(3, Box(2).HP);
		Click("Box3", 8);
		Assert.Equal(1, Box(3).HP);
		Assert.Equal("WoodBoxMat", Look(3));
		Assert.Equal("w0", Main.currClicks.GetComponent<SpriteRenderer>().sprite.name);
		Click("Box2", 8);
		Assert.Equal(3, Box(2).HP);
		Assert.Empty(GameObject.FindGameObjectsWithTag("Particle"));
	}

	[Fact]
	public void FirstClearOpensTheNextLevelAndScoresOnce() {
		Open(1);
		Click("Box0", 5);
		Assert.Empty(GameObject.FindGameObjectsWithTag("MainBlock"));
		Assert.Equal(1, PlayerPrefs.GetInt("OpenedLevels"));
		Assert.Equal("Score  200*", Text("Score_num"));
		Assert.Equal(200, PlayGamesPlatform.scores["YOUR_LEADERBOARD_ID"]);
		Assert.Equal(new[] { "WinsPop" }, GUI.drawn);
		Click("next_level_button", 6);
		Open(1);
		Click("Box0", 5);
		Assert.Equal(200, PlayerPrefs.GetInt("Score"));
		Assert.Equal("Score  200", Text("Score_num"));
		Click("select_level_button", 2);
	}

	[Fact]
	public void PastTheFourteenthLevelTheShopOpensAndTheLastLevelHasItsOwnPopup() {
		Open(17);
		Click("Box0", 21);
		Click("next_level_button", 4);
		Open(20);
		Click("Box0", 24);
		Assert.Equal(new[] { "exitPop" }, GUI.drawn);
		Click("restart_level_button", 24);
	}

	[Fact]
	public void FailedLevelOffersToBuyClicksThenEndsTheGame() {
		Open(2);
		Click("Box0", 6);
		Assert.Equal(new[] { "buy_clicks_popup" }, GUI.drawn);
		Click("yes_button", 6);
		Assert.Contains("purchase of 10_click_pack refused", output.ToString());
		Assert.Equal(new[] { "buy_clicks_popup" }, GUI.drawn);
		Click("no_button", 6);
		Assert.Equal(new[] { "gameOverPop" }, GUI.drawn);
		Click("restart_level_button", 6);
		Assert.Equal(1, Main.clicks);
	}

	[Fact]
	public void FailedLevelOffersStoredExtraClicksFirst() {
		PlayerPrefs.SetInt("Extra Clicks", 1);
		Open(2);
		Click("Box0", 6);
		Assert.Equal(new[] { "usePop" }, GUI.drawn);
		Click("yes_button", 6);
		Assert.Equal(1, Main.clicks);
		Assert.Equal("w1", Main.currClicks.GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal(0, PlayerPrefs.GetInt("Extra Clicks"));
		Assert.Empty(GUI.drawn);
		Click("Box1", 6);
		Assert.Equal(new[] { "buy_clicks_popup" }, GUI.drawn);
	}

	[Fact]
	public void PaidFullVersionOpensTheSecondPageAndTheLevelsPastTheFourteenth() {
		OpenIAB.paidInventory = new Inventory();
		Player.Load(4);
		Click("Buy", 4);
		Assert.Equal(1, PlayerPrefs.GetInt("Full_Version"));
		Player.Load(2);
		Click("ForwardButton", 2);
		Assert.Equal(9, Camera.main.transform.position.x);
		Click("BackButton", 2);
		Assert.Equal(0, Camera.main.transform.position.x);
		// from a third page, BackButton goes back one page
		new GameObject("Page2").AddComponent<Collider>().transform.position = new Vector3(18, 0, 1);
		new GameObject("BackButton").AddComponent<Collider>().transform.position = new Vector3(15, -5, 0);
		Camera.main.transform.position = new Vector3(18, 0, -10);
		Click("BackButton", 2);
		Assert.Equal(9, Camera.main.transform.position.x);
		Open(17);
		Click("Box0", 21);
		Click("next_level_button", 22);
	}

	[Fact]
	public void PaidClickPackIsConsumedAndOfferedAtTheNextFailure() {
		OpenIAB.paidInventory = new Inventory();
		Open(2);
		Click("Box0", 6);
		Click("yes_button", 6);
		Click("yes_button", 6);
		Assert.Equal(20, PlayerPrefs.GetInt("Extra Clicks"));
		Click("no_button", 6);
		Click("restart_level_button", 6);
		Click("Box0", 6);
		Assert.Equal(new[] { "usePop" }, GUI.drawn);
	}

	[Fact]
	public void OwnedFullVersionIsRestoredAtStartUp() {
		OpenIAB.paidInventory = new Inventory();
		Player.Load(4);
		Click("Buy", 4);
		PlayerPrefs.DeleteAll();
		Program.Start();
		Assert.Equal(1, PlayerPrefs.GetInt("Full_Version"));
	}
}
