/*
 * Moves the loading-screen dog, which is built and active only when the requested scene is battle.
 * While idle, it follows the height of touches that miss enabled UI. Each soul hit grows its
 * Locator by 0.1 and destroys the soul. At scale 5 the dog runs off the left edge, wraps to the
 * right edge with its default scale restored, and slides back to its starting x.
 */
using UnityEngine;

public class UI_LoadingDog : MonoBehaviour
{
	// 定数
	// 変数(readonly)
	// 変数(SerializeField)
	[SerializeField] public Transform Locator;

	// 変数
	private Vector3 mDefaultPosition;
	private Vector3 mDefaultScale;
	private bool mIsEnabled;
	private bool mIsStart;
	private bool mIsFinish;

	// プロパティ

	// イベント
	void Awake()
	{
		Transform lTransform = transform;

		mDefaultPosition = lTransform.position;
		mDefaultScale = Locator.localScale;

		mIsEnabled = false;
		mIsStart = false;
		mIsFinish = false;

		if(SceneManager.GetRequestScene().Equals(Game.Scene.BATTLE))
		{
			// The prefab is loaded from Resources, cloned under Locator and given the prefab's own
			// scale.
			DogController lSource = (DogController)Resources.Load("Objects/Dog", typeof(DogController));

			DogController lController = SceneManager.Instantiate<DogController>(lSource, Locator);
			lController.transform.localScale = lSource.transform.localScale;
			lController.SetUpOnLoading();

			lSource = null;

			Locator.localScale = Locator.localScale;
			mIsEnabled = true;
		}
	}

	void Update()
	{
		if(!mIsEnabled){ return; }

		Transform lTransform = transform;
		Vector3 lPosition = lTransform.position;

		EL_InputManager.Touch lTouch = new EL_InputManager.Touch();
		if(mIsFinish)
		{
			// The step is per frame, not per second: 16 units divided by the UI root's horizontal
			// scale.
			lPosition.x -= 16f / UI_Manager.GetInstance().transform.localScale.x;
			if(lPosition.x < -UI_Manager.BASED_RESOLUTION.x)
			{
				// Past -800 the dog reappears at 400, the right edge of the 800-wide base area.
				lPosition.x = UI_Manager.BASED_RESOLUTION.x * 0.5f;
				Locator.localScale = mDefaultScale;

				mIsFinish = false;
				mIsStart = true;
			}
		}
		else
		{
			if(mIsStart)
			{
				lPosition.x -= 16f / UI_Manager.GetInstance().transform.localScale.x;
				if(lPosition.x < mDefaultPosition.x)
				{
					lPosition.x = mDefaultPosition.x;
					mIsStart = false;
				}
			}

			if(EL_InputManager.GetTouch(out lTouch) && !UI_Manager.IsBetweenEnabledUI(lTouch.Position))
			{
				// Maps the touch's screen y into the base height. For example, a touch at the top
				// of a 960-pixel-high screen gives (1 - 0.5) * 480 = 240, then times the UI root's
				// y scale.
				lPosition.y = (lTouch.Position.y / Screen.height - 0.5f) * UI_Manager.BASED_RESOLUTION.y
						* UI_Manager.GetInstance().transform.localScale.y;
			}
		}

		lTransform.position = lPosition;
	}

	// メソッド(Public)
	public void CheckHit(Transform iSoulUI)
	{
		if(!mIsEnabled){ return; }

		Transform lTransform = Locator;
		Vector3 lScale = lTransform.localScale;

		float lDistance;
		lDistance = (iSoulUI.position - lTransform.position).magnitude;
		// The hit radius grows with the dog: 32 units at scale 1, 64 at scale 2.
		if(lDistance < 32 * lScale.y)
		{
			// Clamping to exactly 5 lets the equality test below match despite float rounding of
			// repeated 0.1 steps.
			lScale.x = Mathf.Min(lScale.x + 0.1f, 5);
			lScale.y = lScale.z = lScale.x;
			lTransform.localScale = lScale;

			Destroy(iSoulUI.gameObject);

			if(lScale.x == 5)
			{
				mIsFinish = true;
			}
		}
	}

	// メソッド(Private)
}
