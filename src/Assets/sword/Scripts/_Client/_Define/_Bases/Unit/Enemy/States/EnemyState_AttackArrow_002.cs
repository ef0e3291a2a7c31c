/******************************************
 *	敵ユニットクラス：通常弓矢状態
 ******************************************/
public class EnemyState_AttackArrow_002 : EnemyState_AttackArrow
{
	/**
	 * コンストラクタ
	 */
	public EnemyState_AttackArrow_002() : base("Arrow_002")
	{
	}
}
