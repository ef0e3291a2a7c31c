/*
 * Wraps one EZ GUI UIButton. Awake runs SetUp, which hooks OnPressed to the button's value-changed
 * event and links this button to its nearest ancestor ELEZ_ButtonGroup. A press records the real
 * time and hands off to Dispatch in the base class, so GetRepeatSeconds measures from the latest
 * press. The enable state and the disable-color flag together pick the tint.
 */
using UnityEngine;

/// <summary>
/// EZ GUI の UIButton 一つを扱うボタン.
/// 有効・無効の切り替えと、押し続けた時間を持つ.
/// </summary>
[RequireComponent(typeof(UIButton))]
public class ELEZ_Button : ELEZ_ButtonAction
{
	//============================================================
	// VARIABLE
	//============================================================
	private UIButton mButton = null;
	private bool mIsEnable = true;
	private bool mIsDisableColor = false;
	private float mPressSeconds = 0.0f;

	//============================================================
	// ACCESSOR
	//============================================================
	/// <summary>
	/// 無効色で表示するかどうか.
	/// </summary>
	public bool IsDisableColor
	{
		get { return mIsDisableColor; }
		set { mIsDisableColor = value; UpdateColor(); }
	}

	public bool IsEnable()
	{
		return mIsEnable;
	}

	/// <summary>
	/// ボタンの有効・無効を設定する. 無効なボタンは押せない.
	/// </summary>
	public void SetEnable(bool iIs)
	{
		mIsEnable = iIs;
		mButton.controlIsEnabled = iIs;
		UpdateColor();
	}

	/// <summary>
	/// 押し続けている秒数を取得する.
	/// </summary>
	public float GetRepeatSeconds()
	{
		// mPressSeconds starts at 0, so before any press this returns the time since startup.
		return Time.realtimeSinceStartup - mPressSeconds;
	}

	//============================================================
	// METHODS
	//============================================================
	/// <summary>
	/// UIButton と、属するボタングループに結びつける.
	/// </summary>
	public void SetUp()
	{
		mButton = GetComponent<UIButton>();
		// Removing before adding keeps a repeated SetUp from registering OnPressed twice.
		mButton.RemoveValueChangedDelegate(OnPressed);
		mButton.AddValueChangedDelegate(OnPressed);

		Transform aParent = transform.parent;
		// The walk starts at the parent, so a group on this object itself is not used; it finds
		// the same group that ELEZ_ButtonGroup.SetUp assigns, so either Awake order gives the same
		// link.
		while(aParent != null && aParent.GetComponent<ELEZ_ButtonGroup>() == null)
		{
			aParent = aParent.parent;
		}
		SetGroup(aParent != null ? aParent.GetComponent<ELEZ_ButtonGroup>() : null);
	}

	private void UpdateColor()
	{
		if(mButton == null) { return; }
		// White only when enabled and not flagged; e.g. an enabled button with IsDisableColor true
		// still shows gray.
		mButton.SetColor(mIsEnable && !mIsDisableColor ? Color.white : Color.gray);
	}

	private void OnPressed(IUIObject iObject)
	{
		mPressSeconds = Time.realtimeSinceStartup;
		Dispatch();
	}

	//============================================================
	// MONOBEHAVIOUR METHODS
	//============================================================
	protected virtual void Awake()
	{
		SetUp();
	}
}
