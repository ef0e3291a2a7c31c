using UnityEngine;

/// <summary>
/// UI_Resource subtype. UpdateLanguage has no body, so calling it changes nothing.
/// </summary>
public class UI_LocalizeResource : UI_Resource
{
	// 定数
	// 変数(readonly)
	// 変数(SerializeField)
	// 変数
	// プロパティ

	// イベント

	// メソッド(Public)
	public void UpdateLanguage()
	{
	}

	// メソッド(Private)
}
