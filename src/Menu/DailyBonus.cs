using UnityEngine;

// デイリーボーナス
[System.Serializable]
public class DailyBonus
{
	// 報酬アイテム
	[System.Serializable]
	public class Bonus
	{
		public BonusType BonusType; // 報酬の種類
		public int BonusID; // 報酬の識別情報
		public int BonusCount; // 報酬の数量
	}

	/// <summary>
	/// Nothing here validates values. Readers must cope with an empty Bonuses array.
	/// </summary>
	public int ID; // ボーナスID
	public Localize.String Name; // ボーナス名
	public Localize.String Description; // 説明
	public int TreasureID; // 報酬宝箱内容ID
	public int TreasureBoxID; // 報酬宝箱ID
	public Bonus[] Bonuses; // 報酬
}
