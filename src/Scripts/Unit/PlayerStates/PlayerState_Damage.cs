using UnityEngine;

/// <summary>
/// ダメージ
/// </summary>
public class PlayerState_Damage : UnitState_OnceMotion
{
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public PlayerState_Damage() : base("damage000", 0f, 2f / 30f, UnitState.IDLE)
    {
    }
}
