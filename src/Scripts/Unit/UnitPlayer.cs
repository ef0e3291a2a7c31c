/*
 * Represents the player in battle. It wraps a Player status record, derives the unit's live stats
 * from it, and registers the player-specific state objects. UpdateStatus recomputes the stats from
 * the record, battle potions, two timed boosts and a near-death multiplier, and it reruns when HP
 * changes or a boost reports a change. Update ticks those boosts, places the optional HP gauge
 * over the player on screen, and refills the cooldown of two skill slots, which CastSkill empties.
 * The class also keeps the combo hit counter used by the attack state.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// プレイヤーユニット
/// </summary>
public class UnitPlayer : UnitBase
{
    /// <summary>
    /// Source of the base stats. UpdateStatus recomputes every derived stat from it.
    /// </summary>
    Player                      mPlayer;                        // プレイヤーキャラのステータス
    /// <summary>
    /// Optional. It is null when the unit is built without a gauge, and both gauge updates are
    /// skipped in that case.
    /// </summary>
    Transform                   mHPGauge;                       // HP ゲージ

    float                       mBulletSpeed;                   // 弾の速度
    float                       mBulletSize;                    // 弾の大きさ
    float                       mAimRange;                      // 誘導の範囲
    float                       mEvadeRate;                     // 攻撃回避率

    /// <summary>
    /// Combo hit counter. AddAttackCount increments it before returning, so the first hit reads 1.
    /// </summary>
    int                         mAttackCount;                   // 攻撃回数

    TimeEffect                  mSpeedEffect;                   // 時間移動速度エフェクト
    TimeEffect                  mAttackSpeedEffect;             // 時間攻撃速度エフェクト
    /// <summary>
    /// Cooldown progress per skill slot, counting up to the level's RecastSeconds. A slot is
    /// castable only when its value equals RecastSeconds.
    /// </summary>
    float[]                     mRecastSeconds;                 // 再詠唱時間

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public UnitPlayer() : this(Player.GetMyself())
    {
    }

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="iPlayer"></param>
    public UnitPlayer(Player iPlayer) : this(iPlayer, null)
    {
    }

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="iGauge"></param>
    public UnitPlayer(Transform iGauge) : this(Player.GetMyself(), iGauge)
    {
    }

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="iPlayer"></param>
    /// <param name="iGauge"></param>
    public UnitPlayer(Player iPlayer, Transform iGauge) : base(UnitKind.PARTY)
    {
        // 初期化
        mPlayer                                         = iPlayer;
        mHPGauge                                        = iGauge;

        mBulletSpeed                                    = 0f;
        mBulletSize                                     = 0f;
        mAimRange                                       = 0f;
        mEvadeRate                                      = 0f;

        mAttackCount                                    = 0;

        // Both effects must exist before the UpdateStatus call below, because it reads their
        // rates.
        mSpeedEffect                                    = new TimeEffect();
        mAttackSpeedEffect								= new TimeEffect();
        // Only two slots exist, so slots 0 and 1 are the only valid indexes. Any other index
        // throws IndexOutOfRangeException wherever this array is read.
        mRecastSeconds									= new float[2];

        UpdateStatus();

        // ステート初期化
        Heal(1f);
        // SwapState maps each state key to the object that runs it. CastSkill reaches the skill
        // states by adding a skill's ActionID to SKILL_001.
        SwapState(UnitState.DAMAGE, new PlayerState_Damage());
        SwapState(UnitState.REVIVE, new PlayerState_Revive());
        SwapState(PlayerState.ATTACK, new PlayerState_Attack());
        SwapState(PlayerState.SKILL_001, new PlayerState_Skill_001());
        SwapState(PlayerState.SKILL_002, new PlayerState_Skill_002());
        SwapState(PlayerState.SKILL_003, new PlayerState_Skill_003());
        SwapState(PlayerState.SKILL_004, new PlayerState_Skill_004());
        SwapState(PlayerState.SKILL_005, new PlayerState_Skill_005());
        SwapState(PlayerState.SKILL_006, new PlayerState_Skill_006());
        SwapState(PlayerState.SKILL_007, new PlayerState_Skill_007());
        SwapState(PlayerState.SKILL_008, new PlayerState_Skill_008());
        SwapState(PlayerState.MENU_MAIN, new PlayerState_MenuMain());
        SwapState(PlayerState.MENU_STATUS, new PlayerState_MenuStatus());
        SwapState(PlayerState.MENU_CREDIT, new PlayerState_MenuCredit());
    }

    /// <summary>
    /// 生成時の処理
    /// </summary>
    /// <param name="iController"></param>
    public void SetUp(PlayerController iController)
    {
        base.SetUp(iController);
    }

    /// <summary>
    /// 生成時の処理
    /// </summary>
    /// <param name="iController"></param>
    protected void SetUp(UnitController iController)
    {
        base.SetUp(iController);
    }

    /// <summary>
    /// プレイヤーのコントローラーを取得
    /// </summary>
    /// <returns></returns>
    public new PlayerController GetController()
    {
        // Hides the base accessor so that the controller comes back typed as PlayerController.
        return base.GetController<PlayerController>();
    }

    /// <summary>
    /// プレイヤーのステータスを取得
    /// </summary>
    /// <returns></returns>
    public Player GetPlayer()
    {
        return mPlayer;
    }

    /// <summary>
    /// 弾の速度を取得
    /// </summary>
    /// <returns></returns>
    public float GetBulletSpeed()
    {
        return mBulletSpeed;
    }

    /// <summary>
    /// 弾の大きさを取得
    /// </summary>
    /// <returns></returns>
    public float GetBulletSize()
    {
        return mBulletSize;
    }

    /// <summary>
    /// 誘導の範囲を取得
    /// </summary>
    /// <returns></returns>
    public float GetAimRange()
    {
        return mAimRange;
    }

    /// <summary>
    /// 攻撃回避率を取得
    /// </summary>
    /// <returns></returns>
    public float GetEvadeRate()
    {
        return mEvadeRate;
    }

    /// <summary>
    /// 「移動速度増減エフェクト」を取得
    /// </summary>
    /// <returns></returns>
    public TimeEffect GetSpeedEffect()
    {
        return mSpeedEffect;
    }

    /// <summary>
    /// 「攻撃速度増減エフェクト」を取得
    /// </summary>
    /// <returns></returns>
    public TimeEffect GetAttackSpeedEffect()
    {
        return mAttackSpeedEffect;
    }

    /// <summary>
    /// 再詠唱時間を取得
    /// </summary>
    /// <param name="iSlot">取得したいスキルスロット</param>
    /// <returns></returns>
    public float GetRecastSeconds(int iSlot)
    {
        return mRecastSeconds[iSlot];
    }

    /// <summary>
    /// 再詠唱割合を取得
    /// </summary>
    /// <param name="iSlot">取得したいスキルスロット</param>
    /// <returns></returns>
    public float GetRecastRate(int iSlot)
    {
        Skill		            skill = mPlayer.GetSkill(iSlot);
        if( skill == null ) { return 0f; }

        Skill.Level             level = skill.GetCurrentLevel();
        if( level == null ) { return 0f; }

        // Returns the fraction of the cooldown done. With RecastSeconds of 10 and 5 accumulated,
        // it returns 0.5. An empty slot or a missing level gives 0.
        return mRecastSeconds[iSlot] / level.RecastSeconds;
    }

    /// <summary>
    /// スキルを発動できるか
    /// </summary>
    /// <param name="iSlot"></param>
    /// <returns></returns>
    public bool IsCastableSkill(int iSlot)
    {
        Skill		            skill = mPlayer.GetSkill(iSlot);
        if( skill == null ) { return false; }

        if( skill.Type != SkillType.ACTIVE ) { return false; }

        Skill.Level             level = skill.GetCurrentLevel();
        if( level == null ) { return false; }

        // Exact equality works because Update clamps the counter with Mathf.Min, so a full
        // cooldown lands exactly on RecastSeconds.
        return ( GetRecastSeconds(iSlot) == level.RecastSeconds );
    }

    /// <summary>
    /// スキルを発動
    /// </summary>
    /// <param name="iSlot"></param>
    /// <returns></returns>
    public bool CastSkill(int iSlot)
    {
        if( !IsCastableSkill(iSlot) ) { return false; }

        Skill		            skill   = mPlayer.GetSkill(iSlot);
        // The target state is found by offsetting SKILL_001 by the skill's ActionID; for example,
        // ActionID 2 gives SKILL_001 + 2.
        bool                    isCast  = ChangeState(PlayerState.SKILL_001 + skill.ActionID);

        if( isCast )
        {
            // The cooldown restarts only if the state change was accepted, so a rejected cast
            // costs nothing.
            mRecastSeconds[iSlot]       = 0f;
        }

        return isCast;
    }

    /// <summary>
    /// HP 設定
    /// </summary>
    /// <param name="iHP"></param>
    public override void SetHP(float iHP)
    {
        base.SetHP(iHP);
        // Stats are recomputed on every HP change so that the near-death multiplier and the gauge
        // follow the new HP.
        UpdateStatus();

        if( BattleManager.IsBattle() )
        {
            Menu_Battle	menu = BattleManager.GetBattleMenu();
            if( menu != null )
            {
                // The battle menu is refreshed only during battle and only if a menu exists.
                menu.UpdateStatus();
            }
        }
    }

    /// <summary>
    /// ステータス更新
    /// </summary>
    public override void UpdateStatus()
    {
        // プレイヤーのステータス
        mPlayer.UpdateStatus();

		// パッシブスキルの補正値を取得する
		float				hpRate			= 1f;
		float				attackRate		= 1f;
		float				attackSpeedRate	= 1f;
		float				speedRate		= 1f;

		// Potion bonuses add to a base rate of 1 by ID: 1 for HP, 2 for attack, 3 for speed, 4 for
		// attack speed. Other IDs are ignored. For example, two ID 2 potions with Rate 0.1 give
		// attackRate 1.2.
		List<Porsion>		porsions		= BattleManager.GetPorsions();
		if( porsions != null )
		{
			foreach( Porsion porsion in porsions )
			{
				switch( porsion.ID )
				{
					case 1: hpRate			+= porsion.Rate;	break;
					case 2: attackRate		+= porsion.Rate;	break;
					case 3: speedRate		+= porsion.Rate;	break;
					case 4: attackSpeedRate += porsion.Rate;	break;
				}
			}
		}

        // 時間補正を適用
        attackSpeedRate		+= mAttackSpeedEffect.GetRate();
        // The timed boosts started by Skill_001 and Skill_002 add their current rates in the same
        // additive way.
        speedRate			+= mSpeedEffect.GetRate();

        // 瀕死状態
        float               nearDeathRate   = ( GetHP() < GetMaxHP() * 0.1f ) ? mPlayer.GetNearDeathUp() : 1f;

		// ステータス
		SetMaxHP(mPlayer.GetHP() * hpRate);
		// The near-death multiplier applies when HP is below 10% of the max HP as it stood before
		// the SetMaxHP just above. With a max of 1000, HP 99 applies it and HP 100 does not. It
		// scales every stat set here except max HP.
		SetAttack(mPlayer.GetAttack() * attackRate * nearDeathRate);
		SetAttackSpeed(mPlayer.GetAttackSpeed() * attackSpeedRate * nearDeathRate);
		SetSpeed(mPlayer.GetSpeed() * speedRate * nearDeathRate);
		SetRange(mPlayer.GetRange() * nearDeathRate);

        // 職業に依存する値
        mBulletSpeed	    = mPlayer.GetBulletSpeed() * nearDeathRate;
        mBulletSize		    = mPlayer.GetBulletSize() * nearDeathRate;
        mAimRange		    = mPlayer.GetAimRange() * nearDeathRate;
        mEvadeRate		    = mPlayer.GetEvadeRate() * nearDeathRate;

        // 属性に依存する値
        SetEarthResist(mPlayer.GetEarthResist() * nearDeathRate);

        // HP ゲージ
        if( mHPGauge != null )
        {
            ELEZ_Gauge      gauge   = mHPGauge.GetComponentInChildren<ELEZ_Gauge>();
            // The gauge fill is HP over max HP; for example, 250 of 1000 shows 0.25.
            gauge.SetValue(GetHP() / GetMaxHP());
        }
    }

    /// <summary>
    /// 全ての攻撃にコンボで切り替え可能
    /// </summary>
    public void SetChangeableAllAttacks()
    {
        // Only ATTACK is unlocked. PlayerState_Attack calls this at its combo point.
        SetChangeable(PlayerState.ATTACK, true);
    }

    /// <summary>
    /// 攻撃回数をリセット
    /// </summary>
    /// <returns></returns>
    public void ResetAttackCount()
    {
        mAttackCount = 0;
    }

    /// <summary>
    /// 攻撃回数を追加
    /// </summary>
    /// <returns></returns>
    public int AddAttackCount()
    {
        return ++mAttackCount;
    }

    /// <summary>
    /// 攻撃回数を取得
    /// </summary>
    /// <returns></returns>
    public int GetAttackCount()
    {
        return mAttackCount;
    }

    /// <summary>
    /// 更新中処理
    /// </summary>
    public override void Update()
    {
        // スーパークラスの処理
        base.Update();

		// 速度、攻撃速度増減エフェクト
		bool				isChange		= false;

		// UpdateStatus runs only on a frame where either effect reports a change, not on every
		// frame. Both effects are updated even when the first one returns true.
		if( mSpeedEffect.Update() )
		{
			isChange = true;
		}

		if( mAttackSpeedEffect.Update() )
		{
			isChange = true;
		}

        if( isChange ) { UpdateStatus(); }

        // HP ゲージ
        if( mHPGauge != null )
        {
            // 座標を算出
            Vector3         position	= GetController().GetTransform().position;
			// The screen position in pixels is shifted so the screen center becomes the origin. On
			// a 1920×1080 screen, a point at (960, 540) becomes (0, 0). z is fixed at -90.
			position					= CameraController.GetInstance().GetCamera().WorldToScreenPoint(position);
            position.x                  -= Screen.width / 2f;
            position.y                  -= Screen.height / 2f;
            position.z							= -90f;

            mHPGauge.localPosition      = position;
        }

        // 再詠唱時間
        for( int cnt = 0; cnt < mRecastSeconds.Length; cnt++ )
        {
            Skill               skill = mPlayer.GetSkill(cnt);
            Skill.Level         level = ( skill != null ) ? skill.GetCurrentLevel() : null;
            if( level == null )
            {
                // Empty slots, and slots without a level, are held at 0.
                mRecastSeconds[cnt] = 0f;
            }
            else
            {
                if( GameDebug.IsCutSkillRecast() )
                {
                    // With the debug flag set, cooldowns are filled instantly on every frame.
                    mRecastSeconds[cnt] = level.RecastSeconds;
                }
                else
                {
                    // Counts up by BattleManager delta time and clamps at RecastSeconds. With a 10
                    // s cooldown, 9.99 + 0.02 becomes exactly 10, which satisfies
                    // IsCastableSkill's equality test.
                    mRecastSeconds[cnt] = Mathf.Min(mRecastSeconds[cnt] + BattleManager.GetDeltaTime(), level.RecastSeconds);
                }
            }
        }
    }
}
