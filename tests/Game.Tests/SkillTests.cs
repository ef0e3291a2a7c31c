/*
 * Tests the SKILL scene: unlocking and class-up, pinch and scroll of the tree, and the skill
 * slots. Each test starts a veteran player with extra prefs appended, so they override Veteran's
 * values, and walks from the title to SKILL with TO_SKILL. Tests then assert on the screen text,
 * on values read by reflection, and on the prefs file. Invoke calls a public method by name on a
 * game object, since the game's types can't be named here. GetScrollX and GetSkillID build on
 * Invoke.
 */
using System;
using System.IO;
using Xunit;

/// <summary>
/// The SKILL scene: the skill tree (selecting, unlocking, class up, pinch and scroll) and the skill slots.
/// </summary>
public class SkillTests
{
	/// <summary>
	/// From the title of a player who has answered the language question and finished the tutorial to the SKILL scene.
	/// </summary>
	private static readonly string[] TO_SKILL = { "wait 2.6", "tap Start", "wait 2", "tap Skill", "wait 2" };

	/// <summary>
	/// Starts a player with these saved values (type TAB key TAB value lines) and goes to the SKILL scene.
	/// </summary>
	private static GameRun StartSkill(params string[] iPrefs)
	{
		GameRun lRun = GameRun.StartVeteran(iPrefs);
		lRun.Run(TO_SKILL);
		return lRun;
	}


	private static object Invoke(object iTarget, string iMethod, params object[] iArguments)
	{
		// GetMethod by name alone throws AmbiguousMatchException for an overloaded name. A missing
		// name gives null, and the Invoke call then throws.
		return iTarget.GetType().GetMethod(iMethod).Invoke(iTarget, iArguments);
	}

	private static float GetScrollX(object iTree)
	{
		object lScroll = Invoke(iTree, "GetScrollValue");
		// GetScrollValue returns a boxed value with a public x field, read by reflection.
		return (float)lScroll.GetType().GetField("x").GetValue(lScroll);
	}

	private static int GetSkillID(GameRun iRun, int iSlot)
	{
		// iSlot is the slot index. The tests read 0 as an empty slot.
		return (int)Invoke(iRun.Call("Player", "GetMyself"), "GetSkillID", iSlot);
	}

	[Fact]
	public void UnlockingNeedsThePreviousSkillAndPaysForALevel()
	{
		GameRun lRun = StartSkill();
		string lStart = lRun.Run("screen");
		Assert.Contains("scene: SKILL\n", lStart);
		Assert.Contains("Menu_Skill/Description: スキルを選んでください。", lStart);
		// No Unlock button is listed before a skill is picked.
		Assert.DoesNotContain(" Unlock,", lStart);

		// Skill_003 needs an earlier skill first, so Unlock only brings up the common dialog.
		string lLocked = lRun.Run("tap Skill_003", "tap Unlock", "wait 0.5", "screen");
		Assert.Contains("Menu_Skill/Name: 軽やかな足取り", lLocked);
		Assert.Contains("Dialog_Common/Message: 前のスキルを先に習得してください。", lLocked);

		string lAsk = lRun.Run("tap OK", "wait 0.5", "tap Skill_001", "tap Unlock", "wait 0.5", "screen");
		Assert.Contains("Dialog_UnlockSkill/Name: 死神の生命力", lAsk);
		Assert.Contains("Dialog_UnlockSkill/Description: 最大HP +20", lAsk);
		Assert.Contains("Dialog_UnlockSkill/Soul: 100", lAsk);

		// After Yes, Skill_001 is at level 1 of 3. One learned skill shows as 7% on the rate.
		string lLearned = lRun.Run("tap Yes", "wait 0.5", "screen");
		Assert.Contains("Skills/Skill_001/Level: 1/3", lLearned);
		Assert.Contains("Menu_Skill/LearningRate: 7%", lLearned);
		Assert.Contains("Menu_Skill/Soul: 300", lLearned);

		string lMain = lRun.Run("tap Back", "wait 1.5", "screen");
		Assert.Contains("scene: MAIN\n", lMain);
		// Leaving for MAIN writes the new level to the prefs.
		Assert.Contains("int\tSK_001_Level\t1", lRun.Prefs);
		Assert.Equal(0, lRun.Errors);
	}

