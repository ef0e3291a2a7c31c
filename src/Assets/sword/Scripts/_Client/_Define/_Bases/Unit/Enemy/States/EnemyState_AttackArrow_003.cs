/******************************************
 *	敵ユニットクラス：通常弓矢状態
 ******************************************/
public class EnemyState_AttackArrow_003 : EnemyState_AttackArrow
{
	/**
	 * コンストラクタ
	 */
	public EnemyState_AttackArrow_003() : base("Arrow_003")
	{
	}
}
