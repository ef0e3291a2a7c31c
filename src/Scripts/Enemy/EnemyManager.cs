using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// æ•µç®¡ç†ã‚¯ãƒ©ã‚¹
/// </summary>
public class EnemyManager : MonoBehaviour
{
	/// <summary>ç™»éŒ²ã—ã¦ã„ã‚‹æ•µ</summary>
	private HashSet<EnemyController> mEnemies;

	/// <summary>å€’ã—ãŸæ•µã®æ•°</summary>
	private int mRemoveCount;

	/// <summary>ç™»éŒ²æ•°å–å¾—</summary>
	public int GetEnemyCount()
	{
		return mEnemies.Count;
	}

	/// <summary>ç™»éŒ²å–å¾—</summary>
	public IEnumerable<EnemyController> GetEnemies()
	{
		return mEnemies;
	}

	/// <summary>æœ€ã‚‚è¿‘ã„æ•µã®å–å¾—</summary>
	public EnemyController GetNearestEnemy(Vector3 iPosition)
	{
		//æœ€ã‚‚è¿‘ã„æ•µã‚’æ¢ã™
		EnemyController aNearestEnemy = null;
		float aDistance = float.PositiveInfinity;
		foreach (EnemyController aEnemyController in mEnemies)
		{
			UnitEnemy aUnit = aEnemyController.GetUnit();
			if (aUnit.IsDead())
			{
				//ã™ã§ã«å€’ã—ã¦ã„ã‚‹ãªã‚‰ç„¡è¦–
				continue;
			}
			else if (aUnit.IsInvincible())
			{
				//ç„¡æ•µãªã‚‰ç„¡è¦–
				continue;
			}

			//åˆ¤å®š
			float aCompare = (aEnemyController.transform.position - iPosition).sqrMagnitude;
			if (aCompare < aDistance)
			{
				aNearestEnemy = aEnemyController;
				aDistance = aCompare;
			}
		}
		return aNearestEnemy;
	}

	/// <summary>æ•µã®ç”Ÿæˆ</summary>
	public EnemyController CreateEnemy(int iEnemyID, bool iFromWave, int iAreaID)
	{
		return CreateEnemy(iEnemyID, iFromWave, MapManager.GetEnemyPosition(iAreaID));
	}

	/// <summary>æ•µã®ç”Ÿæˆ</summary>
	public EnemyController CreateEnemy(int iEnemyID, bool iFromWave, Vector3 iPosition)
	{
		Enemy aEnemy = Enemies.GetEnemy(iEnemyID);
		Transform aPrefab = aEnemy.GetResource<Transform>();
		Transform aEnemyTransform = SceneManager.Instantiate(aPrefab, iPosition, Quaternion.identity);

		//HPã‚²ãƒ¼ã‚¸è¨­å®š
		Transform aGauge = UI_Manager.CreateUI<Transform>("UI_HPGauge_002");
		aGauge.GetComponentInChildren<ELEZ_Gauge>().SetUp();

		//HPã‚¢ã‚¤ã‚³ãƒ³è¨­å®š
		Transform aGuideIcon = UI_Manager.CreateUI<Transform>("UI_EnemyGuideIcon");

		//ç®¡ç†ãƒªã‚¹ãƒˆã«è¿½åŠ 
		EnemyController aEnemyController = aEnemyTransform.GetComponent<EnemyController>();
		aEnemyController.SetUp(aEnemy, aGauge, aGuideIcon);
		mEnemies.Add(aEnemyController);

		//æ’ƒç ´æ•°ã«ã‚«ã‚¦ãƒ³ãƒˆã•ã‚Œã‚‹ã‹ã©ã†ã‹
		aEnemyController.GetUnit().SetFromWave(iFromWave);

		return aEnemyController;
	}

	/// <summary>ç™»éŒ²æ¶ˆåŽ»</summary>
	public void RemoveEnemy(EnemyController iController)
	{
		if (mEnemies.Contains(iController))
		{
			if (iController.GetUnit().IsFromWave())
			{
				mRemoveCount++;
			}
			mEnemies.Remove(iController);
		}

		UpdateRemoveCount();
	}

	/// <summary>èµ·å‹•åˆºæ¿€</summary>
	private void Awake()
	{
		mEnemies = new HashSet<EnemyController>();
		mRemoveCount = 0;

		UpdateRemoveCount();
	}

	/// <summary>æ’ƒç ´æ•°ã‚’æ›´æ–°ã™ã‚‹</summary>
	private void UpdateRemoveCount()
	{
		//æ’ƒç ´æ•°ã‚’æ›´æ–°ã™ã‚‹
		Menu_Battle aBattleMenu = BattleManager.GetBattleMenu();
		if (aBattleMenu != null)
		{
			aBattleMenu.EnemyCurrent.Text = mRemoveCount.ToString();
		}
	}
}
