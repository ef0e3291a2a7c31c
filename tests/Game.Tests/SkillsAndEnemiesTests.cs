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
	/// stage select (stage 2 is the second page) to the level and taps the loading screen's FinishButton once it is there.
	/// </summary>
	private static GameRun StartLevel(int iStage, int iLevel, params string[] iPrefs)
	{
		// Stage 1 is always unlocked as well, and the extra saved values are appended after these
		// three.
		GameRun lRun = GameRun.StartVeteran(new[] { "int\tST_001_Unlocked\t1",
			string.Format("int\tST_{0:000}_Unlocked\t1", iStage), string.Format("int\tST_{0:000}_LV_{1:000}_Unlocked\t1", iStage, iLevel) }
			.Concat(iPrefs).ToArray());
		lRun.Run("wait 3", "tap Start", "wait 2", "tap Stage", "wait 1.5");
		// Stage 2 is on the second page, reached by a 200 px drag to the left.
		if(iStage == 2) { lRun.Run("touch 600 240", "move 500 240", "move 400 240", "release", "wait 1"); }
		string lLevel = "UI_StageLevel[" + iLevel + "]/Button";
		lRun.Run("tap StageImage_" + iStage.ToString("000"), "wait 0.5", "tap " + lLevel, "wait 0.1", "tap " + lLevel, "wait 0.7",
			"tap Battle", "wait 4");
		// Polls for at most 10 x 0.5 s; if FinishButton never shows, the loop ends quietly and the
		// test's own asserts fail later.
		for(int i = 0; i < 10 && lRun.Run("tap FinishButton").Contains("no such button"); i++) { lRun.Run("wait 0.5"); }
		return lRun;
	}

	/// <summary>
	/// A battle of stage 2 with no enemy (its wave stopped before it starts) and the dog's AI off.
	/// </summary>
	private static GameRun StartEmptyBattle(params string[] iPrefs)
	{
		// Stage 2 level 1 is the boss level; stopping its wave leaves the field empty for the
		// test's own enemies.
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
		// The false keeps the enemy out of the wave's count.
		return ((dynamic)iRun.Call("BattleManager", "GetEnemyManager")).CreateEnemy(iID, false, Vector(iRun, iX, 0.0f, iZ));
	}

	private static dynamic Vector(GameRun iRun, float iX, float iY, float iZ)
	{
		Type lType = ((object)iRun.Find("UIManager")).GetType().Assembly.GetType("UnityEngine.Vector3");
		return Activator.CreateInstance(lType, iX, iY, iZ);
	}

	/// <summary>
	/// The walls standing.
	/// </summary>
	private static dynamic[] Walls(GameRun iRun)
	{
		Type lType = ((object)iRun.Call("BattleManager", "GetInstance")).GetType().Assembly.GetType("WallController");
		// Only walls that exist at the moment are found, so the length is the number standing.
		return ((Array)iRun.Call("UnityEngine.Object", "FindObjectsOfType", lType)).Cast<dynamic>().ToArray();
	}

	/// <summary>
	/// Runs until the unit's HP changes (at most iSeconds) and returns how much it lost.
	/// </summary>
	private static float WaitForDamage(GameRun iRun, dynamic iUnit, float iSeconds)
	{
		float lHP = iUnit.GetHP();
		// Steps of 0.017 s are about one frame at 60 fps; 4 s gives at most 240 steps. No change
		// within the time returns 0.
		for(int i = 0; i < iSeconds * 60 && (float)iUnit.GetHP() == lHP; i++) { iRun.Run("wait 0.017"); }
		return lHP - (float)iUnit.GetHP();
	}

	//============================================================
	// Jobs
	//============================================================
	[Fact]
	public void TheSlotsSkillIconCastsItOnceItHasChargedAndTheDrainFieldTakesTheEnemiesAroundThePlayer()
	{
		// Slot 0 holds skill 46 at level 3 and slot 1 skill 47 at level 1.
		GameRun lRun = BattleTests.StartBattle("int\tPL_SkillID_000\t46", "int\tSK_046_Level\t3", "int\tPL_SkillID_001\t47", "int\tSK_047_Level\t1");
		Assert.Contains("buttons: Pause, Attack, BattleIcon_046, BattleIcon_047\n", lRun.Run("screen"));

		// A skill charges first (15 s for Soul Drain at level 3): a tap now does nothing.
		lRun.Run("tap BattleIcon_046", "wait 0.5");
		Assert.Null(lRun.Find("Drain_001(Clone)"));

		// With the recast cut in the debug menu and the dog held back, the drain (5 s) cast as the enemies come takes all three.
		lRun.Run("debug", "wait 0.3", "tap CutSkillRecast", "tap DogAI", "tap Menu_Debug/Back", "wait 2.5", "tap BattleIcon_046", "wait 0.5");
		Assert.NotNull(lRun.Find("Drain_001(Clone)"));
		string lResult = lRun.Run("wait 8", "screen");
		// Victory with 3 counted means the drain took all three enemies.
		Assert.Contains("Menu_Battle/TopLocator/EnemyCount/EnemyCurrent: 3", lResult);
		Assert.Contains("menus: Menu_Battle, Menu_ResultVictory\n", lResult);
		Assert.Equal(0, lRun.Errors);
	}

	[Fact]
	public void ThePotionsBoughtInTheItemSelectShowInTheBattleAndRaiseHPAttackSpeedAndAttackSpeedByTheirRates()
	{
		GameRun lRun = GameRun.StartVeteran("int\tST_001_Unlocked\t1");
		string lQuestion = lRun.Run("wait 3", "tap Start", "wait 2", "tap Stage", "wait 1.5", "tap StageImage_001", "wait 0.5",
			"tap UI_StageLevel[1]/Button", "wait 0.1", "tap UI_StageLevel[1]/Button", "wait 0.7",
			"tap Porsion1", "tap Porsion2", "tap Porsion3", "tap Porsion4", "tap Battle", "wait 0.5", "screen");
		Assert.Contains("Dialog_Common/Message: 500ソウルを使ってポーションを買いますか？", lQuestion);
		lRun.Run("tap Yes", "wait 4", "tap FinishButton", "wait 1");

		for(int i = 1; i <= 4; i++) { Assert.NotNull(lRun.Find("Menu_Battle/PorsionUIs/Porsion" + i)); }
		dynamic lUnit = ((dynamic)lRun.Call("BattleManager", "GetPlayer")).GetUnit();
		Assert.Equal(120.0f, (float)lUnit.GetMaxHP(), 3);		// 100 + 20 %
		Assert.Equal(12.0f, (float)lUnit.GetAttack(), 3);		// 10 + 20 %
		Assert.Equal(6.5f, (float)lUnit.GetSpeed(), 3);			// 5 + 30 %
		Assert.Equal(1.3f, (float)lUnit.GetAttackSpeed(), 3);	// 1 + 30 %
		Assert.Equal(0, lRun.Errors);
	}

	[Fact]
	public void TheDogOnItsChainRunsToTheEnemiesThatComeAtTheIdlePlayerAndBitesThemAllDown()
	{
		// The player stands still, kept from harm for the while.
		GameRun lRun = BattleTests.StartBattle();
		dynamic lPlayer = lRun.Call("BattleManager", "GetPlayer");
		// The 30 s of invincibility cover the whole wait below.
		lPlayer.GetUnit().SetOverInvincible(30.0f);
		dynamic lDog = lRun.Call("BattleManager", "GetDog");
		dynamic lEnemy = ((dynamic)lRun.Call("BattleManager", "GetEnemyManager")).GetNearestEnemy(lPlayer.transform.position);

		// The first bite takes the dog's attack (5); the chain keeps the dog within its move range (5 m) of the player.
		float lDistance = 0.0f;
		float lHP = lEnemy.GetUnit().GetHP();
		// At most 200 x 0.05 s = 10 s, keeping the dog's greatest distance from the player all the
		// while.
		for(int i = 0; i < 200 && (float)lEnemy.GetUnit().GetHP() == lHP; i++)
		{
			lRun.Run("wait 0.05");
			lDistance = Math.Max(lDistance, (float)(lDog.transform.position - lPlayer.transform.position).magnitude);
		}
		Assert.Equal(5.0f, lHP - (float)lEnemy.GetUnit().GetHP());
		Assert.True((bool)lDog.GetUnit().IsState(6));	// DogState.ATTACK
		// At least 2 m shows the dog left the player; 5.01 leaves float slack over the 5 m chain.
		Assert.InRange(lDistance, 2.0f, 5.01f);

		string lResult = lRun.Run("wait 12", "screen");
		Assert.Contains("Menu_Battle/TopLocator/EnemyCount/EnemyCurrent: 3", lResult);
		Assert.Contains("menus: Menu_Battle, Menu_ResultVictory\n", lResult);
		Assert.Equal(0, lRun.Errors);
	}

	[Fact]
	public void TheWallsOfStage2RiseOneEveryThreeSecondsAtFreeLocatorsAndSinkAfterEight()
	{
		GameRun lRun = StartEmptyBattle();
		// One wall by 2.5 s, three by 8.5 s, two by 11.5 s once the first has sunk, none by 17.5
		// s.
		lRun.Run("wait 2.5");
		Assert.Single(Walls(lRun));
		lRun.Run("wait 6");
		Assert.Equal(3, Walls(lRun).Length);
		// Each wall stands under a different locator.
		Assert.Equal(new[] { "1", "2", "3" }, Walls(lRun).Select(w => (string)w.transform.parent.name).OrderBy(n => n));
		lRun.Run("wait 3");
		Assert.Equal(2, Walls(lRun).Length);
		lRun.Run("wait 6");
		Assert.Empty(Walls(lRun));
		Assert.Equal(0, lRun.Errors);
	}

	[Fact]
	public void TheWallsStandingWhenTheBattleIsRetriedGoWithIt()
	{
		GameRun lRun = StartEmptyBattle();
		lRun.Run("wait 8.5");
		Assert.Equal(3, Walls(lRun).Length);
		lRun.Call("BattleManager", "Restart");	// as the lost result's Retry: the map stays loaded
		// The retry goes through the loading screen again, so FinishButton is tapped anew.
		lRun.Run("wait 5", "tap FinishButton", "wait 1");
		Assert.Empty(Walls(lRun));
		Assert.Equal(0, lRun.Errors);
	}

	[Fact]
	public void WalkingEastOnStage2TheMushroomThrowsThePlayerOverTheDamageFloorHurtsAndThePortalTakesHimAndTheDogSouth()
	{
		GameRun lRun = StartEmptyBattle();
		dynamic lPlayer = lRun.Call("BattleManager", "GetPlayer");
		dynamic lDog = lRun.Call("BattleManager", "GetDog");
		dynamic lUnit = lPlayer.GetUnit();

		// No release: the touch is held and the player keeps walking east.
		lRun.Run("touch 200 240", "move 300 240", "wait 1");
		Assert.True((bool)lUnit.IsWarp());
		// Airborne while the mushroom throws him.
		Assert.True((float)lPlayer.transform.position.y > 0.5f);

		lRun.Run("wait 1");
		Assert.False((bool)lUnit.IsWarp());
		Assert.Equal(90.0f, (float)lUnit.GetHP());	// 10 of the floor's earth damage, once

		// Releasing stops the walk; by then the portal has sent him to the goal.
		lRun.Run("wait 1.5", "release", "wait 1");
		Assert.False((bool)lUnit.IsWarp());
		Assert.Equal(-10.0f, (float)lPlayer.transform.position.z, 3);	// the Goal
		Assert.Equal(0.0f, (float)lPlayer.transform.position.x, 3);
		// The dog arrives with him, checked to one decimal.
		Assert.Equal(-10.0f, (float)lDog.transform.position.z, 1);
		Assert.Equal(90.0f, (float)lUnit.GetHP());
		Assert.Equal(0, lRun.Errors);
	}

	[Fact]
	public void TheBossLevelOpensWithItsProductionAndTheBossBeatsTheIdlePlayer()
	{
		GameRun lRun = StartLevel(2, 1);
		// Seeded after the level is loaded so the boss chooses the same attacks each run.
		lRun.Call("UnityEngine.Random", "set_seed", 1);	// the boss's choices of attack
		lRun.Run("wait 0.5");
		Assert.NotNull(lRun.Find("Production_001(Clone)"));
		Assert.Contains("Menu_Battle/TopLocator/EnemyCount/EnemyTotal: 1", lRun.Run("wait 2.5", "screen"));
		Assert.Null(lRun.Find("Production_001(Clone)"));
		Assert.Equal(29, (int)((dynamic)lRun.Call("BattleManager", "GetEnemyManager")).GetNearestEnemy(Vector(lRun, 0, 0, 0)).GetUnit().GetEnemy().ID);

		// With the dog's AI off in the debug menu, nothing fights the boss and 30 s is enough for
		// it to bring up the revive offer.
		string lLost = lRun.Run("debug", "wait 0.3", "tap DogAI", "tap Menu_Debug/Back", "wait 30", "screen");
		Assert.Contains("menus: Menu_Battle, Menu_Revive\n", lLost);
		Assert.Contains("400ソウルで復活しますか？", lLost);
		Assert.Equal(0, lRun.Errors);
	}

	//============================================================
	// Skills
	//============================================================
	/// <summary>
	/// The empty battle with a skill in slot 0 at level 1 (and another in slot 1 at the level given), the recast cut as the
	/// debug menu does.
	/// </summary>
	private static GameRun StartSkillBattle(int iSkill, int iSkill2 = 0, int iLevel2 = 0)
	{
		// With no second skill, slot 1 gets skill 0 at level 0.
		GameRun lRun = StartEmptyBattle("int\tPL_SkillID_000\t" + iSkill, string.Format("int\tSK_{0:000}_Level\t1", iSkill),
			"int\tPL_SkillID_001\t" + iSkill2, string.Format("int\tSK_{0:000}_Level\t{1}", iSkill2, iLevel2));
		lRun.Call("GameDebug", "SetCutSkillRecast", true);
		lRun.Run("wait 0.1");
		return lRun;
	}

	/// <summary>
	/// The boss (AI off) 2 m in front of the player, who faces it.
	/// </summary>
	private static dynamic FaceTheBoss(GameRun iRun)
	{
		// Enemy 29 is the boss, placed 2 m along +z, the direction the player is then turned to.
		dynamic lBoss = Spawn(iRun, 29, 0.0f, 2.0f);
		lBoss.GetUnit().SetAI(false);
		((dynamic)iRun.Call("BattleManager", "GetPlayer")).SetDirection(Vector(iRun, 0, 0, 1));
		iRun.Run("wait 0.3");
		return lBoss;
	}

	[Fact]
	public void ASkillChargesForItsRecastSecondsStartsOverWhenCastAndAnUnlearnedSkillNeverCharges()
	{
		// Skill 48 is given no level, so it stays at 0.
		GameRun lRun = StartEmptyBattle("int\tPL_SkillID_000\t47", "int\tSK_047_Level\t1", "int\tPL_SkillID_001\t48");
		dynamic lUnit = ((dynamic)lRun.Call("BattleManager", "GetPlayer")).GetUnit();
		lRun.Run("wait 10");
		Assert.Equal(1.0f, (float)lUnit.GetRecastRate(0));
		Assert.True((bool)lUnit.CastSkill(0));

		// Reaper's Wave charges again for 10 s.
		lRun.Run("wait 5");
		// 5 of the 10 s is a rate of 0.5; the range allows for frame timing.
		Assert.InRange((float)lUnit.GetRecastRate(0), 0.45f, 0.55f);
		Assert.False((bool)lUnit.CastSkill(0));
		lRun.Run("wait 5");
		Assert.True((bool)lUnit.CastSkill(0));

		// Skill 48 sits in slot 1 at level 0.
		Assert.Equal(0.0f, (float)lUnit.GetRecastRate(1));
		Assert.False((bool)lUnit.CastSkill(1));
		Assert.Equal(0, lRun.Errors);
	}

	[Fact]
	public void GaleStepAndFrenzyRaiseSpeedAndAttackSpeedByTheirParameterForTheirSeconds()
	{
		// Skill 43 at level 1 and skill 44 at level 2.
		GameRun lRun = StartSkillBattle(43, 44, 2);
		dynamic lUnit = ((dynamic)lRun.Call("BattleManager", "GetPlayer")).GetUnit();
		lRun.Run("tap BattleIcon_043", "wait 0.8", "tap BattleIcon_044", "wait 0.8");
		Assert.Equal(7.5f, (float)lUnit.GetSpeed(), 3);				// 5 + 50 % for 5 s
		Assert.Equal(1.75f, (float)lUnit.GetAttackSpeed(), 3);		// 1 + 75 % for 6 s

		// 5.6 s after 43 was tapped (past its 5 s) and 4.8 s after 44 (short of its 6 s).
		lRun.Run("wait 4");
		Assert.Equal(5.0f, (float)lUnit.GetSpeed(), 3);
		Assert.Equal(1.75f, (float)lUnit.GetAttackSpeed(), 3);
		// 6.3 s after 44 was tapped, past its 6 s.
		lRun.Run("wait 1.5");
		Assert.Equal(1.0f, (float)lUnit.GetAttackSpeed(), 3);
		Assert.Equal(0, lRun.Errors);
	}

	[Fact]
	public void ShadowVeilHidesThePlayerAndKeepsHimFromHarmForItsSeconds()
	{
		GameRun lRun = StartSkillBattle(45);
		dynamic lPlayer = lRun.Call("BattleManager", "GetPlayer");
		// Visibility is kept only in the builder's non-public field mIsVisible.
		FieldInfo lVisible = ((object)lPlayer.GetBuilder()).GetType().GetField("mIsVisible", BindingFlags.Instance | BindingFlags.NonPublic);
		Spawn(lRun, 1, 0.0f, 2.0f);
		lRun.Run("tap BattleIcon_045", "wait 2.5");
		Assert.False((bool)lVisible.GetValue(lPlayer.GetBuilder()));
		Assert.Equal(100.0f, (float)lPlayer.GetUnit().GetHP());

		// Visible again 3.5 s after the cast, and the enemy at 2 m then hits for 5.
		lRun.Run("wait 1");
		Assert.True((bool)lVisible.GetValue(lPlayer.GetBuilder()));
		Assert.Equal(5.0f, WaitForDamage(lRun, lPlayer.GetUnit(), 2.0f));
		Assert.Equal(0, lRun.Errors);
	}

	[Theory]
	[InlineData(47, 30.0f)]	// Reaper's Wave: 3 x the attack (10)
	[InlineData(48, 20.0f)]	// Seeking Soul: 2 x
	public void TheSlashWaveAndTheSeekingSoulStrikeTheEnemyAheadForTheirMultipleOfTheAttack(int iSkill, float iDamage)
	{
		GameRun lRun = StartSkillBattle(iSkill);
		dynamic lBoss = FaceTheBoss(lRun);
		lRun.Run("tap BattleIcon_" + iSkill.ToString("000"));
		Assert.Equal(iDamage, WaitForDamage(lRun, lBoss.GetUnit(), 3.0f));
		Assert.Equal(0, lRun.Errors);
	}

	[Fact]
	public void SoulDrainStrikesTheEnemiesAroundEveryHalfSecondAndHealsThePlayerByItsRateOfTheDamage()
	{
		GameRun lRun = StartSkillBattle(46);
		dynamic lBoss = FaceTheBoss(lRun);
		dynamic lUnit = ((dynamic)lRun.Call("BattleManager", "GetPlayer")).GetUnit();
		lUnit.SetHP(50.0f);
		lRun.Run("tap BattleIcon_046");
		// Each tick is 1 x the attack (10) and heals 30 % of it, 3 HP.
		Assert.Equal(10.0f, WaitForDamage(lRun, lBoss.GetUnit(), 1.0f));
		Assert.Equal(53.0f, (float)lUnit.GetHP(), 3);	// 30 % of 10
		Assert.Equal(10.0f, WaitForDamage(lRun, lBoss.GetUnit(), 1.0f));
		Assert.Equal(56.0f, (float)lUnit.GetHP(), 3);

		lRun.Run("wait 3");
		Assert.Null(lRun.Find("Drain_001(Clone)"));	// gone after its 3 s
		Assert.Equal(0, lRun.Errors);
	}

	[Fact]
	public void ThunderstormCallsABoltOfOneAndAHalfTimesTheAttackWithinFiveMetresEveryThreeTenthsOfASecond()
	{
		GameRun lRun = StartSkillBattle(49);
		Type lType = ((object)lRun.Call("BattleManager", "GetInstance")).GetType().Assembly.GetType("AttackController");
		HashSet<object> lBolts = new HashSet<object>();
		lRun.Run("tap BattleIcon_049");
		// 70 x 0.05 s = 3.5 s; the set counts each bolt once however many frames it lives.
		for(int i = 0; i < 70; i++)
		{
			lRun.Run("wait 0.05");
			foreach(dynamic lBolt in (Array)lRun.Call("UnityEngine.Object", "FindObjectsOfType", lType))
			{
				if(!lBolts.Add(lBolt)) { continue; }
				// The player stands at the origin, so this is the 5 m reach around him.
				Assert.InRange((float)lBolt.transform.position.magnitude, 0.0f, 5.01f);
				// 1.5 x the attack of 10.
				Assert.Equal(15.0f, (float)lBolt.GetAttack(), 3);
			}
		}
		Assert.Equal(10, lBolts.Count);	// 3 s
		Assert.Equal(0, lRun.Errors);
	}

	[Fact]
	public void BlackHolePullsTheEnemiesAroundToItsCentreAndWearsThemDown()
	{
		GameRun lRun = StartSkillBattle(50);
		dynamic lEnemy = Spawn(lRun, 29, 3.0f, 0.0f);
		lEnemy.GetUnit().SetAI(false);
		lRun.Run("tap BattleIcon_050", "wait 2");
		Assert.InRange((float)lEnemy.transform.position.x, 0.0f, 0.5f);	// from 3 m to the hole over the player
		Assert.InRange((float)lEnemy.GetUnit().GetHP(), 300.0f, 399.0f);	// 0.05 x the attack each frame
		Assert.Equal(0, lRun.Errors);
	}

	//============================================================
	// The dog and the map
	//============================================================
	[Fact]
	public void TheDogLeavesAnEnemyFarFromThePlayerAloneAndTheChainHoldsItWithinItsMoveRange()
	{
		GameRun lRun = StartEmptyBattle();
		dynamic lDog = lRun.Call("BattleManager", "GetDog");
		lDog.GetUnit().SetAI(true);
		dynamic lEnemy = Spawn(lRun, 29, 0.0f, 7.5f);
		lEnemy.GetUnit().SetAI(false);

		// 7.5 m is beyond the move range and 2 m more: the dog stays by the player.
		lRun.Run("wait 2");
		// Within 2 m of the origin, where the player stands.
		Assert.InRange((float)lDog.transform.position.magnitude, 0.0f, 2.0f);

		// At 6.5 m it runs out to its chain's end (5 m) and bites.
		lEnemy.transform.position = Vector(lRun, 0, 0, 6.5f);
		Assert.Equal(5.0f, WaitForDamage(lRun, lEnemy.GetUnit(), 4.0f));
		Assert.InRange((float)lDog.transform.position.magnitude, 4.5f, 5.01f);
		Assert.Equal(0, lRun.Errors);
	}

	[Fact]
	public void TheRockLightBurstsWithinFortySecondsAndItsBurstHurtsThePlayerBesideItForFive()
	{
		GameRun lRun = StartEmptyBattle();
		dynamic lPlayer = lRun.Call("BattleManager", "GetPlayer");
		// Beside the rock light, waiting up to its 40 s.
		lPlayer.transform.position = Vector(lRun, -6, 0, -6.5f);
		Assert.Equal(5.0f, WaitForDamage(lRun, lPlayer.GetUnit(), 40.0f));
		Assert.NotNull(lRun.Find("Map_002_Burst(Clone)"));
		lRun.Run("wait 3");
		Assert.Null(lRun.Find("Map_002_Burst(Clone)"));
		Assert.Equal(95.0f, (float)lPlayer.GetUnit().GetHP());	// once a burst
		Assert.Equal(0, lRun.Errors);
	}

	//============================================================
	// Enemies
	//============================================================
	[Theory]
	[InlineData(3, 8.0f)]	// ATTACK_003: a rush
	[InlineData(4, 15.0f)]	// ATTACK_ARROW_001
	[InlineData(13, 12.0f)]	// ATTACK_ARROW_002
	[InlineData(9, 12.0f)]	// ATTACK_ARROW_003
	[InlineData(5, 6.0f)]	// ATTACK_005: a breath
	[InlineData(8, 12.0f)]	// ATTACK_008: a leap and a slash
	[InlineData(10, 10.0f)]	// ATTACK_010: a slash
	[InlineData(14, 12.0f)]	// ATTACK_014: three bombs; one bursts where it lands
	[InlineData(22, 12.0f)]	// ATTACK_022: a fire ball
	[InlineData(26, 15.0f)]	// ATTACK_026: a laser where the player stood
	[InlineData(27, 15.0f)]	// ATTACK_027: a beam shot
	[InlineData(28, 15.0f)]	// ATTACK_028: a laser beam
	public void EachSpecialEnemysAttackReachesThePlayerForItsAttack(int iEnemy, float iDamage)
	{
		GameRun lRun = StartEmptyBattle();
		// 1.8 m ahead, inside every listed attack's reach.
		Spawn(lRun, iEnemy, 0.0f, 1.8f);
		dynamic lUnit = ((dynamic)lRun.Call("BattleManager", "GetPlayer")).GetUnit();
		Assert.Equal(iDamage, WaitForDamage(lRun, lUnit, 4.0f));
		Assert.Equal(0, lRun.Errors);
	}

	[Fact]
	public void TheSummonerCallsAChargerAtItsSideEverySecond()
	{
		GameRun lRun = StartEmptyBattle();
		dynamic lSummoner = Spawn(lRun, 18, 0.0f, 6.0f);
		dynamic lManager = lRun.Call("BattleManager", "GetEnemyManager");
		Func<dynamic[]> lChargers = () => ((IEnumerable<dynamic>)lManager.GetEnemies()).Where(e => (int)e.GetUnit().GetEnemy().ID == 3).ToArray();
		// At most 300 frames, about 5 s, for the first charger.
		for(int i = 0; i < 300 && lChargers().Length == 0; i++) { lRun.Run("wait 0.017"); }
		dynamic lFirst = lChargers()[0];
		Assert.InRange((float)(lFirst.transform.position - lSummoner.transform.position).magnitude, 0.0f, 1.0f);
		Assert.False((bool)lFirst.GetUnit().IsFromWave());

		// The first charger plus one a second: 3 by now and 4 one second later.
		lRun.Run("wait 2.5");
		Assert.Equal(3, lChargers().Length);
		lRun.Run("wait 1");
		Assert.Equal(4, lChargers().Length);
		Assert.Equal(0, lRun.Errors);
	}

	[Theory]
	[InlineData(20)]	// BOSS_ATTACK_001: a rush
	[InlineData(21)]	// BOSS_ATTACK_002: a leap
	[InlineData(23)]	// BOSS_ATTACK_004: meteors
	public void EachOfTheBossesAttacksReachesThePlayerForItsAttack(int iState)
	{
		GameRun lRun = StartEmptyBattle();
		lRun.Call("UnityEngine.Random", "set_seed", 1);
		dynamic lBoss = Spawn(lRun, 29, 0.0f, 1.0f);
		lBoss.GetUnit().SetAI(false);
		lRun.Run("wait 0.1");
		// With its AI off the boss stays in the state forced on it; each attack does 20.
		Assert.True((bool)lBoss.GetUnit().ChangeState(iState));
		dynamic lUnit = ((dynamic)lRun.Call("BattleManager", "GetPlayer")).GetUnit();
		Assert.Equal(20.0f, WaitForDamage(lRun, lUnit, 7.0f));
		Assert.Equal(0, lRun.Errors);
	}

	[Fact]
	public void AMeteorStrikesWhenItLandsNineTenthsOfASecondIntoItsFall()
	{
		GameRun lRun = StartEmptyBattle();
		dynamic lBoss = Spawn(lRun, 29, 0.0f, 6.0f);
		lBoss.GetUnit().SetAI(false);
		Type lType = ((object)lBoss).GetType().Assembly.GetType("MeteoController");

		// As BOSS_ATTACK_004 drops one on the player.
		Type lObject = ((object)lRun.Find("UIManager")).GetType().Assembly.GetType("UnityEngine.Object");
		Type lTransform = lObject.Assembly.GetType("UnityEngine.Transform");
		// Resources.Load with the Transform type, then the one-argument Instantiate overload.
		object lPrefab = lObject.Assembly.GetType("UnityEngine.Resources").GetMethod("Load", new[] { typeof(string), typeof(Type) }).Invoke(null, new object[] { "Effects/Meteo_001", lTransform });
		dynamic lMeteo = lObject.GetMethod("Instantiate", new[] { lObject }).Invoke(null, new[] { lPrefab });
		lMeteo.localPosition = Vector(lRun, 0, 0, 0);
		// Set up with the boss's unit, so the hit is the boss's attack of 20.
		lMeteo.GetComponent(lType.Assembly.GetType("Attack")).SetUp(lBoss.GetUnit());
		// The MeteoController on the boss drives the fall.
		lBoss.gameObject.AddComponent(lType).SetUp(lMeteo.gameObject);
		dynamic lUnit = ((dynamic)lRun.Call("BattleManager", "GetPlayer")).GetUnit();
		// 0.8 s and 1.0 s bracket the 0.9 s landing.
		lRun.Run("wait 0.8");
		Assert.Equal(100.0f, (float)lUnit.GetHP());
		lRun.Run("wait 0.2");
		Assert.Equal(80.0f, (float)lUnit.GetHP());
		Assert.Equal(0, lRun.Errors);
	}
}
