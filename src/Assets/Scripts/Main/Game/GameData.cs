/*
 * Persists progress in PlayerPrefs. Load reads every key with a default and pushes the values into
 * Game, TutorialManager, SoundManager, DailyBonuses, the stage and equipment catalogs, Items,
 * Skills and the player. Save reads the same objects and writes the same keys. Each key is a
 * prefix, often formatted with a three-digit ID, joined to a key name, so both directions must
 * build keys identically. Initialize loads once, and pausing or quitting saves unless a battle is
 * running. Reset wipes all prefs, reloads defaults, keeps the sound volumes and force-saves.
 */
using UnityEngine;
using System;
using System.Globalization;

/// <summary>
/// ゲームのセーブデータ、情報クラス
/// </summary>
public class GameData : Singleton<GameData>
{
	// バージョン
	public const int MAJOR_VERSION = 0;
	public const int MINOR_VERSION = 1;

	// キー
	private const string KEY_MAJOR_VERSION = "MajorVersion";
	private const string KEY_MINOR_VERSION = "MinorVersion";
	private const string KEY_LANGUAGE = "Language";
	private const string KEY_TUTORIAL_ENABLED = "TutorialEnabled";
	/// <summary>
	/// {0:000} pads to three digits, so tutorial 5 is stored as TutorialID_005.
	/// </summary>
	private const string KEY_TUTORIAL_ID_FORMAT = "TutorialID_{0:000}";
	private const string KEY_IS_LANGUAGE_QUESTION = "IsLanguageQuestion";
	private const string KEY_IS_OPEN_REVIEW = "IsOpenReview";
	private const string KEY_IS_RELEASE_AD = "IsReleaseAd";
    private const string KEY_GAME_CLEAR = "GameClear";
    private const string KEY_GAME_ENDING = "GameEnding";
    private const string KEY_AUTO_AIM = "AutoAim";
	private const string KEY_QUALITY = "Quality";
	private const string KEY_BGM_VOLUME = "BGMVolume";
	private const string KEY_SE_VOLUME = "SEVolume";
    private const string KEY_ALL_STAGE_CLEAR = "AllStageClear";
	
	// 共通キー
	private const string KEY_INDEX = "Index";
	private const string KEY_LAST_DATE = "LastDate";
	private const string KEY_ID = "ID";
	private const string KEY_COUNT = "Count";
	private const string KEY_ACCUMULATED_COUNT = "AccumulatedCount";
	private const string KEY_UNLOCKED = "Unlocked";
	private const string KEY_UNLOCK_REQUEST = "UnlockRequest";
	private const string KEY_IS_NEW = "IsNew";
	private const string KEY_CLEAR_RANK = "ClearRank";
	private const string KEY_CURRENT_ID = "CurrentID";
	private const string KEY_CURRENT_LEVEL_ID = "CurrentLevelID";
	private const string KEY_LEVEL = "Level";
	private const string KEY_SOUL = "Soul";
	private const string KEY_ACCUMULATED_SOUL = "AccumulatedSoul";
	private const string KEY_BLADE_ID = "BladeID";
	private const string KEY_GRIP_ID = "GripID";
	private const string KEY_MASK_ID = "MaskID";
	private const string KEY_ROBE_ID = "RobeID";
	private const string KEY_ORB_ID_FORMAT = "OrbID_{0:000}";
	private const string KEY_SKILL_ID_FORMAT = "SkillID_{0:000}";
	private const string KEY_CLASS = "Class";
	private const string KEY_CLASS_MAX = "ClassMax";

