/*
 * Shows the local player's level, experience as current/required, and a gauge of their ratio,
 * refreshing every frame when IsAutoUpdate is set.
 */
using UnityEngine;

public class UI_Level : MonoBehaviour
{
	[SerializeField] public bool		IsAutoUpdate;
	[SerializeField] public SpriteText	LevelValue;
	[SerializeField] public SpriteText	ExpValue;
	[SerializeField] public ELEZ_Gauge	ExpGauge;

	public void UpdateStatus()
	{
		Player lPlayer = Player.GetMyself();
		Level lLevel = Levels.GetLevel(lPlayer.GetLevel());

		float lRatio = 0;
		// A level that requires no experience shows an empty gauge instead of dividing by zero;
		// for example, 30 of 120 fills a quarter.
		if(lLevel.Exp > 0){ lRatio = (float)lPlayer.GetExp() / (float)lLevel.Exp; }

		LevelValue.Text = lPlayer.GetLevel().ToString();
		ExpValue.Text = string.Format("{0}/{1}", lPlayer.GetExp(), lLevel.Exp);
		ExpGauge.SetValue(lRatio);
	}

	void Update()
	{
		if(IsAutoUpdate){ UpdateStatus(); }
	}
}
