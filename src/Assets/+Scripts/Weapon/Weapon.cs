/*
 * Serializable weapon record keyed by ID. Its resource getters forward this ID to Weapons, and
 * per-level stats come from the Levels array. mLevel is 0 for a locked weapon and 1 to
 * Levels.Length for owned levels, and SetLevel keeps it within that range. AddLevel applies a
 * change and returns the amount actually applied, handling overflowing input.
 */
using UnityEngine;

[System.Serializable]
public class Weapon : EL_IDMapValue<int>
{
    public int ID;
    public Localize.String Name;
    public Localize.String Description;

    public Level[] Levels;

    /// <summary>
    /// 0 means locked; this is always clamped to 0 through Levels.Length by SetLevel.
    /// </summary>
    private int mLevel;

    private bool mIsNew;

    public Weapon() : base()
    {
    }

    public int GetID()
    {
        return this.ID;
    }

    // 弓リソース取得
    public T_TYPE GetBowResource<T_TYPE>() where T_TYPE : Object
    {
        return Weapons.GetBowResource<T_TYPE>(this.ID);
    }

    // 矢リソース取得
    public T_TYPE GetArrowResource<T_TYPE>() where T_TYPE : Object
    {
        return Weapons.GetArrowResource<T_TYPE>(this.ID);
    }

    // 弓アイコンリソース取得
    public T_TYPE GetBowIconResource<T_TYPE>() where T_TYPE : Object
    {
        return Weapons.GetBowIconResource<T_TYPE>(this.ID);
    }

    // 矢アイコンリソース取得
    public T_TYPE GetArrowIconResource<T_TYPE>() where T_TYPE : Object
    {
        return Weapons.GetArrowIconResource<T_TYPE>(this.ID);
    }

    // レベルごとの性能値取得
    public Level GetLevel(int iLevel)
    {
        // Level n maps to Levels[n-1], and both 0 and 1 map to Levels[0], so a locked weapon
        // reports first-level stats. A level above Levels.Length throws IndexOutOfRangeException.
        return this.Levels[Mathf.Max(iLevel - 1, 0)];
    }

    // 現在のレベル取得
    public Level GetCurrentLevel()
    {
        return this.GetLevel(this.GetLevel());
    }

    // 次のレベルの取得
    public Level GetNextLevel()
    {
        // For example, at level 2 of 3 this returns Levels[2]; at the maximum level it returns
        // null.
        return this.mLevel < this.GetLevelMax() ? this.GetLevel(this.mLevel + 1) : null;
    }

    // レベルの最大数取得
    public int GetLevelMax()
    {
        return this.Levels.Length;
    }

    // レベル入力
    public void SetLevel(int iLevel)
    {
        // For example, with 5 levels, SetLevel(7) stores 5 and SetLevel(-2) stores 0.
        this.mLevel = Mathf.Clamp(iLevel, 0, this.GetLevelMax());
    }

    // レベル取得
    public int GetLevel()
    {
        return this.mLevel;
    }

    // レベルの増減
    public int AddLevel(int iLevel)
    {
        // 加算かを取得しておく
        bool isPlus = iLevel >= 0;

        // The starting level is kept so the applied change can be measured after clamping.
        int currentLevel = this.GetLevel();
        this.SetLevel(currentLevel + iLevel);

        int added = this.GetLevel() - currentLevel;
        // A positive input that produced a drop can only come from int overflow. For example, at
        // level 3 of 5, AddLevel(int.MaxValue) wraps negative, clamps to 0 and is corrected to 5,
        // returning 2.
        if ((isPlus) && (added < 0))
        {
            this.SetLevel(this.GetLevelMax());
        }
        else if ((!isPlus) && (added > 0))
        {
            // The same correction for a negative input that overflowed upward: the level goes to
            // 0.
            this.SetLevel(0);
        }

        // Returns the change actually applied. For example, at level 3 of 5, AddLevel(4) returns
        // 2.
        return this.GetLevel() - currentLevel;
    }

    public bool IsUnlocked()
    {
        // The debug unlock-all flag unlocks the weapon without changing its stored level.
        return (this.mLevel > 0) || GameDebug.IsUnlockAll();
    }

    public void SetNew(bool iIs)
    {
        this.mIsNew = iIs;
    }
    
    public bool IsNew()
    {
        return this.mIsNew;
    }

    [System.Serializable]
    public class Level
    {
        public int Price;
        public int Capacity;

        public float Distance;
        public float Power;
        public float Speed;
        public float Control;

        public Level()
        {
        }
    }
}
