/*
 * Spawns the linked effect model on Awake. Update destroys the object in the first frame where its
 * Animation is not playing and no ParticleSystem on it or its children is playing or holds live
 * particles. A model with neither is destroyed on its first Update.
 */
using UnityEngine;

/// <summary>
/// エフェクト
/// </summary>
[RequireComponent(typeof(EL_ObjectLinker))]
public class EffectController : MonoBehaviour
{
	/// <summary>モデルのアニメーション</summary>
	private Animation mAnimation;

	/// <summary>毎フレーム刺激</summary>
	void Update()
	{
		bool aIsPlay = false;

		//アニメーションが終了していない場合は続ける
		if (mAnimation!= null && mAnimation.isPlaying)
		{
			aIsPlay = true;
		}

		//パーティクルが終了していない場合は続ける
		if (!aIsPlay)
		{
			foreach (ParticleSystem aParticleSystem in GetComponentsInChildren<ParticleSystem>())
			{
				if (aParticleSystem.isPlaying || aParticleSystem.particleCount > 0)
				{
					aIsPlay = true;
					break;
				}
			}
		}

		//いずれのエフェクトも流れていない場合は破棄
		if (!aIsPlay)
		{
			Destroy(gameObject);
		}
	}

	/// <summary>起動刺激</summary>
	void Awake()
	{
		Transform aTransform = GetComponent<EL_ObjectLinker>().Create();
		mAnimation = aTransform.GetComponentInChildren<Animation>();
	}
}
