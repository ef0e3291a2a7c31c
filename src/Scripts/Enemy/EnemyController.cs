/*
 * Controls one spawned enemy. Awake creates the model and reads the NavMeshAgent. SetUp wraps the
 * Enemy data in a UnitEnemy and takes the HP gauge and guide icon UI objects. While unpaused,
 * Update steers a non-summoned AI enemy toward the player, cancels physics velocity while
 * navigating and toggles gauge and icon visibility. OnDestroy removes the enemy from the
 * EnemyManager and destroys both UI objects.
 */
using UnityEngine;

/// <summary>
/// 敵
/// </summary>
[RequireComponent(typeof(EL_ObjectLinker))]
public class EnemyController : UnitController
{
	/// <summary>収穫物かどうか</summary>
	private bool mIsSummoned;

	/// <summary>モデル</summary>
	private Transform mModel;

	/// <summary>ナビゲーション</summary>
	private NavMeshAgent mAgent;

	/// <summary>ユニット</summary>
	private UnitEnemy mUnit;

	/// <summary>HPゲージ表示フラグ</summary>
	private bool mIsGauge;

	/// <summary>HPゲージ</summary>
	private GameObject mHPGauge;

	/// <summary>敵ヒントアイコン</summary>
	private GameObject mGuideIcon;

	/// <summary>ゲージを表示している時間</summary>
	private float mGaugeSeconds;

	/// <summary>接触攻撃するかどうか</summary>
	private bool mIsContactAttack;

	/// <summary>セットアップ</summary>
	public void SetUp(Enemy iEnemy, Transform iGauge, Transform iGuideIcon)
	{
		//ユニット設定
		mUnit = new UnitEnemy(iEnemy, iGauge, iGuideIcon);
		SetUp(mUnit, Game.GetLayerMask(Game.Layer.GROUND, Game.Layer.GROUND_ENEMY));

		//ゲージ設定
		mIsGauge = false;
		mHPGauge = iGauge.gameObject;
		mGuideIcon = iGuideIcon.gameObject;
		// The gauge starts hidden; from here on, Update sets its visibility every frame.
		mHPGauge.SetActiveRecursively(mIsGauge);
		mGaugeSeconds = 0;

		//ナビゲーションOFF
		mAgent.enabled = false;
		mAgent.angularSpeed = DEFAULT_TURN_SPEED;

		//モーション設定
		GetMotion().SetUp(mModel.GetComponentInChildren<Animation>());

		//ユニット設定
		mUnit.SetUp(this);
		mUnit.ChangeState<UnitState>(UnitState.IDLE);
	}

	/// <summary>ユニット取得</summary>
	public UnitEnemy GetUnit()
	{
		return mUnit;
	}

	/// <summary>ナビゲーション取得</summary>
	public NavMeshAgent GetAgent()
	{
		return mAgent;
	}

	/// <summary>ダメージを受けた時（ダメージ計算済み）</summary>
	public override bool OnDamage(out float oDamage, IAttack iAttack)
	{
		bool aIsDamage = base.OnDamage(out oDamage, iAttack);
		if (aIsDamage)
		{
			// A hit shows the HP gauge for 3 seconds; ShowGauge keeps the larger time, so a hit
			// never shortens a longer display.
			ShowGauge(3);
		}

		//ステータス更新
		mUnit.UpdateStatus();

		return aIsDamage;
	}

	/// <summary>接触攻撃判定有効かうか設定</summary>
	public void SetContactAttack(bool iIs)
	{
		mIsContactAttack = iIs;
	}

	/// <summary>HPゲージ表示の有効を設定</summary>
	public void SetHPGauge(bool iIs)
	{
		mIsGauge = iIs;
	}

	/// <summary>起動刺激</summary>
	protected override void Awake()
	{
		base.Awake();

		//モデル生成
		mModel = GetComponent<EL_ObjectLinker>().Create();

		//ナビゲーション設定
		mAgent = GetComponent<NavMeshAgent>();

		//変数初期化
		mUnit = null;
		mIsGauge = false;
		mHPGauge = null;
		mGuideIcon = null;
		mGaugeSeconds = 0;
		// Contact attacks default to on; SetContactAttack(false) makes a chasing AI enemy hold
		// IDLE each frame.
		mIsContactAttack = true;

		//アニメーション制御停止
		SetMoveControl(false);
	}

	/// <summary>毎フレーム刺激</summary>
	protected override void Update()
	{
		//ストップ制御中
		if (BattleManager.IsPause()) return;

		//収穫物じゃなだったら AI処理
		if (!mUnit.IsSummoned())
		{
			//ターゲットに向かってナビゲーション設定変更
			PlayerController aPlayerController = BattleManager.GetPlayer();
			// During hit stop, a navigating agent is stopped instead of given a new destination.
			if (!IsHitStop())
			{
				if (!mUnit.IsDead() && BattleManager.IsBattle() && GetUnit().IsAI() && aPlayerController != null)
				{
					if (mAgent.enabled)
					{
						mAgent.SetDestination(aPlayerController.transform.position);
					}
					if (!mIsContactAttack)
					{
						GetUnit().ChangeState<UnitState>(UnitState.IDLE);
					}
				}
			}
			else if (mAgent.enabled)
			{
				mAgent.Stop();
			}
		}

		//衝突によって生じた力で正しく動作しなくなるのでキャンセル
		if (mAgent.enabled)
		{
			GetRigidbody().velocity = Vector3.zero;
		}

		//ゲージ表示制御
		mHPGauge.SetActiveRecursively(mIsGauge && mGaugeSeconds > 0);
		// The gauge shows only while enabled and while its timer is positive. The guide icon shows
		// whenever the gauge is disabled, so both are off while an enabled gauge's timer is 0.
		mGuideIcon.SetActiveRecursively(!mIsGauge);

		//表示時間更新
		mGaugeSeconds = Mathf.Max(mGaugeSeconds - BattleManager.GetDeltaTime(), 0);

		//基底処理
		base.Update();
	}

	/// <summary>破棄時刺激</summary>
	void OnDestroy()
	{
		EnemyManager aManager = BattleManager.GetEnemyManager();
		if (aManager != null)
		{
			// This removal is what lets EnemyManager count a wave enemy as defeated.
			aManager.RemoveEnemy(this);
		}

		if (mHPGauge != null)
		{
			Destroy(mHPGauge);
			mHPGauge = null;
		}

		if (mGuideIcon != null)
		{
			Destroy(mGuideIcon);
			mGuideIcon = null;
		}
	}

	/// <summary>HPゲージ表示制御</summary>
	private void ShowGauge(float iSeconds)
	{
		mGaugeSeconds = Mathf.Max(iSeconds, mGaugeSeconds);
		mHPGauge.gameObject.SetActiveRecursively(true);
	}
}
