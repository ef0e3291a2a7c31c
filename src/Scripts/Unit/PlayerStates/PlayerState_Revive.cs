/*
 * Adds the player's own effects on top of the shared revive state. Enter drops a rising effect at
 * the player's position. Update first runs the base revive logic and then fires a single burst
 * once the motion time reaches 0.4 or the unit has already left REVIVE. The burst is a second
 * effect, a large short-lived hit sphere of power 1000 around the player, and a camera shake.
 */
using UnityEngine;

/// <summary>
/// 復活
/// </summary>
public class PlayerState_Revive : UnitState_Revive
{
    /// <summary>
    /// Set when the burst fires, so the burst happens only once per revive. Enter clears it.
    /// </summary>
    bool                        mIsRevive;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public PlayerState_Revive()
    {
    }

    /// <summary>
    /// 開始処理
    /// </summary>
    public override void Enter()
    {
        // スーパークラスの処理
        base.Enter();

        // 参照取得
        PlayerController    ctrl    = GetThis<UnitPlayer>().GetController();

        // 変数を初期化
        mIsRevive                   = false;
        
        // 起き上がりエフェクト
        Transform           prefab  = (Transform)Resources.Load("Effects/Revive_001", typeof(Transform));
        Transform           effect  = SceneManager.Instantiate(prefab);
        // The effect is parented to the player and then given a null parent. This places it at the
        // player's pose and leaves it there when the player moves.
        effect.parent               = ctrl.GetTransform();
        effect.localPosition        = Vector3.zero;
        effect.localRotation        = Quaternion.identity;
        effect.localScale           = prefab.localScale;
        effect.parent               = null;
        prefab                      = null;
    }

    /// <summary>
    /// 更新中処理
    /// </summary>
    public override void Update()
    {
        // スーパークラスの処理
        base.Update();

        // 参照取得
        UnitPlayer              unit	= GetThis<UnitPlayer>();
        PlayerController        ctrl	= unit.GetController();
        MotionController        moto	= ctrl.GetMotion();

        // 演出開始チェック
        float                   time	= moto.GetTime();

        if( !mIsRevive )
        {
            float               point	= 0.4f;
            // The second condition makes the burst still fire if base.Update has already changed
            // the state before 0.4 was reached, so the burst is not skipped.
            if( point <= time || !unit.IsState(UnitState.REVIVE) )
            {
                // 復帰エフェクト
                Transform       prefabRevive	= (Transform)Resources.Load("Effects/Revive_002", typeof(Transform));
                Transform       revive			= SceneManager.Instantiate(prefabRevive);
                revive.parent					= ctrl.GetTransform();
                revive.localPosition			= Vector3.zero;
                revive.localRotation			= Quaternion.identity;
                revive.localScale				= prefabRevive.localScale;
                revive.parent					= null;
                prefabRevive					= null;

                // 復帰攻撃
                prefabRevive					= (Transform)Resources.Load("Hits/Sphere_001", typeof(Transform));
                Transform       hit				= SceneManager.Instantiate(prefabRevive);
                prefabRevive					= null;
				float           radius			= 8f;
                hit.parent						= ctrl.GetTransform();
                hit.localPosition				= Vector3.zero;
                hit.localRotation				= Quaternion.identity;
                // Scaled by 8 on each axis and parented to the player, so the hit follows the
                // player for its short life.
                hit.localScale					= Vector3.one * radius;
                Attack          attack			= hit.GetComponent<Attack>();
                // Power is set before SetUp(unit) is called.
                attack.Power					= 1000f;
                attack.SetUp(unit);

                // 自動削除
                HitController.Operation opDestroy   = new HitController.Operation();
                // Lasts 4/30 s, about four frames at 30 per second, after which the hit sphere's
                // HitController destroys it.
                opDestroy.Seconds                   = 4f / 30f;
                opDestroy.Object                    = hit.gameObject;
                opDestroy.Type                      = HitController.OperationType.DESTROY;

                HitController   controller      = hit.GetComponent<HitController>();
                controller.SetUp(null);
                controller.AddOperation(opDestroy);

                // 画面揺さぶり
                CameraController.GetInstance().Quake(QuakeType.SINE, 0.05f, 0.05f, 2f);

                mIsRevive                       = true;
            }
        }
    }
}
