/*
 * Creates the UI prefab named UIName under this transform once, either on Awake or on the first
 * Create call, and returns components from that single instance.
 */
using UnityEngine;

public class UI_Locator : MonoBehaviour
{
	// 定数
	// 変数(readonly)
	// 変数(SerializeField)
	[SerializeField] public bool	CreateOnAwake;
	[SerializeField] public string	UIName;

	// 変数
	private GameObject mUI;

	// プロパティ

	// イベント
	private void Awake()
	{
		mUI = null;
		if(CreateOnAwake)
		{
			Create<Transform>();
		}
	}

	// メソッド(Public)
	public T_TYPE Create<T_TYPE>() where T_TYPE : Component
	{
		// Later calls reuse the first instance; if loading failed, the next call tries again.
		if(mUI == null)
		{
			Transform lUI = UI_Manager.CreateUI<Transform>(transform, UIName);
			if(lUI != null)
			{
				mUI = lUI.gameObject;
			}
		}
		return(Get<T_TYPE>());
	}

	public T_TYPE Get<T_TYPE>() where T_TYPE : Component
	{
		return((mUI != null) ? mUI.GetComponent<T_TYPE>() : null);
	}

	// メソッド(Private)
}
