/*
 * Destroys its own object on the first frame in which its animation is not playing and no child
 * particle system is playing or still holds live particles.
 */
using UnityEngine;

public class UI_OneShot : MonoBehaviour
{
	// 変数
	private Animation mAnimation;

	// イベント
	private void Awake()
	{
		mAnimation = animation;
	}

	void Update ()
	{
		bool lIsExist = false;
		if((mAnimation != null) && mAnimation.isPlaying)
		{
			lIsExist = true;
		}

		if(!lIsExist)
		{
			ParticleSystem[] lParticleSystems = GetComponentsInChildren<ParticleSystem>();
			foreach(ParticleSystem lParticleSystem in lParticleSystems)
			{
				if(lParticleSystem.isPlaying || (lParticleSystem.particleCount > 0))
				{
					lIsExist = true;
					break;
				}
			}
		}

		if(lIsExist)
		{
			return;
		}

		Destroy(gameObject);
	}
}
