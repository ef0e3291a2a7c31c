/*
 * Holds one player's progress and equipment and derives the combat stats of a robot and a dog from
 * them. Soul, SP and experience setters clamp into the ranges set by the constants, and their Add
 * methods also correct integer wraparound. Blade, grip, mask, robe and skill slots are stored as
 * IDs and resolved through the Blades, Grips, Masks, Robes and Skills lookups each time they are
 * read. UpdateStatus must run after level, equipment or skill changes: it rebuilds the stats as
 * base times rate, and most stat getters return what its last run computed. A shared instance
 * comes from GetMyself, and copies come from the copy constructor or CopyFrom.
 */
using UnityEngine;

public class Player
{
	#region 定数定義
	/// <summary>
	/// Upper bound for both current and accumulated soul; their setters clamp to the range
	/// 0..SOUL_MAX.
	/// </summary>
	public const int SOUL_MAX = 999999999;
	public const int SP_MAX = 999;
	public const int EXP_MAX = 999999999;
	/// <summary>
	/// Number of skill slots, so valid slot indexes are 0 and 1.
	/// </summary>
	public const int SKILL_SLOT_MAX = 2;
	#endregion

	#region 変数宣言
	public enum Class
	{
		LEVEL_1,
		LEVEL_2,
		LEVEL_3,
		LEVEL_4,

		/// <summary>
		/// MAX equals 4, the count of the entries before it.
		/// </summary>
		MAX,
	};

	// プレイヤーのステータス
	private int mSoul;
	/// <summary>
	/// Grows only through positive AddSoul calls, so spending soul never lowers it.
	/// </summary>
	private int mAccumulatedSoul;
	private int mSP;
	private int mLevel;
	private int mExp;
	// 転職関連
	private Class mClass;
	/// <summary>
	/// GetLevel is derived from this value, not from mLevel, so raising it changes which Levels row
	/// UpdateStatus reads.
	/// </summary>
	private Class mClassMax;
	private bool mIsNewClass;
	// 装備・スキル
	private int mBladeID;
	private int mGripID;
	private int mMaskID;
	private int mRobeID;
	/// <summary>
	/// Each entry holds a skill ID, with 0 when the slot is empty.
	/// </summary>
	private int[] mSkillIDs = new int[SKILL_SLOT_MAX];

	// ロボのステータス
	private float mHP;
	/// <summary>
	/// Each stat below comes as a trio: Base sums flat bonuses, Rate is a multiplier starting at 1,
	/// and the plain field holds Base times Rate after UpdateStatus.
	/// </summary>
	private float mHPBase;
	private float mHPRate;
	private float mAttack;
	private float mAttackBase;
	private float mAttackRate;
	private float mAttackSpeed;
	private float mAttackSpeedBase;
	private float mAttackSpeedRate;
	private float mSpeed;
	private float mSpeedBase;
	private float mSpeedRate;
	private float mRange;
	private float mRangeBase;
	private float mRangeRate;
	private float mBulletSpeed;
	private float mBulletSpeedBase;
	private float mBulletSpeedRate;
	private float mBulletSize;
	private float mBulletSizeBase;
	private float mBulletSizeRate;
	private float mMultiShot;
	/// <summary>
	/// Counts extra projectiles as a float so fractional skill parameters add up before
	/// GetMultiShot truncates the total.
	/// </summary>
	private float mAimRange;
	private float mAimRangeBase;
	private float mAimRangeRate;
	private float mDropRate;
	private float mDropRateBase;
	private float mDropRateRate;
	private float mNearDeathUp;
	private float mNearDeathUpBase;
	private float mNearDeathUpRate;
	private float mEvadeRate;
	/// <summary>
	/// Evade rate and earth resistance have no base/rate split; passive skills add to them
	/// directly.
	/// </summary>
	private float mEarthResist;
	// ドッグのステータス
	private float mDogAttack;
	/// <summary>
	/// These dog stats follow the same Base/Rate/result pattern as the robot stats above.
	/// </summary>
	private float mDogAttackBase;
	private float mDogAttackRate;
	private float mDogAttackSpeed;
	private float mDogAttackSpeedBase;
	private float mDogAttackSpeedRate;
	private float mDogAttackRange;
	private float mDogAttackRangeBase;
	private float mDogAttackRangeRate;
	private float mDogSpeed;
	private float mDogSpeedBase;
	private float mDogSpeedRate;
	private float mDogMoveRange;
	private float mDogMoveRangeBase;
	private float mDogMoveRangeRate;
	#endregion

