/*
 * Holds debug switches in one static struct with getters and setters, plus helpers that open and
 * close the debug menus through UI_Manager. Booting the debug menu pauses a running battle, and
 * terminating it resumes the battle. The struct starts zeroed, so TimeScale is 0 until
 * SetTimeScale runs. GameInitializer sets it to 1 on first start, and Game.UpdateTimeScale
 * multiplies it into Time.timeScale. GameData.Save briefly clears UnlockAll and then restores it.
 */
using UnityEngine;

/// <summary>
/// ゲームデバッグ用
/// </summary>
public static class GameDebug
{
	struct Parameters
	{
		/// <summary>
		/// デバッグボタンの非表示
		/// </summary>
		public bool HideDebugButton;

		/// <summary>
		/// デバッグメニューの背景
		/// </summary>
		public bool DebugMenuBG;

		/// <summary>
		/// デバッグ描画
		/// </summary>
		public bool DebugRender;

		/// <summary>
		/// 全解放
		/// </summary>
		public bool UnlockAll;

		/// <summary>
		/// バトルデバッグ
		/// </summary>
		public bool BattleDebug;

		/// <summary>
		/// スキルのリキャストを無しにする
		/// </summary>
		public bool CutSkillRecast;

		/// <summary>
		/// Multiplier used by Game.UpdateTimeScale. A value of 0 stops game time just as pausing
		/// does.
		/// </summary>
		public float TimeScale;
	}

	private static Parameters sParameters;
	private static readonly string DEBUG_MENU_NAME = "Menu_Debug";
	private static readonly string DEBUG_RENDER_MENU_NAME = "Menu_DebugRender";
	
	/// <summary>
	/// デバッグメニューを起動する
	/// </summary>
	public static bool BootDebugMenu(GameObject iResumeObject)
	{
		bool lResult = UI_Manager.BootMenu(iResumeObject, DEBUG_MENU_NAME);

		// 起動できてバトル中ならバトルを一時停止する
		if (lResult && BattleManager.GetInstance() != null)
		{
			// The battle is paused only if the menu actually opened and a BattleManager instance
			// exists.
			BattleManager.Pause();
		}

		return lResult;
	}

	/// <summary>
	/// デバッグメニューを終了する
	/// </summary>
	public static void TerminateDebugMenu()
	{
		var lMenu = UI_Manager.GetMenu<ELEZ_Menu>(DEBUG_MENU_NAME, false);
		if (lMenu != null && lMenu.IsBoot())
		{
			// Only a menu that is booted gets terminated, and only then is the battle resumed.
			lMenu.Terminate();
			BattleManager.Resume();
		}
	}

	/// <summary>
	/// デバッグメニューが起動中かを返す
	/// </summary>
	public static bool IsDebugMenu()
	{
		var lMenu = UI_Manager.GetMenu<ELEZ_Menu>(DEBUG_MENU_NAME, false);
		return (lMenu != null) && lMenu.IsBoot();
	}

	/// <summary>
	/// デバッグ描画するか否かを設定する
	/// </summary>
	public static void SetDebugRender(bool iIsRender)
	{
		sParameters.DebugRender = iIsRender;
		// Enabling boots the render menu with no resume object. Disabling terminates that menu if
		// it exists.
		if (IsDebugRender())
		{
			UI_Manager.BootMenu(null, DEBUG_RENDER_MENU_NAME);
		}
		else
		{
			var lMenu = UI_Manager.GetMenu<ELEZ_Menu>(DEBUG_RENDER_MENU_NAME, false);
			if (lMenu != null)
			{
				lMenu.Terminate();
			}
		}
	}

	public static void SetHideDebugButton(bool iIs)
	{
		sParameters.HideDebugButton = iIs;
	}

	public static bool IsHideDebugButton()
	{
		return sParameters.HideDebugButton;
	}

	public static void SetDebugMenuBG(bool iIs)
	{
		sParameters.DebugMenuBG = iIs;
	}

	public static bool IsDebugMenuBG()
	{
		return sParameters.DebugMenuBG;
	}

	/// <summary>
	/// デバッグ描画するかを返す
	/// </summary>
	public static bool IsDebugRender()
	{
		return sParameters.DebugRender;
	}

	/// <summary>
	/// 全解放を設定する
	/// </summary>
	public static void SetUnlockAll(bool iIs)
	{
		// GameData.Save clears this while writing and then restores the earlier value.
		sParameters.UnlockAll = iIs;
	}

	/// <summary>
	/// 全解放かを返す
	/// </summary>
	public static bool IsUnlockAll()
	{
		return sParameters.UnlockAll;
	}
	
	/// <summary>
	/// バトルデバッグを設定する
	/// </summary>
	public static void SetBattleDebug(bool iIs)
	{
		sParameters.BattleDebug = iIs;
	}
	
	/// <summary>
	/// バトルデバッグかを返す
	/// </summary>
	public static bool IsBattleDebug()
	{
		return sParameters.BattleDebug;
	}
	
	/// <summary>
	/// スキルのリキャストを無しにするかを設定する
	/// </summary>
	public static void SetCutSkillRecast(bool iIs)
	{
		sParameters.CutSkillRecast = iIs;
	}
	
	/// <summary>
	/// スキルのリキャストを無しにするかを返す
	/// </summary>
	public static bool IsCutSkillRecast()
	{
		return sParameters.CutSkillRecast;
	}

	/// <summary>
	/// デバッグ用のTimescaleを設定する
	/// </summary>
	public static void SetTimeScale(float iScale)
	{
		sParameters.TimeScale = iScale;
	}

	/// <summary>
	/// デバッグ用のTimescaleを返す
	/// </summary>
	public static float GetTimeScale()
	{
		return sParameters.TimeScale;
	}
}