	// プレフィックス
	private const string PREFIX_DAILY_BONUS = "DB_";
	/// <summary>
	/// Used without an ID for the current-stage key, giving ST_CurrentID.
	/// </summary>
	private const string PREFIX_STAGES = "ST_";
	/// <summary>
	/// Stage 3 yields ST_003_, so its unlocked flag lives under ST_003_Unlocked.
	/// </summary>
	private const string PREFIX_STAGE_FORMAT = "ST_{0:000}_";
	/// <summary>
	/// Stage 3, level 12 gives ST_003_LV_012_. IDs above 999 simply print more digits, such as
	/// 1000.
	/// </summary>
	private const string PREFIX_STAGE_LEVEL_FORMAT = "ST_{0:000}_LV_{1:000}_";
	private const string PREFIX_BLADE_FORMAT = "BL_{0:000}_";
	private const string PREFIX_GRIP_FORMAT = "GR_{0:000}_";
	private const string PREFIX_MASK_FORMAT = "MA_{0:000}_";
	private const string PREFIX_ROBE_FORMAT = "RB_{0:000}_";
	private const string PREFIX_ITEM_FORMAT = "IT_{0:000}_";
	private const string PREFIX_SKILL_FORMAT = "SK_{0:000}_";
	private const string PREFIX_PLAYER = "PL_";