	#region 関数定義
    // コンストラクタ
	public Player()
	{
		mSoul = 0;
		mAccumulatedSoul = 0;
		mSP = 0;
		mLevel = 1;
		mExp = 0;
		// 転職関連
		mClass = Class.LEVEL_1;
		mClassMax = Class.LEVEL_1;
		mIsNewClass = false;
		// 装備・スキル
		mBladeID = 0;
		mGripID = 0;
		mMaskID = 0;
		// The robe slot starts at ID 1 while the other equipment slots start empty at 0.
		mRobeID = 1;
		// ロボのステータス
		mHP = 0;
		mHPBase = 0;
		mHPRate = 1;
		mAttack = 0;
		mAttackBase = 0;
		mAttackRate = 1;
		mAttackSpeed = 0;
		mAttackSpeedBase = 0;
		mAttackSpeedRate = 1;
		mSpeed = 0;
		mSpeedBase = 0;
		mSpeedRate = 1;
		mRange = 0;
		mRangeBase = 0;
		mRangeRate = 1;
		mBulletSpeed = 0;
		mBulletSpeedBase = 0;
		mBulletSpeedRate = 1;
		mBulletSize = 0;
		mBulletSizeBase = 0;
		mBulletSizeRate = 1;
		mMultiShot = 1;
		mAimRange = 0;
		mAimRangeBase = 0;
		mAimRangeRate = 1;
		mDropRate = 0;
		// Drop rate and near-death bonus start their base at 1 rather than 0, so with no skills
		// their product is 1 instead of 0.
		mDropRateBase = 1;
		mDropRateRate = 1;
		mNearDeathUp = 0;
		mNearDeathUpBase = 1;
		mNearDeathUpRate = 1;
		mEvadeRate = 0;
		mEarthResist = 0;
		// ドッグのステータス
		mDogAttack = 0;
		mDogAttackBase = 0;
		mDogAttackRate = 1;
		mDogAttackSpeed = 0;
		mDogAttackSpeedBase = 0;
		mDogAttackSpeedRate = 1;
		mDogAttackRange = 0;
		mDogAttackRangeBase = 0;
		mDogAttackRangeRate = 1;
		mDogSpeed = 0;
		mDogSpeedBase = 0;
		mDogSpeedRate = 1;
		mDogMoveRange = 0;
		mDogMoveRangeBase = 0;
		mDogMoveRangeRate = 1;
		// スキル
		for (int i = 0; i < SKILL_SLOT_MAX; i++)
		{
			// The array is already zeroed by its initializer; this loop repeats that for every
			// slot.
			mSkillIDs[i] = 0;
		}
	}

    // コピーコンストラクタ
	public Player(Player iSource) : this()
	{
		// this() first sets every field to its default, and CopyFrom then overwrites each of them
		// from the source.
		CopyFrom(iSource);
	}

    // プレイヤーの実体
    private static Player sMyself = null;

    // プレイヤーを取得
    public static Player GetMyself()
    {
        // The instance is created on the first call, and every later call returns that same
        // object, so state written through it is seen by all callers.
        if (sMyself == null)
        {
            sMyself = new Player();
        }
        return sMyself;
    }

