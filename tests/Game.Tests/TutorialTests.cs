using System.Collections.Generic;
using System.Linq;
using Xunit;

/// <summary>
/// The tutorial: each scene's step shows its messages in Dialog_Tutorial, enables only what the step allows, waits for
/// the player and is saved when it is finished.
/// </summary>
public class TutorialTests
{
	/// <summary>
	/// Closes the message on the screen (its Background button) and lets the next one come.
	/// </summary>
	private static readonly string[] NEXT = { "wait 1", "tap Background", "wait 0.7" };

	/// <summary>
	/// Two 100 px moves make a 200 px horizontal swipe; the waits are longer than those in
	/// StatusTests.
	/// </summary>
	private static readonly string[] SWIPE_LEFT = { "touch 600 240", "move 500 240", "move 400 240", "release", "wait 1.5" };
	private static readonly string[] SWIPE_RIGHT = { "touch 200 240", "move 300 240", "move 400 240", "release", "wait 1.5" };
	private static readonly string[] SWIPE_UP = { "touch 580 200", "move 580 330", "wait 0.3", "release", "wait 1.5" };

	/// <summary>
	/// Starts an English player who said Yes to the tutorial and finished its steps up to TutorialID_iFinished, with the
	/// other saved values given, and taps Start on the title: the main menu is up.
	/// </summary>
	private static GameRun StartAfter(int iFinished, params string[] iPrefs)
	{
		// iFinished is inclusive: StartAfter(3) marks steps 000 to 003, which is Range(0, 4).
		IEnumerable<string> lFinished = Enumerable.Range(0, iFinished + 1).Select(i => string.Format("int\tTutorialID_{0:000}\t1", i));
		GameRun lRun = GameRun.WithPrefs(new[] { "int\tIsLanguageQuestion\t1", "string\tLanguage\tENGLISH" }.Concat(lFinished).Concat(iPrefs));
		lRun.Run("wait 3", "tap Start", "wait 3");
		return lRun;
	}

	/// <summary>
	/// Runs the commands and looks at the screen until it shows the text (at most 40 times); returns the last screen.
	/// </summary>
	private static string RunUntil(GameRun iRun, string iText, params string[] iCommands)
	{
		string lScreen = string.Empty;
		// lScreen starts empty so the commands run at least once. After 40 rounds the loop stops
		// without failing, and the caller's assertion reports the miss.
		for(int i = 0; i < 40 && !lScreen.Contains(iText); i++) { lScreen = iRun.Run(iCommands.Append("screen").ToArray()); }
		return lScreen;
	}

