/*
 * Holds the player's active skill states. A shared base spawns a cast effect on entry. Skill_001
 * and Skill_002 play "skill001" and, at motion time 0.25, start a timed move-speed or attack-speed
 * boost taken from the current level of skill 43 or 44, then recompute the unit's stats. Skill_003
 * hides the player and makes it invincible for skill 45's duration, ending on elapsed time rather
 * than on the motion. Skill_004 attaches a drain effect configured from skill 46. Each of the four
 * skills unlocks all transitions before returning to IDLE.
 */
using UnityEngine;

/// <summary>
/// スキル
/// </summary>
public class PlayerState_SkillBase : UnitState_Base<UnitPlayer>
{
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public PlayerState_SkillBase()
    {
    }

    /// <summary>
    /// 開始処理
    /// </summary>
    public override void Enter()
    {
        // スーパークラスの処理
        base.Enter();

        // The cast effect is parented to the player 0.5 units up and follows it. Every derived
        // skill gets this effect because each one calls base.Enter first.
        PlayerController            ctrl    = GetThis().GetController();

        // 起動エフェクト
        Transform                   prefab  = (Transform)Resources.Load("Effects/Invoke_001", typeof(Transform));
        Transform                   effect  = SceneManager.Instantiate(prefab);
        effect.parent                       = ctrl.GetTransform();
        effect.localPosition                = Vector3.up * 0.5f;
        effect.localRotation                = Quaternion.identity;
        effect.localScale                   = prefab.localScale;
        prefab                              = null;
    }
}

/// <summary>
/// スキル１００
/// </summary>
public class PlayerState_Skill_001 : PlayerState_SkillBase
{
    /// <summary>
    /// Guards the 0.25 event so the boost is applied only once per cast.
    /// </summary>
    bool                        mIsEffect;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public PlayerState_Skill_001() : base()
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
        UnitPlayer                  unit		= GetThis();
        PlayerController            ctrl		= unit.GetController();
        MotionController            moto		= ctrl.GetMotion();

        // 初期化
        mIsEffect                               = false;

        // All four skills share the "skill001" motion, blended in over 4/30 s.
        moto.CrossFade("skill001", 4f / 30f);
    }

    /// <summary>
    /// 更新中処理
    /// </summary>
    public override void Update()
    {
        // 参照を取得
        UnitPlayer                  unit        = GetThis();
        PlayerController            ctrl        = unit.GetController();
        MotionController            moto        = ctrl.GetMotion();

        // キャンセルチェック
        if( !moto.IsPlaying(0.3f) )
        {
            // アイドル
            unit.SetChangeableAll();
            // When the motion is reported as no longer playing with the 0.3 argument, transitions
            // are unlocked so that IDLE is accepted.
            unit.ChangeState(UnitState.IDLE);
            return;
        }

        // 時間チェック
        float                       time        = moto.GetTime();

        // エフェクト
        if( !mIsEffect && 0.25f <= time )
        {
            // 足元エフェクト
            Transform               prefabSquare002 = (Transform)Resources.Load("Effects/Square_002", typeof(Transform));
            Transform               square002       = SceneManager.Instantiate(prefabSquare002);
            // Both floor effects are parented to the player and follow it.
            square002.parent                        = ctrl.GetTransform();
            square002.localPosition                 = Vector3.zero;
            square002.localRotation                 = Quaternion.identity;
            square002.localScale                    = prefabSquare002.localScale;
            prefabSquare002                         = null;

            Transform               prefabSquare001 = (Transform)Resources.Load("Effects/Square_001", typeof(Transform));
            Transform               square001       = SceneManager.Instantiate(prefabSquare001);
            square001.parent                        = ctrl.GetTransform();
            square001.localPosition                 = Vector3.zero;
            square001.localRotation                 = Quaternion.identity;
            square001.localScale                    = prefabSquare001.localScale;
            prefabSquare001                         = null;

            Skill.Level             skillLevel      = Skills.GetSkill(43).GetCurrentLevel();
            // The level's Seconds and Parameter go into the speed effect along with square001.
            // UpdateStatus runs at once so UnitPlayer adds the new rate into speed now, instead of
            // waiting for a frame where the effect's own Update reports a change.
            unit.GetSpeedEffect().SetUp(skillLevel.Seconds, skillLevel.Parameter, square001);
            unit.UpdateStatus();

            SoundManager.Play(SE.BUFF);
            mIsEffect                               = true;
        }
    }

    /// <summary>
    /// 終了処理
    /// </summary>
    public override void Exit()
    {
        // スーパークラスの処理
        base.Exit();
    }
}