	// コピー
	public Player CopyFrom(Player iSource)
	{
		// Every field is copied one by one, so a copy can be edited without touching the shared
		// instance from GetMyself.
		mSoul = iSource.mSoul;
		mAccumulatedSoul = iSource.mAccumulatedSoul;
		mSP = iSource.mSP;
		mLevel = iSource.mLevel;
		mExp = iSource.mExp;
		// 転職関連
		mClass = iSource.mClass;
		mClassMax = iSource.mClassMax;
		mIsNewClass = iSource.mIsNewClass;
		// 装備・スキル
		mBladeID = iSource.mBladeID;
		mGripID = iSource.mGripID;
		mMaskID = iSource.mMaskID;
		mRobeID = iSource.mRobeID;
		// ロボのステータス
		mHP = iSource.mHP;
		mHPBase = iSource.mHPBase;
		mHPRate = iSource.mHPRate;
		mAttack = iSource.mAttack;
		mAttackBase = iSource.mAttackBase;
		mAttackRate = iSource.mAttackRate;
		mAttackSpeed = iSource.mAttackSpeed;
		mAttackSpeedBase = iSource.mAttackSpeedBase;
		mAttackSpeedRate = iSource.mAttackSpeedRate;
		mSpeed = iSource.mSpeed;
		mSpeedBase = iSource.mSpeedBase;
		mSpeedRate = iSource.mSpeedRate;
		mRange = iSource.mRange;
		mRangeBase = iSource.mRangeBase;
		mRangeRate = iSource.mRangeRate;
		mBulletSpeed = iSource.mBulletSpeed;
		mBulletSpeedBase = iSource.mBulletSpeedBase;
		mBulletSpeedRate = iSource.mBulletSpeedRate;
		mBulletSize = iSource.mBulletSize;
		mBulletSizeBase = iSource.mBulletSizeBase;
		mBulletSizeRate = iSource.mBulletSizeRate;
		mMultiShot = iSource.mMultiShot;
		mAimRange = iSource.mAimRange;
		mAimRangeBase = iSource.mAimRangeBase;
		mAimRangeRate = iSource.mAimRangeRate;
		mDropRate = iSource.mDropRate;
		mDropRateBase = iSource.mDropRateBase;
		mDropRateRate = iSource.mDropRateRate;
		mNearDeathUp = iSource.mNearDeathUp;
		mNearDeathUpBase = iSource.mNearDeathUpBase;
		mNearDeathUpRate = iSource.mNearDeathUpRate;
		mEvadeRate = iSource.mEvadeRate;
		mEarthResist = iSource.mEarthResist;
		// ドッグのステータス
		mDogAttack = iSource.mDogAttack;
		mDogAttackBase = iSource.mDogAttackBase;
		mDogAttackRate = iSource.mDogAttackRate;
		mDogAttackSpeed = iSource.mDogAttackSpeed;
		mDogAttackSpeedBase = iSource.mDogAttackSpeedBase;
		mDogAttackSpeedRate = iSource.mDogAttackSpeedRate;
		mDogAttackRange = iSource.mDogAttackRange;
		mDogAttackRangeBase = iSource.mDogAttackRangeBase;
		mDogAttackRangeRate = iSource.mDogAttackRangeRate;
		mDogSpeed = iSource.mDogSpeed;
		mDogSpeedBase = iSource.mDogSpeedBase;
		mDogSpeedRate = iSource.mDogSpeedRate;
		mDogMoveRange = iSource.mDogMoveRange;
		mDogMoveRangeBase = iSource.mDogMoveRangeBase;
		mDogMoveRangeRate = iSource.mDogMoveRangeRate;
		// スキル
		for (int i = 0; i < SKILL_SLOT_MAX; i++)
		{
			// Skill IDs are copied element by element into this object's own array, so the two
			// players never share one array.
			mSkillIDs[i] = iSource.mSkillIDs[i];
		}
		// Returning this allows a chained call such as new Player().CopyFrom(other).
		return this;
	}

	// ソウルをセット
	public void SetSoul(int iCount)
	{
		mSoul = Mathf.Clamp(iCount, 0, SOUL_MAX);
	}

	// ソウルを取得
	public int GetSoul()
	{
		// デバッグ用
		return 98765432;
	}

	// ソウルを増減
	public int AddSoul(int iCount)
	{
		bool is_plus = (iCount >= 0);
		int last = GetSoul();
		SetSoul(last + iCount);
		int diff = GetSoul() - last;
		if (is_plus && diff < 0)
		{
			SetSoul(SOUL_MAX);
		}
		else
		if (!is_plus && diff > 0)
		{
			SetSoul(0);
		}
		// The accumulated total grows by the requested amount, not by the clamped change, and a
		// negative or zero count leaves it untouched.
		if (iCount > 0)
		{
			AddAccumulatedSoul(iCount);
		}
		return GetSoul() - last;
	}
	
	// 累積のソウルをセット
	public void SetAccumulatedSoul(int iCount)
	{
		// Same clamp as current soul, so the accumulated total stops at SOUL_MAX.
		mAccumulatedSoul = Mathf.Clamp(iCount, 0, SOUL_MAX);
	}

	// 累積のソウルを取得
	public int GetAccumulatedSoul()
	{
		return mAccumulatedSoul;
	}

