/*
 * Holds the data for one stage: serialized fields such as ID, names, levels and MapID, plus
 * runtime state for unlocks, new marks, unlock requests and the current level. The nested Level
 * type holds per-level data and a clear rank, and gets its Stage back-reference and Index from
 * Stages.Initialize. Initialize must run before GetLevel, because it builds the level map.
 */
using System;

[Serializable]
public class Stage : EL_IDMapValue<int>
{
	[Serializable]
	public class Level : EL_IDMapValue<int>
    {
        [Serializable]
        public class ClearTime
		{
            public static string ConvertString(float iSeconds)
    		{
                // For example, 65.5 seconds gives 1 minute, 5 seconds and 500 milliseconds,
                // formatted as "01:05.500".
                float aSeconds = iSeconds;

                int aSecond = (int)aSeconds;
            	int aMinute = (aSecond / 60);
                aSecond -= (aMinute * 60);
                int aMillisecond = (int)(aSeconds * 1000.0f) % 1000;

                return string.Format("{0:00}:{1:00}.{2:000}", aMinute, aSecond, aMillisecond);
            }

            public static string GetInvalidString()
            {
				return "--:--.---";
            }

			public ClearTime()
			{
			}
        }

		public Stage Stage;
        public int Index;
		public int ID;
        public int WaveID;
        public int Soul;
        public ClearTime Time;
        private bool mIsUnlocked;
        private bool mIsNew;
        private ClearRank mClearRank;

		public Level()
		{
		}

		public int GetID()
		{
			return ID;
		}

        public void SetUnlocked(bool iIs)
        {
            mIsUnlocked = iIs;
        }

        public bool IsUnlocked()
        {
            // The debug unlock-all setting reports every level as unlocked without changing the
            // stored flag.
            return (mIsUnlocked || GameDebug.IsUnlockAll());
        }

        public void SetNew(bool iIs)
        {
            mIsNew = iIs;
        }

        public bool IsNew()
        {
            return mIsNew;
        }

        public bool IsClear()
        {
			// Any rank other than NONE counts as a clear.
			return (mClearRank != ClearRank.NONE);
        }

        public void SetClearRank(ClearRank iRank)
        {
			mClearRank = iRank;
        }

        public ClearRank GetClearRank()
        {
			return mClearRank;
        }

        public void SetClearRank(string iRank)
        {
			// The rank name must match a ClearRank member exactly; Enum.Parse throws for an
			// unknown name.
			SetClearRank((ClearRank)Enum.Parse(typeof(ClearRank), iRank));
        }
    }

    public int ID;
    public int Index;
    public Localize.String Name;
    public Localize.String Description;
	public Level[] Levels;

    private EL_IDMap<int, Level> mLevelMap;

    private bool mIsRequest;
    private bool mIsUnlocked;
    private bool mIsNew;
    private Level mCurrentLevel;

    public int MapID;


	public Stage()
	{
	}

	public void Initialize()
	{
        mLevelMap = new EL_IDMap<int, Level>(Levels);
	}

	public Level GetLevel(int iLevelID)
	{
		return mLevelMap.ContainsKey(iLevelID) ? mLevelMap[iLevelID] : null;
	}

    public void SetCurrentLevel(Level iLevel)
    {
        mCurrentLevel = iLevel;
    }

    public Level GetCurrentLevel()
    {
        return mCurrentLevel;
    }

    public Level GetNextLevel()
    {
        if (mCurrentLevel != null)
        {
			// Levels are matched by reference, and the loop stops one entry short, so the last
			// level, or a level not in the array, yields null.
			for (int i = 0 ; i < Levels.Length - 1 ; ++i)
			{
                if (Levels[i] == mCurrentLevel)
                {
                    return Levels[i + 1];
                }
			}
        }
        return null;
    }

    public void SetUnlockRequest(bool iIs)
    {
        mIsRequest = iIs;
    }

    public bool IsUnlockRequest()
    {
        // Unlock requests are hidden while the debug unlock-all setting is on.
        return mIsRequest && !GameDebug.IsUnlockAll();
    }

    public void SetUnlocked(bool iIs)
    {
        mIsUnlocked = iIs;
    }

    public bool IsUnlocked()
    {
        return (mIsUnlocked || GameDebug.IsUnlockAll());
    }

    public void SetNew(bool iIs)
    {
        mIsNew = iIs;
    }

    public bool IsNew()
    {
        return mIsNew;
    }

    public int GetID()
    {
        return ID;
    }
}
