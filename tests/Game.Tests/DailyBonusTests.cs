/*
 * Each test drives a GameRun from the title to the main menu and checks the daily bonus menu, the
 * reward dialog and the saved DB_LastDate, DB_Count and DB_Index values. StartMain seeds a veteran
 * player whose last bonus day lies a given number of days back, then shows the result after
 * tapping Selected and then OK. The last test changes the thread's culture between saving and
 * reading the date and restores it at the end.
 */
using System;
using System.Globalization;
using System.IO;
using Xunit;

public class DailyBonusTests
{
	/// <summary>
	/// Starts a player past the tutorial whose last bonus day was iDaysAgo days ago, and goes to the main menu.
	/// </summary>
	private static GameRun StartMain(int iDaysAgo, int iCount, int iIndex)
	{
		// The date is written with the invariant culture, month first, and at midnight, so the
		// game reads it as a whole day iDaysAgo before today.
		GameRun lRun = GameRun.StartVeteran("string\tDB_LastDate\t" + DateTime.Now.Date.AddDays(-iDaysAgo).ToString(CultureInfo.InvariantCulture),
			"int\tDB_Count\t" + iCount, "int\tDB_Index\t" + iIndex);
		lRun.Run("wait 3", "tap Start", "wait 2");
		return lRun;
	}

	[Fact]
	public void ANewPlayersMainOpensTheFirstDayAndOnlyTodaysEntryPays()
	{
		GameRun lRun = new GameRun();
		string lMain = lRun.Run("wait 3", "tap OK", "wait 0.5", "tap Start", "wait 1", "tap No", "wait 4", "screen");
		Assert.Contains("menus: Menu_Main, Menu_DailyBonus\n", lMain);
		Assert.Contains("buttons: AimMode, Back, Soul, Status, Skill, Stage, Option, Background, Selected, Background,", lMain);

		// Tapping Background pays nothing and leaves the bonus menu open; only Selected pays.
		Assert.Contains("menus: Menu_Main, Menu_DailyBonus\n", lRun.Run("tap Background", "wait 0.5", "screen"));
		string lPaid = lRun.Run("tap Selected", "wait 2.5", "screen");
		Assert.Contains("Dialog_Common/Message: 100ソウルを受け取りました！", lPaid);

		Assert.Contains("menus: Menu_Main\n", lRun.Run("tap OK", "wait 0.6", "screen", "quit"));
		// On the first day the count stays at 0 while the index moves to 1. The next test starts
		// from exactly these values.
		Assert.Contains("int\tPL_AccumulatedSoul\t100", lRun.Prefs);
		Assert.Contains("int\tDB_Count\t0", lRun.Prefs);
		Assert.Contains("int\tDB_Index\t1", lRun.Prefs);
		Assert.Equal(0, lRun.Errors);
	}

	[Fact]
	public void TheNextDayOpensTheNextEntry()
	{
		GameRun lRun = StartMain(1, 0, 1);
		Assert.Contains("menus: Menu_Main, Menu_DailyBonus\n", lRun.Run("screen"));
		// Reaching the main menu on the next day already raised the count from 0 to 1, before
		// anything is tapped.
		Assert.Contains("int\tDB_Count\t1", lRun.Prefs);
		Assert.Contains("Dialog_Common/Message: 生命のポーションを受け取りました！", lRun.Run("tap Selected", "wait 2.5", "screen"));
		lRun.Run("tap OK", "wait 0.6", "quit");
		Assert.Contains("int\tDB_Index\t2", lRun.Prefs);
		Assert.Equal(0, lRun.Errors);
	}

	[Fact]
	public void AMissedDayStartsTheRunAgainFromTheFirstEntry()
	{
		// From index 3 with two days gone, the first entry's 100 soul is paid and the index goes
		// back to 1.
		GameRun lRun = StartMain(2, 0, 3);
		Assert.Contains("Dialog_Common/Message: 100ソウルを受け取りました！", lRun.Run("tap Selected", "wait 2.5", "screen"));
		lRun.Run("tap OK", "wait 0.6", "quit");
		Assert.Contains("int\tDB_Index\t1", lRun.Prefs);
		Assert.Equal(0, lRun.Errors);
	}

	[Fact]
	public void TheLastBonusDayReadsTheSameAfterTheRegionalDateFormatChanged()
	{
		CultureInfo lOriginal = CultureInfo.CurrentCulture;
		// InvariantCulture is read-only, so a clone is needed before its short date pattern can be
		// changed.
		CultureInfo lDayFirst = (CultureInfo)CultureInfo.InvariantCulture.Clone();
		lDayFirst.DateTimeFormat.ShortDatePattern = "dd/MM/yyyy";
		try
		{
			// 25 January, saved where the month comes first, read where the day comes first: a missed day.
			CultureInfo.CurrentCulture = lDayFirst;
			GameRun lRun = GameRun.StartVeteran("string\tDB_LastDate\t01/25/2026 00:00:00");
			lRun.Run("wait 3", "tap Start", "wait 2");
			Assert.Contains("Dialog_Common/Message: 100ソウルを受け取りました！", lRun.Run("tap Selected", "wait 2.5", "screen"));
			lRun.Run("tap OK", "wait 0.6", "quit");
			Assert.Equal(0, lRun.Errors);

			// Today's bonus, saved there, reads as today where the month comes first.
			CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
			// A second GameRun on the first run's prefs file reads the date saved under the
			// day-first culture.
			Assert.Contains("menus: Menu_Main\n", new GameRun(lRun.PrefsPath).Run("wait 3", "tap Start", "wait 2", "screen"));
		}
		finally
		{
			// Restored in finally so that a failed assertion does not leave the culture changed
			// for later tests on this thread.
			CultureInfo.CurrentCulture = lOriginal;
		}
	}
}
