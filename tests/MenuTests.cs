/*
 * Walks the menus, level select and the in-house adverts through player commands, and checks the
 * printed screens and log lines. WithAdverts points the advert list at another file through the
 * ADVERTS_URL environment variable, and clears it again afterwards. Advert images are cached in an
 * adverts folder inside the save folder, and player prefs hold the rotation position. Tests read
 * the singletons InHouseAds.instance and Main.instance after a run, so these reflect the scene
 * that the last Play.Run built.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void StartShowsTheMainMenuWithMusicAndRequestsAdverts()
	{
		string output = Play.Run("game", "look");
		string screen = Play.Screens(output)[0];
		// At start the main menu and adverts panel show with menu music. The banner is shown, but
		// the interstitial is only requested.
		Assert.Contains("menu: background, mainMenu, advertsPanel", screen);
		Assert.Contains("buttons: control, moreGames, shareButton, exit game", screen);
		Assert.Contains("music: menuTune", screen);
		Assert.Contains("[ads] banner shown", output);
		Assert.Contains("[ads] interstitial requested", output);
		Assert.True(InHouseAds.instance.ready);
	}

	[Fact]
	public void MenuButtonsLeadThroughControlLevelSelectAndExit()
	{
		// Tilt is chosen first, then touch after going back to the main menu, so the later touch
		// choice must hold.
		string output = Play.Run("game", "tap play\nlook\ntap tilt\nlook\ntap main menu\ntap control\ntap touch\n"
			+ "tap main menu\ntap shareButton\ntap exit game\nlook\ntap quitapp");
		string[] screens = Play.Screens(output);
		Assert.Contains("menu: background, controlSelect, advertsPanel", screens[0]);
		Assert.Contains("menu: background, levelSelect", screens[1]);
		// Touch control shows the steer buttons and turns the accelerometer off.
		Assert.True(Main.instance.gamePad.steerButtons.activeSelf);
		Assert.False(Main.instance.useAccelerometer);
		// Share prints the share line with its message text.
		Assert.Contains("[android] share \"Check out this game", output);
		Assert.Contains("text question: Quit the game?", screens[2]);
		// The quit line must be the last output, after the quit question was answered.
		Assert.EndsWith("[app] quit\n", output);
	}

	[Fact]
	public void LevelSelectShowsProgressAndStartsOnlyUnlockedLevels()
	{
		// Six level states are seeded. next_page then prev_page must bring back the same page.
		// Level 4 is locked by lvl3=0 and level 2 is unlocked by lvl1=2.
		string output = Play.Run("game", "tap control\ntap tilt\nlook\ntap next_page\ntap prev_page\ntap level 4\nlook\ntap level 2\nlook",
			Play.SaveWith("haveSave=1 lvl0=4 lvl1=2 lvl2=1 lvl3=0 lvl4=0 lvl5=0"));
		string[] screens = Play.Screens(output);
		// lvl0=4 shows 3 stars, lvl1=2 shows 1, lvl2=1 shows 0, and the three levels with state 0
		// are locked.
		Assert.Contains("level button 1: 3 stars\nlevel button 2: 1 stars\nlevel button 3: 0 stars\nlevel button: locked\nlevel button: locked\nlevel button: locked", screens[0]);
		// Tilt was chosen here, so the touch steer buttons are off.
		Assert.False(Main.instance.gamePad.steerButtons.activeSelf);
		Assert.Contains("menu: background, levelSelect", screens[1]);
		// Tapping locked level 4 stays in level select and starts no car.
		Assert.DoesNotContain("car:", screens[1]);
		Assert.Contains("car: at (0.0, 1.7, 0.0)", screens[2]);
		Assert.Contains("text hint: Mind the traffic in the rain", screens[2]);

		// Fifteen levels fill one page with 30 buttons exactly; paging back stays on it.
		Application.persistentDataPath = Play.NewSave();
		// The scene is built by hand so that the level list can be changed before PlayLoop.Begin
		// runs the scene.
		PlayLoop.Clear();
		Scenes.Game();
		Main main = Play.Find<Main>();
		// Repeats the level list five times over.
		main.levels = Enumerable.Repeat(main.levels, 5).SelectMany(l => l).ToArray();
		// Thirty states of 1: unlocked, with no stars.
		main.levelStates = Enumerable.Repeat(1, 30).ToList();
		PlayLoop.Begin();
		Play.More("tap control\ntap touch\ntap prev_page\nwait 1");
		// prev_page on the first page must leave the button holder at x 0, checked after a 1 s
		// wait.
		Assert.Equal(0, main.menuInterface.levelSelect.levelButtonHolder.position.x);
	}

	[Fact]
	public void InterstitialShowsOnceReadyAfterTheMenusAskForIt()
	{
		string output = Play.Run("game", "tap control\ntap touch\nwait 1.5\nlook\nwait 2\nlook\nwait 5");
		// Nothing is shown up to 1.5 s after touch is chosen.
		Assert.DoesNotContain("interstitial shown", output.Split("> wait 2")[0]);
		// Exactly one interstitial appears in the whole run.
		Assert.Single(output.Split('\n'), l => l == "[ads] interstitial shown");
	}

	[Fact]
	public void IconAdvertIsDownloadedCachedRotatedAndOpensItsLink()
	{
		string save = Play.NewSave();
		// tap Sprite taps the advert by its object name.
		string first = Play.Run("game", "wait 0.2\nlook\ntap Sprite", save);
		Assert.Contains("advert Sprite: com.example.one", Play.Screens(first)[0]);
		// The first run on an empty save downloads the image and writes IconAdvert1.png into the
		// save's adverts folder.
		Assert.Contains("[log] download new", first);
		Assert.Contains("[app] open market://details?id=com.example.one", first);
		Assert.True(File.Exists(Path.Combine(save, "adverts", "IconAdvert1.png")));

		// The second run on the same save starts on a different advert, and it shows the first one
		// again after the menus return to the main menu.
		string second = Play.Run("game", "wait 0.2\nlook\ntap control\ntap touch\ntap main menu\nwait 0.2\nlook", save);
		Assert.Contains("advert Sprite: com.example.two", Play.Screens(second)[0]);
		Assert.Contains("advert Sprite: com.example.one", Play.Screens(second)[1]);
		// This time the image is read from the cache.
		Assert.Contains("[log] load local", second);

		// A list with dotted coordinates reads the same where the device's locale uses commas.
		string list = Path.Combine(Play.NewSave(), "list.xml");
		File.WriteAllText(list, "<adverts><advert updatetime=\"1\" slotid=\"IconAdvert1\" adurl=\"a\" imgurl=\"stubs/ads/icon1.png\" hd=\"false\" x=\"0.5\" y=\"1.25\" active=\"1\"/></adverts>");
		CultureInfo culture = CultureInfo.CurrentCulture;
		// de-DE writes decimals with a comma, so this checks that the dotted x and y still read as
		// 0.5 and 1.25.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try { WithAdverts(list, () => Play.Run("game", "wait 0.5")); }
		finally { CultureInfo.CurrentCulture = culture; }
		Assert.Equal((0.5f, 1.25f), (InHouseAds.instance.adverts[0].x, InHouseAds.instance.adverts[0].y));
	}

	[Fact]
	public void SavedRotationPastTheListWrapsAround()
	{
		// A saved queue position of 5 shows the third advert.
		string output = Play.Run("game", "wait 0.2\nlook", Play.SaveWith("dynamicAdsQueue=5"));
		Assert.Contains("advert Sprite: com.example.three", Play.Screens(output)[0]);
	}

	static string WithAdverts(string url, Func<string> play)
	{
		// Cleared in finally even if play throws, so the override does not reach later tests;
		// tests do not run in parallel.
		Environment.SetEnvironmentVariable("ADVERTS_URL", url);
		try { return play(); }
		finally { Environment.SetEnvironmentVariable("ADVERTS_URL", null); }
	}

	[Fact]
	public void FailedAdvertListLeavesTheDefaultAdvertAndTheStoreLink()
	{
		// The list path does not exist, so the error is logged and the built-in default advert
		// stays. Tapping that advert and moreGames both still open store pages.
		string output = WithAdverts("missing/adverts.xml", () => Play.Run("game", "wait 0.5\nlook\ntap defaultAdvert\ntap moreGames"));
		Assert.Contains("[error] Advert list download error", output);
		Assert.Contains("advert: default com.evratro.deerhunter4x4", Play.Screens(output)[0]);
		Assert.Contains("[app] open market://details?id=com.evratro.deerhunter4x4", output);
		Assert.Contains("[app] open market://search?q=pub:EVRATRO.COM", output);
	}

	[Fact]
	public void AdvertSlotOutsideTheCacheIsNotWritten()
	{
		string list = Path.Combine(Play.NewSave(), "list.xml");
		// The dot-dot segments in this slot id would place the cached image outside the adverts
		// folder, so the run must log an error for it.
		File.WriteAllText(list, "<adverts><advert updatetime=\"1\" slotid=\"IconAdvert/../../x\" adurl=\"a\" imgurl=\"stubs/ads/icon1.png\" hd=\"false\" x=\"0\" y=\"0\" active=\"1\"/></adverts>");
		string output = WithAdverts(list, () => Play.Run("game", "wait 0.5\nlook"));
		Assert.Contains("[error] Image cache path outside cache folder", output);
	}

	[Fact]
	public void MoreGamesPageListsActiveAdvertsInTwoColumnsScrollsAndCloses()
	{
		// Opens More Games, drags one finger 120 px down to scroll, then closes the page with
		// Escape.
		string output = Play.Run("game", "tap moreGames\nwait 0.1\nlook\nfinger 1 600 300\nwait 0.1\nfinger 1 600 420\nwait 0.1\nlook\nkey Escape\nlook");
		string[] screens = Play.Screens(output);
		Assert.Contains("menu: background, mainMenu, advertsPanel, moreGamesPage", screens[0]);
		// The three active adverts sit in two columns at x -2 and 2, with rows 3 units apart
		// starting at y -2. The inactive fourth is left out.
		Assert.Contains("advert Sprite: com.example.one at (-2.0, -2.0, -1.0)\nadvert Sprite: com.example.two at (2.0, -2.0, -1.0)\nadvert Sprite: com.example.three at (-2.0, -5.0, -1.0)", screens[0]);
		Assert.DoesNotContain("com.example.four", screens[0]);
		// After the 120 px drag the items move up 2 units: the first one goes from y -2 to 0.
		Assert.Contains("advert Sprite: com.example.one at (-2.0, 0.0, -1.0)", screens[1]);
		Assert.DoesNotContain("moreGamesPage", screens[2]);
	}

	[Fact]
	public void AdsDemoShowsTheListRefreshesAndOpensMoreGames()
	{
		// The ads demo scene shows a ready label with the advert count. Refresh Advert and Space
		// each move the shown advert on, and moreGamesButton opens the page.
		string output = Play.Run("ads", "wait 0.2\nlook\ntap Refresh Advert\nwait 0.1\nlook\nkey Space\nwait 0.1\nlook\ntap moreGamesButton\nwait 0.1\nlook");
		string[] screens = Play.Screens(output);
		Assert.Contains("label: READY: True | ads: 4", screens[0]);
		Assert.Contains("advert Sprite: com.example.one", screens[0]);
		Assert.Contains("advert Sprite: com.example.two", screens[1]);
		Assert.Contains("advert Sprite: com.example.three", screens[2]);
		// The More Games page from the demo shows four lines of advert sprites.
		Assert.Equal(4, screens[3].Split('\n').Count(l => l.StartsWith("advert Sprite")));
	}
}