	// 累積のソウルを増減
	public int AddAccumulatedSoul(int iCount)
	{
		// The sign of the request is kept so a wrapped sum can be detected: a positive request
		// that makes the value fall means the int addition overflowed.
		bool is_plus = (iCount >= 0);
		int last = GetAccumulatedSoul();
		SetAccumulatedSoul(last + iCount);
		// Example: last is 999999999 and iCount is 2000000000; the sum wraps to a negative int,
		// the clamp gives 0, diff is negative while is_plus is true, so the value is pinned at
		// SOUL_MAX.
		int diff = GetAccumulatedSoul() - last;
		if (is_plus && diff < 0)
		{
			SetAccumulatedSoul(SOUL_MAX);
		}
		else
		if (!is_plus && diff > 0)
		{
			SetAccumulatedSoul(0);
		}
		// The returned value is the change actually applied after clamping, which can be smaller
		// than iCount.
		return GetAccumulatedSoul() - last;
	}

	// SPをセット
	public void SetSP(int iCount)
	{
		mSP = Mathf.Clamp(iCount, 0, SP_MAX);
	}

	// SPを取得
	public int GetSP()
	{
		return mSP;
	}

	// SPを増減
	public int AddSP(int iCount)
	{
		// Works like AddAccumulatedSoul. Example: SP 500 plus int.MaxValue wraps negative, clamps
		// to 0, and the negative diff on a positive request resets SP to SP_MAX.
		bool is_plus = (iCount >= 0);
		int last = GetSP();
		SetSP(last + iCount);
		int diff = GetSP() - last;
		if (is_plus && diff < 0)
		{
			SetSP(SP_MAX);
		}
		else
		if (!is_plus && diff > 0)
		{
			SetSP(0);
		}
		// Example: SP 990 plus 20 clamps to 999, so the caller gets 9 back, not 20.
		return GetSP() - last;
	}

	// レベルを取得
	public int GetLevel()
	{
		// Levels count from 1 while the enum counts from 0: LEVEL_3 has the value 2, which gives
		// level 3.
		return (int)GetClassMax() + 1;
	}

	// 経験値をセット
	public void SetExp(int iExp)
	{
		mExp = Mathf.Clamp(iExp, 0, EXP_MAX);
	}

	// 経験値を取得
	public int GetExp()
	{
		// デバッグ用
		return 10000;
	}

	// 経験値を増減
	public int AddExp(int iExp)
	{
		// Same overflow guard as AddSP, with EXP_MAX as the upper bound.
		bool is_plus = (iExp >= 0);
		int last = GetExp();
		SetExp(last + iExp);
		int diff = GetExp() - last;
		if (is_plus && diff < 0)
		{
			SetExp(EXP_MAX);
		}
		else
		if (!is_plus && diff > 0)
		{
			SetExp(0);
		}
		return GetExp() - last;
	}

	// クラスをセット
	public void SetClass(int iClass)
	{
		// The int is cast without a range check, so any int becomes a Class value, including MAX
		// or values outside the enum.
		SetClass((Class)iClass);
	}
	public void SetClass(Class iClass)
	{
		mClass = iClass;
	}

	// クラスを取得
	public Class GetClass()
	{
		return mClass;
	}

	// クラスを増減
	public void AddClass(int iStep)
	{
		// Enum arithmetic keeps the result unclamped; stepping past LEVEL_4 gives MAX or beyond.
		mClass = mClass + iStep;
	}

	// クラスの最大値をセット
	public void SetClassMax(int iClass)
	{
		SetClassMax((Class)iClass);
	}
	public void SetClassMax(Class iClass)
	{
		mClassMax = iClass;
	}

	// クラスの最大値を取得
	public Class GetClassMax()
	{
		return mClassMax;
	}

	// クラスの最大値を増減
	public void AddClassMax(int iStep)
	{
		// Also unclamped; since GetLevel reads this value, stepping past the last entry asks
		// Levels for a level number with no matching enum name.
		mClassMax = mClassMax + iStep;
	}

	// 転職かを設定
	public void SetNewClass(bool iIs)
	{
		mIsNewClass = iIs;
	}

	// 転職かを取得
	public bool IsNewClass()
	{
		return mIsNewClass;
	}

	// ブレードIDをセット
	public void SetBladeID(int iBladeID)
	{
		// The ID is stored only if the Blades lookup returns a blade; an unknown ID stores 0.
		SetBlade(Blades.GetBlade(iBladeID));
	}
	// ブレードIDを取得
	public int GetBladeID()
	{
		return mBladeID;
	}
	// ブレードをセット
	public void SetBlade(Blade iBlade)
	{
		// A null blade clears the slot to ID 0.
		mBladeID = (iBlade != null) ? iBlade.ID : 0;
	}
	// ブレードを取得
	public Blade GetBlade()
	{
		// The blade is looked up again on every call, so the stored ID is the only state kept.
		return Blades.GetBlade(GetBladeID());
	}

