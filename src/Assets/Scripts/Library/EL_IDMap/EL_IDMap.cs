using System.Collections.Generic;

/// <summary>
/// ID からデータを引く表.
/// 配列(XMLから読み込んだデータなど)から作る.
/// </summary>
/// <typeparam name="T_ID">IDの型</typeparam>
/// <typeparam name="T_VALUE">データの型</typeparam>
public class EL_IDMap<T_ID, T_VALUE> where T_VALUE : EL_IDMapValue<T_ID> {
	//============================================================
	// VARIABLE
	//============================================================
	/// <summary>
	/// ID別のデータ.
	/// </summary>
	private Dictionary<T_ID, T_VALUE>	mMap;

	//============================================================
	// CONSTRUCTOR
	//============================================================
	/// <summary>
	/// 全てのデータを登録する.
	/// </summary>
	/// <param name="iValues">データ</param>
	public EL_IDMap(T_VALUE[] iValues) {
		mMap = new Dictionary<T_ID, T_VALUE>();
		foreach(T_VALUE aValue in iValues) {
			mMap[aValue.GetID()] = aValue;
		}
	}

	/// <summary>
	/// 無効なIDを持つもの以外のデータを登録する.
	/// </summary>
	/// <param name="iValues">データ</param>
	/// <param name="iInvalidID">無効なID</param>
	public EL_IDMap(T_VALUE[] iValues, T_ID iInvalidID) {
		mMap = new Dictionary<T_ID, T_VALUE>();
		EqualityComparer<T_ID> aComparer = EqualityComparer<T_ID>.Default;
		foreach(T_VALUE aValue in iValues) {
			T_ID aID = aValue.GetID();
			if(aComparer.Equals(aID, iInvalidID)) { continue; }
			mMap[aID] = aValue;
		}
	}

	//============================================================
	// ACCESSOR
	//============================================================
	/// <summary>
	/// 指定IDのデータ.
	/// </summary>
	/// <param name="iID">ID</param>
	/// <returns></returns>
	public T_VALUE this[T_ID iID] {
		get { return mMap[iID]; }
	}

	/// <summary>
	/// 指定IDのデータがあるか.
	/// </summary>
	/// <param name="iID">ID</param>
	/// <returns></returns>
	public bool ContainsKey(T_ID iID) {
		return mMap.ContainsKey(iID);
	}
}
