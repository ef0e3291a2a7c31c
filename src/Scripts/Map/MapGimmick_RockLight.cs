/*
 * A trap that waits a random 20 to 40 seconds, shows itself with an intro clip, then bursts. The
 * burst spawns an explosion effect carrying an attack hit sphere that is removed after a set time.
 * Update is a small state machine driven by mIsCharging and mIsCharged, and it does nothing while
 * the explosion object exists. The hit's Attack receives this object, which exposes the
 * AttackManager set up in Awake with attack 5 and the earth flag.
 */
using System;

using UnityEngine;

public class MapGimmick_RockLight : MonoBehaviour
	, AttackManagerConnector
{
/*
 * 定数定義
 */
    // 攻撃の間隔最小
    private const float CHARGE_SECONDS_MIN = 20.0f;
    // 攻撃の間隔最大
    private const float CHARGE_SECONDS_MAX = 40.0f;
    // 攻撃の持続時間
    private const float EXPLOSION_SECONDS = 2.5f;
    // 攻撃力
    private const float ATTACK = 5.0f;

/*
 * 変数定義
 */
	private Transform		mTransform;
	private AttackManager	mAttackManager;
    private Renderer        mRenderer;
    private Animation       mAnimation;
    private SphereCollider  mCollider;
    private float           mChargeSeconds;
    private bool            mIsCharging;
    private bool            mIsCharged;

    private Transform mExplosion;
    private Transform mHit;

/*
 * インタフェース実装
 */
	public AttackManager GetManager	()	{ return( mAttackManager ); }

/*
 * Unity関数
 */
    void    Awake   ()
    {
		// 初期化
		mTransform = transform;
		mAttackManager = new AttackManager();
        mRenderer = GetComponentInChildren<Renderer>();
        mAnimation = GetComponentInChildren<Animation>();
        // The sphere collider is created at runtime as a small trigger and starts disabled.
        mCollider = gameObject.AddComponent<SphereCollider>();
        mChargeSeconds = 0.0f;
        mIsCharging = false;
        mIsCharged = false;
        mExplosion = null;
        mHit = null;

        // 設定
		mAttackManager.SetUp(ATTACK);
		mAttackManager.SetEarth(true);
        mRenderer.enabled = false;
        mCollider.enabled = false;
        mCollider.isTrigger = true;
        mCollider.radius = 0.5f;
        // The object is put on the trap layer.
        gameObject.layer = (int)Game.Layer.TRAP;
    }

    void    Update  ()
    {
        // A new cycle can begin only once the burst effect object no longer exists.
        if (mExplosion != null) { return; }

        if (mIsCharged) { return; }

        // 爆弾処理
        if (mIsCharging)
        {
            // When the countdown ends, the first frame shows the renderer and starts the intro
            // clip. Later frames wait for that clip to stop, then play the main clip and burst.
            if (mChargeSeconds <= 0.0f)
            {
                if (mRenderer.enabled)
                {
                    if (!mAnimation.isPlaying)
                    {
                        mAnimation.Play("light000");
                        mIsCharging = false;
                        mCollider.enabled = true;
                        mIsCharged = true;

                        // 起爆
                        Boot();
                    }
                }
                else
                {
                    mRenderer.enabled = true;
                    mAnimation.Play("light000In");
                }
            }
            else
            {
                mChargeSeconds -= BattleManager.GetDeltaTime();
            }
        }
        else
        {
            // Random.Range with floats includes both ends, so the wait is 20 to 40 seconds of
            // battle time.
            mChargeSeconds =
                UnityEngine.Random.Range(CHARGE_SECONDS_MIN, CHARGE_SECONDS_MAX);
            mIsCharging = true;
        }
    }

    private void    Boot    ()
    {
        // Boot acts only right after Update sets mIsCharged, and it clears the flag at the end so
        // the cycle can restart.
        if (!mIsCharged) { return; }

        // エフェクトを出す
        {
            Transform   tEffect = (Transform)Resources.Load
                ("Effects/Map_002_Burst", typeof(Transform));

            mExplosion = SceneManager.Instantiate<Transform>
                (tEffect);
            mExplosion.parent = mTransform;
            mExplosion.localPosition = Vector3.zero;
            mExplosion.rotation = Quaternion.identity;
            mExplosion.localScale = Vector3.one;

            // 攻撃当たり判定
            tEffect = (Transform)Resources.Load
                ("Hits/Sphere_001", typeof(Transform));

            mHit = SceneManager.Instantiate<Transform>
                (tEffect);
            // The hit sphere is a child of the explosion, so it follows the explosion's transform.
            mHit.parent = mExplosion;
            mHit.localPosition = Vector3.zero;
            mHit.localRotation = Quaternion.identity;
            mHit.localScale = Vector3.one;

            mHit.GetComponent<Attack>().SetUp(this);

            // 連鎖破棄設定
            HitController.Operation tOperation =
                new HitController.Operation();
            // The hit sphere is destroyed 2.5 seconds after setup. SetUp(null) is needed because
            // HitController runs nothing until it is set up.
            tOperation.Seconds = EXPLOSION_SECONDS;
            tOperation.Object = mHit.gameObject;
            tOperation.Type = HitController.OperationType.DESTROY;

            HitController tHitController =
                mHit.GetComponent<HitController>();
            tHitController.SetUp(null);
            tHitController.AddOperation(tOperation);

            CameraController.GetInstance().Quake(QuakeType.SINE, 0.01f, 3.0f);
            tEffect = null;
        }

        // 発射
        mRenderer.enabled = false;
        mCollider.enabled = false;
        mIsCharged = false;
    }
	
}
