/*
 * Drives the loading screen: every Span seconds it spawns a soul clone at a random height inside
 * the Souls container, and it passes every soul to the dog for a hit check. Awake decides from the
 * requested scene whether the screen waits for a button press. SetFinish then either ends the
 * screen at once or shows the finish button, and IsFinishAnimation reports when the caller may
 * move on.
 */
using UnityEngine;

public class UI_Loading : ELEZ_Menu
{
	// 定数
	// 変数(readonly)
	// 変数(SerializeField)
	[SerializeField] public float		Span;
	[SerializeField] public Transform	Souls;
	[SerializeField] public Transform	Soul;
	[SerializeField] public UI_LoadingDog Dog;
	[SerializeField] public GameObject	LoadingText;
	[SerializeField] public GameObject	FinishButton;
	[SerializeField] public Animation	FinishAnimation;

	// 変数
	private bool mIsAutoNext;
	private bool mIsFinish;
	private bool mIsPlayAnimation;
	private bool mIsFinishAnimation;
	private float mSeconds;

	// プロパティ
	public void SetFinish()
	{
		mIsFinish = true;
		// With auto-next there is no button to wait for, so finishing the load also ends the
		// screen; otherwise the flag stays false until a valid press.
		mIsFinishAnimation = mIsAutoNext;
		UpdateStatus();
	}

	public bool IsFinishAnimation()
	{
		return(mIsFinishAnimation);
	}

	public override bool OnButtonPressed(ELEZ_ButtonAction iButton)
	{
		// Presses count only on the manual-advance screen, and only after SetFinish has run.
		if(mIsAutoNext){ return(false); }
		if(!mIsFinish ){ return(false); }
		mIsFinishAnimation = true;

		return(base.OnButtonPressed(iButton));
	}

	protected override void Awake()
	{
		base.Awake();

		// Auto-next is on for every requested scene except battle.
		mIsAutoNext = !SceneManager.GetRequestScene().Equals(Game.Scene.BATTLE);
		mIsFinish = false;
		mIsPlayAnimation = false;
		mIsFinishAnimation = false;

		mSeconds = 0;
	}

	protected override void Start()
	{
		UpdateStatus();
	}

	void Update()
	{
		// Zero means the countdown has run out; it starts at zero, so the first frame spawns, and
		// each spawn resets it to Span.
		if(mSeconds == 0)
		{
			Vector2 lSize = UI_Manager.BASED_RESOLUTION;
			float lHeight = lSize.y * 0.5f;

			Vector3 lPosition = Souls.position;
			// Half of the 480 base height is 240, so the soul starts anywhere between -240 and
			// 240.
			lPosition.y = Random.Range(-lHeight, lHeight);
			Transform lSoul = (Transform)Instantiate(Soul, lPosition, Quaternion.identity);
			lSoul.parent = Souls;

			int lLayer = Souls.gameObject.layer;
			// Every object in the clone takes the container's layer, not just the root.
			foreach(Transform lTransform in lSoul.GetComponentsInChildren<Transform>())
			{
				GameObject lObject = lTransform.gameObject;
				lObject.layer = lLayer;
			}

			mSeconds = Span;
		}
		foreach(Transform lSoul in Souls)
		{
			Dog.CheckHit(lSoul);
		}

		// The clamp at zero lets the equality check above fire once the span has elapsed.
		mSeconds = Mathf.Max(mSeconds - Time.deltaTime, 0);
	}

	// メソッド(Public)

	// メソッド(Private)
	private void UpdateStatus()
	{
		LoadingText.SetActiveRecursively(mIsAutoNext || !mIsFinish);
		FinishButton.SetActiveRecursively(!mIsAutoNext && mIsFinish);

		if(!mIsPlayAnimation && FinishButton.active)
		{
			FinishAnimation.Play();
		}
	}
}
