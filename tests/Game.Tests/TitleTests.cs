/*
 * Checks the title screen from a player whose saved values are given. The tests cover the tutorial
 * question on Start, the credits and the ending that replaces them once the game is cleared, the
 * sign-in request and the quit question. Each test drives a GameRun with commands and checks the
 * screen text, objects found by path and the saved values. Every test ends by requiring that no
 * errors were logged.
 */
using System.Linq;
using Xunit;

public class TitleTests
{
	/// <summary>
	/// Starts a player who has answered the language question, with the other saved values given (type TAB key TAB value).
	/// </summary>
	private static GameRun StartPlayer(params string[] iPrefs)
	{
		GameRun lRun = GameRun.WithPrefs(iPrefs.Append("int\tIsLanguageQuestion\t1"));
		// The three-second wait lets the title screen finish appearing before a test taps
		// anything.
		lRun.Run("wait 3");
		return lRun;
	}


	//============================================================
	// Start
	//============================================================
	[Fact]
	public void FirstStartAsksForTheTutorialAndNoTurnsItOffOnTheWayToMain()
	{
		GameRun lRun = StartPlayer();
		// No tutorial values are saved, so Start asks about the tutorial instead of going to the
		// main menu.
		string lQuestion = lRun.Run("tap Start", "wait 0.3", "screen");
		Assert.Contains("menus: Menu_Title, Dialog_Common\n", lQuestion);
		Assert.Contains("Dialog_Common/Message: チュートリアルをプレイしますか？", lQuestion);

		Assert.Contains("scene: MAIN\n", lRun.Run("tap No", "wait 3", "screen"));
		// No turns the tutorial off, yet the first tutorial step is still marked finished.
		Assert.Contains("int\tTutorialEnabled\t0", lRun.Prefs);
		Assert.Contains("int\tTutorialID_000\t1", lRun.Prefs);
		Assert.Equal(0, lRun.Errors);
	}

	[Fact]
	public void YesKeepsTheTutorialAndALaterStartGoesStraightToMain()
	{
		GameRun lRun = StartPlayer();
		lRun.Run("tap Start", "wait 0.3", "tap Yes", "wait 3", "quit");
		Assert.Contains("int\tTutorialEnabled\t1", lRun.Prefs);
		Assert.Contains("int\tTutorialID_000\t1", lRun.Prefs);
		// Step 001 stays unfinished because quitting happens before the player reaches it.
		Assert.Contains("int\tTutorialID_001\t0", lRun.Prefs);

		// A new run on the same saved file acts as a restart; the screen taken 0.1 seconds after
		// Start would catch any question dialog.
		GameRun lLater = new GameRun(lRun.PrefsPath);
		string lMain = lLater.Run("wait 3", "tap Start", "wait 0.1", "screen", "wait 3", "screen");
		Assert.DoesNotContain("Dialog_Common", lMain);
		Assert.Contains("scene: MAIN\n", lMain);
		Assert.Equal(0, lRun.Errors + lLater.Errors);
	}

	//============================================================
	// Credit
	//============================================================
	[Fact]
	public void CreditScrollsTheCreditsAndBackOrEscapeReturnsToTheTitle()
	{
		GameRun lRun = StartPlayer();
		string lCredits = lRun.Run("tap Credit", "wait 2.5", "screen");
		Assert.Contains("scene: CREDITS\nmenus: Menu_Credits\n", lCredits);
		Assert.Contains("buttons: Back\n", lCredits);
		Assert.Contains("Menu_Credits/Scroll/Texts/Text000: DARK REAPER SHOOTS", lCredits);
		Assert.Contains("Menu_Credits/Scroll/Texts/Text003: ありがとうございました！", lCredits);
		// The credits object is reached through dynamic; comparing its local y before and after a
		// one-second wait shows the text moving up.
		dynamic lScroll = ((dynamic)lRun.Find("Menu_Credits/Scroll")).transform;
		float lY = lScroll.localPosition.y;
		lRun.Run("wait 1");
		Assert.True(lScroll.localPosition.y > lY);

		Assert.Contains("scene: TITLE\nmenus: Menu_Title\n", lRun.Run("tap Back", "wait 2.5", "screen"));
		// Escape returns to the title just as Back does; each wait of 2.5 seconds covers the scene
		// change.
		string lEscape = lRun.Run("tap Credit", "wait 2.5", "key escape", "wait 2.5", "screen");
		Assert.Contains("scene: TITLE\nmenus: Menu_Title\n", lEscape);
		Assert.Equal(0, lRun.Errors);
	}

