/*
 * Each test boots a new player to the main menu with the debug menu open, taps its entries by
 * name, and reads the "screen" dump and the saved prefs. Entries show in the dump as page/name:
 * value under MENU. Prefs are read after "quit" in most tests. Every test ends by requiring zero
 * logged errors.
 */
using Xunit;

/// <summary>
/// The debug menu (the host's "debug" command stands in for the game's debug button) and the debug render.
/// </summary>
public class DebugTests
{
	/// <summary>
	/// Prefix of every debug menu entry in the screen dump; a page name and the entry name follow
	/// it.
	/// </summary>
	private const string MENU = "Menu_Debug/PageList/";

	/// <summary>
	/// A new player from the title to MAIN, with the debug menu booted.
	/// </summary>
	private static GameRun BootAtMain()
	{
		GameRun lRun = new GameRun();
		// This is the same new-player path as DailyBonusTests' first test, then "debug" opens the
		// menu and 0.3 seconds pass before any tap.
		lRun.Run("wait 3", "tap OK", "wait 0.5", "tap Start", "wait 1", "tap No", "wait 4", "debug", "wait 0.3");
		return lRun;
	}

	[Fact]
	public void TogglesSwitchTheirFlagsAndBackClosesTheMenu()
	{
		GameRun lRun = BootAtMain();
		string lOff = lRun.Run("screen");
		Assert.Contains("Menu_Debug", lOff);
		Assert.Contains(MENU + "System/DisableAds: False", lOff);
		Assert.Contains("banner ad: shown", lOff);

		// Each tap flips one flag. AutoAim starts on for a new player, so one tap leaves it False.
		// DisableAds also hides the banner ad.
		string lOn = lRun.Run("tap HideDebugButton", "tap DebugMenuBG", "tap UnlockAll", "tap BattleDebug", "tap CutSkillRecast",
			"tap AutoAim", "tap DisableAds", "screen");
		Assert.Contains(MENU + "System/HideDebugButton: True", lOn);
		Assert.Contains(MENU + "System/DebugMenuBG: True", lOn);
		Assert.Contains(MENU + "Player/UnlockAll: True", lOn);
		Assert.Contains(MENU + "Battle/BattleDebug: True", lOn);
		Assert.Contains(MENU + "Battle/CutSkillRecast: True", lOn);
		Assert.Contains(MENU + "Battle/AutoAim: False", lOn);
		Assert.Contains(MENU + "System/DisableAds: True", lOn);
		Assert.Contains("banner ad: hidden", lOn);
		Assert.DoesNotContain("DogAI", lOn);

		string lClosed = lRun.Run("tap Menu_Debug/Back", "wait 0.3", "screen", "quit");
		Assert.DoesNotContain("Menu_Debug", lClosed);
		// The two flipped flags are saved as AutoAim 0 and IsReleaseAd 1.
		Assert.Contains("int\tAutoAim\t0", lRun.Prefs);
		Assert.Contains("int\tIsReleaseAd\t1", lRun.Prefs);
		Assert.Equal(0, lRun.Errors);
	}

	[Fact]
	public void DebugRenderShowsTheFrameRateAndTheTouches()
	{
		GameRun lRun = BootAtMain();
		// The touch is held without moving through the one-second wait, so its phase reads
		// Stationary at the touched position.
		string lRender = lRun.Run("tap DebugRender", "touch 100 200", "wait 1", "screen");
		Assert.Contains(MENU + "System/DebugRender: True", lRender);
		Assert.Contains("Menu_DebugRender/FPSReal: 60.00", lRender);
		Assert.Contains("Menu_DebugRender/TouchCount: 1", lRender);
		Assert.Contains("Menu_DebugRender/Touches/Touch0: FingerID[0] Phase[Stationary] (100.0, 200.0)", lRender);

		// The touch is released before the render is turned off, and afterwards no
		// Menu_DebugRender entries remain.
		string lOff = lRun.Run("release", "tap DebugRender", "wait 0.3", "screen");
		Assert.DoesNotContain("Menu_DebugRender", lOff);
		Assert.Equal(0, lRun.Errors);
	}

