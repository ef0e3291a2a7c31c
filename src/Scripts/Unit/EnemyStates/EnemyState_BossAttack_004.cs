/*
 * Runs a boss meteor-shower state, which EnemyState_BossAttack_003 reuses unchanged by inheriting
 * it. Enter plays "attack003" and attaches a warning effect to the boss. Update waits until the
 * motion time reaches 1.5. It then drops a meteor at a random ground point within 5 units of the
 * boss, roughly every 0.2 seconds of BattleManager delta time. Meteor time is counted only after
 * dropping has started. After 5 such seconds the state unlocks all transitions and returns to
 * IDLE.
 */
using UnityEngine;

/// <summary>
/// ボス用攻撃004
/// </summary>
public class EnemyState_BossAttack_004 : UnitState_Base<UnitEnemy>
{
    /// <summary>
    /// SPAN is the least accumulated time between two meteors. RADIUS is the farthest a meteor
    /// lands from the boss, in world units.
    /// </summary>
    const float                 SPAN                = 0.2f;
    const float                 RADIUS              = 5f;

    bool                        mIsMeteo;                   // 隕石を落とすかどうか
    /// <summary>
    /// Only the GROUND and GROUND_ENEMY layers stop the downward ray that finds where a meteor
    /// lands.
    /// </summary>
    LayerMask                   mGroundMask;                // 地形のレイヤーマスク
    /// <summary>
    /// Compared with mSeconds. Because mSeconds advances only while meteors are dropping, the
    /// 5-second life starts at the 1.5 mark of the motion, not at Enter.
    /// </summary>
    float                       mLifeTime;                  // 寿命
    float                       mSeconds;                   // 経過時間
    /// <summary>
    /// Reset to 0 on each drop, so any time past 0.2 is discarded and drops never come faster than
    /// one per 0.2 s.
    /// </summary>
    float                       mSpan;                      // 隕石インターバル

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public EnemyState_BossAttack_004()
    {
    }

    /// <summary>
    /// 開始処理
    /// </summary>
    public override void Enter()
    {
        // スーパークラスの処理
        base.Enter();

        // 参照を取得
        UnitEnemy                   unit            = GetThis();
        EnemyController             ctrl            = unit.GetController();
        MotionController            moto            = ctrl.GetMotion();

        // 変数初期化
        mGroundMask                 = Game.GetLayerMask(Game.Layer.GROUND, Game.Layer.GROUND_ENEMY);
        // Stays false until the motion reaches 1.5; until then neither timer moves.
        mIsMeteo                    = false;
        mLifeTime                   = 5f;                                           // ライフタイム

        mSeconds                    = 0f;
        mSpan                       = 0f;

        // モーション
        moto.CrossFade("attack003", 0.13333334f);

        // 予兆
        Transform                   prefabInvoke    = (Transform)Resources.Load("Effects/Invoke_002", typeof(Transform));
        Transform                   invoke          = SceneManager.Instantiate(prefabInvoke);

        // The warning effect stays parented to the boss and follows it.
        invoke.parent                               = ctrl.GetTransform();
        invoke.localPosition                        = Vector3.zero;
        invoke.localRotation                        = Quaternion.identity;
        invoke.localScale                           = prefabInvoke.localScale;

        prefabInvoke                                = null;
    }

    /// <summary>
    /// 更新中処理
    /// </summary>
    public override void Update()
    {
        // 参照を取得
        UnitEnemy                   unit            = GetThis();
        EnemyController             ctrl            = unit.GetController();
        MotionController            moto            = ctrl.GetMotion();

        // 寿命チェック
        if( mLifeTime <= mSeconds )
        {
            // アイドル
            unit.SetChangeableAll();
            unit.ChangeState(UnitState.IDLE);
            return;
        }
        else
        {
            if( mIsMeteo )
            {
                // 隕石を落とす
                if( mSpan >= SPAN )
                {
                    // 落とす位置を算出
                    float               randomRange = UnityEngine.Random.Range(0f, 1f);
                    // 1 - r² with r uniform in [0, 1] favours the rim. For example, r = 0.5 gives
                    // 0.75, so half of all drops land between 3.75 and 5 units out.
                    randomRange						= 1f - randomRange * randomRange;
                    // A random yaw turns the forward vector toward a random horizontal direction
                    // around the boss.
                    Quaternion          randomRot   = Quaternion.Euler(0f, UnityEngine.Random.Range(0f, 360f), 0f);

                    Vector3             position    = ctrl.GetTransform().position + randomRot * Vector3.forward * (RADIUS * randomRange);
                    Vector3             origin      = position;
                    // The ray starts at height 100 and casts straight down to find the ground
                    // under the chosen point.
                    origin.y						= 100f;

                    RaycastHit          info;
                    if( Physics.Raycast(origin, Vector3.down, out info, float.PositiveInfinity, (int)mGroundMask) )
                    {
                        // If nothing on the ground layers is hit, the meteor keeps the boss's own
                        // height at that point.
                        position = info.point;
                    }

                    // 隕石
                    Transform               prefabMeteo		    = (Transform)Resources.Load("Effects/Meteo_001", typeof(Transform));
                    Transform               meteo				= SceneManager.Instantiate(prefabMeteo);
                    meteo.localPosition							= position;
                    meteo.localRotation							= Quaternion.identity;
                    meteo.localScale							= prefabMeteo.localScale;
                    prefabMeteo									= null;

                    // 攻撃力設定
                    Attack              attack                  = meteo.GetComponent<Attack>();
                    attack.SetUp(unit);

                    // 時間制御
                    MeteoController     meteoController         = ctrl.gameObject.AddComponent<MeteoController>();
                    meteoController.SetUp(meteo.gameObject);

                    mSpan                                       = 0f;
                }

                // 時間を進める
                float                   delta       = BattleManager.GetDeltaTime();

                // Both timers advance after the drop check, so the first meteor falls only once
                // 0.2 s have built up after the 1.5 mark.
                mSeconds += delta;
                mSpan += delta;
            }
            else
            {
                // 隕石開始チェック
                float                   time        = moto.GetTime();
                if( 1.5f <= time )
                {
                    mIsMeteo                        = true;
                }
            }
        }
    }
}