	[Fact]
	public void YesOnTheTitleLeadsANewPlayerFromMainThroughTheStageSelectWithAGivenPotionIntoTheBattle()
	{
		GameRun lRun = new GameRun();
		// A new player: language, Start, then Yes. The main menu comes up with only the tutorial's
		// Background button enabled.
		string lMain = lRun.Run("wait 3", "tap English", "tap OK", "wait 0.5", "tap Start", "wait 0.3", "tap Yes", "wait 3", "screen");
		Assert.Contains("menus: Menu_Main, Dialog_Tutorial\n", lMain);
		Assert.Contains("buttons: Background\n", lMain);
		Assert.Contains("Dialog_Tutorial/Message: Welcome, young reaper. Let me show you the basics.", lMain);
		Assert.Contains("Dialog_Tutorial/Message: Let's head out to battle. Tap Stage.", lRun.Run(NEXT.Append("screen").ToArray()));
		Assert.Contains("buttons: Stage\n", lRun.Run(NEXT.Append("screen").ToArray()));
		// The tap hint is shown over Stage and is gone once the stage select is up.
		Assert.NotNull(lRun.Find("UI_Manager/UI_Tutorial_Tap_ENGLISH"));

		// The stages are swiped left and back right, then the first one is tapped.
		string lStages = lRun.Run("tap Stage", "wait 5", "screen");
		Assert.Null(lRun.Find("UI_Tutorial_Tap_ENGLISH"));
		Assert.Contains("Dialog_Tutorial/Message: This is the stage select screen. Swipe left to see the other stages.", lStages);
		// The main menu's step 001 is saved by the time the stage select is up.
		Assert.Contains("int\tTutorialID_001\t1", lRun.Prefs);
		lRun.Run(NEXT);
		Assert.NotNull(lRun.Find("UI_Manager/UI_Tutorial_SlideLeft_ENGLISH"));
		// The swipe left itself brings the next message.
		Assert.Contains("Dialog_Tutorial/Message: Each stage unlocks when you clear the one before it.", lRun.Run(SWIPE_LEFT.Append("screen").ToArray()));
		lRun.Run(NEXT);
		lRun.Run(NEXT);
		Assert.Contains("Dialog_Tutorial/Message: Tap the stage to choose it.", lRun.Run(SWIPE_RIGHT.Append("screen").ToArray()));
		Assert.Contains("buttons: StageImage_001, StageImage_002\n", lRun.Run(NEXT.Append("screen").ToArray()));

		// The levels likewise, then the first level.
		Assert.Contains("Dialog_Tutorial/Message: Each stage has several levels. Swipe left to look through them.",
			lRun.Run("tap StageImage_001", "wait 1", "screen"));
		lRun.Run(NEXT);
		lRun.Run(SWIPE_LEFT);
		lRun.Run(NEXT);
		lRun.Run(NEXT);
		lRun.Run(SWIPE_RIGHT);
		string lLevel = lRun.Run(NEXT.Append("screen").ToArray());
		Assert.Contains("menus: Menu_StageSelect, Menu_LevelSelect\n", lLevel);
		// All five level buttons are enabled.
		Assert.Contains("buttons: Button, Button, Button, Button, Button\n", lLevel);

		// The item select gives a potion to take along, then Battle.
		lRun.Run("tap UI_StageLevel[1]/Button", "wait 1");
		lRun.Run(NEXT);
		lRun.Run(NEXT);
		string lPotion = lRun.Run(NEXT.Append("screen").ToArray());
		Assert.Contains("buttons: Porsion1\n", lPotion);
		// The tutorial gives one Porsion 1 before it can be chosen.
		Assert.Equal(1, (int)((dynamic)lRun.Call("Porsions", "GetPorsion", 1)).GetPossessCount());
		Assert.Contains("Dialog_Tutorial/Message: All set. Tap Battle to set off!", lRun.Run("tap Porsion1", "wait 1", "screen"));
		Assert.Contains("buttons: Battle\n", lRun.Run(NEXT.Append("screen").ToArray()));
		Assert.Contains("scene: STAGE_SELECT (changing)\n", lRun.Run("tap Battle", "wait 1", "screen"));
		// Battle uses the given Porsion: none is left owned and one is taken along.
		Assert.Equal(0, (int)((dynamic)lRun.Call("Porsions", "GetPorsion", 1)).GetPossessCount());
		Assert.Equal(1, ((dynamic)lRun.Call("BattleManager", "GetPorsions")).Count);
		lRun.Run("wait 3");
		// Step 002 is saved only after the scene change has had time to finish.
		Assert.Contains("int\tTutorialID_002\t1", lRun.Prefs);
		Assert.Equal(0, lRun.Errors);
	}

