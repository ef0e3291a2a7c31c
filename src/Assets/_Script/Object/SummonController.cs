/*
 * Plays a summon sequence. SetUp drops this object onto ground-enemy geometry, creates the enemy
 * under Locator, spawns the summon effect and plays this object's own animation. When that
 * animation ends, Update hands the enemy to this object's parent so it survives. It then waits for
 * the effect animation to finish before destroying itself.
 */
using UnityEngine;

public class SummonController : MonoBehaviour
{
	public Transform SummonResource;
	public Transform Locator;

	private Transform mTransform;
	private Animation mAnimation;
	private Animation mSummon;
	private EnemyController mEnemy;


	public void SetUp(int iEnemyID)
	{
		Vector3 aPosition = mTransform.position;
		LayerMask anEnemyLayer = Game.GetLayerMask(Game.Layer.GROUND_ENEMY);

		// The ray starts at y 100 and runs 200 units down; on a miss the position is left
		// unchanged.
		aPosition.y = 100.0f;
		RaycastHit aHit;
		if (Physics.Raycast(aPosition, Vector3.down, out aHit, 200.0f, anEnemyLayer))
		{
			mTransform.position = aHit.point;
		}

		EnemyManager aManager = BattleManager.GetEnemyManager();
		mEnemy = aManager.CreateEnemy(iEnemyID, false, aPosition);

		Transform aEnemy  = mEnemy.GetTransform();
		// The spawn position passed to CreateEnemy is overridden here by parenting to Locator at
		// zero offset.
		aEnemy.parent        = Locator;
		aEnemy.localPosition = Vector3.zero;
		aEnemy.localRotation = Quaternion.identity;

		Transform aSummonEffect = SceneManager.Instantiate(SummonResource, mTransform);
		mSummon = aSummonEffect.GetComponent<Animation>();
		
		mAnimation.Play();
	}


	private void Awake()
	{
		mTransform = transform;
		mAnimation = animation;
		mSummon    = null;
		mEnemy     = null;
	}

	private void Update()
	{
		if (mEnemy != null)
		{
			if (!mAnimation.isPlaying)
			{
				Transform aEnemy = mEnemy.GetTransform();
				// The enemy is reparented before mEnemy is cleared, so destroying this object
				// later does not take the enemy with it.
				aEnemy.parent = mTransform.parent;
				mEnemy = null;
			}
		}
		else
		{
			if (!mSummon.isPlaying)
			{
				Destroy(gameObject);
			}
		}
	}
}
