/*
 * Lays out child items by giving each one a scroll offset that is stepped by its position in the
 * list, and keeps the scroll limit and four optional edge arrows in step with the list. Items
 * place themselves from the offset they receive, so this class never moves an item itself. AddItem
 * and RemoveItem recompute straight away. Update recomputes only when the scroll value differs
 * from the value seen on the last recompute.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UI_ScrollList : UI_Scroll {
	//----- params -----

	public Vector2 RenderSize;
	public Vector2 Size;
	public Vector2 Span;
	public GameObject ArrowLeft;
	public GameObject ArrowRight;
	public GameObject ArrowUp;
	public GameObject ArrowDown;

	//----- field -----

	private List<UI_ScrollListItem> mItems;
	private Vector2 mPreviousScroll;
	private bool mIsRenderArrows;
	/// <summary>
	/// When true, UpdateItems overwrites the scroll maximum on every call from the item count, Size
	/// and Span; set it false to keep a maximum set from elsewhere.
	/// </summary>
	public bool AutoCalculateScrollMax = true;

	//----- method -----

	public void ClearItems(bool iIsDestroy) {
		if(iIsDestroy) {
			foreach(var aItem in mItems) {
				Destroy(aItem.gameObject);
			}
		}
		mItems.Clear();
	}

	public void AddItem(UI_ScrollListItem iItem) {
		// Setting transform.parent keeps world scale and rewrites localScale, so the original
		// local scale is saved here and restored after reparenting.
		var aScale = iItem.transform.localScale;
		iItem.transform.parent = transform;
		iItem.transform.localPosition = Vector3.zero;
		iItem.transform.localRotation = Quaternion.identity;
		iItem.transform.localScale = aScale;
		mItems.Add(iItem);
		UpdateItems();
	}
	public void RemoveItem(UI_ScrollListItem iItem) {
		mItems.Remove(iItem);
		UpdateItems();
	}

	public int GetItemCount() {
		return mItems.Count;
	}
	public IEnumerable<UI_ScrollListItem> GetItems() {
		return mItems;
	}
	public UI_ScrollListItem GetItem(int iIndex) {
		return mItems[iIndex];
	}

	/// <summary>
	/// Returns early when the flag is unchanged, which skips a redundant UpdateItems.
	/// </summary>
	public void SetRenderArrows(bool iIs) {
		if(iIs && mIsRenderArrows) {
			return;
		}
		else if(!iIs && !mIsRenderArrows) {
			return;
		}
		mIsRenderArrows = iIs;
		UpdateItems();
	}

	//----- callback -----

	protected override void Awake() {
		base.Awake();
		mItems = new List<UI_ScrollListItem>();
		mPreviousScroll = Vector2.zero;
		mIsRenderArrows = true;
	}
	protected override void Update() {
		base.Update();
		UpdateScrollItems();
	}

	//----- private -----

	protected void UpdateScrollItems() {
		Vector2 aScroll = -GetScroll();
		if(aScroll != mPreviousScroll) {
			UpdateItems();
			mPreviousScroll = aScroll;
		}
	}

	private void UpdateItems() {
		Vector2 aScroll = GetScroll();
		// Each item is offset one step past the previous one. With Size (100,0), Span (10,0) and
		// scroll (0,0), the step is 110 and items 0, 1 and 2 receive 0, 110 and 220.
		Vector2 aSpan = Size + Span;
		foreach(var aItem in mItems) {
			aItem.OnScroll(aScroll);
			aScroll += aSpan;
		}

		if(AutoCalculateScrollMax) {
			// The trailing Span is removed because no gap follows the last item. For 3 items of
			// that size this gives 330 - 10 = 320; with a ScrollArea and RenderSize.x 200 it
			// becomes 120, and content shorter than the view clamps to 0.
			Vector2 aScrollMax = (aSpan * GetItemCount()) - Span;
			if(ScrollArea != null) {
				aScrollMax.x = Mathf.Max(aScrollMax.x - RenderSize.x, 0);
				aScrollMax.y = Mathf.Max(aScrollMax.y - RenderSize.y, 0);
			}
			SetScrollMax(aScrollMax);
		}

		// Each arrow's renderers stay enabled while the negated scroll has not yet reached the
		// matching minimum or maximum.
		aScroll = -GetScroll();
		if(ArrowLeft != null) {
			SetArrowRendererEnabled(ArrowLeft, aScroll.x > GetScrollMin().x);
		}
		if(ArrowRight != null) {
			SetArrowRendererEnabled(ArrowRight, aScroll.x < GetScrollMax().x);
		}
		if(ArrowUp != null) {
			SetArrowRendererEnabled(ArrowUp, aScroll.y > GetScrollMin().y);
		}
		if(ArrowDown != null) {
			SetArrowRendererEnabled(ArrowDown, aScroll.y < GetScrollMax().y);
		}
	}

	private void SetArrowRendererEnabled(GameObject iArrow, bool iIsRender) {
		// When arrows are turned off, every arrow is hidden whatever the scroll position. Only the
		// renderers are toggled; the arrow GameObjects stay active.
		var aIsRender = mIsRenderArrows && iIsRender;
		var aRenderers = iArrow.GetComponentsInChildren<Renderer>();
		foreach(var aRenderer in aRenderers) {
			aRenderer.enabled = aIsRender;
		}
	}
}