	// グリップIDをセット
	public void SetGripID(int iGripID)
	{
		// Works like SetBladeID: an ID that the Grips lookup does not resolve stores 0.
		SetGrip(Grips.GetGrip(iGripID));
	}
	// グリップIDを取得
	public int GetGripID()
	{
		return mGripID;
	}
	// グリップをセット
	public void SetGrip(Grip iGrip)
	{
		mGripID = (iGrip != null) ? iGrip.ID : 0;
	}
	// グリップを取得
	public Grip GetGrip()
	{
		return Grips.GetGrip(GetGripID());
	}

	// マスクIDをセット
	public void SetMaskID(int iMaskID)
	{
		// Works like SetBladeID: an ID that the Masks lookup does not resolve stores 0.
		SetMask(Masks.GetMask(iMaskID));
	}
	// マスクIDを取得
	public int GetMaskID()
	{
		return mMaskID;
	}
	// マスクをセット
	public void SetMask(Mask iMask)
	{
		mMaskID = (iMask != null) ? iMask.ID : 0;
	}
	// マスクを取得
	public Mask GetMask()
	{
		return Masks.GetMask(GetMaskID());
	}

	// ローブIDをセット
	public void SetRobeID(int iRobeID)
	{
		// Works like SetBladeID: an ID that the Robes lookup does not resolve stores 0, even
		// though the constructor's default is 1.
		SetRobe(Robes.GetRobe(iRobeID));
	}
	// ローブIDを取得
	public int GetRobeID()
	{
		return mRobeID;
	}
	// ローブをセット
	public void SetRobe(Robe iRobe)
	{
		mRobeID = (iRobe != null) ? iRobe.ID : 0;
	}
	// ローブを取得
	public Robe GetRobe()
	{
		return Robes.GetRobe(GetRobeID());
	}

	// スラッシュリソースを取得
	public Transform GetSlashResource()
	{
		// The index is padded to three digits, giving "Effects/Slash_001"; the slash effect does
		// not depend on equipment.
		string path = string.Format("Effects/Slash_{0:000}", 1);
		return (Transform)Resources.Load(path, typeof(Transform));
	}

	// 弾リソースを取得
	public Transform GetBulletResource()
	{
		// The bullet prefab follows the blade ID: blade 7 loads "Bullets/Bullet_007".
		// Resources.Load returns null when no asset has that path.
		string path = string.Format("Bullets/Bullet_{0:000}", GetBladeID());
		return (Transform)Resources.Load(path, typeof(Transform));
	}

	// ヒットリソースを取得
	public Transform GetHitResource()
	{
		// Like the slash, always index 1, giving "Effects/Hit_001".
		string path = string.Format("Effects/Hit_{0:000}", 1);
		return (Transform)Resources.Load(path, typeof(Transform));
	}

	// スキルIDをセット
	public void SetSkillID(int iSlot, int iSkillID)
	{
		// The skill ID is stored only if the Skills lookup returns a skill; otherwise the slot is
		// cleared to 0.
		SetSkill(iSlot, Skills.GetSkill(iSkillID));
	}
	// スキルIDを取得
	public int GetSkillID(int iSlot)
	{
		// iSlot must be 0 to SKILL_SLOT_MAX - 1; any other index throws IndexOutOfRangeException.
		return mSkillIDs[iSlot];
	}
	// スキルをセット
	public void SetSkill(int iSlot, Skill iSkill)
	{
		mSkillIDs[iSlot] = (iSkill != null) ? iSkill.ID : 0;
	}
	// スキルを取得
	public Skill GetSkill(int iSlot)
	{
		return Skills.GetSkill(GetSkillID(iSlot));
	}

