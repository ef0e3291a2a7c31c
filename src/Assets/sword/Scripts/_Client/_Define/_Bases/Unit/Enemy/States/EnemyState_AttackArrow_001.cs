/******************************************
 *	敵ユニットクラス：通常弓矢状態
 ******************************************/
public class EnemyState_AttackArrow_001 : EnemyState_AttackArrow
{
	/**
	 * コンストラクタ
	 */
	public EnemyState_AttackArrow_001() : base("Arrow_001")
	{
	}
}
