using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Menu_DailyBonus : ELEZ_Menu
{
	public UI_ScrollList BonusList;

	//! 内部処理変数
	int mPayableIndex;
	bool mIsAnimation;
	bool mIsOpened;

	//! コンポーネント処理
	public override void SetEnable ( bool iEnable )
	{
		base.SetEnable(iEnable);
		BonusList.SetEnabled(iEnable && !mIsOpened);
	}

	//！コンポーネント用処理
	public override void Terminate ()
	{
		base.Terminate();
		iTween.ValueTo(gameObject,iTween.Hash(
			"from",1.0f,
			"to",0.0f,
			"time",0.3f,
			"easetype",iTween.EaseType.linear,
			"onupdate","OnUpdateAlpha"));
	}

	protected override void BringIn( GameObject iResumeObject )
	{
		base.BringIn(iResumeObject);

		mPayableIndex = DailyBonuses.GetPayableBonusIndex();
		mIsAnimation = false;
		mIsOpened = false;

		BonusList.ClearItems(true);
		DailyBonus[] aBonuses = DailyBonuses.GetDailyBonuses();
		for ( int I = 0; I < aBonuses.Length; ++I ) {
			UI_DailyBonus aUI = UI_Manager.CreateUI<UI_DailyBonus>("UI_DailyBonus");
			BonusList.AddItem(aUI.GetComponent<UI_ScrollListItem>());
			aUI.SetDailyBonus(aBonuses[I]);
		}

		BonusList.SetScrollMin(Vector2.zero);
		BonusList.SetScrollMax(BonusList.Size*(float)(aBonuses.Length-1));

		BonusList.SetScroll(-BonusList.Size*(float)(mPayableIndex));

		UI_Manager.ResolutionAdjustment();

		OnUpdateAlpha(0.0f);
		iTween.ValueTo(gameObject,iTween.Hash(
			"from",0.0f,
			"to",1.0f,
			"time",0.3f,
			"easetype",iTween.EaseType.linear,
			"onupdate","OnUpdateAlpha"));
	}

	public override bool OnButtonPressed ( ELEZ_ButtonAction iButton )
	{
		if ( SceneManager.IsChangeScene() ) return false;
		if ( IsEnable() == false ) return false;

		if ( iButton.IsParameter<DailyBonus>() ) {
			if ( mIsOpened == false && mIsAnimation == false ) {
				DailyBonus aBonus = iButton.GetParameter<DailyBonus>();
				if ( aBonus.ID == mPayableIndex+1 ) {
					Vector2 aScroll = BonusList.Size*(float)(mPayableIndex);
					BonusList.SetEnabled(false);
					BonusList.SetScrollMin(aScroll);
					BonusList.SetScrollMax(aScroll);
					mIsAnimation = true;
					StartCoroutine(OpenDailyBonus(iButton as UI_DailyBonus));
				}
			}

			return true;
		}

		return base.OnButtonPressed(iButton);
	}

	protected override void OnBack ()
	{
	}

	protected override void Start()
	{
		base.Start();
		OnUpdateAlpha(0.0f);
	}

	IEnumerator OpenDailyBonus ( UI_DailyBonus aBonusUI )
	{
		yield return aBonusUI.Open();

		Transform aUI = UI_Manager.CreateUI<Transform>("UI_GetBonus");
		Vector3 aScale = aUI.localScale;
		aUI.parent = aBonusUI.transform;
		aUI.localPosition = Vector3.back*5.0f;
		aUI.localRotation = Quaternion.identity;
		aUI.localScale = aScale;

		while ( aUI != null ) {
			yield return null;
		}

		DailyBonus aBonus = DailyBonuses.PayDailyBonus();
		if ( aBonus != null ) {
			string aMessage = string.Format(GameStrings.GetString("DailyBonus_MessageFormat"),aBonus.Description.Get());
			UI_Manager.BootCommonDialogOK(gameObject,aMessage);
			UI_Manager.UpdateStatusAll();
		}
	}

	void OnDialogFinish ( ELEZ_Dialog iDialog )
	{
		switch ( iDialog.name ) {
		case "Dialog_Common":
			mIsOpened = true;
			Terminate();
			break;
		}
	}

	void OnUpdateAlpha ( float iAlpha )
	{
		UI_Color aColor = GetComponent<UI_Color>();
		aColor.SetAlpha(iAlpha);
	}
}
