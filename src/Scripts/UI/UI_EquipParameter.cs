/*==========================================================================================

  File:UI_EquipParameter.cs
  Summary: 装備画面装備品パラメーター
  Date : 2013/8/30

==========================================================================================*/
using UnityEngine;
/*****************************************************************************************
 * 装備リストパラメーター
 *****************************************************************************************/
public class UI_EquipParameter : MonoBehaviour
{
    //-------------------------------------------------------------
    /* 列挙型 */
	
	// 種別
    public enum Type
    {
        /// <summary>
        /// Values start at 0 and count up in declaration order.
        /// </summary>
        HP				= 0,	// HP
        ATTACK,					// 攻撃力
        SPEED,					// 移動力
        ATTACK_SPEED,			// 攻撃速度
    }

    //-------------------------------------------------------------
    /* 公開変数 */
    public string		Format;

    public SpriteText	Value;

    /// <summary>
    /// One icon per Type; only the icon matching the stored type is shown.
    /// </summary>
    public GameObject	HP;
    public GameObject	Attack;
    public GameObject	Speed;
    public GameObject	AttackSpeed;

    /// <summary>
    /// Exactly one of these three is shown, chosen by the sign of the value.
    /// </summary>
    public GameObject	Up;
    public GameObject	Zero;
    public GameObject	Down;

    //-------------------------------------------------------------
    /* プライベート変数 */
    Type				mType;
    float				mValue;


/*****************************************************************************************
 * 装備リストパラメーター
 * iType	: タイプ
 * iValue	: 値
 *****************************************************************************************/
public void SetParameter(Type iType, float iValue)
{
    // Only stores the values. UpdateStatus applies them.
    mType	= iType;
    mValue	= iValue;
}
/*****************************************************************************************
 * 更新
 *****************************************************************************************/
public void UpdateStatus()
{
    HP.SetActiveRecursively(mType == Type.HP);
    Attack.SetActiveRecursively(mType == Type.ATTACK);
    Speed.SetActiveRecursively(mType == Type.SPEED);
    AttackSpeed.SetActiveRecursively(mType == Type.ATTACK_SPEED);

    Up.SetActiveRecursively(mValue >  0);
    Zero.SetActiveRecursively(mValue == 0);
    Down.SetActiveRecursively(mValue <  0);

    // Format receives the absolute value, and the sign is conveyed by Up or Down. For example,
    // Format "{0}" with -5 shows "5" next to Down.
    Value.Text = string.Format(Format, Mathf.Abs(mValue));
}
	//-------------------------------------------------------------
	/* プライベート関数 */
/*****************************************************************************************
 * 初期化
 *****************************************************************************************/
void Awake()
{
    // Defaults shown if UpdateStatus runs before SetParameter: attack with zero change.
    mType	= Type.ATTACK;
    mValue	= 0;
}
}
