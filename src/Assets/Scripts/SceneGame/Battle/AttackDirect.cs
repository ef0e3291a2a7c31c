/// <summary>
/// 攻撃判定を通さずに直接与える攻撃（ギミックのダメージなど）.
/// </summary>
public class AttackDirect : IAttack
{
	//============================================================
	// VARIABLE
	//============================================================
	private float mAttack;
	/// <summary>
	/// Until the setters are called, the attack is 0 and this is false.
	/// </summary>
	private bool mIsEarth;

	//============================================================
	// CONSTRUCTOR
	//============================================================
	public AttackDirect()
	{
		mAttack = 0.0f;
		mIsEarth = false;
	}

	//============================================================
	// ACCESSOR
	//============================================================
	/// <summary>
	/// 攻撃力を設定する.
	/// </summary>
	public void SetAttack(float iAttack)
	{
		mAttack = iAttack;
	}

	/// <summary>
	/// 地属性かどうかを設定する.
	/// </summary>
	public void SetEarth(bool iIs)
	{
		mIsEarth = iIs;
	}

	//============================================================
	// IAttack
	//============================================================
	public float GetAttack()
	{
		return mAttack;
	}

	public bool IsEarth()
	{
		return mIsEarth;
	}

	/// <summary>
	/// Direct attacks never give the unit any invincibility time.
	/// </summary>
	public float GetInvinsible()
	{
		return 0.0f;
	}
}
