/*
 * Groups child buttons so a press of any of them travels on as a press of the group.
 * OnCallerPressed records the child as the caller and then dispatches the group itself, which may
 * reach an outer group or a menu. Receivers call GetCaller to learn which child was pressed.
 */
using UnityEngine;

/// <summary>
/// 子のボタンをまとめるボタングループ.
/// 子が押されると、押された子を呼び出し元として自身を押されたボタンとして通知する.
/// </summary>
public class ELEZ_ButtonGroup : ELEZ_ButtonAction
{
	//============================================================
	// VARIABLE
	//============================================================
	/// <summary>
	/// 最後に押された子.
	/// </summary>
	private ELEZ_ButtonAction mCaller = null;

	//============================================================
	// ACCESSOR
	//============================================================
	/// <summary>
	/// 押された子を取得する.
	/// </summary>
	public ELEZ_ButtonAction GetCaller()
	{
		return mCaller;
	}

	//============================================================
	// METHODS
	//============================================================
	/// <summary>
	/// 配下のボタンのうち、自身が最も近いグループであるものを自身に結びつける.
	/// </summary>
	public void SetUp()
	{
		// Inactive children are included, so buttons hidden at Awake are still linked.
		foreach(ELEZ_ButtonAction aAction in GetComponentsInChildren<ELEZ_ButtonAction>(true))
		{
			if(aAction == this) { continue; }

			Transform aParent = aAction.transform.parent;
			// A nested group claims its own children: with group A, group B under it and a button
			// under B, the walk from the button stops at B, so A does not link it, while B itself
			// is linked to A.
			while(aParent != null && aParent.GetComponent<ELEZ_ButtonGroup>() == null)
			{
				aParent = aParent.parent;
			}
			if(aParent == transform)
			{
				aAction.SetGroup(this);
			}
		}
	}

	/// <summary>
	/// 子が押された時に呼ばれる.
	/// </summary>
	/// <param name="iCaller">押された子</param>
	/// <returns>処理が受け付けられたかどうか</returns>
	public bool OnCallerPressed(ELEZ_ButtonAction iCaller)
	{
		// mCaller keeps the last child pressed until the next press.
		mCaller = iCaller;
		return Dispatch();
	}

	//============================================================
	// MONOBEHAVIOUR METHODS
	//============================================================
	protected virtual void Awake()
	{
		SetUp();
	}

	protected virtual void Update()
	{
	}
}
