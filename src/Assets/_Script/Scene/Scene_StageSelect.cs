/*
 * Manages the stage-select scene lifecycle. Initialization loads map 100 and creates three menus,
 * one frame apart, then unloads unused assets and collects garbage. Termination tears the menus
 * down in reverse order, releases the map, destroys the menus and saves. Interrupt boots the menu,
 * tutorial and music at the start of the fade-in, and fades the music out over one second at the
 * end of the fade-out.
 */
using System;
using System.Collections;
using UnityEngine;

public class Scene_StageSelect : Scene
{
    private const string MENU_NAME = "Menu_StageSelect";
    private const string MENU_NAME_LEVEL_SELECT = "Menu_LevelSelect";
    private const string MENU_NAME_ITEM_SELECT = "Menu_ItemSelect";

    protected override IEnumerator SceneInitialize()
	{
        // The map must finish loading before the first menu is created.
        yield return MapManager.Load(100);
		UI_Manager.GetMenu<ELEZ_Menu>(MENU_NAME, true);

        yield return null;
        UI_Manager.GetMenu<ELEZ_Menu>(MENU_NAME_LEVEL_SELECT, true);

        yield return null;
        UI_Manager.GetMenu<ELEZ_Menu>(MENU_NAME_ITEM_SELECT, true);

        yield return null;
        yield return Resources.UnloadUnusedAssets();
        GC.Collect();

        yield return null;
		// The music is started and stopped at once here; it is played for real when the fade-in
		// starts in Interrupt.
		SoundManager.Play(BGM.STAGE_SELECT);
		SoundManager.Stop();

        yield return null;
	}

    protected override IEnumerator SceneTerminate()
	{
        // Menus are terminated in the reverse of their creation order before the map is released.
        yield return TerminateMenu(MENU_NAME_ITEM_SELECT);
        yield return TerminateMenu(MENU_NAME_LEVEL_SELECT);
		yield return TerminateMenu(MENU_NAME);
        yield return MapManager.Release();

        UI_Manager.DestroyMenus();
        yield return null;

		// The save runs last, after every menu and the map have been released.
		GameData.Save(false);
	}

    public override int Interrupt(int iParameter)
	{
		if (iParameter == INTERRUPT_FADE_IN_START)
		{
			UI_Manager.BootMenu(null, MENU_NAME);
            TutorialManager.BootTutorial();
			SoundManager.Play(BGM.STAGE_SELECT);
		}
        else
        if (iParameter == INTERRUPT_FADE_OUT_FINISH)
        {
            SoundManager.Stop(1.0f);
        }
		return base.Interrupt(iParameter);
	}
}