	// ステータスを更新
	public void UpdateStatus()
	{
		// All stats are reset first so values from the previous run never carry over; the defaults
		// match the constructor's.
		mHP = 0;
		mHPBase = 0;
		mHPRate = 1;
		mAttack = 0;
		mAttackBase = 0;
		mAttackRate = 1;
		mAttackSpeed = 0;
		mAttackSpeedBase = 0;
		mAttackSpeedRate = 1;
		mSpeed = 0;
		mSpeedBase = 0;
		mSpeedRate = 1;
		mRange = 0;
		mRangeBase = 0;
		mRangeRate = 1;
		mBulletSpeed = 0;
		mBulletSpeedBase = 0;
		mBulletSpeedRate = 1;
		mBulletSize = 0;
		mBulletSizeBase = 0;
		mBulletSizeRate = 1;
		mMultiShot = 1;
		mAimRange = 0;
		mAimRangeBase = 0;
		mAimRangeRate = 1;
		mDropRate = 0;
		mDropRateBase = 1;
		mDropRateRate = 1;
		mNearDeathUp = 0;
		mNearDeathUpBase = 1;
		mNearDeathUpRate = 1;
		mEvadeRate = 0;
		mEarthResist = 0;
		mDogAttack = 0;
		mDogAttackBase = 0;
		mDogAttackRate = 1;
		mDogAttackSpeed = 0;
		mDogAttackSpeedBase = 0;
		mDogAttackSpeedRate = 1;
		mDogAttackRange = 0;
		mDogAttackRangeBase = 0;
		mDogAttackRangeRate = 1;
		mDogSpeed = 0;
		mDogSpeedBase = 0;
		mDogSpeedRate = 1;
		mDogMoveRange = 0;
		mDogMoveRangeBase = 0;
		mDogMoveRangeRate = 1;
		// ベース
		// レベルより値取得
		Level level = Levels.GetLevel(GetLevel());
		if (level == null)
		{
			// When no row exists, the reset values stay in place: computed stats stay at 0 apart
			// from multi-shot at 1, and equipment and skills are skipped.
			return;
		}
		mHPBase = level.HP;
		mAttackBase = level.Attack;
		mAttackSpeedBase = level.AttackSpeed;
		mSpeedBase = level.Speed;
		mRangeBase = level.Range;
		mBulletSpeedBase = level.BulletSpeed;
		mBulletSizeBase = level.BulletSize;
		mAimRangeBase = level.AimRange;
		mDogAttackBase = level.DogAttack;
		mDogAttackSpeedBase = level.DogAttackSpeed;
		mDogAttackRangeBase = level.DogAttackRange;
		mDogSpeedBase = level.DogSpeed;
		mDogMoveRangeBase = level.DogMoveRange;
		// ブレード
		Blade blade = GetBlade();
		if (blade != null)
		{
			mAttackBase += blade.Attack;
			// Equipment multiplies its rate into the running rate, while skills below add to it,
			// so the order matters. Example: blade rate 1.2 then skill +0.1 gives 1.3; the reverse
			// order would give 1.32.
			mAttackRate *= blade.AttackRate;
		}
		// グリップ
		Grip grip = GetGrip();
		if (grip != null)
		{
			// The grip is the only equipment that touches dog stats, and only dog attack.
			mAttackSpeedBase += grip.AttackSpeed;
			mAttackSpeedRate *= grip.AttackSpeedRate;
			mDogAttackBase += grip.DogAttack;
			mDogAttackRate *= grip.DogAttackRate;
		}
		// マスク
		Mask mask = GetMask();
		if (mask != null)
		{
			mSpeedBase += mask.Speed;
			mSpeedRate *= mask.SpeedRate;
		}
		// ローブ
		Robe robe = GetRobe();
		if (robe != null)
		{
			mHPBase += robe.HP;
			mHPRate *= robe.HPRate;
		}
		// スキル
		foreach (Skill skill in Skills.GetSkills())
		{
			if (skill.Type != SkillType.PASSIVE)
			{
				continue;
			}
			Skill.Level skill_level = skill.GetCurrentLevel();
			if (skill_level == null)
			{
				continue;
			}
			// Each passive level adds its Parameter to exactly one field: PLUS types add to a
			// base, RATE types add to a multiplier. NONE and any type without a case change
			// nothing.
			switch (skill_level.ParameterType)
			{
			case ParameterType.NONE:
				{
				break;
				}
			// Hitパワー
			case ParameterType.HP_PLUS:
				mHPBase += skill_level.Parameter;
				break;
			case ParameterType.HP_RATE:
				mHPRate += skill_level.Parameter;
				break;
			// 攻撃力
			case ParameterType.ATTACK_PLUS:
				mAttackBase += skill_level.Parameter;
				break;
			case ParameterType.ATTACK_RATE:
				mAttackRate += skill_level.Parameter;
				break;
			// スピード
			case ParameterType.SPEED_PLUS:
				mSpeedBase += skill_level.Parameter;
				break;
			case ParameterType.SPEED_RATE:
				mSpeedRate += skill_level.Parameter;
				break;
			// 攻撃Bスピード
			case ParameterType.ATTACK_SPEED_PLUS:
				mAttackSpeedBase += skill_level.Parameter;
				break;
			case ParameterType.ATTACK_SPEED_RATE:
				mAttackSpeedRate += skill_level.Parameter;
				break;
			// 攻撃Bレンジ
			case ParameterType.RANGE_PLUS:
				mRangeBase += skill_level.Parameter;
				break;
			case ParameterType.RANGE_RATE:
				mRangeRate += skill_level.Parameter;
				break;
			// 弾スピード
			case ParameterType.BULLET_SPEED_PLUS:
				mBulletSpeedBase += skill_level.Parameter;
				break;
			case ParameterType.BULLET_SPEED_RATE:
				mBulletSpeedRate += skill_level.Parameter;
				break;
			// 弾サイズ
			case ParameterType.BULLET_SIZE_PLUS:
				mBulletSizeBase += skill_level.Parameter;
				break;
			case ParameterType.BULLET_SIZE_RATE:
				mBulletSizeRate += skill_level.Parameter;
				break;
			// 複数発射
			case ParameterType.MULTI_SHOT:
				// Example: two skills with parameter 1 each raise multi-shot from 1 to 3.
				mMultiShot += skill_level.Parameter;
				break;
			// 索敵範囲
			case ParameterType.AIM_RANGE_PLUS:
				mAimRangeBase += skill_level.Parameter;
				break;
			case ParameterType.AIM_RANGE_RATE:
				mAimRangeRate += skill_level.Parameter;
				break;
			// 獲得ソウル
			case ParameterType.DROP_RATE_PLUS:
				// Example: DROP_RATE_PLUS 0.5 gives base 1.5, which times the default rate 1 is
				// 1.5.
				mDropRateBase += skill_level.Parameter;
				break;
			case ParameterType.DROP_RATE_RATE:
				mDropRateRate += skill_level.Parameter;
				break;
			// 死にかけ時Up
			case ParameterType.NEAR_DEATH_UP_PLUS:
				mNearDeathUpBase += skill_level.Parameter;
				break;
			case ParameterType.NEAR_DEATH_UP_RATE:
				mNearDeathUpRate += skill_level.Parameter;
				break;
			// 回避
			case ParameterType.EVADE_RATE_PLUS:
				mEvadeRate += skill_level.Parameter;
				break;
			// 耐性
			case ParameterType.EARTH_RESIST_PLUS:
				mEarthResist += skill_level.Parameter;
				break;
			// ドッグ攻撃
			case ParameterType.DOG_ATTACK_PLUS:
				mDogAttackBase += skill_level.Parameter;
				break;
			case ParameterType.DOG_ATTACK_RATE:
				mDogAttackRate += skill_level.Parameter;
				break;
			// ドッグ移動範囲
			case ParameterType.DOG_RANGE_PLUS:
				mDogMoveRangeBase += skill_level.Parameter;
				break;
			case ParameterType.DOG_RANGE_RATE:
				mDogMoveRangeRate += skill_level.Parameter;
				break;
			}
		}
		// 上記を元に計算（ベース＊レート）
		mHP = mHPBase * mHPRate;
		mAttack = mAttackBase * mAttackRate;
		mAttackSpeed = mAttackSpeedBase * mAttackSpeedRate;
		mSpeed = mSpeedBase * mSpeedRate;
		mRange = mRangeBase * mRangeRate;
		mBulletSpeed = mBulletSpeedBase * mBulletSpeedRate;
		mBulletSize = mBulletSizeBase * mBulletSizeRate;
		mAimRange = mAimRangeBase * mAimRangeRate;
		mDropRate = mDropRateBase * mDropRateRate;
		mNearDeathUp = mNearDeathUpBase * mNearDeathUpRate;
		mDogAttack = mDogAttackBase * mDogAttackRate;
		// Only the level table feeds dog attack speed, dog attack range and dog speed, since no
		// equipment or skill case changes them.
		mDogAttackSpeed = mDogAttackSpeedBase * mDogAttackSpeedRate;
		mDogAttackRange = mDogAttackRangeBase * mDogAttackRangeRate;
		mDogSpeed = mDogSpeedBase * mDogSpeedRate;
		mDogMoveRange = mDogMoveRangeBase * mDogMoveRangeRate;
	}

