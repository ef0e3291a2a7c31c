using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Xunit;

/// <summary>
/// Death and revive, losing (retry / quit), the pause menu, and the full-screen ad after leaving a battle.
/// </summary>
public class LoseAndPauseTests
{
	/// <summary>
	/// Starts stage 1-1 (with the saved values given), turns the dog's AI off in the debug menu and lets the three
	/// enemies beat the idle player (100 HP, 5 a swing) until Menu_Revive is shown.
	/// </summary>
	private static GameRun Die(params string[] iPrefs)
	{
		GameRun lRun = BattleTests.StartBattle(iPrefs);
		// 100 HP at 5 a swing is 20 swings shared by three enemies; with the dog's AI off it does
		// not fight them.
		lRun.Run("debug", "wait 0.3", "tap DogAI", "tap Menu_Debug/Back", "wait 12");
		return lRun;
	}

	/// <summary>
	/// Whether the calls hold the full-screen ad with the banner taken down before it and put back when it closed.
	/// </summary>
	private static bool HasFullScreenAd(List<string> iCalls)
	{
		int lIndex = iCalls.IndexOf("ShowFullScreenAds");
		// lIndex > 0 rules out not found (-1) and an ad with no call before it; ElementAtOrDefault
		// gives null past the end instead of throwing.
		return lIndex > 0 && iCalls[lIndex - 1] == "TerminateAdView" && iCalls.ElementAtOrDefault(lIndex + 1) == "InitializeAdView";
	}

	private static float TimeScale(GameRun iRun)
	{
		// get_timeScale is the getter of Time.timeScale.
		return (float)iRun.Call("UnityEngine.Time", "get_timeScale");
	}

	//============================================================
	// Jobs
	//============================================================
	[Fact]
	public void ADeadPlayerIsAskedToReviveForEightyPercentOfTheLevelsSoulAndYesHealsAndTheShockwaveEndsTheWave()
	{
		GameRun lRun = Die();
		string lQuestion = lRun.Run("screen");
		Assert.Contains("menus: Menu_Battle, Menu_Revive\n", lQuestion);
		Assert.Contains("Menu_Revive/Message: あきらめると0ソウルと0個のアイテムを失います。80ソウルで復活しますか？", lQuestion);
		dynamic lPlayer = lRun.Call("BattleManager", "GetPlayer");
		dynamic lMyself = lRun.Call("Player", "GetMyself");
		Assert.Equal(0.0f, (float)lPlayer.GetUnit().GetHP());

		// Yes pays 80 (Player.GetSoul's debug value stays 98765432; the saved count goes down), heals and revives.
		lRun.Run("tap Yes", "wait 0.5");
		// The field is bound by name, so renaming mSoul breaks this only at run time.
		FieldInfo lSoul = ((object)lMyself).GetType().GetField("mSoul", BindingFlags.Instance | BindingFlags.NonPublic);
		// 98765432 - 80 = 98765352.
		Assert.Equal(98765432 - 80, (int)lSoul.GetValue(lMyself));
		dynamic lUnit = lPlayer.GetUnit();
		Assert.Equal(100.0f, (float)lUnit.GetHP());
		Assert.True((bool)lUnit.IsInvincible());
		Assert.True((bool)lUnit.IsState(4));	// UnitState.REVIVE
		Assert.Equal(1, (int)lRun.Call("BattleManager", "GetReviveCount"));

		// The shockwave takes the three enemies: the wave is won. The invincibility lasts 3 s of battle time (the
		// victory's slow motion stretches it).
		lRun.Run("wait 3");
		Assert.Equal(0, (int)((dynamic)lRun.Call("BattleManager", "GetEnemyManager")).GetEnemyCount());
		Assert.True((bool)lRun.Call("BattleManager", "IsVictory"));
		lRun.Run("wait 2");
		Assert.False((bool)lUnit.IsInvincible());
		// Death counts the revive, so it reads 1.
		Assert.Contains("Menu_ResultVictory/AnimDeath/Death: 1\n", lRun.Run("wait 6", "screen"));
		Assert.Equal(0, lRun.Errors);
	}

	[Fact]
	public void NoShowsTheLostBannerAndTheResultWhoseRetryReloadsTheBattleWithoutAnAd()
	{
		GameRun lRun = Die();
		string lLost = lRun.Run("tap No", "wait 2.5", "screen");
		Assert.Contains("menus: Menu_Battle, Menu_ResultLose\nbgm: RESULT_GAMEOVER (playing)\n", lLost);
		Assert.Contains("buttons: Pause, Attack, Retry, Quit\n", lLost);
		Assert.NotNull(lRun.Find("UI_Lose00"));

		string lRetry = lRun.Run("tap Retry", "wait 5", "tap FinishButton", "wait 1", "screen");
		Assert.Contains("scene: BATTLE\nmenus: Menu_Battle\nbgm: BATTLE (playing)\n", lRetry);
		Assert.Equal(100.0f, (float)((dynamic)lRun.Call("BattleManager", "GetPlayer")).GetUnit().GetHP());
		// Checked over the whole run: neither the loss nor the retry showed the ad.
		Assert.DoesNotContain("ShowFullScreenAds", lRun.AndroidCalls);
		Assert.Equal(0, lRun.Errors);
	}

