/*
 * Quit-confirmation dialog. Awake relabels up to four buttons by index with localized Cancel, OK,
 * Yes and No text, and Terminate ends the application when the dialog's result is 2, before
 * running the base teardown.
 */
using UnityEngine;

/// <summary>
/// ゲーム終了進行ダイアログ動作クラス
/// </summary>
public class Dialog_Quit : UI_Dialog
{
	/// <summary>終了処理</summary>
	public override void Terminate()
	{
		//よぽる？ボタンが了承（OK）ボタンなので、もしYESボタンだったらゲーム終了
		if(GetResult() == 2) Application.Quit();

		base.Terminate();
	}
		
	/// <summary>アワーク時刺激</summary>
	protected override void Awake()
	{
		base.Awake();

		//ボタン文字列を変更
		if(Buttons.Length > 0) SetLabel(Buttons[0], "Dialog_Cancel");
		if(Buttons.Length > 1) SetLabel(Buttons[1], "Dialog_OK");
		if(Buttons.Length > 2) SetLabel(Buttons[2], "Dialog_Yes");
		if(Buttons.Length > 3) SetLabel(Buttons[3], "Dialog_No");
	}

	/// <summary>ボタンラベルを文字列IDから読みこみ、SpriteTextにセット</summary>
	private void SetLabel(Transform iButton, string iStringID)
	{
		if (iButton == null) return;

		SpriteText aTarget = iButton.GetComponentInChildren<SpriteText>();
		if(aTarget != null) aTarget.Text = GameStrings.GetString(iStringID);
	}
}