	[Fact]
	public void TheBattleStepTeachesMovingAndAttackingAgainstEnemies1And4AndThreeOf1AndForcesAVictoryWithItsItems()
	{
		// Steps 003 to 009 are reset with the tutorial on, so the battle step runs from its start.
		GameRun lRun = BattleTests.StartBattle("int\tTutorialEnabled\t1", "int\tTutorialID_003\t0", "int\tTutorialID_004\t0",
			"int\tTutorialID_005\t0", "int\tTutorialID_006\t0", "int\tTutorialID_007\t0", "int\tTutorialID_008\t0",
			"int\tTutorialID_009\t0", "string\tLanguage\tENGLISH");
		string lStart = lRun.Run("wait 2", "screen");
		Assert.Contains("Dialog_Tutorial/Message: This is the battlefield. Defeat every enemy to win.", lStart);
		Assert.Contains("buttons: Background\n", lStart);
		dynamic lPlayer = lRun.Call("BattleManager", "GetPlayer");
		// The reaper starts this battle undead.
		Assert.True((bool)lPlayer.IsUndead());

		// A touch, then a slide moves the reaper; an agent walks him back to the start.
		lRun.Run(NEXT);
		lRun.Run(NEXT);
		Assert.Contains("Dialog_Tutorial/Message: Slide your finger to move the reaper. Give it a try.",
			lRun.Run("touch 200 240", "wait 0.5", "release", "wait 0.5", "screen"));
		lRun.Run(NEXT);
		lRun.Run("touch 200 240", "move 300 240", "wait 0.5", "release");
		Assert.InRange((float)lPlayer.transform.position.x, 1.0f, 3.0f);
		lRun.Run("wait 5.5");
		lRun.Run(NEXT);
		lRun.Run(NEXT);

		// Enemy 1 comes; Attack is the only button.
		Assert.Contains("Dialog_Tutorial/Message: An enemy! Tap the Attack button to strike it down.",
			RunUntil(lRun, "An enemy!", "wait 0.5"));
		Assert.InRange((float)lPlayer.transform.position.x, -0.5f, 0.5f);
		Assert.Contains("buttons: Attack\n", lRun.Run("wait 1", "tap Background", "wait 0.5", "screen"));
		Assert.Contains("Dialog_Tutorial/Message: Got it! Defeated enemies leave souls behind.",
			lRun.Run("tap Attack", "wait 0.6", "tap Attack", "wait 3", "screen"));

		// The archer (enemy 4) shoots until the reaper has lost a tenth of his HP, then falls to Attack and drops item 1.
		Assert.Contains("Dialog_Tutorial/Message: Here comes an archer. Watch out for its arrows.",
			RunUntil(lRun, "Here comes an archer.", "tap Background", "wait 0.5"));
		Assert.NotNull(lRun.Find("Enemy_004(Clone)"));
		Assert.Contains("Dialog_Tutorial/Message: Getting hit lowers your HP. If it runs out, you lose.",
			RunUntil(lRun, "Getting hit lowers your HP.", "tap Background", "wait 0.5"));
		// When the HP warning shows, the archer has brought him to exactly 85 HP.
		Assert.Equal(85.0f, (float)lPlayer.GetUnit().GetHP());
		lRun.Run(NEXT);
		lRun.Run(NEXT);
		Assert.Contains("Dialog_Tutorial/Message: Enemies sometimes drop items used to craft gear.",
			lRun.Run("tap Attack", "wait 0.6", "tap Attack", "wait 3", "screen"));
		lRun.Run(NEXT);

		// Three of enemy 1 with the dog, then the forced victory adds 5 of item 1 and one of item 2.
		Assert.Contains("Dialog_Tutorial/Message: More enemies are coming!", lRun.Run(NEXT.Append("screen").ToArray()));
		Assert.Contains("Dialog_Tutorial/Message: Your dog fights by your side. Defeat them all!", lRun.Run("wait 1", "tap Background", "wait 3", "screen"));
		Assert.Equal(3, (int)((dynamic)lRun.Call("BattleManager", "GetEnemyManager")).GetEnemyCount());
		lRun.Run("wait 1", "tap Background", "wait 0.5");
		// Attack is repeated until the victory message. During the messages there is no Continue.
		string lVictory = RunUntil(lRun, "Dialog_Tutorial/Message: Victory!", "tap Attack", "wait 0.6");
		Assert.Contains("menus: Menu_Battle, Dialog_Tutorial, Menu_ResultVictory\n", lVictory);
		Assert.DoesNotContain("Continue", lVictory);
		Assert.Contains("Menu_ResultVictory/AnimSoul/Soul: 150", lVictory);
		// x6 is the archer's one drop plus the 5 the forced victory adds.
		Assert.Contains("Menu_ResultVictory/RewardItems/Items/Item1/CountText: x6", lVictory);
		Assert.Contains("Menu_ResultVictory/RewardItems/Items/Item2/CountText: x1", lVictory);
		lRun.Run(NEXT);
		// Continue is enabled only after the last victory message.
		Assert.Contains(", Continue\n", lRun.Run(NEXT.Append("screen").ToArray()));

		// Continue goes to the main menu, where the next step begins.
		string lMain = lRun.Run("tap Continue", "wait 3", "screen");
		Assert.Contains("Dialog_Tutorial/Message: Let's put those materials to use. Tap Status.", lMain);
		Assert.Contains("int\tTutorialID_003\t1", lRun.Prefs);
		Assert.Contains("int\tIT_001_Count\t6", lRun.Prefs);
		Assert.Contains("int\tIT_002_Count\t1", lRun.Prefs);
		Assert.Equal(0, lRun.Errors);
	}