	/// <summary>
	/// セーブデータのロード
	/// </summary>
	public static void Load()
	{
		//
		// データの読み込み
		//
		
		// Version
		int lDataMajorVer = GetInt(KEY_MAJOR_VERSION, MAJOR_VERSION);
		int lDataMinorVer = GetInt(KEY_MINOR_VERSION, MINOR_VERSION);

		// 言語
		Localize.SetLanguage(GetString(KEY_LANGUAGE, Localize.Language.JAPANESE.ToString()));

		// 言語質問フラグ
		Game.SetLanguageQuestion(GetBool(KEY_IS_LANGUAGE_QUESTION, false));

		// レビュー表示フラグ
		Game.SetOpenReview(GetBool(KEY_IS_OPEN_REVIEW, false));

		// 広告リリースフラグ
		Game.SetReleaseAd(GetBool(KEY_IS_RELEASE_AD, false));

        // ゲームクリアフラグ
        Game.SetClear(GetBool(KEY_GAME_CLEAR, false));

        // エンディング表示フラグ
        Game.SetEnding(GetBool(KEY_GAME_ENDING, false));

        // オートエイムのon/off
        Game.SetAutoAim(GetBool(KEY_AUTO_AIM, true));

		// チュートリアル有効フラグ
		TutorialManager.SetEnabled(GetBool(KEY_TUTORIAL_ENABLED, true));
			
		// チュートリアル完了フラグ
		foreach (TutorialID lID in Enum.GetValues(typeof(TutorialID)))
		{
			// Keys use the enum's integer value, so renumbering TutorialID would move saved
			// progress to different keys.
			string lKey = string.Format(KEY_TUTORIAL_ID_FORMAT, (int)lID);
			TutorialManager.SetFinish(lID, GetBool(lKey, false));
		}

		// サウンド（SE/BGM）ボリューム
		SoundManager.SetVolumeBGM(GetFloat(KEY_BGM_VOLUME, 0.8f));
		SoundManager.SetVolumeSE(GetFloat(KEY_SE_VOLUME, 1.0f));

		// デイリーボーナス
		DailyBonuses.SetPayableBonusCount(GetInt(PREFIX_DAILY_BONUS, KEY_COUNT, 1));
		DailyBonuses.SetPayableBonusIndex(GetInt(PREFIX_DAILY_BONUS, KEY_INDEX, 0));
		// A null default marks a missing key. An empty stored string is treated the same way and
		// leaves the bonus date untouched.
		string lLastBonusDate = GetString(PREFIX_DAILY_BONUS, KEY_LAST_DATE, null);
		if (lLastBonusDate != null && lLastBonusDate != string.Empty)
		{
			// Parsed with the invariant culture to match how Save formats the date. A malformed
			// string makes DateTime.Parse throw, and the rest of Load does not run.
			DailyBonuses.SetLastBonusDate(DateTime.Parse(lLastBonusDate, CultureInfo.InvariantCulture));
		}

		// ステージ
		foreach (var lStage in Stages.GetStages())
		{
			string lPrefix = string.Format(PREFIX_STAGE_FORMAT, lStage.ID);
			lStage.SetUnlockRequest(GetBool(lPrefix, KEY_UNLOCK_REQUEST, false));
			lStage.SetUnlocked(GetBool(lPrefix, KEY_UNLOCKED, false));
			lStage.SetNew(GetBool(lPrefix, KEY_IS_NEW, false));

			foreach (var lStageLevel in lStage.Levels)
			{
				string lPrefixLv = string.Format(PREFIX_STAGE_LEVEL_FORMAT, lStage.ID, lStageLevel.ID);
				lStageLevel.SetUnlocked(GetBool(lPrefixLv, KEY_UNLOCKED, false));
				lStageLevel.SetNew(GetBool(lPrefixLv, KEY_IS_NEW, false));
				// The clear rank is stored as the enum's name string and defaults to NONE.
				lStageLevel.SetClearRank(GetString(lPrefixLv, KEY_CLEAR_RANK, ClearRank.NONE.ToString()));
			}

			// ステージレベルは一つだけ開放しておく
			Stage.Level lFirstLevel = lStage.Levels[0];
			// Whatever the save holds, a first level that reads as locked is unlocked here. It is
			// marked new only when this forced unlock happens.
			if (!lFirstLevel.IsUnlocked())
			{
				lFirstLevel.SetUnlocked(true);
				lFirstLevel.SetNew(true);
			}

			// カレントステージレベル
			int lStageLevelID = GetInt(lPrefix, KEY_CURRENT_LEVEL_ID, 0);
			// When GetLevel returns null, as for a stale ID or the default 0 with no matching
			// level, the first level becomes current.
			var lStageLevel2 = lStage.GetLevel(lStageLevelID);
			lStage.SetCurrentLevel((lStageLevel2 != null)? lStageLevel2 : lFirstLevel);
		}
		// For a locked first stage, only the unlock-request flag is set here, not the unlocked
		// flag.
		if (Stages.GetStages()[0] != null && !Stages.GetStages()[0].IsUnlocked())
		{
			Stages.GetStages()[0].SetUnlockRequest(true);
		}
		// カレントステージ
		int lStageID = GetInt(PREFIX_STAGES, KEY_CURRENT_ID, 0);
		// Same fallback as for levels: an unmatched current stage ID selects the first stage.
		var lStage2 = Stages.GetStage(lStageID);
		Stages.SetCurrentStage((lStage2 != null)? lStage2 : Stages.GetStages()[0]);

		// ブレード
		foreach (var lBlade in Blades.GetBlades())
		{
			string lPrefix = string.Format(PREFIX_BLADE_FORMAT, lBlade.ID);
			lBlade.SetUnlocked(GetBool(lPrefix, KEY_UNLOCKED, false));
			lBlade.SetNew(GetBool(lPrefix, KEY_IS_NEW, false));
		}

		// The first blade is kept and used at the end of Load to fill an empty equipment slot. It
		// is unlocked if it reads as locked, but unlike stage levels its new flag is not set.
		var lFirstBlade = Blades.GetBlades()[0];
		if (!lFirstBlade.IsUnlocked())
		{
			lFirstBlade.SetUnlocked(true);
		}

		// グリップ
		foreach (var lGrip in Grips.GetGrips())
		{
			string lPrefix = string.Format(PREFIX_GRIP_FORMAT, lGrip.ID);
			lGrip.SetUnlocked(GetBool(lPrefix, KEY_UNLOCKED, false));
			lGrip.SetNew(GetBool(lPrefix, KEY_IS_NEW, false));
		}

		// Because Grip.IsUnlocked also returns true under debug unlock-all, with that switch on
		// the stored flag is left as loaded.
		var lFirstGrip = Grips.GetGrips()[0];
		if (!lFirstGrip.IsUnlocked())
		{
			lFirstGrip.SetUnlocked(true);
		}

		// 仮面
		foreach (var lMask in Masks.GetMasks())
		{
			string lPrefix = string.Format(PREFIX_MASK_FORMAT, lMask.ID);
			lMask.SetUnlocked(GetBool(lPrefix, KEY_UNLOCKED, false));
			lMask.SetNew(GetBool(lPrefix, KEY_IS_NEW, false));
		}
		
		var lFirstMask = Masks.GetMasks()[0];
		if (!lFirstMask.IsUnlocked())
		{
			lFirstMask.SetUnlocked(true);
		}

		// ローブ
		foreach (var lRobe in Robes.GetRobes())
		{
			string lPrefix = string.Format(PREFIX_ROBE_FORMAT, lRobe.ID);
			lRobe.SetUnlocked(GetBool(lPrefix, KEY_UNLOCKED, false));
			lRobe.SetNew(GetBool(lPrefix, KEY_IS_NEW, false));
		}
		
		var lFirstRobe = Robes.GetRobes()[0];
		if (!lFirstRobe.IsUnlocked())
		{
			lFirstRobe.SetUnlocked(true);
		}

        // アイテムの所持数
		foreach (var lItem in Items.GetItems())
		{
			string lPrefix = string.Format(PREFIX_ITEM_FORMAT, lItem.ID);
			lItem.SetPossessCount(GetInt(lPrefix, KEY_COUNT, 0));
			lItem.SetAccumulatedCount(GetInt(lPrefix, KEY_ACCUMULATED_COUNT, 0));
		}

		// スキル
		foreach (var lSkill in Skills.GetSkills())
		{
			string lPrefix = string.Format(PREFIX_SKILL_FORMAT, lSkill.ID);
			lSkill.SetLevel(GetInt(lPrefix, KEY_LEVEL, 0));
		}
		Skills.CalculateLearningRate();

		// プレイヤー
		var lPlayer = Player.GetMyself();
		lPlayer.SetSoul(GetInt(PREFIX_PLAYER, KEY_SOUL, 0));
		lPlayer.SetAccumulatedSoul(GetInt(PREFIX_PLAYER, KEY_ACCUMULATED_SOUL, 0));
		// The class is read as an int; Save casts GetClass() to int so the two match.
		lPlayer.SetClass(GetInt(PREFIX_PLAYER, KEY_CLASS, 0));
		lPlayer.SetClassMax(GetInt(PREFIX_PLAYER, KEY_CLASS_MAX, 0));
		lPlayer.SetNewClass(GetBool(PREFIX_PLAYER, KEY_IS_NEW, false));
		lPlayer.SetBladeID(GetInt(PREFIX_PLAYER, KEY_BLADE_ID, 0));
		lPlayer.SetGripID(GetInt(PREFIX_PLAYER, KEY_GRIP_ID, 0));
		lPlayer.SetMaskID(GetInt(PREFIX_PLAYER, KEY_MASK_ID, 0));
		lPlayer.SetRobeID(GetInt(PREFIX_PLAYER, KEY_ROBE_ID, 0));

		// 装備スキル
		for (int i = 0; i < Player.SKILL_SLOT_MAX; ++i)
		{
			string lSkillKey = string.Format(KEY_SKILL_ID_FORMAT, i);
			// Slots 0 to SKILL_SLOT_MAX-1 are stored as PL_SkillID_000, PL_SkillID_001 and so on,
			// each defaulting to 0.
			lPlayer.SetSkillID(i, GetInt(PREFIX_PLAYER, lSkillKey, 0));
		}
			
		// 取りこぼれがあったら再設定しておく
		if (lPlayer.GetBladeID() == 0) { lPlayer.SetBlade(lFirstBlade); }
		// An ID of 0 is also the default for a missing key. Such a slot gets the first entry of
		// its catalog.
		if (lPlayer.GetGripID() == 0) { lPlayer.SetGrip(lFirstGrip); }
		if (lPlayer.GetMaskID() == 0) { lPlayer.SetMask(lFirstMask); }
		if (lPlayer.GetRobeID() == 0) { lPlayer.SetRobe(lFirstRobe); }
	}

