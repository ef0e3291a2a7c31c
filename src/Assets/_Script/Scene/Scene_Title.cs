/*
 * Manages the title scene lifecycle. It loads map 1, binds the camera controller to a spawned
 * title camera, and creates the title menu, edge UI and language menu. Music is neither started
 * when arriving from the credits nor stopped when leaving for them, so the credits track carries
 * across. The language menu is booted over the title menu at the end of the fade-in whenever
 * IsLanguageQuestion is false. Termination destroys the edge UI, menus, camera and map, in that
 * order, then saves.
 */
using System.Collections;
using UnityEngine;

public class Scene_Title : Scene
{
	private const string MENU_NAME             = "Menu_Title";
    private const string MENU_LANGUAGE         = "Menu_Language";
    private const string EDGE_NAME             = "UI_TitleEdge";

    private Transform mCamera;
    private UI_TitleEdge mEdge;

    protected override IEnumerator SceneInitialize()
	{
        yield return MapManager.Load(1);

		Transform aCameraResource = Resources.Load("Objects/TitleCamera", typeof(Transform)) as Transform;
        yield return null;

        mCamera = SceneManager.Instantiate(aCameraResource);
        aCameraResource = null;
        // The camera controller follows the title camera's first child with zero position and
        // rotation offsets.
        CameraController.GetInstance().Bind(mCamera.GetChild(0), Vector3.zero, Quaternion.identity);

        yield return null;
        UI_Manager.GetMenu<ELEZ_Menu>(MENU_NAME, true);

        yield return null;
        mEdge = UI_Manager.CreateUI<UI_TitleEdge>(EDGE_NAME);

        yield return null;
        UI_Manager.GetMenu<ELEZ_Menu>(MENU_LANGUAGE, true);

        yield return null;
        yield return new WaitForSeconds(0.2f);
        yield return Resources.UnloadUnusedAssets();
        System.GC.Collect();

        yield return null;
        yield return new WaitForSeconds(0.2f);

        // This check matches the one in Interrupt at the start of the fade-in, so the scene does
        // not restart music that is still playing from the credits.
        if (SceneManager.GetPreviousScene() != Game.Scene.CREDITS)
        {
    		SoundManager.Play(BGM.TITLE);
            SoundManager.Stop();

            yield return null;
        }
	}

    protected override IEnumerator SceneTerminate()
	{
        // mEdge and mCamera must have been created by SceneInitialize; both are released here
        // before the map.
        Object.Destroy(mEdge.gameObject);
        mEdge = null;

        yield return null;
        yield return TerminateMenu(MENU_LANGUAGE);
        yield return TerminateMenu(MENU_NAME);

        Object.Destroy(mCamera.gameObject);
        mCamera = null;

        yield return null;
        yield return MapManager.Release();

        UI_Manager.DestroyMenus();
        yield return null;

		GameData.Save(false);
	}

    public override int Interrupt(int iParameter)
	{
		if (iParameter == INTERRUPT_FADE_IN_START)
		{
            if (SceneManager.GetPreviousScene() != Game.Scene.CREDITS)
            {
        		SoundManager.Play(BGM.TITLE);
            }
			UI_Manager.BootMenu(null, MENU_NAME);
            TutorialManager.BootTutorial();

            // The edge UI needs the camera spawned during loading, so this depends on
            // SceneInitialize having completed.
            mEdge.SetUp(mCamera);
		}
		else
        if (iParameter == INTERRUPT_FADE_IN_FINISH)
        {
            if (!Game.IsLanguageQuestion())
            {
				Menu_Title aTitleMenu = UI_Manager.GetMenu<Menu_Title>(MENU_NAME, false);
				// The title menu's object is passed as the first argument when booting the
				// language menu.
				UI_Manager.BootMenu(aTitleMenu.gameObject, MENU_LANGUAGE);
            }
        }
        else
		if (iParameter == INTERRUPT_FADE_OUT_FINISH)
		{
            // The requested next scene is checked here, while loading checks the previous scene,
            // so title music keeps playing into the credits.
            if (SceneManager.GetRequestScene() != Game.Scene.CREDITS)
            {
                SoundManager.Stop(1.0f);
            }
        }
		return base.Interrupt(iParameter);
	}
}