	[Fact]
	public void ComingBackFromTheStoreRebuildsTheTreeOnce()
	{
		GameRun lRun = StartSkill();
		string lBack = lRun.Run("tap Soul", "wait 0.5", "key escape", "wait 0.5", "screen");
		Assert.Contains("menus: Menu_Skill\n", lBack);
		// The Regex counts the places where "Skill_001, " appears. Exactly one means the tree is
		// listed once after coming back from the store.
		Assert.Single(System.Text.RegularExpressions.Regex.Matches(lBack, "Skill_001, "));
		Assert.Equal(0, lRun.Errors);
	}

	[Fact]
	public void AnActiveSkillPastAClassRateTellsOfBothAndRaisesTheClass()
	{
		// 4 of 14 skills learned (29 %); the fifth passes ClassRates[2] = 30 %
		GameRun lRun = StartSkill("int\tSK_001_Level\t1", "int\tSK_002_Level\t1", "int\tSK_003_Level\t1",
			"int\tSK_004_Level\t1", "int\tPL_Class\t1", "int\tPL_ClassMax\t1");
		// Skill_043 is the fifth learned skill. The rate shows 35% for 5 of 14.
		string lActive = lRun.Run("tap Skill_043", "tap Unlock", "wait 0.5", "tap Yes", "wait 1", "screen");
		Assert.Contains("Dialog_Common/Message: アクティブスキルを習得しました！", lActive);
		Assert.Contains("Menu_Skill/LearningRate: 35%", lActive);

		// The 6.5 s wait lets the class-up message come after OK closes the skill message.
		// ClassMax then reads LEVEL_3, up from the saved PL_ClassMax 1.
		string lClass = lRun.Run("tap OK", "wait 6.5", "screen");
		Assert.Contains("Dialog_Common/Message: クラスが上がりました！", lClass);
		Assert.Equal("LEVEL_3", Invoke(lRun.Call("Player", "GetMyself"), "GetClassMax").ToString());
		Assert.Equal(0, lRun.Errors);
	}

	[Fact]
	public void PinchZoomsWithinItsLimitsAndADragScrolls()
	{
		GameRun lRun = StartSkill();
		object lTree = (object)lRun.FindOfType("UI_SkillTree");
		// The tree starts at scale 0.8.
		Assert.Equal(0.8f, (float)Invoke(lTree, "GetScale"));

		// A 100-pixel drag to the right scrolls x into the range 100 to 240.
		lRun.Run("touch 400 240", "move 500 240", "release", "wait 1");
		Assert.InRange(GetScrollX(lTree), 100.0f, 240.0f);

		// Two fingers 400 pixels apart, with the second moved to x 400, zoom out to about 0.48.
		lRun.Run("touch 200 240", "touch 600 240", "move 400 240", "release");
		Assert.InRange((float)Invoke(lTree, "GetScale"), 0.47f, 0.49f);

		// Spreading fingers from 20 to 410 pixels apart stops at the 0.8 maximum.
		lRun.Run("touch 390 240", "touch 410 240", "move 800 240", "release");
		Assert.Equal(0.8f, (float)Invoke(lTree, "GetScale"));

		// Pinching from 800 to 10 pixels apart stops at the 0.16 minimum. The scroll x settles at
		// 0, checked to one decimal place.
		lRun.Run("touch 0 240", "touch 800 240", "move 10 240", "release", "wait 1");
		Assert.Equal(0.16f, (float)Invoke(lTree, "GetScale"));
		Assert.Equal(0.0f, GetScrollX(lTree), 1);
		Assert.Equal(0, lRun.Errors);
	}

