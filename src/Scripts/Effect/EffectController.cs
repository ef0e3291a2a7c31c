using UnityEngine;

/// <summary>
/// ã‚¨ãƒ•ã‚§ã‚¯ãƒˆ
/// </summary>
[RequireComponent(typeof(EL_ObjectLinker))]
public class EffectController : MonoBehaviour
{
	/// <summary>ãƒ¢ãƒ‡ãƒ«ã®ã‚¢ãƒ‹ãƒ¡ãƒ¼ã‚·ãƒ§ãƒ³</summary>
	private Animation mAnimation;

	/// <summary>æ¯Žãƒ•ãƒ¬ãƒ¼ãƒ åˆºæ¿€</summary>
	void Update()
	{
		bool aIsPlay = false;

		//ã‚¢ãƒ‹ãƒ¡ãƒ¼ã‚·ãƒ§ãƒ³ãŒçµ‚äº†ã—ã¦ã„ãªã„å ´åˆã¯ç¶šã‘ã‚‹
		if (mAnimation!= null && mAnimation.isPlaying)
		{
			aIsPlay = true;
		}

		//ãƒ‘ãƒ¼ãƒ†ã‚£ã‚¯ãƒ«ãŒçµ‚äº†ã—ã¦ã„ãªã„å ´åˆã¯ç¶šã‘ã‚‹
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

		//ã„ãšã‚Œã®ã‚¨ãƒ•ã‚§ã‚¯ãƒˆã‚‚æµã‚Œã¦ã„ãªã„å ´åˆã¯ç ´æ£„
		if (!aIsPlay)
		{
			Destroy(gameObject);
		}
	}

	/// <summary>èµ·å‹•åˆºæ¿€</summary>
	void Awake()
	{
		Transform aTransform = GetComponent<EL_ObjectLinker>().Create();
		mAnimation = aTransform.GetComponentInChildren<Animation>();
	}
}