	[Fact]
	public void TheStatusStepCraftsAndEquipsTheSecondRobeAndSellsOneOfTheSecondItem()
	{
		// The item counts are those the battle step leaves.
		GameRun lRun = StartAfter(3, "int\tIT_001_Count\t6", "int\tIT_002_Count\t1");
		Assert.Contains("Dialog_Tutorial/Message: Let's put those materials to use. Tap Status.", lRun.Run("screen"));
		Assert.Contains("buttons: Status\n", lRun.Run(NEXT.Append("screen").ToArray()));
		lRun.Run("tap Status", "wait 2.5");
		lRun.Run(NEXT);
		Assert.Contains("buttons: Robe\n", lRun.Run(NEXT.Append("screen").ToArray()));

		// The robes are swiped up to the second, crafted from materials and equipped.
		lRun.Run("tap Robe", "wait 0.7");
		lRun.Run(NEXT);
		lRun.Run(SWIPE_UP);
		lRun.Run(NEXT);
		lRun.Run(NEXT);
		string lCraft = lRun.Run(NEXT.Append("screen").ToArray());
		// Only the material craft is enabled.
		Assert.Contains("buttons: Material\n", lCraft);
		lRun.Run("tap Create/Material", "wait 0.5");
		Assert.Contains("Dialog_Tutorial/Message: Done! Tap Equip to put it on.", lRun.Run("tap Yes", "wait 2", "screen"));
		Assert.Contains("buttons: Equip\n", lRun.Run(NEXT.Append("screen").ToArray()));
		lRun.Run("tap Equip", "wait 0.7");
		lRun.Run(NEXT);
		lRun.Run(NEXT);

		// The item tab: the second item is swiped to, one is chosen and sold.
		Assert.Contains("buttons: Item\n", lRun.Run(NEXT.Append("screen").ToArray()));
		lRun.Run("tap Item", "wait 1.2");
		lRun.Run(NEXT);
		lRun.Run(SWIPE_UP);
		Assert.Contains("buttons: Add\n", lRun.Run(NEXT.Append("screen").ToArray()));
		lRun.Run("tap Add", "wait 1.2");
		Assert.Contains("buttons: Sell\n", lRun.Run(NEXT.Append("screen").ToArray()));
		Assert.Contains("Dialog_Common/Message: Sell Soul Crystal x1?", lRun.Run("tap Sell", "wait 0.5", "screen"));
		lRun.Run("tap Yes", "wait 1.2");
		lRun.Run(NEXT);
		Assert.Contains("buttons: Back\n", lRun.Run(NEXT.Append("screen").ToArray()));

		Assert.Contains("Dialog_Tutorial/Message: Next, let's learn a skill. Tap Skill.", lRun.Run("tap Back", "wait 2.5", "screen"));
		string lPrefs = lRun.Prefs;
		Assert.Contains("int\tTutorialID_004\t1", lPrefs);
		Assert.Contains("int\tTutorialID_005\t1", lPrefs);
		Assert.Contains("int\tRB_002_Unlocked\t1", lPrefs);
		Assert.Contains("int\tPL_RobeID\t2", lPrefs);
		// 6 − 3 for the robe = 3. Item 2 goes from 1 to 0 with the sale that Back saved.
		Assert.Contains("int\tIT_001_Count\t3", lPrefs);
		Assert.Contains("int\tIT_002_Count\t0", lPrefs);
		Assert.Equal(0, lRun.Errors);
	}