	/// <summary>
	/// セーブデータのセーブ
	/// </summary>
	public static void Save(bool iIsForce)
	{
		// セーブ中は全解放を無効にする
		bool lIsUnlock = GameDebug.IsUnlockAll();
		// Unlock-all is switched off so IsUnlocked reports the real flags while they are written.
		// Both exit paths restore the previous value.
		GameDebug.SetUnlockAll(false);

		// バトル中はセーブしない
		if (!iIsForce && SceneManager.GetCurrentScene() == Game.Scene.BATTLE)
		{
			// Unless forced, nothing is written while the current scene is BATTLE. The pause and
			// quit callbacks pass false; Reset passes true.
			GameDebug.SetUnlockAll(lIsUnlock);
			return;
		}

		//
		// データの書き込み
		//
		
		// Version
		SetInt(KEY_MAJOR_VERSION, MAJOR_VERSION);
		SetInt(KEY_MINOR_VERSION, MINOR_VERSION);

		// 言語
		SetString(KEY_LANGUAGE, Localize.GetLanguage().ToString());

		// 言語質問フラグ
		SetBool(KEY_IS_LANGUAGE_QUESTION, Game.IsLanguageQuestion());

		// レビュー表示フラグ
		SetBool(KEY_IS_OPEN_REVIEW, Game.IsOpenReview());

		// 広告リリースフラグ
		SetBool(KEY_IS_RELEASE_AD, Game.IsReleaseAd());

        // ゲームクリアフラグ
        SetBool(KEY_GAME_CLEAR, Game.IsClear());

        // エンディング表示フラグ
        SetBool(KEY_GAME_ENDING, Game.IsEnding());

        // オートエイムのon/off
        SetBool(KEY_AUTO_AIM, Game.IsAutoAim());

		// チュートリアル有効フラグ
		SetBool(KEY_TUTORIAL_ENABLED, TutorialManager.IsEnabled());
		
		// チュートリアル完了フラグ
		foreach (TutorialID lID in Enum.GetValues(typeof(TutorialID)))
		{
			string lKey = string.Format(KEY_TUTORIAL_ID_FORMAT, (int)lID);
			SetBool(lKey, TutorialManager.IsFinish(lID));
		}

		// サウンド（SE/BGM）ボリューム
		SetFloat(KEY_BGM_VOLUME, SoundManager.GetVolumeBGM());
		SetFloat(KEY_SE_VOLUME, SoundManager.GetVolumeSE());

		// デイリーボーナス
		SetString(PREFIX_DAILY_BONUS, KEY_LAST_DATE, DailyBonuses.GetLastBonusDate().ToString(CultureInfo.InvariantCulture));
		SetInt(PREFIX_DAILY_BONUS, KEY_COUNT, DailyBonuses.GetPayableBonusCount());
		SetInt(PREFIX_DAILY_BONUS, KEY_INDEX, DailyBonuses.GetPayableBonusIndex());

		// ステージ
		foreach (var lStage in Stages.GetStages())
		{
			string lPrefix = string.Format(PREFIX_STAGE_FORMAT, lStage.ID);
			SetBool(lPrefix, KEY_UNLOCK_REQUEST, lStage.IsUnlockRequest());
			SetBool(lPrefix, KEY_UNLOCKED, lStage.IsUnlocked());
			SetBool(lPrefix, KEY_IS_NEW, lStage.IsNew());
			
			foreach (var lStageLevel in lStage.Levels)
			{
				string lPrefixLv = string.Format(PREFIX_STAGE_LEVEL_FORMAT, lStage.ID, lStageLevel.ID);
				SetBool(lPrefixLv, KEY_UNLOCKED, lStageLevel.IsUnlocked());
				SetBool(lPrefixLv, KEY_IS_NEW, lStageLevel.IsNew());
				SetString(lPrefixLv, KEY_CLEAR_RANK, lStageLevel.GetClearRank().ToString());
			}
			
			// カレントステージレベル
			var lStageLevel2 = lStage.GetCurrentLevel();
			// A null current level is saved as 0, which Load resolves through GetLevel or the
			// first-level fallback.
			SetInt(lPrefix, KEY_CURRENT_LEVEL_ID, (lStageLevel2 != null)? lStageLevel2.ID : 0);
		}
		// カレントステージ
		var lStage2 = Stages.GetCurrentStage();
		// A null current stage is saved as 0 and resolved the same way on load.
		SetInt(PREFIX_STAGES, KEY_CURRENT_ID, (lStage2 != null)? lStage2.ID : 0);

		// ブレード
		foreach (var lBlade in Blades.GetBlades())
		{
			string lPrefix = string.Format(PREFIX_BLADE_FORMAT, lBlade.ID);
			SetBool(lPrefix, KEY_UNLOCKED, lBlade.IsUnlocked());
            SetBool(lPrefix, KEY_IS_NEW, lBlade.IsNew());
		}

		// グリップ
		foreach (var lGrip in Grips.GetGrips())
		{
			string lPrefix = string.Format(PREFIX_GRIP_FORMAT, lGrip.ID);
			SetBool(lPrefix, KEY_UNLOCKED, lGrip.IsUnlocked());
            SetBool(lPrefix, KEY_IS_NEW, lGrip.IsNew());
		}

		// 仮面
		foreach (var lMask in Masks.GetMasks())
		{
			string lPrefix = string.Format(PREFIX_MASK_FORMAT, lMask.ID);
			SetBool(lPrefix, KEY_UNLOCKED, lMask.IsUnlocked());
			SetBool(lPrefix, KEY_IS_NEW, lMask.IsNew());
		}

		// ローブ
		foreach (var lRobe in Robes.GetRobes())
		{
			string lPrefix = string.Format(PREFIX_ROBE_FORMAT, lRobe.ID);
			SetBool(lPrefix, KEY_UNLOCKED, lRobe.IsUnlocked());
			SetBool(lPrefix, KEY_IS_NEW, lRobe.IsNew());
		}

        // アイテムの所持数
		foreach (var lItem in Items.GetItems())
		{
			string lPrefix = string.Format(PREFIX_ITEM_FORMAT, lItem.ID);
			SetInt(lPrefix, KEY_COUNT, lItem.GetPossessCount());
			SetInt(lPrefix, KEY_ACCUMULATED_COUNT, lItem.GetAccumulatedCount());
		}

		// スキル
		foreach (Skill skill in Skills.GetSkills())
		{
			string lPrefix = string.Format(PREFIX_SKILL_FORMAT, skill.ID);
			SetInt(lPrefix, KEY_LEVEL, skill.GetLevel());
		}

		// プレイヤー
		var lPlayer = Player.GetMyself();
		SetInt(PREFIX_PLAYER, KEY_SOUL, lPlayer.GetSoul());
		SetInt(PREFIX_PLAYER, KEY_ACCUMULATED_SOUL, lPlayer.GetAccumulatedSoul());
		// Enum values are stored as ints and read back through GetInt by the Set methods in Load.
		SetInt(PREFIX_PLAYER, KEY_CLASS, (int)lPlayer.GetClass());
		SetInt(PREFIX_PLAYER, KEY_CLASS_MAX, (int)lPlayer.GetClassMax());
		SetBool(PREFIX_PLAYER, KEY_IS_NEW, lPlayer.IsNewClass());
		SetInt(PREFIX_PLAYER, KEY_BLADE_ID, lPlayer.GetBladeID());
		SetInt(PREFIX_PLAYER, KEY_GRIP_ID, lPlayer.GetGripID());
		SetInt(PREFIX_PLAYER, KEY_MASK_ID, lPlayer.GetMaskID());
		SetInt(PREFIX_PLAYER, KEY_ROBE_ID, lPlayer.GetRobeID());

		// 装備スキル
		for (int i = 0; i < Player.SKILL_SLOT_MAX; ++i)
		{
			string lSkillKey = string.Format(KEY_SKILL_ID_FORMAT, i);
			SetInt(PREFIX_PLAYER, lSkillKey, lPlayer.GetSkillID(i));
		}

		// Flushes every value set above to persistent storage at once.
		PlayerPrefs.Save();

		// 元に戻す
		GameDebug.SetUnlockAll(lIsUnlock);
	}

