using System;
using System.Linq;
using System.IO;
using Xunit;

public class BattleTests
{
	/// <summary>
	/// Starts a player past the tutorial and today's daily bonus with stage 1 unlocked (and the other saved values given,
	/// type TAB key TAB value), goes through the stage select to stage 1 level 1, and taps the loading screen's
	/// FinishButton: the battle has begun.
	/// </summary>
	internal static GameRun StartBattle(params string[] iPrefs)
	{
		// Veteran lines go first and iPrefs last, so a caller's line for a key already given
		// replaces it.
		GameRun lRun = GameRun.WithPrefs(GameRun.Veteran().Append("int\tST_001_Unlocked\t1").Concat(iPrefs));
		lRun.Run("wait 3", "tap Start", "wait 2", "tap Stage", "wait 1.5", "tap StageImage_001", "wait 0.5",
			"tap UI_StageLevel[1]/Button", "wait 0.1", "tap UI_StageLevel[1]/Button", "wait 0.7", "tap Battle", "wait 4",
			"tap FinishButton", "wait 1");
		return lRun;
	}

	/// <summary>
	/// A value of the game's enum type (in the run's own load context).
	/// </summary>
	private static dynamic Enum(GameRun iRun, string iType, string iName)
	{
		// The type comes from the assembly that holds the game's own objects, so the value fits
		// the game's parameters in this run's load context; the same name from another context is
		// a different type.
		Type lType = iRun.Call("Stages", "GetStages").GetType().Assembly.GetType(iType);
		// Written as System.Enum because inside this class the name Enum is the method above.
		return System.Enum.Parse(lType, iName);
	}

	[Fact]
	public void Stage1Level1IsWonByWalkingAndAttackingAndContinueSavesTheRewardsAndUnlocksLevel2()
	{
		GameRun lRun = StartBattle();
		string lBattle = lRun.Run("screen");
		Assert.Contains("scene: BATTLE\nmenus: Menu_Battle\nbgm: BATTLE (playing)\n", lBattle);
		Assert.Contains("Menu_Battle/TopLocator/EnemyCount/EnemyTotal: 3", lBattle);

		// A touch on the left half floats the move stick: the player walks right while the finger is held.
		dynamic lPlayer = lRun.Call("BattleManager", "GetPlayer");
		lRun.Run("touch 200 240", "move 300 240", "wait 0.5", "release");
		Assert.InRange((float)lPlayer.transform.position.x, 2.0f, 3.0f);

		// The enemies run at the player; Attack fires at the nearest one until the three are down.
		lRun.Run("wait 2");
		Assert.Null(lRun.Call("UnityEngine.GameObject", "Find", "UI_BattleStart"));
		// Each enemy has 20 HP and a bullet takes 10, so six hits end the wave; twelve taps leave
		// room for misses and for enemies still coming.
		for(int i = 0; i < 12; i++) { lRun.Run("tap Attack", "wait 0.6"); }
		string lResult = lRun.Run("wait 8", "screen");
		Assert.Contains("menus: Menu_Battle, Menu_ResultVictory\n", lResult);
		Assert.Contains("Menu_Battle/TopLocator/EnemyCount/EnemyCurrent: 3", lResult);
		Assert.Contains("Menu_ResultVictory/AnimSoul/Soul: 130", lResult);
		Assert.Contains("Menu_ResultVictory/RewardItems/Items/Item1/CountText: x3", lResult);
		// The HP rate is the player's HP left of 100, and nobody died.
		Assert.Contains("Menu_ResultVictory/AnimHP/HP: " + (int)(float)lPlayer.GetUnit().GetHP() + "%\n", lResult);
		Assert.Contains("Menu_ResultVictory/AnimDeath/Death: 0\n", lResult);
		Assert.Contains(", Continue\n", lResult);

		Assert.Contains("scene: STAGE_SELECT\n", lRun.Run("tap Continue", "wait 3", "screen"));
		string lPrefs = lRun.Prefs;
		// The rank depends on the HP left, so only NONE is ruled out.
		Assert.DoesNotContain("ST_001_LV_001_ClearRank\tNONE", lPrefs);
		Assert.Contains("int\tST_001_LV_002_Unlocked\t1", lPrefs);
		Assert.Contains("int\tST_001_CurrentLevelID\t2", lPrefs);
		Assert.Contains("int\tPL_AccumulatedSoul\t130", lPrefs);
		Assert.Contains("int\tIT_001_Count\t3", lPrefs);
		Assert.Equal(0, lRun.Errors);
	}

