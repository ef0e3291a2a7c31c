/*
 * Base for buttons and groups: it holds an optional typed parameter and the group to report to,
 * and Dispatch routes a press upward. With a group set, that group receives the press; otherwise
 * the first ELEZ_Menu found from this object up through its parents receives it, and with neither
 * the press is reported as not handled.
 */
using UnityEngine;

/// <summary>
/// EZ GUI のボタン操作の基底.
/// 押されると、属するボタングループか、そうでなければ所属するメニューに自身を通知する.
/// </summary>
public class ELEZ_ButtonAction : MonoBehaviour
{
	//============================================================
	// TYPE
	//============================================================
	/// <summary>
	/// システムボタンの種類.
	/// </summary>
	public enum SystemType
	{
		NONE,
		ESCAPE,
	}

	//============================================================
	// VARIABLE
	//============================================================
	/// <summary>
	/// システムボタンの種類.
	/// </summary>
	public SystemType Type = SystemType.NONE;

	/// <summary>
	/// ボタンに持たせる値.
	/// </summary>
	private object mParameter = null;

	/// <summary>
	/// 押下を通知するボタングループ.
	/// </summary>
	private ELEZ_ButtonGroup mGroup = null;

	//============================================================
	// ACCESSOR
	//============================================================
	public bool IsParameter<T>()
	{
		return mParameter is T;
	}

	public T GetParameter<T>()
	{
		// A stored value of another type, or none, yields default(T) instead of throwing; e.g. a
		// stored int read as string gives null.
		return mParameter is T ? (T)mParameter : default(T);
	}

	public void SetParameter<T>(T iParameter)
	{
		mParameter = iParameter;
	}

	/// <summary>
	/// 押下を通知するボタングループを設定する.
	/// </summary>
	public void SetGroup(ELEZ_ButtonGroup iGroup)
	{
		mGroup = iGroup;
	}

	//============================================================
	// METHODS
	//============================================================
	/// <summary>
	/// 押されたことをボタングループ、なければメニューに通知する.
	/// </summary>
	/// <returns>処理が受け付けられたかどうか</returns>
	protected bool Dispatch()
	{
		// The self check keeps a group linked to itself from calling its own OnCallerPressed,
		// which would call Dispatch again without end.
		if(mGroup != null && mGroup != this)
		{
			return mGroup.OnCallerPressed(this);
		}

		// The search starts at this object, so a menu on the button's own object takes the press.
		for(Transform aTransform = transform; aTransform != null; aTransform = aTransform.parent)
		{
			ELEZ_Menu aMenu = aTransform.GetComponent<ELEZ_Menu>();
			if(aMenu != null)
			{
				return aMenu.OnButtonPressed(this);
			}
		}
		return false;
	}
}
