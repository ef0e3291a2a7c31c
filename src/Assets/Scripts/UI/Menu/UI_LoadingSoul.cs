/*
 * Moves a spawned loading soul to the right at a random speed while it bobs on a sine wave around
 * its starting height. The soul is destroyed once it passes the right edge of the base resolution.
 */
using UnityEngine;

public class UI_LoadingSoul : MonoBehaviour
{
	// 定数
	// 変数(readonly)
	// 変数(SerializeField)
	[SerializeField] public float SpeedMin;
	[SerializeField] public float SpeedMax;
	[SerializeField] public float SignSpeedMin;
	[SerializeField] public float SignSpeedMax;
	[SerializeField] public float SignMin;
	[SerializeField] public float SignMax;

	// 変数
	private Transform mTransform;
	private bool mIsSetup;
	private float mBaseY;
	private float mMoveSpeed;
	private float mSignSpeed;
	private float mSignLength;
	private float mSignSeconds;

	// プロパティ

	// イベント
	private void Awake()
	{
		mTransform = transform;
		mIsSetup = false;
		mBaseY = 0;
		mMoveSpeed = Random.Range(SpeedMin, SpeedMax);
		mSignSpeed = Random.Range(SignSpeedMin, SignSpeedMax);
		mSignLength = Random.Range(SignMin, SignMax);
		mSignSeconds = 0;
	}

	private void Update()
	{
		Vector3 lPosition = mTransform.position;

		// The base height is captured on the first Update rather than in Awake, so it reflects
		// where the spawner placed the soul.
		if(!mIsSetup)
		{
			mBaseY = lPosition.y;
			mIsSetup = true;
		}

		lPosition.x += mMoveSpeed * Time.deltaTime;

		// The phase advances by mSignSpeed cycles per second; for example, 0.5 gives one
		// up-and-down bob every 2 seconds.
		float lSin = Mathf.Sin(2 * Mathf.PI * mSignSeconds);
		lPosition.y = mBaseY + mSignLength * lSin;

		mTransform.position = lPosition;

		if(lPosition.x > UI_Manager.BASED_RESOLUTION.x * 0.5f)
		{
			Destroy(gameObject);
		}

		mSignSeconds += Time.deltaTime * mSignSpeed;
	}

	// メソッド(Public)
	// メソッド(Private)
}
