/*
 * Runs a soul pickup that waits a random delay, then homes toward the player's spine at a fixed
 * speed. When it arrives, it adds its soul value to the battle result, refreshes the battle menu,
 * plays a sound, spawns a hit effect on the player and destroys itself. SetUp must be called after
 * spawning, because Update does nothing while mTransform is still null.
 */
using UnityEngine;

public class SoulController : MonoBehaviour
{
	public Transform Hit;

	public float StartSecondsMin;
	public float StartSecondsMax;
	public float MoveSpeed;


	private Transform mTransform;
	private int mSoul;
	private float mStartSeconds;
	private float mSeconds;


	public void SetUp(int iSoul)
	{
		mTransform = transform;
		mSoul = iSoul;

		// A float divisor avoids integer truncation: a soul of 50 gives a scale of 1.5, and a soul
		// of 0 keeps the prefab's unit scale.
		float aScale = 1.0f + (mSoul / 100.0f);
		mTransform.localScale = Vector3.one * aScale;
	}

	public void Immediate()
	{
		mStartSeconds = 0.0f;
	}


	private void Awake()
	{
		mTransform    = null;
		mSoul         = 0;
		// The delay is drawn once per instance, so each soul starts homing at a different moment;
		// Immediate zeroes it so homing begins on the next Update.
		mStartSeconds = Random.Range(StartSecondsMin, StartSecondsMax);
		mSeconds      = 0.0f;
	}

	private void Update()
	{
		if (mTransform == null) { return; }

		PlayerController aPlayer = BattleManager.GetPlayer();
		if (aPlayer == null)    { return; }

		float aDeltaTime = BattleManager.GetDeltaTime();

		if (mSeconds >= mStartSeconds)
		{
			Vector3 aHorming = aPlayer.GetSpine().position;
			Vector3 aDirection = aHorming - mTransform.position;
			float aMoveDistance = MoveSpeed * aDeltaTime;

			// The squared distances are compared; when the target is nearer than one frame's step,
			// the soul is collected instead of overshooting.
			if (aDirection.sqrMagnitude < (aMoveDistance * aMoveDistance))
			{
				BattleManager.GetResult().AddSoul(mSoul);
				BattleManager.GetBattleMenu().SoulEffect();
				BattleManager.GetBattleMenu().UpdateStatus();

				SoundManager.Play(SE.BATTLE_GET_JEWEL);

				Transform aHit = SceneManager.Instantiate(Hit, aPlayer.transform);
				Vector3 aPosition = Vector3.zero;
				// The effect is parented to the player's root, so its local height is the spine's
				// world height minus the root's height.
				aPosition.y = (aHorming.y - aPlayer.transform.position.y);
				aHit.localPosition = aPosition;

				Destroy(gameObject);
				return;
			}
			else
			{
				mTransform.position += aDirection.normalized * aMoveDistance;
			}
		}

		// The timer keeps running while homing, but it is only compared against the start delay.
		mSeconds += aDeltaTime;
	}
}