	[Fact]
	public void TheSkillStepGivesSoulAndUnlocksTheFirstSkillAndTheLastStepGivesMaterialsFinishesAndOpensTheDailyBonus()
	{
		GameRun lRun = StartAfter(5);
		lRun.Run(NEXT);
		string lSkill = lRun.Run("tap Skill", "wait 2.5", "screen");
		Assert.Contains("Dialog_Tutorial/Message: This is the skill tree. Here are 500 souls to spend.", lSkill);
		// The skill step gives the 500 souls outright.
		Assert.Equal(500, (int)((dynamic)lRun.Call("Player", "GetMyself")).GetAccumulatedSoul());

		// A drag scrolls the tree and a pinch zooms it; then it moves back.
		dynamic lTree = lRun.FindOfType("UI_SkillTree");
		lRun.Run("wait 1", "tap Background", "wait 2.7");
		lRun.Run(NEXT);
		lRun.Run("touch 400 240", "move 500 240", "release", "wait 3.5");
		lRun.Run(NEXT);
		lRun.Run("touch 200 240", "touch 600 240", "move 400 240", "release", "wait 3.5");
		// Two fingers moving together zoom the tree out below 0.8; after the message it returns to
		// exactly 0.8.
		Assert.True((float)lTree.GetScale() < 0.8f);
		lRun.Run("wait 1", "tap Background", "wait 1.7");
		Assert.Equal(0.8f, (float)lTree.GetScale());

		// The first skill is selected and unlocked.
		Assert.Contains("buttons: Skill_001\n", lRun.Run(NEXT.Append("screen").ToArray()));
		lRun.Run("tap Skill_001", "wait 1.5");
		lRun.Run(NEXT);
		Assert.Contains("Dialog_UnlockSkill/Name: Reaper's Vitality", lRun.Run("tap Unlock", "wait 0.5", "screen"));
		Assert.Contains("Dialog_Tutorial/Message: You learned a skill!", lRun.Run("tap Yes", "wait 1.5", "screen"));
		lRun.Run(NEXT);
		lRun.Run(NEXT);
		lRun.Run(NEXT);
		Assert.Contains("buttons: Back\n", lRun.Run(NEXT.Append("screen").ToArray()));

		// The last step gives 5 each of items 3, 4 and 5, finishes the tutorial and opens the daily bonus.
		Assert.Contains("Dialog_Tutorial/Message: That's all the basics.", lRun.Run("tap Back", "wait 2.5", "screen"));
		lRun.Run(NEXT);
		lRun.Run(NEXT);
		string lEnd = lRun.Run("wait 1", "tap Background", "wait 1", "screen");
		Assert.Contains("menus: Menu_Main, Menu_DailyBonus\n", lEnd);
		Assert.Contains("buttons: AimMode, Back, Soul, Status, Skill, Stage, Option, Background, Selected,", lEnd);
		// BootTutorial is false once every step is finished.
		Assert.False((bool)lRun.Call("TutorialManager", "BootTutorial"));
		lRun.Run("quit");
		string lPrefs = lRun.Prefs;
		Assert.Contains("int\tSK_001_Level\t1", lPrefs);
		Assert.Contains("int\tIT_003_Count\t5", lPrefs);
		Assert.Contains("int\tIT_004_Count\t5", lPrefs);
		Assert.Contains("int\tIT_005_Count\t5", lPrefs);
		Assert.Contains("int\tTutorialID_007\t1", lPrefs);
		Assert.Contains("int\tTutorialID_008\t1", lPrefs);
		Assert.Contains("int\tTutorialID_009\t1", lPrefs);
		Assert.Equal(0, lRun.Errors);
	}
}
