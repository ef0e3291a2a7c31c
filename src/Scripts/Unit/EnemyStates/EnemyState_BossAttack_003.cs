using UnityEngine;

/// <summary>
/// ボス用攻撃003
/// </summary>
public class EnemyState_BossAttack_003 : EnemyState_BossAttack_004
{
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public EnemyState_BossAttack_003()
    {
    }
}
