using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Xunit;

/// <summary>
/// In battle: the active skills and their recasts, the potions, the dog, the walls, the map gimmicks and the special
/// enemies' attacks.
/// </summary>
public class SkillsAndEnemiesTests
{
	/// <summary>
	/// Starts a player past the tutorial with that level unlocked (and the other saved values given), goes through the
	/// stage select (stage 2 is the second page) to the level and taps the loading screen's FinishButton.
	/// </summary>
	private static GameRun StartLevel(int iStage, int iLevel, params string[] iPrefs)
	{
		GameRun lRun = GameRun.StartVeteran(new[] { "int\tST_001_Unlocked\t1",
			string.Format("int\tST_{0:000}_Unlocked\t1", iStage), string.Format("int\tST_{0:000}_LV_{1:000}_Unlocked\t1", iStage, iLevel) }
			.Concat(iPrefs).ToArray());
		lRun.Run("wait 3", "tap Start", "wait 2", "tap Stage", "wait 1.5");
		if(iStage == 2) { lRun.Run("touch 600 240", "move 500 240", "move 400 240", "release", "wait 1"); }
		string lLevel = "UI_StageLevel[" + iLevel + "]/Button";
		lRun.Run("tap StageImage_" + iStage.ToString("000"), "wait 0.5", "tap " + lLevel, "wait 0.1", "tap " + lLevel, "wait 0.7",
			"tap Battle", "wait 4", "tap FinishButton");
		return lRun;
	}

	/// <summary>
	/// A battle of stage 2 with no enemy (its wave stopped before it starts) and the dog's AI off.
	/// </summary>
	private static GameRun StartEmptyBattle(params string[] iPrefs)
	{
		GameRun lRun = StartLevel(2, 1, iPrefs);
		((dynamic)lRun.Call("BattleManager", "GetWaveController")).SetStop(true);
		((dynamic)lRun.Call("BattleManager", "GetDog")).GetUnit().SetAI(false);
		lRun.Run("wait 1");
		return lRun;
	}

	/// <summary>
	/// Makes the enemy at x, z (not counted in the wave).
	/// </summary>
	private static dynamic Spawn(GameRun iRun, int iID, float iX, float iZ)
	{
		return ((dynamic)iRun.Call("BattleManager", "GetEnemyManager")).CreateEnemy(iID, false, Vector(iRun, iX, 0.0f, iZ));
	}

	private static object Vector(GameRun iRun, float iX, float iY, float iZ)
	{
		Type lType = ((object)iRun.Find("UIManager")).GetType().Assembly.GetType("UnityEngine.Vector3");
		return Activator.CreateInstance(lType, iX, iY, iZ);
	}

	private static int Count(GameRun iRun, string iType)
	{
		Type lType = ((object)iRun.Call("BattleManager", "GetInstance")).GetType().Assembly.GetType(iType);
		return ((Array)iRun.Call("UnityEngine.Object", "FindObjectsOfType", lType)).Length;
	}

	/// <summary>
	/// Runs until the unit's HP changes (at most iSeconds) and returns how much it lost.
	/// </summary>
	private static float WaitForDamage(GameRun iRun, dynamic iUnit, float iSeconds)
	{
		float lHP = iUnit.GetHP();
		for(int i = 0; i < iSeconds * 20 && (float)iUnit.GetHP() == lHP; i++) { iRun.Run("wait 0.05"); }
		return lHP - (float)iUnit.GetHP();
	}

	//============================================================
	// Jobs
	//============================================================
	[Fact]
	public void TheSlotsSkillIconCastsItOnceItHasChargedAndTheDrainFieldTakesTheEnemiesAroundThePlayer()
	{
		GameRun lRun = BattleTests.StartBattle("int\tPL_SkillID_000\t46", "int\tSK_046_Level\t1", "int\tPL_SkillID_001\t47", "int\tSK_047_Level\t1");
		Assert.Contains("buttons: Pause, Attack, BattleIcon_046, BattleIcon_047\n", lRun.Run("screen"));

		// A skill charges first (20 s for Soul Drain): a tap now does nothing.
		lRun.Run("tap BattleIcon_046", "wait 0.5");
		Assert.Null(lRun.Find("Drain_001(Clone)"));

		// With the recast cut in the debug menu and the dog held back, the drain takes the three enemies around.
		// With the recast cut in the debug menu and the dog held back, the drain cast as the enemies come takes all three.
		lRun.Run("debug", "wait 0.3", "tap CutSkillRecast", "tap DogAI", "tap Menu_Debug/Back", "wait 2.5", "tap BattleIcon_046", "wait 0.5");
		Assert.NotNull(lRun.Find("Drain_001(Clone)"));
		string lResult = lRun.Run("wait 4", "screen"); Console.WriteLine(lResult);
		Assert.Contains("Menu_Battle/TopLocator/EnemyCount/EnemyCurrent: 3", lResult);
		Assert.Contains("menus: Menu_Battle, Menu_ResultVictory\n", lResult);
		Assert.Equal(0, lRun.Errors);
	}
}
