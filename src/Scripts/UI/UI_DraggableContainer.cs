/*==========================================================================================

  File:UI_DraggableContainer.cs
  Summary: ドラッグ可能物のコンテナ
  Date : 2013/7/20

==========================================================================================*/
using UnityEngine;
/*****************************************************************************************
 * ドラッグ可能物のコンテナ
 *****************************************************************************************/
public class UI_DraggableContainer : MonoBehaviour
{
    /// <summary>
    /// Dropped items are reparented under this transform.
    /// </summary>
    public Transform Locator;

    /// <summary>
    /// The current occupant, or null when the slot is empty.
    /// </summary>
    UI_Draggable mDraggable;
/*****************************************************************************************
 * ドラッグ可能物取得関数
 * return : ドラッグ可能物
 *****************************************************************************************/
public UI_Draggable GetDraggable(){return mDraggable;}
public T_DRAGGABLE GetDraggableAs<T_DRAGGABLE>() where T_DRAGGABLE : UI_Draggable
{
    // The as-cast yields null when the slot is empty or the occupant is not of that type.
    return mDraggable as T_DRAGGABLE;
}

/*****************************************************************************************
 * ドロップ可能判定関数
 * iDraggable : ドラッグ可能物
 * return : ドロップ可能判定
 *****************************************************************************************/
public virtual bool IsDroppable(UI_Draggable iDraggable)
{
	// 自身にドロップ済み
	if (mDraggable != null)
	{
		// スワップ不可
		if (!iDraggable.IsSwappable)
			return false;
		// An empty slot accepts anything. An occupied slot accepts only when both the incoming
		// item and the occupant are swappable.
		if (!mDraggable.IsSwappable)
			return false;
	}
	
	return true;
}
/*****************************************************************************************
 * 削除関数
 *****************************************************************************************/
public virtual void OnRemove()
{
	// Clears only this side. The item keeps its reference to this container, which OnCancelled
	// uses.
	mDraggable = null;
}
/*****************************************************************************************
 * ドロップ関数
 * iDraggable : ドラッグ可能物
 *****************************************************************************************/
public virtual void OnDropped(UI_Draggable iDraggable)
{
	// 自身にドロップ済み
	if (mDraggable != null)
		mDraggable.OnSwapped(iDraggable.GetContainer());
	
	// 保持
	mDraggable = iDraggable;
}
/*****************************************************************************************
 * 起動関数
 *****************************************************************************************/
protected virtual void Awake()
{
	// Starts empty until something is dropped in.
	mDraggable = null;
}
}
