/// <summary>
/// BGM の種類.
/// </summary>
public enum BGM
{
	NONE,
	TITLE,
	BGM_MAIN,
	STATUS,
	BGM_SKILL,
	STAGE_SELECT,
	BATTLE,
	RESULT_GAMEOVER,
	VOCL_CREDITS = TITLE,	// タイトルとクレジットは同じ曲(続けて流れる)
}