/// <summary>
/// スキル２００
/// </summary>
public class PlayerState_Skill_002 : PlayerState_SkillBase
{
    /// <summary>
    /// The same one-shot guard as in Skill_001.
    /// </summary>
    bool                        mIsEffect;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public PlayerState_Skill_002() : base()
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
        UnitPlayer                  unit        = GetThis();
        PlayerController            ctrl        = unit.GetController();
        MotionController            moto        = ctrl.GetMotion();

        // 初期化
        mIsEffect                               = false;

        moto.CrossFade("skill001", 4f / 30f);
    }

    /// <summary>
    /// 更新中処理
    /// </summary>
    public override void Update()
    {
        // 参照を取得
        UnitPlayer                  unit        = GetThis();
        PlayerController            ctrl        = unit.GetController();
        MotionController            moto        = ctrl.GetMotion();

        // キャンセルチェック
        if( !moto.IsPlaying(0.3f) )
        {
            // アイドル
            unit.SetChangeableAll();
            unit.ChangeState(UnitState.IDLE);
            return;
        }

        // 時間チェック
        float                       time        = moto.GetTime();

        // エフェクト
        if( !mIsEffect && 0.25f <= time )
        {
            // 足元エフェクト
            Transform               prefabSquare004 = (Transform)Resources.Load("Effects/Square_004", typeof(Transform));
            Transform               square004       = SceneManager.Instantiate(prefabSquare004);
            square004.parent                        = ctrl.GetTransform();
            square004.localPosition                 = Vector3.zero;
            square004.localRotation                 = Quaternion.identity;
            square004.localScale                    = prefabSquare004.localScale;
            prefabSquare004                         = null;

            Transform               prefabSquare003 = (Transform)Resources.Load("Effects/Square_003", typeof(Transform));
            Transform               square003       = SceneManager.Instantiate(prefabSquare003);
            square003.parent                        = ctrl.GetTransform();
            square003.localPosition                 = Vector3.zero;
            square003.localRotation                 = Quaternion.identity;
            square003.localScale                    = prefabSquare003.localScale;
            prefabSquare003                         = null;

            Skill.Level             skillLevel      = Skills.GetSkill(44).GetCurrentLevel();
            // The same pattern as Skill_001, but on the attack-speed effect, with square003 handed
            // over and skill 44's level values.
            unit.GetAttackSpeedEffect().SetUp(skillLevel.Seconds, skillLevel.Parameter, square003);
            unit.UpdateStatus();

            mIsEffect                               = true;

            SoundManager.Play(SE.BUFF_ATTACK_SPEED);
        }
    }

    /// <summary>
    /// 終了処理
    /// </summary>
    public override void Exit()
    {
        // スーパークラスの処理
        base.Exit();
    }
}

/// <summary>
/// スキル３００
/// </summary>
public class PlayerState_Skill_003 : PlayerState_SkillBase
{
    /// <summary>
    /// Taken from skill 45's current level on Enter. The state ends when mSeconds reaches it.
    /// </summary>
    float                       mSkillSeconds;                  // スキルの効果時間
    /// <summary>
    /// Seconds since Enter from BattleManager delta time, advanced at the end of each Update after
    /// both checks.
    /// </summary>
    float                       mSeconds;                       // 経過時間
    /// <summary>
    /// A non-null value means the hide step has already run. It also lets Exit destroy the floor
    /// effect however the state is left.
    /// </summary>
    Transform                   mShade;                         // 足元演出エフェクト

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public PlayerState_Skill_003() : base()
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
        UnitPlayer                  unit				= GetThis();
        PlayerController            ctrl				= unit.GetController();
        MotionController            moto				= ctrl.GetMotion();

        // 初期化
        mSkillSeconds                                   = Skills.GetSkill(45).GetCurrentLevel().Seconds;
        mSeconds                                        = 0f;
        mShade                                          = null;

        // Invincibility is granted for the same duration as the skill and is cleared with
        // SetInvincible(0) in Exit.
        unit.SetOverInvincible(mSkillSeconds);

