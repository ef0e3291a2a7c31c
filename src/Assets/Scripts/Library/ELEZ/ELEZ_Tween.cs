using UnityEngine;

/// <summary>
/// 名前付きのアクションで動く Tween.
/// 派生先の Execute がアクションごとの動きを始め、その秒数を返す.
/// </summary>
public class ELEZ_Tween : MonoBehaviour
{
	//============================================================
	// VARIABLE
	//============================================================
	/// <summary>
	/// 設定時(切り替え時)に実行するアクション.
	/// </summary>
	private const string ACTION_SWITCH = "OnSwitchAction";

	//============================================================
	// METHODS
	//============================================================
	/// <summary>
	/// 動いているものを止めて、切り替え時のアクションを実行する.
	/// </summary>
	public void SetUp()
	{
		// Stops this object's running iTweens first, so they do not fight the switch action.
		iTween.Stop(gameObject);

		float aSeconds;
		// The seconds are not needed here; the base Execute does nothing and returns false.
		Execute(out aSeconds, ACTION_SWITCH, null);
	}

	/// <summary>
	/// アクションを実行する.
	/// </summary>
	/// <param name="oSeconds">動きの秒数</param>
	/// <param name="iActionID">アクション名</param>
	/// <param name="iParameter">パラメータ</param>
	/// <returns>アクションを実行したかどうか</returns>
	protected virtual bool Execute(out float oSeconds, string iActionID, object iParameter)
	{
		oSeconds = 0.0f;
		return false;
	}
}
