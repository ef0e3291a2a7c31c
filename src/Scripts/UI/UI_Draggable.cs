/*==========================================================================================

  File:UI_Draggable.cs
  Summary: ドラッグ可能物
  Date : 2013/7/20

==========================================================================================*/
using UnityEngine;
//-------------------------------------------------------------
/* ドラッグ可能物 */
[RequireComponent(typeof(UIButton))]
public class UI_Draggable : MonoBehaviour
{
	/// <summary>
	/// A drop onto an occupied container is allowed only when both the dragged item and the
	/// occupant have this set.
	/// </summary>
	public bool IsSwappable;
    //-------------------------------------------------------------
	// オブジェクト
    Transform mTransform;
	UIButton mUIButton;
	// ステータス
    UI_DraggableContainer mContainer;
    /// <summary>
    /// True from the START event until a drop or cancel ends the drag. DRAGGING, DROPPED and
    /// CANCELED are ignored while it is false.
    /// </summary>
    bool mIsDragging;
    //-------------------------------------------------------------
	// パラメーター
    public float DraggingZ = -5.0f;
    /// <summary>
    /// DraggingScale is applied at drag start and DraggingZ on every drag frame. OnDragEnd puts
    /// both back to zero position and unit scale.
    /// </summary>
    public float DraggingScale = 1.1f;

/*****************************************************************************************
 * ドラッグ可能物取得関数
 * return : ドラッグ可能物
 *****************************************************************************************/
public Transform GetTransform(){return mTransform;}
/*****************************************************************************************
 * コンテナ取得関数
 * return : コンテナ
 *****************************************************************************************/
public UI_DraggableContainer GetContainer(){return mContainer;}
public T_CONTAINER GetContainerAs<T_CONTAINER>() where T_CONTAINER : UI_DraggableContainer
{
    // The as-cast yields null when there is no container or it is not of that type.
    return mContainer as T_CONTAINER;
}
/*****************************************************************************************
 * ドラッグ中判定取得関数
 * return : ドラッグ中判定
 *****************************************************************************************/
public bool IsDragging(){return mIsDragging;}
/*****************************************************************************************
 * ドラッグ設定関数
 * iIs : 設定
 *****************************************************************************************/
public void SetDraggable(bool iIs){mUIButton.IsDraggable = iIs;}
/*****************************************************************************************
 * ドラッグ開始時関数
 *****************************************************************************************/
public virtual void OnDragBegin()
{
    // mContainer must already be set by an earlier OnDropped, or the call to OnRemove below fails
    // on null.
    mTransform.localScale = Vector3.one * DraggingScale;
    mIsDragging = true;
	
	// The old container gives up its slot at drag start and stays empty while dragging. A cancel
	// puts the item back.
	mContainer.OnRemove();
	
}
/*****************************************************************************************
 * ドラッグ中関数
 *****************************************************************************************/
public virtual void OnDragging()
{
	// Only z is overwritten; x and y are left as they are.
	Vector3 position = mTransform.localPosition;
	position.z = DraggingZ;
    mTransform.localPosition = position;

}
/*****************************************************************************************
 * ドラッグ終了関数
 *****************************************************************************************/
public virtual void OnDragEnd()
{
	// 補正
	mTransform.localPosition = Vector3.zero;
    // A local zero position snaps the item onto its parent, which OnDropped has just set to the
    // container's Locator.
    mTransform.localScale = Vector3.one;
	
	// ステータス
    mIsDragging = false;
}
/*****************************************************************************************
 * ドロップ関数
 * iContainer : コンテナ
 *****************************************************************************************/
public virtual void OnDropped(UI_DraggableContainer iContainer)
{
	// コンテナにドロップさせる
	iContainer.OnDropped(this);
	
	// 保持
    mContainer = iContainer;
    // The container's OnDropped runs while mContainer still names the old container, and a swap
    // relies on that. Example: A moves from slot 1 onto B in slot 2. Slot 1 was cleared at drag
    // start. Slot 2 calls B.OnSwapped(slot 1), so B is dropped into slot 1. Then slot 2 holds A
    // and A is reparented here.
    mTransform.parent = mContainer.Locator;
	
	// ドラッグ終了
	OnDragEnd();
}
/*****************************************************************************************
 * スワップ関数
 * iContainer : コンテナ
 *****************************************************************************************/
public virtual void OnSwapped(UI_DraggableContainer iContainer)
{
	// ドロップ
	OnDropped(iContainer);
}
/*****************************************************************************************
 * キャンセル関数
 *****************************************************************************************/
public virtual void OnCancelled()
{
	// 自身をドロップ
	mContainer.OnDropped(this);
	
	// ドラッグ終了
	OnDragEnd();
}
/*****************************************************************************************
 * 起動関数
 *****************************************************************************************/
protected virtual void Awake()
{
    mTransform = transform;
	mUIButton = GetComponent<UIButton>();
    mContainer = null;
    mIsDragging = false;
	
	// Dragging is enabled at startup. Subclasses can turn it off through SetDraggable.
	SetDraggable(true);
}

/*****************************************************************************************
 * 汎用ドラッグイベント関数
 * iParameters : パラメーター
 *****************************************************************************************/
public void OnEZDragDrop(EZDragDropParams iParameters)
{
	switch(iParameters.evt) {

	// ドラッグ開始
	case EZDragDropEvent.START:
		// START always begins a drag, with no check of the current state.
		OnDragBegin();
		break;

	// ドラッグ中
	case EZDragDropEvent.DRAGGING:
		// Moves are applied only while a drag started by this component is active.
		if (IsDragging()) {
			OnDragging();
		}
		break;
	// ドロップ開始
	case EZDragDropEvent.DROP:
		// DROP, DROPPING and DRAG_OVER are accepted but do nothing.
		break;

	// ドロップ中
	case EZDragDropEvent.DROPPING:
		break;

	// ドロップ終了
	case EZDragDropEvent.DROPPED:
		if (IsDragging()) {
			// The drop target can be null, or an object without a container component. Both cases
			// cancel.
			GameObject target = iParameters.dragObj.DropTarget;
			UI_DraggableContainer container = (target != null) ? target.GetComponent<UI_DraggableContainer>() : null;
			// A container that rejects the item, for example an occupied slot where either item is
			// not swappable, also leads to a cancel.
			if (container != null && container.IsDroppable(this)) {
				OnDropped(container);
				// The drop is marked handled only when it was accepted.
				iParameters.dragObj.DropHandled = true;
			}
			else {
				// Returns the item to the container saved before the drag. Only the container side
				// was cleared at drag start, so mContainer still points there.
				OnCancelled();
			}
		}
		break;

	// キャンセル
	case EZDragDropEvent.CANCELED:
		if (IsDragging()) {
			// A cancel from the UI library returns the item the same way.
			OnCancelled();
		}
		break;

	// ドラックオーバー開始
	case EZDragDropEvent.DRAG_OVER:
		break;
	}
}
}
