/// <summary>
/// IDを持つデータ. EL_IDMap に登録できる.
/// </summary>
/// <typeparam name="T_ID">IDの型</typeparam>
public interface EL_IDMapValue<T_ID> {
	/// <summary>
	/// IDを取得する.
	/// </summary>
	/// <returns></returns>
	T_ID GetID();
}
