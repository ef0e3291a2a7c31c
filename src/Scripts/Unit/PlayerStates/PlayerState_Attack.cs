/*
 * Implements one step of the player's melee combo as a state that is re-entered for each hit.
 * Enter increments the unit's attack counter, picks one of three motions from it, and plays that
 * motion at the unit's attack speed. Update then fires three one-shot events by motion time: a
 * slash effect, the attack itself with its sound, and finally the unlocking of ATTACK so the next
 * hit can chain. When the motion stops playing, the state returns to IDLE. Exit puts motion speed
 * back to 1.
 */
using UnityEngine;

/// <summary>
/// 攻撃
/// </summary>
public class PlayerState_Attack : UnitState_Base<UnitPlayer>
{
    /// <summary>
    /// 攻撃情報
    /// </summary>
    private struct Attack
    {
        public string				Motion;				// モーション
        public float				InSeconds;			// トランジション時間
        public float				OutSeconds;			// エグジット時間
        public float				SlashPoint;			// 斬りのタイミング
        public float				AttackPoint;		// 攻撃のタイミング
        public float				CancelPoint;		// キャンセルのタイミング
    }

    Attack[]					mAttacks;				// 攻撃リソースの配列
    Attack						mAttack;				// 攻撃リソース
    bool						mIsSlash;				// 斬ったかどうか
    bool						mIsAttack;				// 攻撃を発動したかどうか
    bool						mIsCancel;				// コンボキャンセルしたかどうか

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public PlayerState_Attack()
    {
        // 攻撃リソースの配列を初期化
        mAttacks                    = new Attack[3];

        mAttacks[0].Motion			= "attack000";
        mAttacks[0].InSeconds		= 2f / 30f;
        mAttacks[0].OutSeconds		= 4f / 30f;
        mAttacks[0].SlashPoint		= 8f / 30f;
        mAttacks[0].AttackPoint		= 12f / 30f;
        mAttacks[0].CancelPoint		= 16f / 30f;

        mAttacks[1].Motion			= "attack001";
        mAttacks[1].InSeconds		= 2f / 30f;
        mAttacks[1].OutSeconds		= 4f / 30f;
        mAttacks[1].SlashPoint		= 8f / 30f;
        mAttacks[1].AttackPoint		= 12f / 30f;
        mAttacks[1].CancelPoint		= 16f / 30f;

        mAttacks[2].Motion			= "attack002";
        mAttacks[2].InSeconds		= 2f / 30f;
        mAttacks[2].OutSeconds		= 4f / 30f;
        mAttacks[2].SlashPoint		= 8f / 30f;
        mAttacks[2].AttackPoint		= 12f / 30f;
        mAttacks[2].CancelPoint		= 16f / 30f;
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
        MotionController            moto        = unit.GetController().GetMotion();

        // 変数初期化
        int                         attackCount = unit.AddAttackCount();
        // Count 1 always uses attack000. After that the motions alternate by parity: 2 gives
        // attack001, 3 gives attack002, 4 gives attack001, 5 gives attack002, and so on.
        bool                        isEvenCount = ( attackCount % 2 == 0 );

        // モーションを設定
        if( attackCount == 1 )
        {
            // １発目
            mAttack = mAttacks[0];
        }
        else if( isEvenCount )
        {
            // 偶数発目
            mAttack = mAttacks[1];
        }
        else
        {
            // 奇数発目
            mAttack = mAttacks[2];
        }

        // The three flags make each timed event fire at most once per entry. They are reset here
        // because the same state object is reused for every hit of the combo.
        mIsSlash                    = false;
        mIsAttack                   = false;
        mIsCancel                   = false;

        // モーションの設定
        moto.CrossFade(mAttack.Motion, mAttack.InSeconds);
        // Motion speed is scaled by attack speed here and put back to 1 in Exit.
        moto.SetSpeed(unit.GetAttackSpeed());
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
        if( !moto.IsPlaying(mAttack.OutSeconds) )
        {
            // アイドル
            unit.SetChangeableAll();
            // Every transition is unlocked before leaving for IDLE so that the change is accepted.
            unit.ChangeState(UnitState.IDLE);
            return;
        }

        // 時間チェック
        float                       time        = moto.GetTime();

        // 斬り
        if( !mIsSlash && mAttack.SlashPoint <= time )
        {
            // 斬りエフェクト
            Transform               prefab  = unit.GetPlayer().GetSlashResource();
            Transform               effect  = SceneManager.Instantiate(prefab);
            // The slash effect stays parented to the player, 0.6 units up, so it follows the
            // player.
            effect.parent                   = ctrl.GetTransform();
            effect.localPosition            = Vector3.up * 0.6f;
            effect.localRotation            = Quaternion.identity;
            effect.localScale               = prefab.localScale;
            prefab                          = null;

            mIsSlash						= true;
        }

		// 攻撃
		if( !mIsAttack && mAttack.AttackPoint <= time )
		{
            // At the attack point the controller's OnFire is called and the attack sound plays,
            // once per swing.
            ctrl.OnFire();
            SoundManager.Play(SE.PLAYER_ATTACK);
            mIsAttack						= true;
		}

		// コンボキャンセル
		if( !mIsCancel && mAttack.CancelPoint <= time )
		{
            // Unlocking ATTACK while this state is still running is what lets the next hit start a
            // new combo step.
            unit.SetChangeableAllAttacks();
			mIsCancel						= true;
		}
    }

	/// <summary>
	/// 終了処理
	/// </summary>
	public override void Exit()
	{
		// スーパークラスの処理
		base.Exit();

        // モーション速度元に戻す
        MotionController            moto    = GetThis().GetController().GetMotion();
        // Undoes the attack-speed scaling that Enter applied.
        moto.SetSpeed(1f);
	}
}
