/*
 * Drives the main menu through host commands and checks three things: the text printed by
 * "screen", game statics read by reflection, and the prefs file. Each test gets a fresh run from
 * StartMain, which has its own load context and its own prefs file. The test sends tap, touch,
 * move, key and wait commands, then asserts on the output and on Errors being 0. Get, ModelAngle
 * and Dots use dynamic to read shown objects for values the screen text leaves out. The save test
 * quits one run before starting another on the same prefs file, so its order of calls matters.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Loader;
using Xunit;

public class MainMenuTests
{
	/// <summary>
	/// Starts a player past the tutorial and today's daily bonus who has unlocked classes up to LEVEL_3, with the other
	/// saved values given (type TAB key TAB value), and goes from the title to the main menu.
	/// </summary>
	private static GameRun StartMain(params string[] iPrefs)
	{
		// The extra lines follow Veteran's, so a test's own line wins over a Veteran line with the
		// same key. PL_ClassMax 2 is what lets Next reach class index 2 in the class test.
		GameRun lRun = GameRun.WithPrefs(GameRun.Veteran().Append("int\tPL_ClassMax\t2").Concat(iPrefs));
		// Tap Start comes after the first wait so the title is up before the tap. The second wait
		// covers the change into the MAIN scene.
		lRun.Run("wait 3", "tap Start", "wait 3");
		return lRun;
	}

	/// <summary>
	/// The component named iType of the shown object at iPath.
	/// </summary>
	private static dynamic Get(GameRun iRun, string iPath, string iType)
	{
		// Find returns an object from the run's own load context, or null. On null, the GetType
		// below throws.
		object lObject = iRun.Find(iPath);
		// The component type is looked up in the same load context as the object. A type of the
		// same name loaded in another context is a different type, and GetComponent would not
		// match it. First throws if no assembly there has iType.
		Type lType = AssemblyLoadContext.GetLoadContext(lObject.GetType().Assembly).Assemblies
			.Select(a => a.GetType(iType)).First(t => t != null);
		return ((dynamic)lObject).GetComponent(lType);
	}

	private static float ModelAngle(GameRun iRun)
	{
		// Reads the y Euler angle (yaw) of the model's turning object. The drag test compares it
		// before and after a swipe.
		dynamic lModel = ((dynamic)iRun.Find("Menu_Main/PlayerRotation")).transform;
		return lModel.eulerAngles.y;
	}

	/// <summary>
	/// The help's dots: o for the lit one, - for the others.
	/// </summary>
	private static string Dots(GameRun iRun)
	{
		// Each child of Dots has a SwitchOn child whose activeSelf marks the lit dot. For example,
		// two pages with the first lit give "o-". A child without SwitchOn makes Find return null,
		// and the gameObject read then throws.
		dynamic lDots = ((dynamic)iRun.Find("Menu_Help/Dots")).transform;
		string lText = string.Empty;
		for(int i = 0; i < lDots.childCount; i++) { lText += lDots.GetChild(i).Find("SwitchOn").gameObject.activeSelf ? "o" : "-"; }
		return lText;
	}

	//============================================================
	// Main menu
	//============================================================
	[Fact]
	public void StatusSkillAndStageChangeSceneWithoutTheLoadingScreen()
	{
		// Each button gets a fresh run because each tap leaves the main scene.
		foreach(string lButton in new[] { "Status", "Skill", "Stage" })
		{
			GameRun lRun = StartMain();
			string lChange = lRun.Run("tap " + lButton, "wait 0.4", "screen");
			// After 0.4 s only Menu_Main is listed, with no UI_Loading. The Back test at the title
			// expects UI_Loading at the same point.
			Assert.Contains("scene: MAIN (changing)\nmenus: Menu_Main\n", lChange);
			Assert.Equal(0, lRun.Errors);
			// The scenes' own menus are another job: only the scene is checked.
			string lScene = lButton == "Stage" ? "STAGE_SELECT" : lButton.ToUpper();
			// "Stage" maps to STAGE_SELECT, and the others to their upper-case name, e.g. "Status"
			// to STATUS.
			Assert.Contains("scene: " + lScene + "\n", lRun.Run("wait 2.5", "screen"));
		}
	}

	[Fact]
	public void AimModeTurnsAutoAimOffAndOn()
	{
		GameRun lRun = StartMain();
		Assert.True((bool)lRun.Call("Game", "IsAutoAim"));
		// Each tap of AimMode flips the auto-aim flag, so two taps return it to where it started.
		lRun.Run("tap AimMode");
		Assert.False((bool)lRun.Call("Game", "IsAutoAim"));
		lRun.Run("tap AimMode");
		Assert.True((bool)lRun.Call("Game", "IsAutoAim"));
		Assert.Equal(0, lRun.Errors);
	}

	[Fact]
	public void ClassPreviousAndNextStayBetweenTheFirstClassAndTheHighestUnlocked()
	{
		GameRun lRun = StartMain();
		// On the first class only Next is offered. One Next adds Previous. A second Next reaches
		// index 2, the highest unlocked, and Next goes away.
		Assert.Contains("buttons: Next, AimMode", lRun.Run("screen"));
		Assert.Contains("buttons: Previous, Next, AimMode", lRun.Run("tap Next", "wait 0.1", "screen"));
		Assert.Contains("buttons: Previous, AimMode", lRun.Run("tap Next", "wait 0.1", "screen"));
		// Convert.ToInt32 gives the numeric value of what GetClass returns, so it can be compared
		// with an int.
		Assert.Equal(2, Convert.ToInt32(((dynamic)lRun.Call("Player", "GetMyself")).GetClass()));
		Assert.NotNull(lRun.Find("ClassLevels/Class3"));
		Assert.Null(lRun.Find("ClassLevels/Class1"));

		// Two Previous taps walk back from index 2 to index 0. A wait follows each tap.
		lRun.Run("tap Previous", "wait 0.1", "tap Previous", "wait 0.1");
		Assert.Equal(0, Convert.ToInt32(((dynamic)lRun.Call("Player", "GetMyself")).GetClass()));
		Assert.Equal(0, lRun.Errors);
	}

	[Fact]
	public void DraggingInsideTheRotationAreaTurnsTheModelAndOutsideDoesNot()
	{
		GameRun lRun = StartMain();
		float lAngle = ModelAngle(lRun);
		// A drag starting at x 600 is outside the rotation area, so the angle must stay exactly
		// the same.
		lRun.Run("touch 600 180", "move 700 180", "release", "wait 1");
		Assert.Equal(lAngle, ModelAngle(lRun));

		// The same 100-pixel drag started at x 250 is inside the area and turns the model.
		lRun.Run("touch 250 180", "move 350 180", "release", "wait 1");
		Assert.NotEqual(lAngle, ModelAngle(lRun));
		Assert.Equal(0, lRun.Errors);
	}

	[Fact]
	public void BackReturnsToTheTitleThroughTheLoadingScreen()
	{
		GameRun lRun = StartMain();
		// Unlike Status, Skill and Stage, Back shows UI_Loading over Menu_Main.
		Assert.Contains("menus: Menu_Main, UI_Loading\n", lRun.Run("tap Back", "wait 0.4", "screen"));
		Assert.Contains("scene: TITLE\nmenus: Menu_Title\n", lRun.Run("wait 3", "screen"));
		Assert.Equal(0, lRun.Errors);
	}

	[Fact]
	public void TapsWhileTheMenuIsDisabledAreIgnored()
	{
		GameRun lRun = StartMain();
		// With Option open, a tap on Status is ignored: the scene stays MAIN without "(changing)"
		// and Option stays open.
		Assert.Contains("scene: MAIN\nmenus: Menu_Main, Menu_Option\n", lRun.Run("tap Option", "wait 0.3", "tap Status", "wait 0.5", "screen"));

		Assert.Equal(0, lRun.Errors);
	}

	//============================================================
	// Option
	//============================================================
	[Fact]
	public void OptionSetsTheVolumesWithOnOffAndTheSliders()
	{
		GameRun lRun = StartMain();
		string lOption = lRun.Run("tap Option", "wait 0.3", "screen");
		// BGM 0.8 and SE 1 are the starting volumes, since no volume prefs are written.
		Assert.Contains("menus: Menu_Main, Menu_Option\nbgm: BGM_MAIN (playing)\nvolume: BGM 0.8, SE 1\n", lOption);

		// Off sets a volume to 0, and On sets it to 1 rather than to the value it had before.
		Assert.Contains("volume: BGM 0, SE 0\n", lRun.Run("tap BGM/Off", "tap SE/Off", "screen"));
		Assert.Contains("volume: BGM 1, SE 1\n", lRun.Run("tap BGM/On", "tap SE/On", "screen"));
		// The cursor drags from where it is, the gauge jumps to the finger.
		Assert.Contains("volume: BGM 0.5, SE 1\n", lRun.Run("touch 500 240", "tap BGM/Slider/Cursor", "move 400 240", "release", "wait 0.1", "screen"));
		// A tap on the gauge at x 550 sets SE to 0.75. The cursor drag above, from 500 to 400,
		// took BGM from 1 to 0.5.
		Assert.Contains("volume: BGM 0.5, SE 0.75\n", lRun.Run("touch 550 240", "tap SE/Slider/Gauge", "release", "screen"));

		// The path picks the Option menu's Back over the main menu's Back.
		Assert.Contains("menus: Menu_Main\n", lRun.Run("tap Menu_Option/Back", "wait 0.3", "screen"));
		Assert.Equal(0, lRun.Errors);
	}

	[Fact]
	public void TheCursorWithoutAFingerDownDoesNotSample()
	{
		GameRun lRun = StartMain();
		// The cursor is tapped before any finger is down, so the later drag from 300 to 500 must
		// leave BGM at 0.8.
		lRun.Run("tap Option", "wait 0.3", "tap BGM/Slider/Cursor", "touch 300 240", "move 500 240", "release");
		Assert.Contains("volume: BGM 0.8, SE 1\n", lRun.Run("screen"));
		Assert.Equal(0, lRun.Errors);
	}

	[Fact]
	public void LanguagePreviousAndNextSwitchTheTextOfTheOpenMenus()
	{
		GameRun lRun = StartMain();
		// Next from the starting language gives English text.
		string lNext = lRun.Run("tap Option", "wait 0.3", "tap Language/Next", "screen");
		Assert.Contains("Menu_Main/SwipeMessage: Swipe to rotate", lNext);
		Assert.Equal("ENGLISH", lRun.Call("Localize", "GetLanguage").ToString());

		// The list wraps. Two Previous taps from English come back to English, and a third gives
		// the Japanese text.
		string lPrevious = lRun.Run("tap Language/Previous", "tap Language/Previous", "screen");
		Assert.Contains("Menu_Main/SwipeMessage: Swipe to rotate", lPrevious);
		Assert.Contains("Menu_Main/SwipeMessage: スワイプで回転", lRun.Run("tap Language/Previous", "screen"));
		Assert.Equal(0, lRun.Errors);
	}

	//============================================================
	// Help
	//============================================================
	[Fact]
	public void HelpTopicsOpenTheirPagesSwipedWithDotsAndBackReturnsThenCloses()
	{
		GameRun lRun = StartMain();
		// Help opens on top of Option, and both stay listed.
		string lTopics = lRun.Run("tap Option", "wait 0.3", "tap Help", "wait 0.3", "screen");
		Assert.Contains("menus: Menu_Main, Menu_Option, Menu_Help\n", lTopics);
		Assert.Contains("Groups/Topic3/Label: スキル", lTopics);

		// Topic 3 has two pages, so two descriptions are shown and the first dot is lit.
		string lPages = lRun.Run("tap Topic3/Button", "wait 0.5", "screen");
		Assert.Contains("UI_HelpPage/Description: ソウルを使ってスキルを習得します。たくさん習得するとクラスが上がります。", lPages);
		Assert.Contains("UI_HelpPage/Description: アクティブスキルはスキルスロットにセットするとバトルで使えます。", lPages);
		Assert.Equal("o-", Dots(lRun));

		// A leftward swipe of 300 pixels turns to the second page. GetCurrentPage reads 2 there.
		lRun.Run("touch 600 240", "move 300 240", "release", "wait 0.5");
		Assert.Equal(2, (int)Get(lRun, "Menu_Help/Pages", "UI_PagingList").GetCurrentPage());
		Assert.Equal("-o", Dots(lRun));

		// Another topic is not taken while pages are open; swiping back to the top page leaves them.
		lRun.Run("tap Topic1/Button", "touch 450 240", "move 750 240", "release", "wait 0.5");
		Assert.Equal("o-", Dots(lRun));
		// A rightward swipe on the first page leaves the pages, so no Description is printed.
		Assert.DoesNotContain("Description", lRun.Run("touch 450 240", "move 750 240", "release", "wait 0.5", "screen"));

		// Topic2, then Back, leaves no pages open.
		Assert.DoesNotContain("Description", lRun.Run("tap Topic2/Button", "wait 0.3", "tap Back", "wait 0.3", "screen"));
		// Escape then closes Help, leaving Option.
		Assert.Contains("menus: Menu_Main, Menu_Option\n", lRun.Run("key escape", "wait 0.3", "screen"));
		Assert.Equal(0, lRun.Errors);
	}

	//============================================================
	// Save
	//============================================================
	[Fact]
	public void LeavingMainSavesAndTheSettingsAreThereAfterARestart()
	{
		GameRun lRun = StartMain();
		// Next raises the class to 1 and AimMode turns auto aim off. The 100-pixel cursor drag
		// takes BGM from 0.8 to 0.3, the same 0.5 drop as in the option test. Language Next gives
		// ENGLISH, and escape closes Option.
		lRun.Run("tap Next", "tap AimMode", "tap Option", "wait 0.3", "touch 500 240", "tap BGM/Slider/Cursor", "move 400 240",
			"release", "tap SE/Off", "tap Language/Next", "key escape", "wait 1");
		// Nothing is saved while the player stays in main.
		Assert.DoesNotContain("float\tBGMVolume\t0.3", lRun.Prefs);

		// Leaving main for the title writes the prefs file.
		lRun.Run("tap Back", "wait 3");
		foreach(string lSaved in new[] { "float\tBGMVolume\t0.3", "float\tSEVolume\t0", "string\tLanguage\tENGLISH", "int\tAutoAim\t0", "int\tPL_Class\t1" })
		{
			Assert.Contains(lSaved, lRun.Prefs);
		}
		// Quit stops the first run before a second run reads its file. Later Run calls on lRun do
		// nothing.
		lRun.Run("quit");

		// The new run has a fresh load context, so only the prefs file carries the settings over.
		GameRun lAgain = new GameRun(lRun.PrefsPath);
		string lMain = lAgain.Run("wait 3", "tap Start", "wait 3", "screen");
		Assert.Contains("volume: BGM 0.3, SE 0\n", lMain);
		Assert.Contains("buttons: Previous, Next, AimMode", lMain);
		Assert.Contains("Menu_Main/SwipeMessage: Swipe to rotate", lMain);
		Assert.False((bool)lAgain.Call("Game", "IsAutoAim"));
		// The two runs' error counts are summed, so one assert covers both.
		Assert.Equal(0, lRun.Errors + lAgain.Errors);
	}
}
