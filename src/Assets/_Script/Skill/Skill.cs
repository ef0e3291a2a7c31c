/*
 * Holds the data record for one skill, looked up by ID through EL_IDMapValue, with a table of
 * per-level data and a current level mLevel. A level of 0 means the skill is not learned, and
 * level n uses Levels[n - 1], so the valid range is 0..Levels.Length.
 */
using System;

[Serializable]
public class Skill : EL_IDMapValue<int>
{
	[Serializable]
	public class Level
	{
		public int Value;
		public float RecastSeconds;

		public Player.Class Class;
		public int Soul;

		public ParameterType ParameterType;
		public float Parameter;
		public float Seconds;

		public Level()
		{
		}
	}

	public int ID;
	public Localize.String Name;
	public Localize.String Description;
	public SkillType Type;
	public int IconID;

	public int ActionID;

	public Skill.Level[] Levels;
    private int mLevel;


	public Skill()
	{
	}

    public int GetID()
    {
        return ID;
    }

    public void SetLevel(int iLevel)
    {
        // The level is clamped rather than rejected; with 3 entries, 5 becomes 3 and -1 becomes 0.
        mLevel = UnityEngine.Mathf.Clamp(iLevel, 0, Levels.Length);
    }

    public int GetLevel()
    {
        return mLevel;
    }

    /// <summary>
    /// Returns the change that actually happened; for example, with 5 levels at level 3,
    /// AddLevel(4) clamps to 5 and returns 2.
    /// </summary>
    public int AddLevel(int iLevel)
    {
        bool aIsIncrease = (iLevel >= 0);
        int aLevel       = GetLevel();

        SetLevel(aLevel + iLevel);

        int aModLevel = (GetLevel() - aLevel);

        // If the sum wraps around through int overflow, clamping can move the level the wrong way,
        // so it is forced to the end matching the sign of iLevel.
        if (aIsIncrease && (aModLevel < 0))
        {
            SetLevel(Levels.Length);
        }
        else
        if (!aIsIncrease && (aModLevel > 0))
        {
            SetLevel(0);
        }

        return (GetLevel() - aLevel);
    }

    public Level GetCurrentLevel()
    {
        // This returns null at level 0; GetNextLevel returns null once the level reaches
        // Levels.Length.
        return GetLevelFromIndex(GetLevel() - 1);
    }

    public Level GetNextLevel()
    {
        return GetLevelFromIndex(GetLevel());
    }
    
    private Level GetLevelFromIndex(int iIndex)
    {
        if (iIndex < 0)                    { return null; }
        else if (iIndex >= Levels.Length)  { return null; }

        return Levels[iIndex];
    }
}
