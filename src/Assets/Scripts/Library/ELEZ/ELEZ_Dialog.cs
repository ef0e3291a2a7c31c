/*
 * A menu that shows a message and a chosen subset of its buttons and records which one was
 * pressed. SetUp takes the message and the indices of Buttons to show and resets the result to 0;
 * BringIn shows only those entries. A press inside a Buttons entry stores that index and calls
 * Terminate, and OnBack picks the last listed index. OnResume sends OnDialogFinish with this
 * dialog to the given object, which can then read GetResult.
 */
using System;
using UnityEngine;

/// <summary>
/// メッセージとボタンを表示するダイアログ.
/// Buttons の添字がボタンの ID (取消, OK, はい, いいえ) で、押されたボタンの ID が結果になる.
/// 終了すると戻り先に OnDialogFinish(ダイアログ) を送る.
/// </summary>
public class ELEZ_Dialog : ELEZ_Menu
{
	//============================================================
	// VARIABLE
	//============================================================
	private const int RESULT_CANCEL = 0;

	public SpriteText Message;
	public Transform[] Buttons;

	/// <summary>
	/// Indices into Buttons; empty until SetUp.
	/// </summary>
	private int[] mButtons = new int[0];
	private int mResult = RESULT_CANCEL;

	//============================================================
	// ACCESSOR
	//============================================================
	/// <summary>
	/// 押されたボタンの ID を取得する.
	/// </summary>
	public int GetResult()
	{
		return mResult;
	}

	/// <summary>
	/// メッセージと表示するボタンの ID を設定する.
	/// </summary>
	public bool SetUp(string iMessage, int[] iButtons)
	{
		Message.Text = iMessage;
		mButtons = iButtons;
		mResult = RESULT_CANCEL;
		return true;
	}

	//============================================================
	// ELEZ_Menu
	//============================================================
	protected override void BringIn(GameObject iResumeObject)
	{
		base.BringIn(iResumeObject);

		for(int i = 0; i < Buttons.Length; i++)
		{
			if(Buttons[i] == null) { continue; }
			// E.g. with mButtons {1, 2}, entries 1 and 2 are shown and entry 0 and any others are
			// hidden.
			Buttons[i].gameObject.SetActiveRecursively(Array.IndexOf(mButtons, i) >= 0);
		}
	}

	public override bool OnButtonPressed(ELEZ_ButtonAction iButton)
	{
		if(!IsEnable()) { return false; }

		for(int i = 0; i < Buttons.Length; i++)
		{
			// IsChildOf also matches the transform itself, so the pressed button may be the entry
			// or anything under it; the lowest matching index wins.
			if(Buttons[i] != null && iButton.transform.IsChildOf(Buttons[i]))
			{
				mResult = i;
				Terminate();
				return true;
			}
		}
		return base.OnButtonPressed(iButton);
	}

	/// <summary>
	/// 戻るは最後のボタン(いいえ, OK)を押したことにする.
	/// </summary>
	protected override void OnBack()
	{
		// With no buttons listed the result stays as it was, 0 after SetUp; e.g. {2, 3} gives 3.
		if(mButtons.Length > 0)
		{
			mResult = mButtons[mButtons.Length - 1];
		}
		Terminate();
	}

	protected override void OnResume(GameObject iResumeObject)
	{
		if(iResumeObject != null)
		{
			iResumeObject.SendMessage("OnDialogFinish", this, SendMessageOptions.DontRequireReceiver);
		}
	}
}
