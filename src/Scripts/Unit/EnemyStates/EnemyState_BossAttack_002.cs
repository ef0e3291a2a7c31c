/*
 * Runs a boss lunge-and-slam attack as an enemy state. On entry it turns movement control on,
 * turns contact damage off and starts the "attack001" motion at the unit's attack speed. Each
 * Update reads the motion time. Before time 1 it steers the boss toward the player on the
 * horizontal plane, and then it halts. At about 1.433 it leaves an impact effect at the boss's
 * pose with a short-lived hit sphere inside it. When the motion stops playing, the state unlocks
 * all transitions and goes to IDLE. Exit restores movement control, contact damage and normal
 * motion speed.
 */
using UnityEngine;

/// <summary>
/// ボス用攻撃002
/// </summary>
public class EnemyState_BossAttack_002 : UnitState_Base<UnitEnemy>
{
    /// <summary>
    /// Set once the motion time reaches 1. After that Update stops steering, so the velocity is
    /// zeroed exactly once.
    /// </summary>
    bool						mIsFall;			// 落下したか
    /// <summary>
    /// Guards the slam at 43/30 so it spawns only once per entry into the state.
    /// </summary>
    bool						mIsAttack;			// 攻撃したか

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public EnemyState_BossAttack_002()
    {
    }

    /// <summary>
    /// 状態変更要求時の処理
    /// </summary>
    public override void OnChangeRequest()
    {
        // スーパークラスの処理
        base.OnChangeRequest();
        // Keeps DEATH reachable while this attack runs, so the boss can still die in the middle of
        // it.
        GetThis().SetChangeable(UnitState.DEATH, true);
    }

    /// <summary>
    /// 開始処理
    /// </summary>
    public override void Enter()
    {
        // スーパークラスの処理
        base.Enter();

        // 参照を取得
        UnitEnemy               unit = GetThis();
        EnemyController         ctrl = unit.GetController();
        MotionController        moto = ctrl.GetMotion();

        // 変数初期化
        mIsFall		            = false;
        mIsAttack	            = false;

        ctrl.SetMoveControl(true);                          // 移動操作あり    
        ctrl.SetContactAttack(false);                       // 接触攻撃なし

        // 0.13333334 is 4 frames at 30 per second, used as the blend time into the motion.
        moto.CrossFade("attack001", 0.13333334f);           // モーション

        // ステータス初期化
        moto.SetSpeed(unit.GetAttackSpeed());             // モーション速度
    }

    /// <summary>
    /// 更新中処理
    /// </summary>
    public override void Update()
    {
        // 参照を取得
        UnitEnemy               unit = GetThis();
        EnemyController         ctrl = unit.GetController();
        MotionController        moto = ctrl.GetMotion();

        // キャンセルチェック
        if( !moto.IsPlaying(0.3f) )
        {
            // アイドル
            unit.SetChangeableAll();
            // All transitions are unlocked first so that the change to IDLE is accepted. This
            // happens once the motion controller reports the motion as no longer playing, given
            // the 0.3 argument.
            unit.ChangeState(UnitState.IDLE);
            return;
        }

        // 時間チェック
        float                   time = moto.GetTime();

        if( !mIsFall )
        {
            // Before time 1 the boss chases. At or after 1 it stops in place and does not chase
            // again during this state.
            if( 1f <= time )
            {
                // 落下終了
                ctrl.SetVelocity(Vector3.zero, false);

                mIsFall = true;
            }
            else
            {
                Transform       trans         = ctrl.GetTransform();
                Vector3         targetForward = trans.forward;
                float           speed         = unit.GetSpeed();

                // ターゲット方向
                PlayerController target = BattleManager.GetPlayer();
                if( target != null )
                {
                    Vector3     targetDir = target.transform.position - trans.position;
                    // Zeroing y keeps the chase horizontal, so a height difference neither tilts
                    // the heading nor counts toward the stop distance.
                    targetDir.y = 0f;

                    targetForward = targetDir.normalized;

                    // Within 0.2 units horizontally (compared as squared lengths against 0.04),
                    // the boss stops but still faces the player. For example, an offset of (0.1,
                    // 0, 0.1) has a squared length of 0.02, which is below 0.04, so speed becomes
                    // 0.
                    if( targetDir.sqrMagnitude < 0.2f * 0.2f )
                    {
                        speed = 0f;
                    }
                }

                // If no player is found, the boss keeps moving along its current forward at full
                // unit speed.
                ctrl.SetVelocity(targetForward * speed, true);
            }
        }

        // 1.43333333 is 43/30. It is checked against the same motion time and does not depend on
        // whether the fall has finished.
        if( !mIsAttack && 1.43333333f <= time )
        {
            // 攻撃開始
            Transform           prefabImpact	= (Transform)Resources.Load("Effects/Impact_002", typeof(Transform));
            Transform           impact			= SceneManager.Instantiate(prefabImpact);
            Transform           impactParent    = impact.parent;
            // Setting Transform.parent keeps the world pose, so the boss's transform is used only
            // to copy its position and rotation. Restoring the original parent then leaves the
            // impact standing where the boss was instead of following it.
            impact.parent						= ctrl.GetTransform();
            impact.localPosition				= Vector3.zero;
            impact.localRotation				= Quaternion.identity;
            impact.localScale					= prefabImpact.localScale;
            impact.parent						= impactParent;
            prefabImpact                        = null;

            mIsAttack                           = true;

            // 攻撃
            Transform           prefabHit		= (Transform)Resources.Load("Hits/Sphere_001", typeof(Transform));
            Transform           hit				= SceneManager.Instantiate(prefabHit);
            prefabHit							= null;
            // The hit sphere is a child of the impact, so it sits at the impact point and is
            // scaled 2 on each axis relative to it.
            hit.parent							= impact;
            hit.localPosition					= Vector3.zero;
            hit.localRotation					= Quaternion.identity;
            hit.localScale						= Vector3.one * 2f;
            Attack              attack			= hit.GetComponent<Attack>();
	        attack.HitPath						= "Effects/Hit_200";
            // HitPath is assigned before SetUp(unit), which ties this hit to the boss unit.
            attack.SetUp(unit);

            // 自動削除
            HitController.Operation opDestroy   = new HitController.Operation();
            // The hit sphere lives for 2/30 s, about two frames at 30 per second, before its own
            // HitController destroys it.
            opDestroy.Seconds                   = 2f / 30f;
            opDestroy.Object                    = hit.gameObject;
            opDestroy.Type                      = HitController.OperationType.DESTROY;

            HitController       controller		= hit.GetComponent<HitController>();
            controller.SetUp(null);
            controller.AddOperation(opDestroy);
            
            // 停止
            ctrl.SetVelocity(Vector3.zero, false);

            mIsAttack	= true;
        }
    }

    /// <summary>
    /// 終了処理
    /// </summary>
    public override void Exit()
    {
        // スーパークラスの処理
        base.Exit();
        
        // 参照を取得
        UnitEnemy               unit = GetThis();
        EnemyController         ctrl = unit.GetController();

        // ステータスを戻す
        ctrl.SetMoveControl(false);                             // 移動操作なし
        // Exit undoes what Enter set: movement control off, contact damage back on, and motion
        // speed back to 1 after Enter scaled it by attack speed.
        ctrl.SetContactAttack(true);                            // 接触攻撃あり
        ctrl.GetMotion().SetSpeed(1f);                          // モーション速度
    }
}