	[Fact]
	public void OnceClearedCreditPlaysTheEndingAndATapFiveSecondsAfterStageClearEndsIt()
	{
		GameRun lRun = StartPlayer("int\tGameClear\t1");
		// With GameClear set, escape does not leave the ending, and the credits scene has no
		// buttons at all.
		string lEnding = lRun.Run("tap Credit", "wait 2.5", "key escape", "wait 1.75", "screen");
		Assert.Contains("scene: CREDITS\nmenus: Menu_Credits\n", lEnding);
		Assert.Contains("buttons: \n", lEnding);
		Assert.True(lRun.Find("Menu_Credits/WingLocator/UI_Wing") != null);
		Assert.True(lRun.Find("Menu_Credits/WingLocator/Player(Clone)") != null);
		Assert.False(lRun.Find("UI_StageClear") != null);

		// This first tap comes before stage clear has been shown for five seconds, so it only
		// brings up UI_StageClear and GameEnding stays 0.
		lRun.Run("wait 1", "touch 400 240", "release", "wait 2.5");
		Assert.True(lRun.Find("Menu_Credits/UI_StageClear") != null);
		Assert.Contains("int\tGameEnding\t0", lRun.Prefs);

		// After the further wait, the tap ends the ending, returns to the title and saves
		// GameEnding as 1.
		string lTitle = lRun.Run("wait 3", "touch 400 240", "release", "wait 2.5", "screen");
		Assert.Contains("scene: TITLE\nmenus: Menu_Title\n", lTitle);
		Assert.Contains("int\tGameEnding\t1", lRun.Prefs);

		// Once the ending has been seen, Credit shows the plain credits with Back again and no
		// wing.
		string lCredits = lRun.Run("tap Credit", "wait 5", "screen");
		Assert.Contains("buttons: Back\n", lCredits);
		Assert.False(lRun.Find("UI_Wing") != null);
		Assert.Equal(0, lRun.Errors);
	}

	//============================================================
	// Achievements, quit
	//============================================================
	[Fact]
	public void GooglePlayAsksForSignInAndShowsNoAchievements()
	{
		GameRun lRun = StartPlayer();
		// Sign-in is requested once at start; a tap on GooglePlay while not signed in only asks
		// again, raising the count to 2, and opens no other menu.
		Assert.Contains("sign-in: not signed in (asks: 1)", lRun.Run("screen"));
		string lTitle = lRun.Run("tap GooglePlay", "wait 0.3", "screen");
		Assert.Contains("menus: Menu_Title\n", lTitle);
		Assert.Contains("banner ad: shown\n", lTitle);
		Assert.Contains("sign-in: not signed in (asks: 2)\n", lTitle);
		Assert.Contains("buttons: Start, Credit, GooglePlay\n", lTitle);
		Assert.Equal(0, lRun.Errors);
	}

	[Fact]
	public void EscapeAsksToQuitAndOnlyYesEndsTheProgram()
	{
		GameRun lRun = StartPlayer();
		string lQuestion = lRun.Run("key escape", "wait 0.3", "screen");
		Assert.Contains("menus: Menu_Title, Dialog_Quit\n", lQuestion);
		Assert.Contains("Dialog_Quit/Message: ゲームを終了しますか？", lQuestion);

		Assert.Contains("menus: Menu_Title\n", lRun.Run("tap No", "wait 0.3", "screen"));
		// Yes is the only answer that ends the program; MajorVersion is saved by then, and only
		// its key is checked because its value may vary.
		lRun.Run("key escape", "wait 0.3", "tap Yes", "wait 1");
		Assert.False(lRun.IsRunning);
		Assert.Contains("int\tMajorVersion\t", lRun.Prefs);
		Assert.Equal(0, lRun.Errors);
	}
}
