/*
 * Serves as the singleton table of stages. Initialize sets the statics, builds the ID map, gives
 * every stage and level its array index, and gives each level a reference back to its stage.
 * Previous and next stages are found by that index around the current stage. GetRank converts a
 * remaining HP rate into a clear rank using RankRates.
 */
using System;
using UnityEngine;

public class Stages : XMLImportSingleton<Stages>
{
    public int[] RankRates;
	public Stage[] List;

	private static Stage[] sStages   = null;
	private static EL_IDMap<int, Stage> sStageMap;

    private static Stage sCurrentStage;

  	public static ClearRank GetRank(float iHPRate)
  	{
      ClearRank aRank = ClearRank.NONE;
		// The HP rate is truncated to a whole percent; each leading threshold met steps the rank
		// one member up from NONE, and the count stops at the first threshold missed. For example,
		// thresholds {30, 60, 90} with a rate of 0.75 give two steps.
		int aRate     = (int)(iHPRate * 100.0f);
      
		// This reads the live instance's RankRates rather than a static copy, so it needs the
		// singleton instance to exist.
		foreach(int aRankRate in Singleton<Stages>.GetInstance().RankRates)
  		{
  			if(aRankRate <= aRate)
			{
  			    ++aRank;
  			}
			else
			{
				break;
			}
		}

		// A result of NONE, meaning no threshold was met, is raised to BRONZE.
		if (aRank == ClearRank.NONE)
        {
            aRank =   ClearRank.BRONZE;
        }

		return aRank;
  	}

    public static Stage[] GetStages()
    {
        return sStages;
    }

    public static Stage GetStage(int iStageID)
    {
        return sStageMap.ContainsKey(iStageID) ? sStageMap[iStageID] : null;
    }

    public static void SetCurrentStage(Stage iStage)
    {
        sCurrentStage = iStage;
    }

    public static Stage GetCurrentStage()
    {
        return sCurrentStage;
    }

    public static Stage GetPrevStage()
    {
        if (sCurrentStage != null)
        {
            if (sCurrentStage.Index > 0)
            {
                return sStages[sCurrentStage.Index - 1];
            }
        }
        return null;
    }

    public static Stage GetNextStage()
    {
        if (sCurrentStage != null)
        {
            if (sCurrentStage.Index < (sStages.Length - 1))
            {
                return sStages[sCurrentStage.Index + 1];
            }
        }
        return null;
    }

    public static void ClearAllStageNew()
    {
        foreach (Stage aStage in sStages)
        {
            aStage.SetNew(false);
        }
    }

    protected override void Initialize()
	{
        sStages  = List;
		sStageMap = new EL_IDMap<int, Stage>(List);
        sCurrentStage = null;

        for (int i = 0 ; i < sStages.Length ; ++i)
        {
            Stage aStage = sStages[i];
            aStage.Initialize();
            // Index must equal the array position, because GetPrevStage and GetNextStage index
            // sStages with it.
            aStage.Index = i;

            for (int j = 0 ; j < aStage.Levels.Length ; ++j)
            {
                Stage.Level aLevel = aStage.Levels[j];
                aLevel.Stage = aStage;
                aLevel.Index = j;
            }
        }
	}
}
