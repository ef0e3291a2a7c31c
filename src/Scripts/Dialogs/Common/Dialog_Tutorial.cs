/*
 * Tutorial message dialog that closes on a tap of its Background button, but only once half a
 * second has passed since its boot animation finished.
 */
using UnityEngine;

/// <summary>
/// コモンダイアログ動作クラス
/// </summary>
public class Dialog_Tutorial : UI_Dialog
{
	private const float TAP_WAIT_SECONDS = 0.5f;

	private bool mIsBootFinish;
	private float mSeconds;

	public bool SetUp(string iMessage)
	{
		Message.Text = iMessage;
		return true;
	}

	public override void Boot(GameObject iResumeObject)
	{
		base.Boot(iResumeObject);
		mIsBootFinish = false;
		mSeconds = 0;
	}

	public override bool OnButtonPressed(ELEZ_ButtonAction iButton)
	{
		// Before TAP_WAIT_SECONDS, or for any other button, the press goes to the base handler
		// instead.
		if (iButton.name == "Background" && mSeconds >= TAP_WAIT_SECONDS)
		{
			Terminate();
			return true;
		}
		return base.OnButtonPressed(iButton);
	}

	/// <summary>起動終了時処理</summary>
	protected override void OnBootFinish()
	{
		base.OnBootFinish();

		mIsBootFinish = true;
		mSeconds = 0;
	}

	void Update()
	{
		if(!IsBoot())
		{
			return;
		}

		if(!IsEnable())
		{
			return;
		}

		if(!mIsBootFinish)
		{
			return;
		}

		// Counts only while booted, enabled and past OnBootFinish; Boot and OnBootFinish both
		// reset it to 0.
		mSeconds += Time.deltaTime;
	}

	private void UpdateStatus()
	{

	}
}