	/// <summary>
	/// セーブデータのリセット
	/// </summary>
	public static void Reset()
	{
		// リセットしないデータは退避しておく
		float lBGMVol = SoundManager.GetVolumeBGM();
		float lSEVol = SoundManager.GetVolumeSE();
		
		// DeleteAll clears every PlayerPrefs key, including any that this class does not write.
		PlayerPrefs.DeleteAll();
		// Loading from empty prefs applies every default, including the forced first unlocks and
		// the fallback selections.
		Load();
		
		// Volumes are restored after Load, which would otherwise have reset them to 0.8 and 1.0.
		SoundManager.SetVolumeBGM(lBGMVol);
		SoundManager.SetVolumeSE(lSEVol);
		// Forced, so the reset is written even during a battle.
		Save(true);
	}

	/// <summary>
	/// 初期化
	/// </summary>
	protected override void Initialize()
	{
		Load();
	}

	/// <summary>
	/// Saves when the app goes to the background; returning from the background saves nothing.
	/// </summary>
	private void OnApplicationPause(bool iIsPause)
	{
		if (iIsPause)
		{
            Save(false);
		}
	}

	private void OnApplicationQuit()
	{
        Save(false);
	}

	///////////////////////
	//// private
	///////////////////////

	#region SetValue
	private static void SetInt(string iKey, int iValue)
	{
		PlayerPrefs.SetInt(iKey, iValue);
	}

