/*
 * Drives the stage select with scripted GameRun commands (taps, swipes, waits, screen dumps) and
 * checks the dumped screen text along with game objects reached through Call. Every test starts
 * from StartStageSelect, so the saved values passed in decide which stages and levels are
 * unlocked, cleared or owned. The flows go from the stage image to the level list, then to the
 * item select, then to Battle. Buying potions there asks a question unless every chosen potion is
 * owned, and the run ends on the loading screen with the chosen potions held by BattleManager.
 */
using System;
using System.IO;
using Xunit;

public class StageSelectTests
{
	/// <summary>
	/// Starts a player past the tutorial and today's daily bonus, with the other saved values given (type TAB key TAB
	/// value), and goes from the title through the main menu to the stage select.
	/// </summary>
	private static GameRun StartStageSelect(params string[] iPrefs)
	{
		GameRun lRun = GameRun.StartVeteran(iPrefs);
		lRun.Run("wait 3", "tap Start", "wait 2", "tap Stage", "wait 1.5");
		return lRun;
	}

	/// <summary>
	/// Reads a potion straight from Porsions by ID, so a test can give or count owned potions
	/// without going through the UI.
	/// </summary>
	private static dynamic Porsion(GameRun iRun, int iID)
	{
		return iRun.Call("Porsions", "GetPorsion", iID);
	}

	[Fact]
	public void ANewPlayerUnlocksTheFirstStageAndGoesFromItsFirstLevelToTheBattleLoadingScreen()
	{
		// With no saved values stage 1 starts locked, and entering the stage select plays its
		// unlock.
		GameRun lRun = StartStageSelect();
		// The unlock plays, then the stage is unlocked and new.
		dynamic lStage = lRun.Call("Stages", "GetStage", 1);
		// Read before any wait, while the unlock is still playing; the stage is unlocked and
		// marked new only after about 2.5 s.
		Assert.False((bool)lStage.IsUnlocked());
		Assert.Contains("buttons: Back, Soul, StageImage_001, StageImage_002\n", lRun.Run("wait 0.5", "screen"));
		lRun.Run("wait 2");
		Assert.True((bool)lStage.IsUnlocked() && (bool)lStage.IsNew());

		// A swipe from x 600 to 400 pages to stage 2, which shows the locked message; the swipe
		// back the other way returns to stage 1, which has no such message.
		string lLocked = lRun.Run("touch 600 240", "move 500 240", "move 400 240", "release", "wait 1", "screen");
		Assert.Contains("Locked/Message: 忘れられた墓地をクリアすると解放されます", lLocked);
		string lFirst = lRun.Run("touch 200 240", "move 300 240", "move 400 240", "release", "wait 1", "screen");
		Assert.DoesNotContain("Locked/Message", lFirst);

		string lLevels = lRun.Run("tap StageImage_001", "wait 0.5", "screen");
		Assert.Contains("menus: Menu_StageSelect, Menu_LevelSelect\n", lLevels);
		Assert.Contains("Menu_LevelSelect/Gold: 残りHP 80%以上", lLevels);
		Assert.Contains("Menu_LevelSelect/CurrentLevel: 1-1\n", lLevels);
		// Each of the five levels 1-1 to 1-5 has its own label line in the dump.
		for(int i = 1; i <= 5; i++) { Assert.Contains("Menu_LevelSelect/LevelList/UI_StageLevel/Label: 1-" + i + "\n", lLevels); }

		// The cursor already sits on 1-1, so one tap chooses it; Porsion1 alone costs 100 souls.
		string lItems = lRun.Run("tap UI_StageLevel[1]/Button", "wait 0.7", "tap Porsion1", "screen");
		Assert.Contains("menus: Menu_StageSelect, Menu_ItemSelect\n", lItems);
		Assert.Contains("Menu_ItemSelect/NecessarySoul: 100", lItems);

		string lQuestion = lRun.Run("tap Battle", "wait 0.3", "screen");
		Assert.Contains("Dialog_Common/Message: 100ソウルを使ってポーションを買いますか？", lQuestion);
		string lLoading = lRun.Run("tap Yes", "wait 1", "screen");
		Assert.Contains("scene: STAGE_SELECT (changing)\n", lLoading);
		Assert.Contains(", UI_Loading\n", lLoading);
		Assert.Equal(0, lRun.Errors);
		// The bought potion ends up in BattleManager's list as its only entry.
		Assert.Equal(1, ((dynamic)lRun.Call("BattleManager", "GetPorsions")).Count);
	}

