/*
 * Keeps daily-bonus state in static fields: the bonus list taken from the imported List, the date
 * last counted, how many bonuses may be collected (capped at one) and which entry is next. Update
 * rolls that state forward once a calendar day passes and saves. BootDailyBonusMenu opens the menu
 * only while a bonus is collectible, and PayDailyBonus grants the current entry and advances the
 * index. Initialize must run before any static getter that indexes sDailyBonuses.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

/// <summary>
/// デイリーボーナス処理用クラス
/// </summary>
public class DailyBonuses : XMLImportSingleton<DailyBonuses>
{
	private const int BONUS_COUNT_MAX = 1;		//ボーナス受領可能数MAX

	private const string BONUS_MENU_NAME = "Menu_DailyBonus";		//受け取りメニュー名

	/// <summary>デイリーボーナスリスト</summary>
	public DailyBonus[] List;

	/// <summary>初回刺激</summary>
	protected override void Initialize()
	{
		sDailyBonuses = List;

		// Dates are cut to midnight, so Update compares whole calendar days.
		sLastBonusDate = GetNowDate();		//現在日付に初期化
		sPayableBonusCount = BONUS_COUNT_MAX;		//最大数受け取りOKに
		sPayableBonusIndex = 0;
	}

	/// <summary>毎フレーム刺激</summary>
	private void Update()
	{
		DateTime aNow = GetNowDate();
		// The cast truncates; yesterday to today gives 1. A gap of zero or less, including a clock
		// set back, does nothing.
		int aPassedDays = (int)(aNow - sLastBonusDate).TotalDays;		//経過日数計算
		if (0 >= aPassedDays)
		{
			return;		//経過日がなければ何もしない
		}

		// Exactly one day keeps the streak index and adds one collectible bonus up to the cap; any
		// longer gap resets the index to the first entry. Example: last Monday, now Thursday,
		// gives 3 days, so the count becomes 1 and the index 0.
		if (1 == aPassedDays)
		{
			sPayableBonusCount = Mathf.Min(sPayableBonusCount + 1, BONUS_COUNT_MAX);		//経過日数加算して受け取り可能数加算
		}
		else
		{
			sPayableBonusCount = BONUS_COUNT_MAX;		//受け取り可能数をMAX値にセット
			sPayableBonusIndex = 0;		//受け取り日数を1日目に戻す
		}

		sLastBonusDate = aNow;		//今日を前回受け取った日付に設定
		
		GameData.Save(false);		//データセーブ
	}

	/// <summary>デイリーボーナス一覧取得</summary>
	private static DailyBonus[] sDailyBonuses = null;
	public static DailyBonus[] GetDailyBonuses()
	{
		return sDailyBonuses;
	}

	/// <summary>指定データ取得</summary>
	public static DailyBonus GetDailyBonus(int iIndex)
	{
		return (0 <= iIndex && iIndex < sDailyBonuses.Length) ? sDailyBonuses[iIndex] : null;
	}

	/// <summary>前回ボーナス受け取り日セット</summary>
	private static DateTime sLastBonusDate = DateTime.Now;
	public static void SetLastBonusDate(DateTime iDate)
	{
		sLastBonusDate = iDate;
	}

	/// <summary>前回ボーナス受け取り日取得</summary>
	public static DateTime GetLastBonusDate()
	{
		return sLastBonusDate;
	}

	/// <summary>現在の受け取り可能デイリーボーナス数セット</summary>
	private static int sPayableBonusCount = 0;
	public static void SetPayableBonusCount(int iCount)
	{
		sPayableBonusCount = Mathf.Clamp(iCount, 0, BONUS_COUNT_MAX);
	}

	/// <summary>現在の受け取り可能デイリーボーナス数取得</summary>
	public static int GetPayableBonusCount()
	{
		return sPayableBonusCount;
	}

	/// <summary>現在の受け取り可デイリーボーナスindexセット</summary>
	private static int sPayableBonusIndex = 0;
	public static void SetPayableBonusIndex(int iIndex)
	{
		// Clamped into the list range, so a stored index past the end lands on the last entry.
		sPayableBonusIndex = Mathf.Clamp(iIndex, 0, sDailyBonuses.Length - 1);
	}

	// <summary>現在の受け取り可デイリーボーナスindex取得</summary>
	public static int GetPayableBonusIndex()
	{
		return sPayableBonusIndex;
	}

	/// <summary>デイリーボーナス受け取りダイアログ起動</summary>
	public static bool BootDailyBonusMenu(GameObject iCaller)
	{
		if (GetPayableBonusCount() <= 0)
		{
			return false;
		}

		return UI_Manager.BootMenu(iCaller, BONUS_MENU_NAME);
	}

	/// <summary>デイリーボーナス収得処理</summary>
	public static DailyBonus PayDailyBonus()
	{
		//ボーナス設定
		DailyBonus aPayableBonus = GetDailyBonus(GetPayableBonusIndex());
		// An index outside the list yields null here, and the counters below still move.
		if (aPayableBonus != null)
		{
			foreach (DailyBonus.Bonus aBonus in aPayableBonus.Bonuses)
			{
				// Only SOUL and PORSION bonuses take effect; other types fall through the switch.
				switch (aBonus.BonusType)
				{
					case BonusType.SOUL :
						{
							Player aPlayer = Player.GetMyself();
							aPlayer.AddSoul(aBonus.BonusCount);
						}
						break;

					case BonusType.PORSION :
						{
							Porsion aPorsion = Porsions.GetPorsion(aBonus.BonusID);
							if (aPorsion != null)
							{
								aPorsion.AddPossessCount(aBonus.BonusCount);
							}
						}
						break;
				}
			}
		}

		//デイリーボーナス受け取り可能数を更新、1個減らす
		sPayableBonusCount = Mathf.Max(-- sPayableBonusCount, 0);

		//受け取り受け付けIdxを更新
		sPayableBonusIndex = ++ sPayableBonusIndex % sDailyBonuses.Length;

		// By now the count has dropped by one, floored at 0, and the index has wrapped modulo the
		// list length, so with seven entries index 6 becomes 0. The granted entry is returned to
		// the caller.
		return aPayableBonus;
	}

	/// <summary>当日デイリーボーナス受け取り日取得</summary>
	private static DateTime GetNowDate()
	{
		return DateTime.Now.Date;
	}
}