	[Fact]
	public void LearnedActiveSkillsAreDraggedIntoTheSlotsAndSavedOnBack()
	{
		GameRun lRun = StartSkill("int\tSK_001_Level\t1", "int\tSK_003_Level\t1", "int\tSK_043_Level\t1",
			"int\tPL_Class\t1", "int\tPL_ClassMax\t1");
		string lSlots = lRun.Run("tap SkillSlots", "wait 0.5", "screen");
		Assert.Contains("menus: Menu_Skill, Menu_SkillSlot\n", lSlots);
		Assert.Contains("Menu_SkillSlot/Message: スキルをドラッグしてスロットにセットしよう", lSlots);

		// skill 44 (Home1) is not learned: it does not move
		lRun.Run("touch 200 90", "move 300 300", "release");
		// Skill 44 is not learned, so slot 0 stays empty (0).
		Assert.Equal(0, GetSkillID(lRun, 0));

		// skill 43 (Home0) into slot 0, then from slot 0 into slot 1, then from slot 1 onto nothing (back home)
		lRun.Run("touch 120 90", "move 300 300", "release");
		Assert.Equal(43, GetSkillID(lRun, 0));
		// A drag from slot 0 to slot 1 moves the skill and empties slot 0.
		lRun.Run("touch 300 300", "move 500 300", "release");
		Assert.Equal(0, GetSkillID(lRun, 0));
		Assert.Equal(43, GetSkillID(lRun, 1));
		// Released away from any slot, the skill leaves slot 1, which reads 0 again.
		lRun.Run("touch 500 300", "move 400 420", "release");
		Assert.Equal(0, GetSkillID(lRun, 1));
		// Skill 43 is dragged from home into slot 1 again. Tapping it in the slot selects it, so
		// its name shows.
		string lSlotted = lRun.Run("touch 120 90", "move 500 300", "release", "tap Slot1/Locator/UI_DraggableSkill", "screen");
		Assert.Contains("Menu_Skill/Name: 疾風", lSlotted);

		// The first Back closes the slot menu, leaving Menu_Skill. The second Back goes to MAIN
		// and saves the slots to the prefs.
		string lMain = lRun.Run("tap Back", "wait 0.5", "screen", "tap Back", "wait 1.5", "screen");
		Assert.Contains("menus: Menu_Skill\n", lMain);
		Assert.Contains("scene: MAIN\n", lMain);
		Assert.Contains("int\tPL_SkillID_000\t0", lRun.Prefs);
		Assert.Contains("int\tPL_SkillID_001\t43", lRun.Prefs);
		Assert.Equal(0, lRun.Errors);
	}

	[Fact]
	public void TheSlotMenuUnlocksTheSkillTappedThere()
	{
		GameRun lRun = StartSkill("int\tSK_001_Level\t1", "int\tSK_003_Level\t1", "int\tSK_043_Level\t1",
			"int\tPL_Class\t1", "int\tPL_ClassMax\t1");
		// Tapping a skill in the slot menu selects it in the tree, so its name and soul value
		// show.
		string lSelected = lRun.Run("tap SkillSlots", "wait 0.5", "tap Home0/Locator/UI_DraggableSkill", "screen");
		Assert.Contains("Menu_Skill/Name: 疾風", lSelected);
		Assert.Contains("Menu_Skill/Soul: 800", lSelected);

		// Home1 holds the skill whose earlier skill is not learned, so Unlock shows the common
		// dialog.
		string lLocked = lRun.Run("tap Home1/Locator/UI_DraggableSkill", "tap Unlock", "wait 0.5", "screen");
		Assert.Contains("Dialog_Common/Message: 前のスキルを先に習得してください。", lLocked);

		string lLearned = lRun.Run("tap OK", "wait 0.5", "tap Home0/Locator/UI_DraggableSkill", "tap Unlock", "wait 0.5",
			"tap Yes", "wait 1", "screen");
		// Skill_043 goes from level 1 to 2. The dialog then shows over the slot menu, which stays
		// open.
		Assert.Contains("Skills/Skill_043/Level: 2/3", lLearned);
		Assert.Contains("menus: Menu_Skill, Menu_SkillSlot, Dialog_Common\n", lLearned);
		Assert.Equal(0, lRun.Errors);
	}
}
