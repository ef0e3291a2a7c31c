/*
 * Registers live enemies in a set and counts defeated wave enemies. CreateEnemy instantiates an
 * enemy prefab with its HP gauge and guide icon and registers it. RemoveEnemy, called as an
 * EnemyController is destroyed, unregisters it and adds to the count for wave enemies. Each
 * refresh writes the count to the battle menu's EnemyCurrent text.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 敵管理クラス
/// </summary>
public class EnemyManager : MonoBehaviour
{
	/// <summary>登録している敵</summary>
	private HashSet<EnemyController> mEnemies;

	/// <summary>倒した敵の数</summary>
	private int mRemoveCount;

	/// <summary>登録数取得</summary>
	public int GetEnemyCount()
	{
		return mEnemies.Count;
	}

	/// <summary>登録取得</summary>
	public IEnumerable<EnemyController> GetEnemies()
	{
		return mEnemies;
	}

	/// <summary>最も近い敵の取得</summary>
	public EnemyController GetNearestEnemy(Vector3 iPosition)
	{
		//最も近い敵を探す
		EnemyController aNearestEnemy = null;
		// Dead and invincible enemies are skipped. With none left this returns null, and when
		// distances are equal the first in set order wins.
		float aDistance = float.PositiveInfinity;
		foreach (EnemyController aEnemyController in mEnemies)
		{
			UnitEnemy aUnit = aEnemyController.GetUnit();
			if (aUnit.IsDead())
			{
				//すでに倒しているなら無視
				continue;
			}
			else if (aUnit.IsInvincible())
			{
				//無敵なら無視
				continue;
			}

			//判定
			float aCompare = (aEnemyController.transform.position - iPosition).sqrMagnitude;
			if (aCompare < aDistance)
			{
				aNearestEnemy = aEnemyController;
				aDistance = aCompare;
			}
		}
		return aNearestEnemy;
	}

	/// <summary>敵の生成</summary>
	public EnemyController CreateEnemy(int iEnemyID, bool iFromWave, int iAreaID)
	{
		// The spawn position comes from the map for the given area ID.
		return CreateEnemy(iEnemyID, iFromWave, MapManager.GetEnemyPosition(iAreaID));
	}

	/// <summary>敵の生成</summary>
	public EnemyController CreateEnemy(int iEnemyID, bool iFromWave, Vector3 iPosition)
	{
		Enemy aEnemy = Enemies.GetEnemy(iEnemyID);
		Transform aPrefab = aEnemy.GetResource<Transform>();
		Transform aEnemyTransform = SceneManager.Instantiate(aPrefab, iPosition, Quaternion.identity);

		//HPゲージ設定
		Transform aGauge = UI_Manager.CreateUI<Transform>("UI_HPGauge_002");
		aGauge.GetComponentInChildren<ELEZ_Gauge>().SetUp();

		//HPアイコン設定
		Transform aGuideIcon = UI_Manager.CreateUI<Transform>("UI_EnemyGuideIcon");

		//管理リストに追加
		EnemyController aEnemyController = aEnemyTransform.GetComponent<EnemyController>();
		aEnemyController.SetUp(aEnemy, aGauge, aGuideIcon);
		mEnemies.Add(aEnemyController);

		//撃破数にカウントされるかどうか
		aEnemyController.GetUnit().SetFromWave(iFromWave);

		return aEnemyController;
	}

	/// <summary>登録消去</summary>
	public void RemoveEnemy(EnemyController iController)
	{
		// The Contains check means a repeated removal never counts twice.
		if (mEnemies.Contains(iController))
		{
			if (iController.GetUnit().IsFromWave())
			{
				mRemoveCount++;
			}
			mEnemies.Remove(iController);
		}

		// The menu is refreshed even when the controller was not registered.
		UpdateRemoveCount();
	}

	/// <summary>起動刺激</summary>
	private void Awake()
	{
		mEnemies = new HashSet<EnemyController>();
		mRemoveCount = 0;

		// Shows 0 on the battle menu at start, if the menu exists.
		UpdateRemoveCount();
	}

	/// <summary>撃破数を更新する</summary>
	private void UpdateRemoveCount()
	{
		//撃破数を更新する
		Menu_Battle aBattleMenu = BattleManager.GetBattleMenu();
		if (aBattleMenu != null)
		{
			aBattleMenu.EnemyCurrent.Text = mRemoveCount.ToString();
		}
	}
}