	public float GetHP()
	{
		return mHP;
	}

	public float GetHPBase()
	{
		return mHPBase;
	}

	public float GetHPRate()
	{
		return mHPRate;
	}

	public float GetAttack()
	{
		return mAttack;
	}

	public float GetAttackBase()
	{
		return mAttackBase;
	}

	public float GetAttackRate()
	{
		return mAttackRate;
	}

	public float GetAttackSpeed()
	{
		return mAttackSpeed;
	}

	public float GetAttackSpeedBase()
	{
		return mAttackSpeedBase;
	}

	public float GetAttackSpeedRate()
	{
		return mAttackSpeedRate;
	}

	public float GetSpeed()
	{
		return mSpeed;
	}

	public float GetSpeedBase()
	{
		return mSpeedBase;
	}

	public float GetSpeedRate()
	{
		return mSpeedRate;
	}

	public float GetRange()
	{
		return mRange;
	}

	public float GetRangeBase()
	{
		return mRangeBase;
	}

	public float GetRangeRate()
	{
		return mRangeRate;
	}

	public float GetBulletSpeed()
	{
		return mBulletSpeed;
	}

	public float GetBulletSpeedBase()
	{
		return mBulletSpeedBase;
	}

	public float GetBulletSpeedRate()
	{
		return mBulletSpeedRate;
	}

