/*
 * Gathers one battle's rewards and clear figures, and through ReflectResult writes them into the
 * player's data and the stage progression. ClearResult empties it for the next battle.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleResult
{
	private int mSoul;
	private int mDropItemTotal;
	/// <summary>
	/// Maps an item ID to how many of that item dropped, while mDropItemTotal counts all drops.
	/// </summary>
	private Dictionary<int, int> mDropItems;

	private float mClearTime;
	private float mClearHPRate;
	private int mReviveCount;

	private ClearRank mClearRank;

	public BattleResult()
	{
		this.mSoul = 0;
		this.mDropItemTotal = 0;
		this.mDropItems = new Dictionary<int, int>();
		this.mClearTime = 0.0f;
		this.mClearHPRate = 0.0f;
		this.mClearRank = ClearRank.NONE;
	}

	public void ClearResult()
	{
		mSoul = 0;
		this.mDropItemTotal = 0;
		this.mDropItems.Clear();
		this.mClearTime = 0.0f;
		this.mClearHPRate = 0.0f;
		this.mClearRank = ClearRank.NONE;
	}

	/// <summary>
	/// After storing the rank, a cleared level unlocks the next level and makes it current. On the
	/// last level the next stage gets an unlock request instead, and with no next stage the whole
	/// game is marked clear. Levels or stages that are already unlocked are left as they are.
	/// </summary>
	public void ReflectResult()
	{
		Player aPlayer = Player.GetMyself();
		aPlayer.AddSoul(this.mSoul);

		foreach(KeyValuePair<int, int> aPair in this.mDropItems)
		{
			Items.GetItem(aPair.Key).AddPossessCount(aPair.Value);
		}

		Stage aStage = Stages.GetCurrentStage();
		Stage.Level aLevel = aStage.GetCurrentLevel();
		aLevel.SetClearRank(mClearRank);

		if(aLevel.IsClear())
		{
			Stage.Level aNextLevel = aStage.GetNextLevel();
			if(aNextLevel != null)
			{
				if(!aNextLevel.IsUnlocked())
				{
					aNextLevel.SetUnlocked(true);
					aNextLevel.SetNew(true);
					aStage.SetCurrentLevel(aNextLevel);
				}
			}
			else
			{
				Stage aNextStage = Stages.GetNextStage();
				if(aNextStage != null)
				{
					if(!aNextStage.IsUnlocked())
					{
						aNextStage.SetUnlockRequest(true);
						aNextStage.SetNew(true);
					}
				}
				else
				{
					// Release Clear!!
					Game.SetClear(true);
				}
			}
		}
	}

	public void SetSoul(int iSoul)
	{
		mSoul = Mathf.Clamp(iSoul, 0, Player.SOUL_MAX);
	}

	public int GetSoul()
	{
		return mSoul;
	}

	/// <summary>
	/// Returns how much was really added after clamping to 0..SOUL_MAX. If the sum overflows, a
	/// positive add shows a negative change and is set to SOUL_MAX, and a negative add showing a
	/// positive change is set to 0.
	/// </summary>
	public int AddSoul(int iSoul)
	{
		bool aIsPlus = iSoul >= 0;
		int aDefault = GetSoul();
		SetSoul(aDefault + iSoul);
		int aResult = GetSoul() - aDefault;

		if(aIsPlus && aResult < 0)
		{
			SetSoul(Player.SOUL_MAX);
		}
		else
		if(!aIsPlus && aResult > 0)
		{
			SetSoul(0);
		}

		return GetSoul() - aDefault;
	}

	public void AddDropItemID(int iItemID)
	{
		if(mDropItems.ContainsKey(iItemID))
		{
			mDropItems[iItemID]++;
		}
		else
		{
			mDropItems.Add(iItemID, 1);
		}
		mDropItemTotal++;
	}

	public int GetDropItemTotal()
	{
		return mDropItemTotal;
	}

	public Dictionary<int, int> GetDropItems()
	{
		return mDropItems;
	}

	public void SetClearTime(float iTime)
	{
		this.mClearTime = iTime;
	}

	public float GetClearTime()
	{
		return this.mClearTime;
	}

	public void SetClearHPRate(float iRate)
	{
		this.mClearHPRate = iRate;
	}

	public float GetClearHPRate()
	{
		return this.mClearHPRate;
	}

	public void SetClearRank(ClearRank iRank)
	{
		this.mClearRank = iRank;
	}

	public ClearRank GetClearRank()
	{
		return this.mClearRank;
	}
}