        moto.CrossFade("skill001", 4f / 30f);
    }

    /// <summary>
    /// 更新中処理
    /// </summary>
    public override void Update()
    {
        // 参照を取得
        UnitPlayer                  unit                = GetThis();
        PlayerController            ctrl                = unit.GetController();

        // スキルの効果時間を過ぎたら終わり
        if( mSkillSeconds <= mSeconds )
        {
            // 出現エフェクト
            Transform               prefab				= (Transform)Resources.Load("Effects/Shade_002", typeof(Transform));
            // This end check runs before the hide step. With a duration of 0.2 s or less the
            // player is never hidden, and with 0 the state ends on the first Update.
            Transform               effect				= SceneManager.Instantiate(prefab);
            Transform               effectParent		= effect.parent;
            // Setting Transform.parent keeps the world pose, so the effect is placed 0.5 units up
            // at the player's pose and then returned to its original parent, where it stays behind
            // as the player moves.
            effect.parent									= ctrl.GetTransform();
            effect.localPosition							= Vector3.up * 0.5f;
            effect.localRotation							= Quaternion.identity;
            effect.localScale								= prefab.localScale;
            effect.parent									= effectParent;
            prefab											= null;

            // プレイヤーを表示
            ctrl.SetVisible(true);

            // アイドル
            unit.SetChangeableAll();
            // There is no motion check in this state: it lasts until the skill time runs out.
            unit.ChangeState(UnitState.IDLE);
            SoundManager.Play(SE.STEALTH);

            return;
        }

        // 経過時間チェック
        if( mShade == null && 0.2f <= mSeconds )
        {
            // 足元エフェクト
            Transform               prefabShade				= (Transform)Resources.Load("Effects/Shade_001", typeof(Transform));
            mShade											= SceneManager.Instantiate(prefabShade);
            // The floor effect follows the player while hidden and is kept in mShade so Exit can
            // destroy it.
            mShade.parent									= ctrl.GetTransform();
            mShade.localPosition							= Vector3.zero;
            mShade.localRotation							= Quaternion.identity;
            mShade.localScale								= prefabShade.localScale;
            prefabShade										= null;

            // 消失エフェクト
            Transform               prefab					= (Transform)Resources.Load("Effects/Shade_002", typeof(Transform));
            Transform               effect					= SceneManager.Instantiate(prefab);
            Transform               effectParent			= effect.parent;
            // Parenting to the spine and zeroing localPosition puts the effect at the spine's
            // world position. Re-parenting to the player keeps that position while rotation and
            // scale are set relative to the player, and the final re-parent keeps the resulting
            // world pose.
            effect.parent									= ctrl.GetSpine();
            effect.localPosition							= Vector3.zero;
            effect.parent									= ctrl.GetTransform();
            effect.localRotation							= Quaternion.identity;
            effect.localScale								= prefab.localScale;
            effect.parent									= effectParent;
            prefab											= null;

            SoundManager.Play(SE.STEALTH);

            // プレイヤーを非表示
            ctrl.SetVisible(false);
        }

        // Advances after both checks, so the hide step first fires on the Update after 0.2 s have
        // accumulated.
        mSeconds += BattleManager.GetDeltaTime();
    }

	/// <summary>
	/// 終了処理
	/// </summary>
	public override void Exit()
	{
		// スーパークラスの処理
		base.Exit();

        // エフェクトを削除
        if( mShade != null )
        {
            // Runs on every exit, including when another state interrupts the skill.
            Object.Destroy(mShade.gameObject);
            mShade = null;
        }

        // 無敵解除
        GetThis().SetInvincible(0f);
	}
}

/// <summary>
/// スキル４００
/// </summary>
public class PlayerState_Skill_004 : PlayerState_SkillBase
{
    /// <summary>
    /// One-shot guard so the drain is started only once per cast.
    /// </summary>
    bool                        mIsAttack;                      // 攻撃したかどうか

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public PlayerState_Skill_004() : base()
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
        UnitPlayer                  unit				= GetThis();
        MotionController            moto				= unit.GetController().GetMotion();

        // 初期化
        mIsAttack                                       = false;

        moto.CrossFade("skill001", 4f / 30f);
    }

    /// <summary>
    /// 更新中処理
    /// </summary>
    public override void Update()
    {
        // 参照を取得
        UnitPlayer                  unit                = GetThis();
        PlayerController            ctrl                = unit.GetController();
        MotionController            moto                = ctrl.GetMotion();

        // キャンセルチェック
        if( !moto.IsPlaying(0.3f) )
        {
            // アイドル
            unit.SetChangeableAll();
            unit.ChangeState(UnitState.IDLE);
            return;
        }

        // 時間チェック
        float                       time				= moto.GetTime();

        // 攻撃
        if( !mIsAttack && 0.25f <= time )
        {
            Transform               prefabEffect			= (Transform)Resources.Load("Effects/Drain_001", typeof(Transform));
            Transform               effect					= SceneManager.Instantiate(prefabEffect);
            // The drain effect is parented to the player. Its DrainController receives the unit
            // together with skill 46's Seconds and Parameter.
            effect.parent									= ctrl.GetTransform();
            effect.localPosition							= Vector3.zero;
            effect.localRotation							= Quaternion.identity;
            effect.localScale								= prefabEffect.localScale;
            prefabEffect									= null;

            Skill.Level         skillLevel				= Skills.GetSkill(46).GetCurrentLevel();
            DrainController     drain					= effect.GetComponent<DrainController>();
            drain.SetUp(unit, skillLevel.Seconds, skillLevel.Parameter);
            SoundManager.Play(SE.ENERGY_PUMP_UP);

            mIsAttack										= true;
        }
    }
}