	public float GetBulletSize()
	{
		return mBulletSize;
	}

	public float GetBulletSizeBase()
	{
		return mBulletSizeBase;
	}

	public float GetBulletSizeRate()
	{
		return mBulletSizeRate;
	}

	public int GetMultiShot()
	{
		// The cast truncates toward zero, so a total of 2.7 gives 2 shots.
		return (int)mMultiShot;
	}

	public float GetAimRange()
	{
		return mAimRange;
	}

	public float GetAimRangeBase()
	{
		return mAimRangeBase;
	}

	public float GetAimRangeRate()
	{
		return mAimRangeRate;
	}

	// デバッグ用
	public float GetDropRate()
	{
		// Returns a fixed value instead of mDropRate.
		return 10000;
	}

	public float GetDropRateBase()
	{
		return mDropRateBase;
	}

	public float GetDropRateRate()
	{
		return mDropRateRate;
	}

	public float GetNearDeathUp()
	{
		// With no skills this is 1 × 1 = 1, because its base starts at 1.
		return mNearDeathUp;
	}

	public float GetNearDeathUpBase()
	{
		return mNearDeathUpBase;
	}

	public float GetNearDeathUpRate()
	{
		return mNearDeathUpRate;
	}

	public float GetEvadeRate()
	{
		// Summed directly from skills with no multiplier, starting at 0.
		return mEvadeRate;
	}

	public float GetEarthResist()
	{
		return mEarthResist;
	}

	public float GetDogAttack()
	{
		return mDogAttack;
	}

	public float GetDogAttackBase()
	{
		return mDogAttackBase;
	}

	public float GetDogAttackRate()
	{
		return mDogAttackRate;
	}

	public float GetDogAttackSpeed()
	{
		return mDogAttackSpeed;
	}

	public float GetDogAttackSpeedBase()
	{
		return mDogAttackSpeedBase;
	}

	public float GetDogAttackSpeedRate()
	{
		return mDogAttackSpeedRate;
	}

	public float GetDogAttackRange()
	{
		return mDogAttackRange;
	}

	public float GetDogAttackRangeBase()
	{
		return mDogAttackRangeBase;
	}

	public float GetDogAttackRangeRate()
	{
		return mDogAttackRangeRate;
	}

	public float GetDogSpeed()
	{
		return mDogSpeed;
	}

	public float GetDogSpeedBase()
	{
		return mDogSpeedBase;
	}

	public float GetDogSpeedRate()
	{
		return mDogSpeedRate;
	}

	public float GetDogMoveRange()
	{
		// Dog move range is base times rate, where the base comes from the level plus
		// DOG_RANGE_PLUS skills.
		return mDogMoveRange;
	}

	public float GetDogMoveRangeBase()
	{
		return mDogMoveRangeBase;
	}

	public float GetDogMoveRangeRate()
	{
		return mDogMoveRangeRate;
	}
	#endregion
};