	[Fact]
	public void PlayerGroupsChangeTheSavedData()
	{
		GameRun lRun = BootAtMain();
		// SoulAdd goes from 1 to 3 with two Adds, and Soul/Add then adds those 3 to the soul.
		// ItemID steps to 002 and ItemCount ends at 1 after Add, Add, Sub. Each gear entry goes to
		// ID 2. SkillID steps to 002 and its level to 1. Both skill slots end on 43.
		string lScreen = lRun.Run("tap SoulAdd/Add", "tap SoulAdd/Add", "tap Soul/Add", "tap ItemID/Add", "tap ItemCount/Add",
			"tap ItemCount/Add", "tap ItemCount/Sub", "tap ClassMax/Add", "tap ClassMax/Add", "tap ClassMax/Sub", "tap Class/Add",
			"tap Mask/Add", "tap Robe/Add", "tap Grip/Add", "tap Blade/Add", "tap SkillID/Add", "tap SkillLevel/Add",
			"tap SkillSlot[0]/Add", "tap SkillSlot[1]/Add", "tap SkillSlot[1]/Add", "tap SkillSlot[1]/Sub", "screen", "quit");
		Assert.Contains(MENU + "Player/SoulAdd: 3", lScreen);
		Assert.Contains(MENU + "Player/ItemID: [002]", lScreen);
		Assert.Contains(MENU + "Skill/SkillID: [002]", lScreen);
		Assert.Contains(MENU + "Skill/SkillSlots/SkillSlot[0]: [043]", lScreen);
		string lPrefs = lRun.Prefs;
		Assert.Contains("int\tPL_AccumulatedSoul\t3", lPrefs);
		Assert.Contains("int\tIT_002_Count\t1", lPrefs);
		Assert.Contains("int\tPL_ClassMax\t1", lPrefs);
		Assert.Contains("int\tPL_Class\t1", lPrefs);
		Assert.Contains("int\tPL_MaskID\t2", lPrefs);
		Assert.Contains("int\tPL_RobeID\t2", lPrefs);
		Assert.Contains("int\tPL_GripID\t2", lPrefs);
		Assert.Contains("int\tPL_BladeID\t2", lPrefs);
		Assert.Contains("int\tSK_002_Level\t1", lPrefs);
		Assert.Contains("int\tPL_SkillID_000\t43", lPrefs);
		Assert.Contains("int\tPL_SkillID_001\t43", lPrefs);
		Assert.Equal(0, lRun.Errors);
	}

	[Fact]
	public void SelectionGroupsStepWithinTheirRange()
	{
		GameRun lRun = BootAtMain();
		// TimeScale rises by 0.1 to 1.1. EnemyArea, ItemID and SkillID stay at their lowest values
		// when stepped down. SoulAdd goes 1, 2, 1, and a second Sub cannot take it below 1.
		string lScreen = lRun.Run("tap TimeScale/Add", "tap EnemyArea/Sub", "tap EnemyArea/Sub", "tap EnemyID/Add",
			"tap ItemID/Sub", "tap SkillID/Sub", "tap SoulAdd/Add", "tap SoulAdd/Sub", "tap SoulAdd/Sub", "screen");
		Assert.Contains(MENU + "System/TimeScale: 1.1", lScreen);
		Assert.Contains(MENU + "Battle/EnemyArea: [000]", lScreen);
		Assert.Contains(MENU + "Battle/EnemyID: [003]", lScreen);
		Assert.Contains(MENU + "Player/ItemID: [001]", lScreen);
		Assert.Contains(MENU + "Skill/SkillID: [001]", lScreen);
		Assert.Contains(MENU + "Player/SoulAdd: 1", lScreen);
		Assert.Equal(0, lRun.Errors);
	}

	[Fact]
	public void ActionsResetTheCreatedGearTheGameAndQuit()
	{
		GameRun lRun = BootAtMain();
		// ResetCreated relocks the first blade and robe, which are saved as unlocked 0.
		lRun.Run("tap ResetCreated", "quit");
		Assert.Contains("int\tBL_001_Unlocked\t0", lRun.Prefs);
		Assert.Contains("int\tRB_001_Unlocked\t0", lRun.Prefs);

		GameRun lReset = BootAtMain();
		// The item count is raised first, so the saved count of 0 shows that ResetGame cleared it.
		// The reset returns to the title's language menu with the debug menu closed.
		string lTitle = lReset.Run("tap ItemCount/Add", "tap ResetGame", "wait 3", "screen");
		Assert.Contains("scene: TITLE", lTitle);
		Assert.Contains("Menu_Language", lTitle);
		Assert.DoesNotContain("Menu_Debug", lTitle);
		Assert.Contains("int\tIT_001_Count\t0", lReset.Prefs);

		// The debug menu is reopened at the title, and QuitGame ends the run.
		lReset.Run("debug", "wait 0.3", "tap QuitGame");
		Assert.False(lReset.IsRunning);
		Assert.Equal(0, lRun.Errors + lReset.Errors);
	}
}
