/*
 * Serves as the singleton table of every skill and the class-rate thresholds. Initialize copies
 * the instance arrays into statics, builds the ID map and collects the active skills. The static
 * getters therefore work only after the singleton's Initialize has run. The learning rate is the
 * fraction of skills with a level above 0. CalculateLearningRate turns that rate into a player
 * class, and GetNextLevelCount tells how many more skills must be learned to reach the next class
 * threshold.
 */
using System.Collections.Generic;
using UnityEngine;

public class Skills : XMLImportSingleton<Skills>
{
	/// <summary>
	/// The {0:000} format pads the ID to three digits, so ID 7 gives "SkillIcons/SkillIcon_007".
	/// </summary>
	private const string ICON_RESOURCE_PATH_FORMAT       = "SkillIcons/SkillIcon_{0:000}";
	private const string SMALL_ICON_RESOURCE_PATH_FORMAT = "SkillIcons/SmallIcon_{0:000}";
	private const string BATTLE_ICON_RESOURCE_PATH_FORMAT = "SkillIcons/BattleIcon_{0:000}";

    public float[] ClassRates;
	public Skill[] List;

	private static float[] sClassRates             = null;
	private static Skill[] sSkills                 = null;
	private static Skill[] sActiveSkills           = null;
	private static EL_IDMap<int, Skill> sSkillMap;
	private static float sLearningRate;


	public static Skill[] GetSkills()
	{
		return sSkills;
	}

    public static Skill[] GetActiveSkills()
    {
        return sActiveSkills;
    }

	public static Skill GetSkill(int iID)
	{
		return sSkillMap.ContainsKey(iID) ? sSkillMap[iID] : null;
	}

    public static int GetLearningCount()
    {
        int aCount = 0;
        foreach (Skill aSkill in sSkills)
        {
            if (aSkill.GetLevel() > 0)
            {
                aCount++;
            }
        }
        return aCount;
    }

    public static int GetNextLevelCount()
    {
        Player aPlayer = Player.GetMyself();
        // The player's maximum class is used as an index into sClassRates; the last index has no
        // next threshold, so it returns 0.
        int aClassIndex = (int)aPlayer.GetClassMax();

        if (aClassIndex >= (sClassRates.Length - 1))
        {
            return 0;
        }

        float aNextRate = sClassRates[aClassIndex + 1];
        int aNumSkill  = sSkills.Length;
        int aNum       = GetLearningCount();
        int aDiff      = 0;
        // The loop raises aDiff until the learned fraction reaches the next rate; for example,
        // with 20 skills, 5 learned and a next rate of 0.5, it returns 5.
        float aRate    = (float)(aNum + aDiff)/ aNumSkill;
        for (; aRate < aNextRate; ++aDiff, aRate = (float)(aNum + aDiff)/ aNumSkill)
        {
        }

        return aDiff;
    }

    public static float GetLearningRate()
    {
        return sLearningRate;
    }

    public static void CalculateLearningRate()
    {
        sLearningRate = (float)GetLearningCount() / sSkills.Length;

        Player.Class aClass = Player.Class.LEVEL_1;
        // The class becomes the index of the last threshold met before the first one missed; for
        // example, with rates {0, 0.3, 0.6} and a learning rate of 0.45, the class is
        // (Player.Class)1.
        for (int i = 0 ; i < sClassRates.Length ; ++i)
        {
            if (sLearningRate >= sClassRates[i])
            {
                aClass = (Player.Class)i;
            }
            else
            {
                break;
            }
        }

        Player aPlayer = Player.GetMyself();
        // The new-class flag is set only on a promotion, but the maximum class and the current
        // class are overwritten either way, even when lower.
        if (aClass > aPlayer.GetClassMax())
        {
            aPlayer.SetNewClass(true);
        }
        aPlayer.SetClassMax(aClass);
        aPlayer.SetClass(aClass);
    }

	protected override void Initialize()
	{
        sClassRates  = ClassRates;
		sSkills       = List;
        sActiveSkills = null;

		sSkillMap = new EL_IDMap<int, Skill>(List);

        // A first pass counts the active skills so the second pass can fill an exactly sized
        // array.
        int aNumActives = 0;
        foreach (Skill aSkill in sSkills)
        {
            if (aSkill.Type == SkillType.ACTIVE)
            {
                ++aNumActives;
            }
        }

        sActiveSkills = new Skill[aNumActives];

        aNumActives = 0;
        foreach (Skill aSkill in sSkills)
        {
            if (aSkill.Type == SkillType.ACTIVE)
            {
                sActiveSkills[aNumActives++] = aSkill;
            }
        }
	}

	public static T_TYPE GetIconResource<T_TYPE>(int iID)
	where T_TYPE : Object
	{
		return (T_TYPE)Resources.Load(GetIconResourcePath(iID), typeof(T_TYPE));
	}

	public static T_TYPE GetSmallIconResource<T_TYPE>(int iID)
	where T_TYPE : Object
	{
		return (T_TYPE)Resources.Load(GetSmallIconResourcePath(iID), typeof(T_TYPE));
	}

    public static T_TYPE GetBattleIconResource<T_TYPE>(int iID)
    where T_TYPE : Object
    {
        return (T_TYPE)Resources.Load(GetBattleIconResourcePath(iID), typeof(T_TYPE));
    }

    public static string GetIconResourcePath(int iID)
	{
		return string.Format(ICON_RESOURCE_PATH_FORMAT, iID);
	}

	public static string GetSmallIconResourcePath(int iID)
	{
		return string.Format(SMALL_ICON_RESOURCE_PATH_FORMAT, iID);
	}

    public static string GetBattleIconResourcePath(int iID)
    {
        return string.Format(BATTLE_ICON_RESOURCE_PATH_FORMAT, iID);
    }
}
