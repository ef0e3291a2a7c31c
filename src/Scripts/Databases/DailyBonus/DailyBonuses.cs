using UnityEngine;

using System;
using System.Collections.Generic;

/// <summary>
/// ãƒ‡ã‚¤ãƒªãƒ¼ãƒœãƒ¼ãƒŠã‚¹å‡¦ç†ç”¨ã‚¯ãƒ©ã‚¹
/// </summary>
public class DailyBonuses : XMLImportSingleton<DailyBonuses>
{
	private const int BONUS_COUNT_MAX = 1;		//ãƒœãƒ¼ãƒŠã‚¹å—é ˜å¯èƒ½æ•°MAX

	private const string BONUS_MENU_NAME = "Menu_DailyBonus";		//å—ã‘å–ã‚Šãƒ¡ãƒ‹ãƒ¥ãƒ¼å

	/// <summary>ãƒ‡ã‚¤ãƒªãƒ¼ãƒœãƒ¼ãƒŠã‚¹ãƒªã‚¹ãƒˆ</summary>
	public DailyBonus[] List;

	/// <summary>åˆå›åˆºæ¿€</summary>
	protected override void Initialize()
	{
		sDailyBonuses = List;

		sLastBonusDate = GetNowDate();		//ç¾åœ¨æ—¥ä»˜ã«åˆæœŸåŒ–
		sPayableBonusCount = BONUS_COUNT_MAX;		//æœ€å¤§æ•°å—ã‘å–ã‚ŠOKã«
		sPayableBonusIndex = 0;
	}

	/// <summary>æ¯Žãƒ•ãƒ¬ãƒ¼ãƒ åˆºæ¿€</summary>
	private void Update()
	{
		DateTime aNow = GetNowDate();
		int aPassedDays = (int)(aNow - sLastBonusDate).TotalDays;		//çµŒéŽæ—¥æ•°è¨ˆç®—
		if (0 >= aPassedDays)
		{
			return;		//çµŒéŽæ—¥ãŒãªã‘ã‚Œã°ä½•ã‚‚ã—ãªã„
		}

		if (1 == aPassedDays)
		{
			sPayableBonusCount = Mathf.Min(sPayableBonusCount + 1, BONUS_COUNT_MAX);		//çµŒéŽæ—¥æ•°åŠ ç®—ã—ã¦å—ã‘å–ã‚Šå¯èƒ½æ•°åŠ ç®—
		}
		else
		{
			sPayableBonusCount = BONUS_COUNT_MAX;		//å—ã‘å–ã‚Šå¯èƒ½æ•°ã‚’MAXå€¤ã«ã‚»ãƒƒãƒˆ
			sPayableBonusIndex = 0;		//å—ã‘å–ã‚Šæ—¥æ•°ã‚’1æ—¥ç›®ã«æˆ»ã™
		}

		sLastBonusDate = aNow;		//ä»Šæ—¥ã‚’å‰å›žå—ã‘å–ã£ãŸæ—¥ä»˜ã«è¨­å®š
		
		GameData.Save(false);		//ãƒ‡ãƒ¼ã‚¿ã‚»ãƒ¼ãƒ–
	}

	/// <summary>ãƒ‡ã‚¤ãƒªãƒ¼ãƒœãƒ¼ãƒŠã‚¹ä¸€è¦§å–å¾—</summary>
	private static DailyBonus[] sDailyBonuses = null;
	public static DailyBonus[] GetDailyBonuses()
	{
		return sDailyBonuses;
	}

	/// <summary>æŒ‡å®šãƒ‡ãƒ¼ã‚¿å–å¾—</summary>
	public static DailyBonus GetDailyBonus(int iIndex)
	{
		return (0 <= iIndex && iIndex < sDailyBonuses.Length) ? sDailyBonuses[iIndex] : null;
	}

	/// <summary>å‰å›žãƒœãƒ¼ãƒŠã‚¹å—ã‘å–ã‚Šæ—¥ã‚»ãƒƒãƒˆ</summary>
	private static DateTime sLastBonusDate = DateTime.Now;
	public static void SetLastBonusDate(DateTime iDate)
	{
		sLastBonusDate = iDate;
	}

