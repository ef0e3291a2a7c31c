/*
 * Drives the title menu. Start, Credit and the achievements button route to scenes or services,
 * and Back opens the quit dialog. On the first Start, a yes/no tutorial question is shown and
 * mIsTutorialQuestion marks it pending. OnDialogFinish then records the answer and enters the main
 * scene. Showing the achievements UI hides the ad until Terminate shows it again.
 */
using UnityEngine;

public class Menu_Title : ELEZ_Menu
{
  private const string MENU_NAME_OPTION = "Menu_Option";
  private const string MENU_NAME_HELP = "Menu_Help";
  private const string MENU_NAME_CREDIT = "Menu_Credit";
  
  public SpriteText Copyright;
  public GameObject GameCenter;
  public GameObject GooglePlay;
  
  private bool mIsTutorialQuestion;
  
  public override void Terminate()
  {
    base.Terminate();
    
    Game.SetHideAd(false);
  }

  public override bool OnButtonPressed(ELEZ_ButtonAction iButton)
  {
    if (SceneManager.IsChangeScene())
    {
      return false;
    }
    
    if (!IsEnable())
    {
      return false;
    }
    
    if (iButton.name == "Start")
    {
      // The question is asked only until START_QUESTION is marked finished, which OnDialogFinish
      // does whatever the answer.
      if (!TutorialManager.IsFinish(TutorialID.START_QUESTION))
      {
        UI_Manager.BootCommonDialogYesNo(gameObject, GameStrings.GetString("Tutorial_StartQuestion"));
        mIsTutorialQuestion = true;
      }
      else
      {
        SceneManager.RequestScene(Game.Scene.MAIN);
      }
      return true;
    }
    else if (iButton.name == "Credit")
    {
      SceneManager.RequestScene(Game.Scene.CREDITS);
      return true;
    }
    else if (iButton.name == "GameCenter" || iButton.name == "GooglePlay")
    {
      // When not yet authorized, this press only starts authentication, and the player must press
      // again to see achievements.
      if (AchievementManager.IsAuthorized())
      {
        AchievementManager.ShowAchievementsUI();
        Game.SetHideAd(true);
      }
      else
      {
        AchievementManager.Authenticate();
      }
      return true;
    }

    return base.OnButtonPressed(iButton);
  }
  
  protected override void OnBack()
  {
    UI_Manager.BootQuitDialog(gameObject);
  }
  
  protected override void BringIn(GameObject iResumeObject)
  {
    base.BringIn(iResumeObject);
    
    // Both platform buttons are hidden first; only the GooglePlay one is then shown again.
    GameCenter.SetActiveRecursively(false);
    GooglePlay.SetActiveRecursively(false);

    GooglePlay.SetActiveRecursively(true);
    
    // Resets the pending question so a dialog result from before this visit is ignored.
    mIsTutorialQuestion = false;
    
    Copyright.Text = GameStrings.GetString("Copyright");
  }
  
  protected override void Awake()
  {
    base.Awake();
    
    mIsTutorialQuestion = false;
  }
  
  #region Callback -----
  private void OnDialogFinish(ELEZ_Dialog iDialog)
  {
    if (mIsTutorialQuestion)
    {
      // Only an explicit No turns tutorials off; either answer leads into the main scene.
      if (iDialog.GetResult() == UI_Manager.DIALOG_NO)
      {
        TutorialManager.SetEnabled(false);
      }
      TutorialManager.SetFinish(TutorialID.START_QUESTION, true);
      
      SceneManager.RequestScene(Game.Scene.MAIN);
      mIsTutorialQuestion = false;
    }
  }
  #endregion
}
