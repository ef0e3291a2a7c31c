/*
 * Timed drain effect. SetUp configures its AttackManager with the owning unit and drain rate and
 * sets a lifetime. Update clears the manager every DrainSpan seconds and destroys the object when
 * the lifetime ends. Each successful hit spawns a Hit effect at the struck unit and a Drain effect
 * at the owner's controller.
 */
using UnityEngine;

/// <summary>ドレインエフェクト</summary>
public class DrainController : Attack, AttackManagerConnector
{
	/// <summary>判定を更新する間隔（秒）</summary>
	public float DrainSpan;

	/// <summary>取得時エフェクト</summary>
	public Transform Hit;

	/// <summary>ドレインエフェクト</summary>
	public Transform Drain;

	/// <summary>接触攻撃管理</summary>
	private AttackManager mManager;

	/// <summary>ドレイン時間（秒）</summary>
	private float mDrainSeconds;

	/// <summary>経過時間（秒）</summary>
	private float mSeconds;

	/// <summary>判定更新経過時間（秒）</summary>
	private float mDrainSpan;

	/// <summary>接触攻撃管理取得</summary>
	public AttackManager GetManager()
	{
		return mManager;
	}

	/// <summary>初期設定</summary>
	public void SetUp(UnitBase iUnit, float iSeconds, float iDrainRate)
	{
		mManager.SetUp(iUnit, 1, iDrainRate);
		mDrainSeconds = iSeconds;
	}

	/// <summary>攻撃刺激</summary>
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

	/// <summary>アワーク時刺激</summary>
	protected override void Awake()
	{
		base.Awake();

		mManager = new AttackManager();
		mSeconds = 0;
		mDrainSpan = 0;
	}

	/// <summary>毎フレーム刺激</summary>
	void Update()
	{
		// mDrainSpan holds the last clear time. With DrainSpan 0.5, clears happen once mSeconds
		// reaches 0.5, 1.0 and 1.5, at most one per frame.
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

		// Uses battle delta time, not Time.deltaTime.
		mSeconds += BattleManager.GetDeltaTime();
	}
}
