/*
 * Manages the status scene lifecycle. Initialization creates the status menu, sets up its player
 * and boots it at once. Termination ends the menu, removes its player, destroys the menus and
 * saves. Interrupt starts the tutorial and music at the start of the fade-in, and fades the music
 * out at the end of the fade-out.
 */
using System.Collections;
using UnityEngine;

public class Scene_Status : Scene
{
	private const string MENU_NAME = "Menu_Status";

    protected override IEnumerator SceneInitialize()
	{
		Menu_Status aStatusMenu = UI_Manager.GetMenu<Menu_Status>(MENU_NAME, true);
		// SetUpPlayer here is paired with RemovePlayer in SceneTerminate, which runs only after
		// the menu has been terminated.
		aStatusMenu.SetUpPlayer();


		// This menu is booted during loading, unlike the stage-select scene, which boots its menu
		// at the start of the fade-in.
		UI_Manager.BootMenu(null, MENU_NAME);

        yield return null;
        yield return Resources.UnloadUnusedAssets();
        System.GC.Collect();

        yield return null;
		SoundManager.Play(BGM.STATUS);
		SoundManager.Stop();

        yield return null;
	}

    protected override IEnumerator SceneTerminate()
	{
		// Passing false looks the menu up without creating it, so termination is skipped when the
		// menu does not exist.
		Menu_Status aStatusMenu = UI_Manager.GetMenu<Menu_Status>(MENU_NAME, false);
		if (aStatusMenu != null)
		{
			yield return TerminateMenu(aStatusMenu);
			aStatusMenu.RemovePlayer();
		}

        yield return null;
        UI_Manager.DestroyMenus();

        yield return null;
		GameData.Save(false);
	}

    public override int Interrupt(int iParameter)
	{
		if (iParameter == INTERRUPT_FADE_IN_START)
		{
            TutorialManager.BootTutorial();
			SoundManager.Play(BGM.STATUS);
		}
        else
        if (iParameter == INTERRUPT_FADE_OUT_FINISH)
        {
            SoundManager.Stop(1.0f);
        }
		return base.Interrupt(iParameter);
	}
}
