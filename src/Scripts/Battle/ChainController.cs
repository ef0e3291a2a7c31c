/*
 * Draws a chain of evenly spaced links between a root and an end transform. If the end strays
 * horizontally beyond the maximum distance, it is pulled back toward the root. The links are
 * spawned once in Awake, and LateUpdate places them only after SetUp supplies both endpoints.
 */
using UnityEngine;

// 鎖
public class ChainController : MonoBehaviour
{
	private const int CHAIN_COUNT = 10; // 鎖の数

	public Transform Chain = null; // 鎖の部品

	private Transform mRoot = null; // 根元
	private Transform mEnd = null; // 先端
	private float mMaxDistance = 0f; // 最大距離

	private Transform[] mChains = null; // 鎖の部品群

	public void SetUp(Transform iRoot, Transform iEnd, float iMaxDistance)
	{
		mRoot = iRoot;
		mEnd = iEnd;
		mMaxDistance = iMaxDistance;
	}

	// 初期化
	private void Awake()
	{
		mRoot = null;
		mEnd = null;
		mMaxDistance = 0f;
		// All links are created here under this object; SetUp only swaps the endpoints.
		mChains = new Transform[CHAIN_COUNT];
		for (int i = 0; i < CHAIN_COUNT; i++)
		{
			mChains[i] = SceneManager.Instantiate(Chain, transform);
		}
	}

	// 更新
	private void LateUpdate()
	{
		if (mRoot == null)
		{
			return;
		}
		if (mEnd == null)
		{
			return;
		}

		// 位置
		Vector3 begin = mRoot.transform.position;
		Vector3 end = mEnd.transform.position;
		// 遠いなら
		Vector3 direction = end - begin;
		direction.y = 0f;
		// Compares squared lengths to avoid a square root. The end is pulled back only in x and z,
		// keeping its height.
		if (direction.sqrMagnitude > mMaxDistance * mMaxDistance)
		{
			// 範囲補正をします
			direction = direction.normalized * mMaxDistance;
			end.x = begin.x + direction.x;
			end.z = begin.z + direction.z;

			// 補正が必要なため座標を戻します
			mEnd.position = end;
		}

		// 座標補正
		begin.y += 0.4f;
		end.y += 0.2f;

		// 分割描画
		direction = end - begin;
		for (int i = 0; i < CHAIN_COUNT; i++)
		{
			// Links sit at fractions 0, 0.1 … 0.9 of the span, so none lands exactly on the end
			// point.
			mChains[i].position = begin + direction * (i / (float)CHAIN_COUNT);
		}
	}
}
