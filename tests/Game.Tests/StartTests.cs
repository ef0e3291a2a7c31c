using Xunit;

public class StartTests
{
	[Fact]
	public void FirstStartAsksTheLanguageAndASecondStartDoesNot()
	{
		GameRun lRun = new GameRun();
		string lTitle = lRun.Run("wait 3", "screen");
		Assert.Contains("scene: TITLE", lTitle);
		Assert.Contains("menus: Menu_Title, Menu_Language", lTitle);
		Assert.Contains("Copyright: © サマータイムスタジオ", lTitle);
		// A tap with no target is answered with "bad command".
		Assert.StartsWith("bad command: tap ", lRun.Run("tap"));

		string lEnglish = lRun.Run("tap English", "tap OK", "wait 0.5", "screen", "quit");
		Assert.Contains("menus: Menu_Title\n", lEnglish);
		Assert.Contains("string\tLanguage\tENGLISH", lRun.Prefs);
		Assert.Equal(0, lRun.Errors);

		string lSecond = new GameRun(lRun.PrefsPath).Run("wait 3", "screen");
		Assert.Contains("menus: Menu_Title\n", lSecond);
		Assert.Contains("Copyright: © Summer Time Studio", lSecond);
	}
}
