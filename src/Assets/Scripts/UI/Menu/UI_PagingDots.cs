/*
 * Builds a row of page dots from the UI_HelpDot resource, centred on this transform and DotSpan
 * apart, and highlights the dot for the current page. Each SetUp replaces the previous dots.
 */
using UnityEngine;

public class UI_PagingDots : MonoBehaviour
{
	[SerializeField] public float DotSpan;

	private UI_Switch[] mDots;
	private int mIndex;

	public void SetUp(int iCount)
	{
		if(mDots != null)
		{
			foreach(UI_Switch lDot in mDots)
			{
				if(lDot != null)
				{
					Destroy(lDot.gameObject);
				}
			}
		}
		mDots = null;
		mIndex = -1;

		if(iCount == 0){ return; }

		mDots = new UI_Switch[iCount];

		// Centres the row; for example, 3 dots with a span of 20 sit at -20, 0 and 20.
		float lX = -(DotSpan * (iCount - 1) * 0.5f);
		for(int i = 0; i < iCount; i++)
		{
			mDots[i] = UI_Manager.CreateUI<UI_Switch>(transform, "UI_HelpDot");
			mDots[i].transform.localPosition = (Vector3.right * (lX + DotSpan * i));
		}
		// The post-increment passes -1 while setting the field to 0, so the call proceeds and
		// hides every dot until an in-range index is set.
		SetIndex(mIndex++);
	}

	public void SetIndex(int iIndex)
	{
		if(mDots == null){ return; }
		if(iIndex == mIndex){ return; }

		mIndex = iIndex;
		if((mIndex < 0) || (mIndex >= mDots.Length))
		{
			for(int i = 0; i < mDots.Length; i++)
			{
				mDots[i].gameObject.SetActiveRecursively(false);
			}
		}
		else
		{
			for(int i = 0; i < mDots.Length; i++)
			{
				mDots[i].gameObject.SetActiveRecursively(true);
				mDots[i].SetValue(i == mIndex);
			}
		}
	}

	private void Awake()
	{
		mDots = null;
		mIndex = -1;
	}
}
