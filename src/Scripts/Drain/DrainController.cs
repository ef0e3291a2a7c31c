using UnityEngine;

/// <summary>ãƒ‰ãƒ¬ã‚¤ãƒ³ã‚¨ãƒ•ã‚§ã‚¯ãƒˆ</summary>
public class DrainController : Attack, AttackManagerConnector
{
	/// <summary>åˆ¤å®šã‚’æ›´æ–°ã™ã‚‹é–“éš”ï¼ˆç§’ï¼‰</summary>
	public float DrainSpan;

	/// <summary>å–å¾—æ™‚ã‚¨ãƒ•ã‚§ã‚¯ãƒˆ</summary>
	public Transform Hit;

	/// <summary>ãƒ‰ãƒ¬ã‚¤ãƒ³ã‚¨ãƒ•ã‚§ã‚¯ãƒˆ</summary>
	public Transform Drain;

	/// <summary>æŽ¥è§¦æ”»æ’ƒç®¡ç†</summary>
	private AttackManager mManager;

	/// <summary>ãƒ‰ãƒ¬ã‚¤ãƒ³æ™‚é–“ï¼ˆç§’ï¼‰</summary>
	private float mDrainSeconds;

	/// <summary>çµŒéŽæ™‚é–“ï¼ˆç§’ï¼‰</summary>
	private float mSeconds;

	/// <summary>åˆ¤å®šæ›´æ–°çµŒéŽæ™‚é–“ï¼ˆç§’ï¼‰</summary>
	private float mDrainSpan;

	/// <summary>æŽ¥è§¦æ”»æ’ƒç®¡ç†å–å¾—</summary>
	public AttackManager GetManager()
	{
		return mManager;
	}

	/// <summary>åˆæœŸè¨­å®š</summary>
	public void SetUp(UnitBase iUnit, float iSeconds, float iDrainRate)
	{
		mManager.SetUp(iUnit, 1, iDrainRate);
		mDrainSeconds = iSeconds;
	}

	/// <summary>æ”»æ’ƒåˆºæ¿€</summary>
	protected override bool OnAttack(UnitController iUnit)
	{
		if (base.OnAttack(iUnit))
		{
			Transform aTransform = iUnit.transform;
			SceneManager.Instantiate(Hit, aTransform, Vector3.zero, Quaternion.identity);
			aTransform = mManager.GetUnit().GetController().transform;
			SceneManager.Instantiate(Drain, aTransform, Vector3.zero, Quaternion.identity);
			return true;
		}

		return false;
	}

	/// <summary>ã‚¢ãƒ¯ãƒ¼ã‚¯æ™‚åˆºæ¿€</summary>
	protected override void Awake()
	{
		base.Awake();

		mManager = new AttackManager();
		mSeconds = 0;
		mDrainSpan = 0;
	}

	/// <summary>æ¯Žãƒ•ãƒ¬ãƒ¼ãƒ åˆºæ¿€</summary>
	void Update()
	{
		if (mSeconds - mDrainSpan >= DrainSpan)
		{
			mManager.Clear();
			mDrainSpan += DrainSpan;
		}

		if (mSeconds >= mDrainSeconds)
		{
			Destroy(gameObject);
			return;
		}

		mSeconds += BattleManager.GetDeltaTime();
	}
}