	private static void SetBool(string iKey, bool iValue)
	{
		// Booleans are stored as 1 or 0. GetBool treats any nonzero value as true.
		SetInt(iKey, iValue ? 1 : 0);
	}

	private static void SetFloat(string iKey, float iValue)
	{
		PlayerPrefs.SetFloat(iKey, iValue);
	}
	
	private static void SetString(string iKey, string iValue)
	{
		PlayerPrefs.SetString(iKey, iValue);
	}

	private static void SetInt(string iPrefix, string iKey, int iValue)
	{
		// Prefix and key are joined with no separator, so each prefix format carries its own
		// trailing underscore.
		SetInt(iPrefix + iKey, iValue);
	}

	private static void SetBool(string iPrefix, string iKey, bool iValue)
	{
		SetBool(iPrefix + iKey, iValue);
	}

	private static void SetFloat(string iPrefix, string iKey, float iValue)
	{
		SetFloat(iPrefix + iKey, iValue);
	}
	
	private static void SetString(string iPrefix, string iKey, string iValue)
	{
		SetString(iPrefix + iKey, iValue);
	}
	#endregion

	#region GetValue
	private static int GetInt(string iKey, int iDefault)
	{
		return PlayerPrefs.GetInt(iKey, iDefault);
	}
	
	private static bool GetBool(string iKey, bool iDefault)
	{
		// The bool default is turned into 1 or 0 so a missing key returns that default.
		return GetInt(iKey, iDefault ? 1 : 0) != 0;
	}

	private static float GetFloat(string iKey, float iDefault)
	{
		return PlayerPrefs.GetFloat(iKey, iDefault);
	}
	
	private static string GetString(string iKey, string iDefault)
	{
		return PlayerPrefs.GetString(iKey, iDefault);
	}

	private static int GetInt(string iPrefix, string iKey, int iDefault)
	{
		return GetInt(iPrefix + iKey, iDefault);
	}
	
	private static bool GetBool(string iPrefix, string iKey, bool iDefault)
	{
		return GetBool(iPrefix + iKey, iDefault);
	}
	
	private static float GetFloat(string iPrefix, string iKey, float iDefault)
	{
		return GetFloat(iPrefix + iKey, iDefault);
	}
	
	private static string GetString(string iPrefix, string iKey, string iDefault)
	{
		return GetString(iPrefix + iKey, iDefault);
	}
	#endregion
}
