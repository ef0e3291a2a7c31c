// Stand-in for the game's achievement plug-in (Google Play Games / Game Center sign-in). There is no sign-in service
// here: Authenticate is recorded and never signs in, so the achievements screen is never shown.
public static class AchievementManager
{
	/// Times sign-in was asked for (the host and tests read it).
	public static int AuthenticateCount;

	public static bool IsAuthorized()
	{
		return false;
	}

	public static void Authenticate()
	{
		AuthenticateCount++;
	}

	public static void ShowAchievementsUI()
	{
	}
}