	[Fact]
	public void ABulletTakesThePlayersAttackOnceAndAnEnemysSwingTakesItsAttackOnce()
	{
		// Only the wave's first enemy comes (the wave is stopped before the next), and the dog stays out of it.
		GameRun lRun = StartBattle();
		((dynamic)lRun.Call("BattleManager", "GetWaveController")).SetStop(true);
		((dynamic)lRun.Call("BattleManager", "GetDog")).GetUnit().SetAI(false);
		dynamic lPlayer = lRun.Call("BattleManager", "GetPlayer");

		// The bullet leaves through the player and the dog (the same side) and hits the enemy:
		// 20 HP less the player's attack, 8 (class level 1) + 2 (blade 1).
		lRun.Run("wait 1.5");
		dynamic lEnemyManager = lRun.Call("BattleManager", "GetEnemyManager");
		Assert.Equal(1, (int)lEnemyManager.GetEnemyCount());
		// Taken before the tap so the HP read below is this enemy's.
		dynamic lEnemy = lEnemyManager.GetNearestEnemy(lPlayer.transform.position);
		lRun.Run("tap Attack", "wait 1");
		// 20 - (8 + 2) = 10.
		Assert.Equal(10.0f, (float)lEnemy.GetUnit().GetHP());
		Assert.Equal(100.0f, (float)lPlayer.GetUnit().GetHP());

		// The enemy's hit sphere stays on the player for some frames but takes its 5 only once.
		for(int i = 0; i < 300 && (float)lPlayer.GetUnit().GetHP() == 100.0f; i++) { lRun.Run("wait 0.02"); }
		Assert.Equal(95.0f, (float)lPlayer.GetUnit().GetHP());
		// The hit sphere is still on the player here; a second hit would show as 90.
		lRun.Run("wait 0.1");
		Assert.Equal(95.0f, (float)lPlayer.GetUnit().GetHP());
		Assert.Equal(0, lRun.Errors);
	}

	[Fact]
	public void WithAutoAimOffTheAttackButtonIsHiddenAndARightHalfTouchAimsAndFires()
	{
		GameRun lRun = StartBattle("int\tAutoAim\t0");
		Assert.Contains("buttons: Pause\n", lRun.Run("screen"));
		dynamic lPlayer = lRun.Call("BattleManager", "GetPlayer");

		// The fire stick points left: the player turns left and attacks while the finger is held.
		lRun.Run("touch 600 240", "move 500 240", "wait 0.5");
		Assert.True((bool)lPlayer.GetUnit().IsState(Enum(lRun, "PlayerState", "ATTACK")));
		// Below -0.99 means within about 8 degrees of straight left.
		Assert.True((float)lPlayer.transform.forward.x < -0.99f);
		Assert.NotNull(lRun.Call("UnityEngine.GameObject", "Find", "Bullet_001(Clone)"));
		Assert.Equal(0, lRun.Errors);
	}

	/// <summary>
	/// GOLD from 0.8, SILVER from 0.5, BRONZE under 0.5; each boundary is checked from both sides.
	/// </summary>
	[Theory]
	[InlineData(0.8f, "GOLD")]
	[InlineData(0.79f, "SILVER")]
	[InlineData(0.5f, "SILVER")]
	[InlineData(0.49f, "BRONZE")]
	public void TheRankIsTheBestWhoseHPRateTheClearHPReaches(float iHPRate, string iRank)
	{
		GameRun lRun = new GameRun();
		Assert.Equal(iRank, lRun.Call("Stages", "GetRank", iHPRate).ToString());
	}

	[Theory]
	[InlineData(1, 1, "the next level")]
	[InlineData(1, 5, "the next stage")]
	[InlineData(2, 2, "the game")]
	public void AClearedLevelSetsItsRankAddsTheRewardsAndUnlocksWhatComesNext(int iStage, int iLevel, string iUnlocked)
	{
		GameRun lRun = new GameRun();
		dynamic lStage = lRun.Call("Stages", "GetStage", iStage);
		dynamic lLevel = lStage.GetLevel(iLevel);
		// The object cast keeps the call statically bound, so lStage goes into the params array as
		// one argument.
		lRun.Call("Stages", "SetCurrentStage", (object)lStage);
		lStage.SetCurrentLevel(lLevel);
		dynamic lPlayer = lRun.Call("Player", "GetMyself");
		// Read before the result is applied, so the checks test the increase whatever a new player
		// starts with.
		int lSoul = lPlayer.GetAccumulatedSoul();
		int lItems = ((dynamic)lRun.Call("Items", "GetItem", 2)).GetPossessCount();

		dynamic lResult = Activator.CreateInstance(((object)lStage).GetType().Assembly.GetType("BattleResult"));
		lResult.AddSoul(150);
		lResult.AddDropItemID(2);
		lResult.AddDropItemID(2);
		lResult.SetClearRank(Enum(lRun, "ClearRank", "SILVER"));
		// Applies to the stage and level made current above, so they must be set first.
		lResult.ReflectResult();

		Assert.Equal("SILVER", lLevel.GetClearRank().ToString());
		Assert.Equal(lSoul + 150, (int)lPlayer.GetAccumulatedSoul());
		Assert.Equal(lItems + 2, (int)((dynamic)lRun.Call("Items", "GetItem", 2)).GetPossessCount());
		dynamic lNextLevel = lStage.GetLevel(iLevel + 1);
		dynamic lNextStage = lRun.Call("Stages", "GetStage", iStage + 1);
		// Each flag is compared both ways: exactly the expected unlock happens and none of the
		// others.
		Assert.Equal(iUnlocked == "the next level", lNextLevel != null && (bool)lNextLevel.IsUnlocked());
		Assert.Equal(iUnlocked == "the next level", (int)lStage.GetCurrentLevel().ID == iLevel + 1);
		Assert.Equal(iUnlocked == "the next stage", lNextStage != null && (bool)lNextStage.IsUnlockRequest());
		Assert.Equal(iUnlocked == "the game", (bool)lRun.Call("Game", "IsClear"));
	}
}