	/// <summary>å‰å›žãƒœãƒ¼ãƒŠã‚¹å—ã‘å–ã‚Šæ—¥å–å¾—</summary>
	public static DateTime GetLastBonusDate()
	{
		return sLastBonusDate;
	}

	/// <summary>ç¾åœ¨ã®å—ã‘å–ã‚Šå¯èƒ½ãƒ‡ã‚¤ãƒªãƒ¼ãƒœãƒ¼ãƒŠã‚¹æ•°ã‚»ãƒƒãƒˆ</summary>
	private static int sPayableBonusCount = 0;
	public static void SetPayableBonusCount(int iCount)
	{
		sPayableBonusCount = Mathf.Clamp(iCount, 0, BONUS_COUNT_MAX);
	}

	/// <summary>ç¾åœ¨ã®å—ã‘å–ã‚Šå¯èƒ½ãƒ‡ã‚¤ãƒªãƒ¼ãƒœãƒ¼ãƒŠã‚¹æ•°å–å¾—</summary>
	public static int GetPayableBonusCount()
	{
		return sPayableBonusCount;
	}

	/// <summary>ç¾åœ¨ã®å—ã‘å–ã‚Šå¯ãƒ‡ã‚¤ãƒªãƒ¼ãƒœãƒ¼ãƒŠã‚¹indexã‚»ãƒƒãƒˆ</summary>
	private static int sPayableBonusIndex = 0;
	public static void SetPayableBonusIndex(int iIndex)
	{
		sPayableBonusIndex = Mathf.Clamp(iIndex, 0, sDailyBonuses.Length - 1);
	}

	// <summary>ç¾åœ¨ã®å—ã‘å–ã‚Šå¯ãƒ‡ã‚¤ãƒªãƒ¼ãƒœãƒ¼ãƒŠã‚¹indexå–å¾—</summary>
	public static int GetPayableBonusIndex()
	{
		return sPayableBonusIndex;
	}

	/// <summary>ãƒ‡ã‚¤ãƒªãƒ¼ãƒœãƒ¼ãƒŠã‚¹å—ã‘å–ã‚Šãƒ€ã‚¤ã‚¢ãƒ­ã‚°èµ·å‹•</summary>
	public static bool BootDailyBonusMenu(GameObject iCaller)
	{
		if (GetPayableBonusCount() <= 0)
		{
			return false;
		}

		return UI_Manager.BootMenu(iCaller, BONUS_MENU_NAME);
	}

	/// <summary>ãƒ‡ã‚¤ãƒªãƒ¼ãƒœãƒ¼ãƒŠã‚¹åŽå¾—å‡¦ç†</summary>
	public static DailyBonus PayDailyBonus()
	{
		//ãƒœãƒ¼ãƒŠã‚¹è¨­å®š
		DailyBonus aPayableBonus = GetDailyBonus(GetPayableBonusIndex());
		if (aPayableBonus != null)
		{
			foreach (DailyBonus.Bonus aBonus in aPayableBonus.Bonuses)
			{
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

		//ãƒ‡ã‚¤ãƒªãƒ¼ãƒœãƒ¼ãƒŠã‚¹å—ã‘å–ã‚Šå¯èƒ½æ•°ã‚’æ›´æ–°ã€1å€‹æ¸›ã‚‰ã™
		sPayableBonusCount = Mathf.Max(-- sPayableBonusCount, 0);

		//å—ã‘å–ã‚Šå—ã‘ä»˜ã‘Idxã‚’æ›´æ–°
		sPayableBonusIndex = ++ sPayableBonusIndex % sDailyBonuses.Length;

		return aPayableBonus;
	}

	/// <summary>å½“æ—¥ãƒ‡ã‚¤ãƒªãƒ¼ãƒœãƒ¼ãƒŠã‚¹å—ã‘å–ã‚Šæ—¥å–å¾—</summary>
	private static DateTime GetNowDate()
	{
		return DateTime.Now.Date;
	}
}
