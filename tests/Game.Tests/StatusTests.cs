/*
 * Drives the Status scene reached from the main menu. A tab tap picks a gear kind or the items,
 * and a swipe up on the list moves to the next entry and previews it on the model. Crafting,
 * equipping and selling each go through the common dialog. Each test checks the screen dump,
 * object paths on the model and the saved prefs; crafting saves at once, while a sale reaches the
 * prefs only when Back leaves the scene.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

/// <summary>
/// The STATUS scene: the tabs and the preview on the model, crafting, equipping, selling items and Back.
/// </summary>
public class StatusTests
{
	/// <summary>
	/// A drag down from y 200 to 330 with a pause before release; on a tab it moves the list from
	/// the first entry to the second, which is then previewed.
	/// </summary>
	private static readonly string[] SWIPE_UP = { "touch 580 200", "move 580 330", "wait 0.3", "release", "wait 1" };

	/// <summary>
	/// A player past the tutorial (English, no daily bonus due) with the given prefs lines, at the Status screen.
	/// </summary>
	private static GameRun StartAtStatus(string iPrefs)
	{
		// The language line comes first so every text is English; when iPrefs is empty or ends
		// with a newline, Split leaves an empty last element in the array passed on.
		GameRun lRun = GameRun.StartVeteran(("string\tLanguage\tENGLISH\n" + iPrefs).Split('\n'));
		lRun.Run("wait 3", "tap Start", "wait 2", "tap Status", "wait 1.5");
		return lRun;
	}

	private static string Swipe(GameRun iRun)
	{
		return iRun.Run(SWIPE_UP);
	}

	[Fact]
	public void TabsListTheGearAndScrollingPreviewsItOnTheModel()
	{
		GameRun lRun = StartAtStatus("");
		string lMasks = lRun.Run("screen");
		Assert.Contains("scene: STATUS", lMasks);
		Assert.Contains("UI_Equip/Name: Old Mask", lMasks);
		Assert.Contains("UI_Equip/Name: Shadow Mask", lMasks);

		string lRobes = lRun.Run("tap Robe", "wait 0.3", "screen");
		Assert.Contains("UI_Equip/Name: Reaper's Robe", lRobes);
		Assert.DoesNotContain("Old Mask", lRobes);
		// The first robe adds nothing; after the swipe the second robe previews +30 HP and is put
		// on the model.
		Assert.Contains("Parameters/HP/Add: 0.00", lRobes);

		Swipe(lRun);
		Assert.Contains("Parameters/HP/Add: 30.00", lRun.Run("screen"));
		Assert.NotNull(lRun.Find("PlayerLocator/Player(Clone)/Robe_002(Clone)"));

		Assert.Contains("UI_Equip/Name: Old Mask", lRun.Run("tap Mask", "wait 0.3", "screen"));
		// Changing tab drops the previewed robe from the model.
		Assert.Null(lRun.Find("PlayerLocator/Player(Clone)/Robe_002(Clone)"));
		Assert.Equal(0, lRun.Errors);
	}

	[Fact]
	public void CraftingFromMaterialsUnlocksSavesAndOffersToEquip()
	{
		// Four of item 1; crafting the second robe uses three of them, leaving the x1 and the
		// saved count of 1 checked below.
		GameRun lRun = StartAtStatus("int\tIT_001_Count\t4\n");
		lRun.Run("tap Robe", "wait 0.3");
		Swipe(lRun);
		Assert.Contains("Dialog_Common/Message: Craft Reaper's Robe from materials?", lRun.Run("tap Create/Material", "wait 0.5", "screen"));

		string lCrafted = lRun.Run("tap Yes", "wait 1.5", "screen");
		Assert.Contains("Dialog_Common/Message: Equip it now?", lCrafted);
		Assert.Contains("Materials/Material1/CountText: x1", lCrafted);
		Assert.Contains("int\tRB_002_Unlocked\t1", lRun.Prefs);
		Assert.Contains("int\tIT_001_Count\t1", lRun.Prefs);

		// Equipping the crafted robe gives 100 + 30 = 130 HP.
		Assert.Contains("Parameters/HP/Value: 130.00", lRun.Run("tap Yes", "wait 0.5", "screen"));
		Assert.Equal(0, lRun.Errors);
	}

	[Fact]
	public void CraftingWithoutTheMaterialsIsRefused()
	{
		// One of item 4 is too few for the second mask, so the mask stays locked and the count
		// stays 1.
		GameRun lRun = StartAtStatus("int\tIT_004_Count\t1\n");
		Swipe(lRun);
		string lRefused = lRun.Run("tap Create/Material", "wait 0.5", "screen");
		Assert.Contains("Dialog_Common/Message: Not enough materials.", lRefused);

		lRun.Run("tap OK", "wait 0.5", "tap Back", "wait 2");
		Assert.Contains("int\tMA_002_Unlocked\t0", lRun.Prefs);
		Assert.Contains("int\tIT_004_Count\t1", lRun.Prefs);
		Assert.Equal(0, lRun.Errors);
	}

	[Fact]
	public void EquipPutsACraftedGripOnTheModel()
	{
		GameRun lRun = StartAtStatus("");
		lRun.Run("tap Grip", "wait 0.3");
		Swipe(lRun);
		Assert.Contains("Dialog_Common/Message: Craft Bone Grip with souls?", lRun.Run("tap Create/Soul", "wait 0.5", "screen"));
		// Answering No to equipping leaves the attack speed at 1.00, though the grip is already
		// unlocked.
		Assert.Contains("Parameters/AttackSpeed/Value: 1.00", lRun.Run("tap Yes", "wait 1.5", "tap No", "wait 0.5", "screen"));
		Assert.Contains("int\tGR_002_Unlocked\t1", lRun.Prefs);

		// Equip raises the attack speed to 1.20, and the grip stays on the model under the robe's
		// left hand after the tab change.
		Assert.Contains("Parameters/AttackSpeed/Value: 1.20", lRun.Run("tap Equip", "wait 0.5", "tap Mask", "wait 0.3", "screen"));
		Assert.NotNull(lRun.Find("PlayerLocator/Player(Clone)/Robe_001(Clone)/Robe_Spine1/RobeL_hand/Grip_002(Clone)"));
		Assert.Equal(0, lRun.Errors);
	}

	[Fact]
	public void TheEquippedBladeHangsOnTheGripsEdgeAndLeavingAndComingBackKeepsOneBlade()
	{
		GameRun lRun = StartAtStatus("int\tBL_002_Unlocked\t1\n");
		lRun.Run("tap Blade", "wait 0.3");
		Swipe(lRun);
		lRun.Run("tap Equip", "wait 0.5", "tap Back", "wait 2", "tap Status", "wait 1.5");
		// Main, Status, Main, Status: the model is built anew each time, with the blade on the grip's edge.
		Assert.NotNull(lRun.Find("Player(Clone)/Robe_001(Clone)/Robe_Spine1/RobeL_hand/Grip_001(Clone)/GripEdge000/Blade_002(Clone)"));
		// Lists every loaded object of the type Find returned for UIManager and requires exactly
		// one whose name starts with Blade_, so two rebuilds of the model leave no extra blade.
		Type lType = ((object)lRun.Find("UIManager")).GetType();
		Assert.Single(((Array)lRun.Call("UnityEngine.Object", "FindObjectsOfType", lType)).Cast<dynamic>(), o => ((string)o.name).StartsWith("Blade_"));
		Assert.Equal(0, lRun.Errors);
	}

	[Fact]
	public void TheItemTabSellsTheChosenCountAndBackSavesIt()
	{
		GameRun lRun = StartAtStatus("int\tIT_005_Count\t2\n");
		// The chosen count goes 0, 1, 2, stays 2 (capped at the 2 owned), then drops to 1, priced
		// at 100 souls.
		string lChosen = lRun.Run("tap Item", "wait 0.3", "tap Add", "tap Add", "tap Add", "tap Sub", "screen");
		Assert.Contains("UI_Material/Name: Phantom Feather", lChosen);
		Assert.Contains("UI_Material/Count: 1", lChosen);
		Assert.Contains("UI_Material/Total: 100", lChosen);

		Assert.Contains("Dialog_Common/Message: Sell Phantom Feather x1?", lRun.Run("tap Sell", "wait 0.5", "screen"));
		Assert.Contains("Materials/Material5/CountText: x1", lRun.Run("tap Yes", "wait 0.5", "screen"));
		Assert.Contains("int\tIT_005_Count\t2", lRun.Prefs);

		Assert.Contains("scene: MAIN", lRun.Run("tap Back", "wait 2", "screen"));
		Assert.Contains("int\tIT_005_Count\t1", lRun.Prefs);
		Assert.Contains("int\tPL_AccumulatedSoul\t100", lRun.Prefs);
		Assert.Equal(0, lRun.Errors);
	}

	[Fact]
	public void SellingWithNoCountChosenIsRefused()
	{
		GameRun lRun = StartAtStatus("int\tIT_005_Count\t2\n");
		// Sell with no count chosen is refused and the owned count stays x2.
		string lRefused = lRun.Run("tap Item", "wait 0.3", "tap Sell", "wait 0.5", "screen");
		Assert.Contains("Dialog_Common/Message: Choose how many to sell.", lRefused);
		Assert.Contains("Materials/Material5/CountText: x2", lRefused);
		Assert.Equal(0, lRun.Errors);
	}

	[Fact]
	public void AnsweringNoToTheCraftQuestionKeepsItLockedAndTheMaterials()
	{
		GameRun lRun = StartAtStatus("int\tIT_001_Count\t4\n");
		lRun.Run("tap Robe", "wait 0.3");
		Swipe(lRun);
		// No leaves the robe locked and all four materials owned after Back saves.
		lRun.Run("tap Create/Material", "wait 0.5", "tap No", "wait 0.5", "tap Back", "wait 2");
		Assert.Contains("int\tRB_002_Unlocked\t0", lRun.Prefs);
		Assert.Contains("int\tIT_001_Count\t4", lRun.Prefs);
		Assert.Equal(0, lRun.Errors);
	}
}