	[Fact]
	public void QuitFromTheLostResultShowsTheFullScreenAdWhichClosesAndTheGameGoesOnToMain()
	{
		GameRun lRun = Die();
		string lMain = lRun.Run("tap No", "wait 2.5", "tap Quit", "wait 3", "screen");
		Assert.Contains("scene: MAIN\nmenus: Menu_Main\n", lMain);
		Assert.Contains("banner ad: shown\n", lMain);
		Assert.True(HasFullScreenAd(lRun.AndroidCalls));
		// The ad counts as closed afterwards.
		Assert.False((bool)lRun.Call("Native", "IsFullScreenAds"));
		Assert.Equal(0, lRun.Errors);
	}

	[Fact]
	public void PauseStopsTimeResumeRunsItAgainAndExitAsksThenLeavesForTheStageSelect()
	{
		GameRun lRun = BattleTests.StartBattle();
		string lPause = lRun.Run("tap Pause", "wait 0.5", "screen");
		Assert.Contains("menus: Menu_Battle, Menu_Pause\n", lPause);
		Assert.Contains(", Resume, Exit\n", lPause);
		// With the time scale at 0 the battle clock stands still over the wait.
		Assert.Equal(0.0f, TimeScale(lRun));
		float lTime = (float)lRun.Call("BattleManager", "GetTime");
		lRun.Run("wait 1");
		Assert.Equal(lTime, (float)lRun.Call("BattleManager", "GetTime"));

		Assert.Contains("menus: Menu_Battle\n", lRun.Run("tap Resume", "wait 0.5", "screen"));
		Assert.Equal(1.0f, TimeScale(lRun));
		Assert.False((bool)lRun.Call("BattleManager", "IsPause"));

		// Escape pauses too; Exit asks first.
		string lQuestion = lRun.Run("key escape", "wait 0.5", "tap Exit", "wait 0.5", "screen");
		Assert.Contains("menus: Menu_Battle, Menu_Pause, Dialog_Common\n", lQuestion);
		Assert.Contains("Dialog_Common/Message: バトルをやめてステージ選択に戻りますか？", lQuestion);
		Assert.Contains("scene: STAGE_SELECT\nmenus: Menu_StageSelect\n", lRun.Run("tap Yes", "wait 3", "screen"));
		// Leaving from the pause puts the time scale back to 1.
		Assert.Equal(1.0f, TimeScale(lRun));
		Assert.True(HasFullScreenAd(lRun.AndroidCalls));
		Assert.Equal(0, lRun.Errors);
	}

	//============================================================
	// Rules
	//============================================================
	[Fact]
	public void NoToTheExitQuestionKeepsTheBattlePaused()
	{
		GameRun lRun = BattleTests.StartBattle();
		string lPaused = lRun.Run("tap Pause", "wait 0.5", "tap Exit", "wait 0.5", "tap No", "wait 0.5", "screen");
		Assert.Contains("scene: BATTLE\nmenus: Menu_Battle, Menu_Pause\n", lPaused);
		// No leaves the pause menu up and time stopped.
		Assert.Equal(0.0f, TimeScale(lRun));
		Assert.Equal(0, lRun.Errors);
	}

	[Fact]
	public void EscapeOnTheReviveQuestionGivesUp()
	{
		GameRun lRun = Die();
		// Escape answers the revive question as No.
		Assert.Contains("menus: Menu_Battle, Menu_ResultLose\n", lRun.Run("key escape", "wait 2.5", "screen"));
		Assert.Equal(0, lRun.Errors);
	}

	/// <summary>
	/// Each row's lines follow the Veteran lines and replace its values for the same keys.
	/// </summary>
	[Theory]
	[InlineData("int\tIsReleaseAd\t1")]
	[InlineData("int\tTutorialEnabled\t1", "int\tTutorialID_009\t0")]
	public void NoFullScreenAdAfterABattleWhenAdsAreRemovedOrTheFirstTutorialIsNotFinished(params string[] iPrefs)
	{
		GameRun lRun = BattleTests.StartBattle(iPrefs);
		string lStageSelect = lRun.Run("tap Pause", "wait 0.5", "tap Exit", "wait 0.5", "tap Yes", "wait 3", "screen");
		Assert.Contains("scene: STAGE_SELECT\n", lStageSelect);
		Assert.DoesNotContain("ShowFullScreenAds", lRun.AndroidCalls);
		Assert.Equal(0, lRun.Errors);
	}
}
