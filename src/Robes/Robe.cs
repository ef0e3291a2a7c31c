using System;

/// <summary>
/// ローブ情報.
/// </summary>
[Serializable]
public class Robe : EL_IDMapValue<int> {
	/// <summary>
	/// ID.
	/// </summary>
	public int						ID;

	/// <summary>
	/// 名前.
	/// </summary>
	public Localize.String			Name;

	/// <summary>
	/// 説明.
	/// </summary>
	public Localize.String			Description;

	/// <summary>
	/// 魂の値段
	/// </summary>
	public int						Price;

	/// <summary>
	/// 追加HP.
	/// </summary>
	public float					HP;

	/// <summary>
	/// 倍率で増加する HP
	/// </summary>
	public float					HPRate;

	/// <summary>
	/// 建築素材.
	/// </summary>
	public BuildMaterial[]			Materials;

	/// <summary>
	/// アンロックされたかどうか.
	/// </summary>
	private bool					mIsUnlocked = false;

	/// <summary>
	/// New かどうか.
	/// </summary>
	private bool					mIsNew		= false;

	/// <summary>
	/// Key under which Robes stores this robe in its ID map.
	/// </summary>
	public int GetID() { return ID; }

	/// <summary>
	/// リソースを取得する.
	/// </summary>
	/// <typeparam name="T_TYPE"></typeparam>
	/// <returns></returns>
	public T_TYPE GetResource<T_TYPE>() where T_TYPE : UnityEngine.Object {
		return Robes.GetResource<T_TYPE>(ID);
	}

	/// <summary>
	/// クラスでのリソースを取得する.
	/// </summary>
	/// <typeparam name="T_TYPE"></typeparam>
	/// <param name="iClass">クラス</param>
	/// <returns></returns>
	public T_TYPE GetResource<T_TYPE>(Player.Class iClass) where T_TYPE : UnityEngine.Object {
		// Returns the class-specific asset when one exists, otherwise the shared asset for this
		// ID.
		return Robes.GetResource<T_TYPE>(ID, iClass);
	}

	/// <summary>
	/// アイコンリソースを取得する.
	/// </summary>
	/// <typeparam name="T_TYPE"></typeparam>
	/// <returns></returns>
	public T_TYPE GetIconResource<T_TYPE>() where T_TYPE : UnityEngine.Object {
		return Robes.GetIconResource<T_TYPE>(ID);
	}

	/// <summary>
	/// アンロック状態を設定する.
	/// </summary>
	/// <param name="iIs">ローブを解放するかどうか</param>
	public void SetUnlocked(bool iIs) {
		// Stored flag only. IsUnlocked can still report true through the debug override.
		mIsUnlocked = iIs;
	}

	/// <summary>
	/// ローブがアンロックされているかどうかを取得する.
	/// </summary>
	/// <returns>ローブが解放されていたら true</returns>
	public bool IsUnlocked() {
		// While the debug unlock-all is on, every robe reads as unlocked, whatever SetUnlocked
		// last set.
		return mIsUnlocked || GameDebug.IsUnlockAll();
	}

	/// <summary>
	/// New かどうかを設定する.
	/// </summary>
	/// <param name="iIs">New かどうか</param>
	public void SetNew(bool iIs) {
		mIsNew = iIs;
	}

	/// <summary>
	/// New かどうかを取得する.
	/// </summary>
	/// <returns></returns>
	public bool IsNew() {
		return mIsNew;
	}
}