	[Fact]
	public void TheFirstTapMovesTheCursorToAnUnlockedLevelAndATapOnItChoosesIt()
	{
		// Level 1 cleared at GOLD and level 2 unlocked, so level 3 stays locked.
		GameRun lRun = StartStageSelect("int\tST_001_Unlocked\t1", "int\tST_001_LV_002_Unlocked\t1",
			"string\tST_001_LV_001_ClearRank\tGOLD");
		lRun.Run("tap StageImage_001", "wait 0.5");
		Assert.NotNull(lRun.Find("UI_StageLevel/Gold"));
		Assert.Null(lRun.Find("UI_StageLevel/Silver"));

		// Level 3 is locked: taps do nothing; the first tap on level 2 moves the cursor, the next one chooses it.
		string lMoved = lRun.Run("tap UI_StageLevel[3]/Button", "wait 0.1", "tap UI_StageLevel[3]/Button", "wait 0.1",
			"tap UI_StageLevel[2]/Button", "wait 0.1", "screen");
		Assert.Contains("menus: Menu_StageSelect, Menu_LevelSelect\n", lMoved);
		Assert.Contains("Menu_LevelSelect/CurrentLevel: 1-2\n", lMoved);
		// This second tap on level 2, with the cursor now on it, chooses the level and sets it as
		// the current stage's current level.
		string lItems = lRun.Run("tap UI_StageLevel[2]/Button", "wait 0.5", "screen");
		Assert.Contains("menus: Menu_StageSelect, Menu_ItemSelect\n", lItems);
		dynamic lStage = lRun.Call("Stages", "GetCurrentStage");
		Assert.Equal(1, (int)lStage.ID);
		Assert.Equal(2, (int)lStage.GetCurrentLevel().ID);

		// Back returns to the level select, and Back there to the stages.
		Assert.Contains("menus: Menu_StageSelect, Menu_LevelSelect\n", lRun.Run("tap Back", "wait 0.6", "screen"));
		Assert.Contains("menus: Menu_StageSelect\n", lRun.Run("tap Back", "wait 0.6", "screen"));
		Assert.Equal(0, lRun.Errors);
	}

	[Fact]
	public void AnOwnedPotionCostsNothingAndTheBattleStartsWithoutAQuestion()
	{
		GameRun lRun = StartStageSelect("int\tST_001_Unlocked\t1");
		Porsion(lRun, 1).AddPossessCount(1);
		lRun.Run("tap StageImage_001", "wait 0.5", "tap UI_StageLevel[1]/Button", "wait 0.7");
		// Porsion1 is owned and costs nothing here, so 150 is Porsion2's price alone.
		Assert.Contains("NecessarySoul: 150", lRun.Run("tap Porsion1", "tap Porsion2", "screen"));
		// A second tap on Porsion2 unselects it, leaving only the owned potion: the cost becomes 0
		// and Battle asks nothing.
		Assert.Contains("NecessarySoul: 0", lRun.Run("tap Porsion2", "screen"));

		string lLoading = lRun.Run("tap Battle", "wait 0.5", "screen");
		Assert.Contains("scene: STAGE_SELECT (changing)\n", lLoading);
		Assert.Contains(", UI_Loading\n", lLoading);
		// Starting the battle uses up the one owned potion.
		Assert.Equal(0, (int)Porsion(lRun, 1).GetPossessCount());
		Assert.Equal(1, ((dynamic)lRun.Call("BattleManager", "GetPorsions")).Count);
		Assert.Equal(0, lRun.Errors);
	}

	[Theory]
	[InlineData("Yes", true)]
	[InlineData("No", false)]
	public void TheReviewAnswerAfterStage1Level5IsSavedAndYesOpensTheReviews(string iAnswer, bool iIsOpened)
	{
		// A BRONZE clear of level 5 is enough to bring up the thank-you dialog on entering.
		GameRun lRun = StartStageSelect("int\tST_001_Unlocked\t1", "string\tST_001_LV_005_ClearRank\tBRONZE");
		Assert.Contains("Dialog_Common/Message: 遊んでいただきありがとうございます！", lRun.Run("wait 0.5", "screen"));
		lRun.Run("tap " + iAnswer, "wait 0.5");
		// Only the Yes answer makes the Android call; both answers save IsOpenReview as 1.
		Assert.Equal(iIsOpened, lRun.AndroidCalls.Contains("OpenReviews"));
		Assert.Contains("int\tIsOpenReview\t1", lRun.Prefs);

		Assert.Contains("scene: MAIN\n", lRun.Run("tap Back", "wait 1.5", "screen"));
		Assert.Equal(0, lRun.Errors);
	}
}
