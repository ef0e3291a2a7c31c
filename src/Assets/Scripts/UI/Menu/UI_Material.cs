/*
 * Shows one sellable item with its icon, name, description, unit price, chosen count and total,
 * and sells that count. SetUp binds the item and reads its price, and AddCount moves the count
 * within stock. UpdateStatus refreshes the labels and recomputes the total. Sell removes the items
 * from stock and pays souls to the player.
 */
using UnityEngine;

public class UI_Material : ELEZ_ButtonGroup
{
	// 定数
	// 変数(readonly)
	// 変数(SerializeField)
	[SerializeField] public UI_Resource Icon;
	[SerializeField] public SpriteText  Name;
	[SerializeField] public SpriteText  Description;
	[SerializeField] public SpriteText  Price;
	[SerializeField] public GameObject[] CountLabels;
	[SerializeField] public SpriteText  Count;
	[SerializeField] public SpriteText  Total;

	// 変数
	private BuildItem mBuildItem;
	private int mPrice;
	private int mCount;
	private int mTotal;

	// プロパティ

	// イベント
	protected override void Awake()
	{
		base.Awake();

		mBuildItem = null;
		mPrice = 0;
		mCount = 0;
		mTotal = 0;
	}

	// メソッド(Public)
	public void SetUp(BuildItem iBuildItem)
	{
		base.SetUp();

		mBuildItem = iBuildItem;
		mPrice = mBuildItem.GetPrice();
		mCount = 0;
		mTotal = 0;
	}

	public BuildItem GetItem()
	{
		return(mBuildItem);
	}

	public int GetCount()
	{
		return(mCount);
	}

	public void AddCount(int iAdd)
	{
		// The count stays between 0 and the number owned; for example, with 4 owned, adding 10 to
		// 2 gives 4.
		mCount = Mathf.Clamp(mCount + iAdd, 0, mBuildItem.GetPossessCount());
	}

	public void Sell()
	{
		Item lSource = Items.GetItem(mBuildItem.GetID());
		if(lSource == null){ return; }

		// The payment is the price times the negated count returned by AddPossessCount; for
		// example, a price of 50 and a return of -3 pays 150 souls.
		int lCount = lSource.AddPossessCount(-mCount);
		Player.GetMyself().AddSoul(mPrice * -lCount);

		mCount = 0;
		mTotal = 0;
	}

	public void UpdateStatus()
	{
		for(int i = 0; i < CountLabels.Length; i++)
		{
			// Only the label whose index equals the current language value is shown.
			bool lValue = (i == (int)Localize.GetLanguage());
			CountLabels[i].SetActiveRecursively(lValue);
		}

		if(mBuildItem == null)
		{
			Name.Text= string.Empty;
			Description.Text = string.Empty;
			Price.Text = string.Empty;
			Total.Text = string.Empty;
			Count.Text = string.Empty;
			Icon.ResetResource();
			return;
		}

		// The total is recomputed only here, so it lags behind AddCount until the next refresh.
		mTotal = mPrice * mCount;

		Name.Text = mBuildItem.GetName();
		Description.Text = mBuildItem.GetDescription();
		Price.Text = string.Format("{0:N0}", mPrice);
		Count.Text = mCount.ToString();
		Total.Text = string.Format("{0:N0}", mTotal);

		Icon.Type = mBuildItem.GetSmallIconType();
		Icon.SetResource(mBuildItem.GetID());
	}

	// メソッド(Private)
}
