/// <summary>
/// ステートマシンの状態.
/// 
/// <note>
/// EL_FSM.AddState / SwapState で持ち主とIDが設定される
/// </note>
/// </summary>
/// <typeparam name="T_ID">状態ID</typeparam>
/// <typeparam name="T_THIS">ステートマシンの持ち主</typeparam>
public class EL_FSMState<T_ID, T_THIS> {
	//============================================================
	// VARIABLE
	//============================================================
	/// <summary>
	/// ステートマシンの持ち主.
	/// </summary>
	private T_THIS		mThis;

	/// <summary>
	/// 状態ID.
	/// </summary>
	private T_ID		mID;

	//============================================================
	// ACCESSOR
	//============================================================
	/// <summary>
	/// ステートマシンの持ち主を取得する.
	/// </summary>
	/// <returns></returns>
	public T_THIS GetThis() {
		return mThis;
	}

	/// <summary>
	/// 状態IDを取得する.
	/// </summary>
	/// <returns></returns>
	public T_ID GetID() {
		return mID;
	}

	//============================================================
	// STATE METHODS
	//============================================================
	/// <summary>
	/// 状態に入った時に呼ばれる.
	/// </summary>
	public virtual void Enter() {}

	/// <summary>
	/// 状態から出る時に呼ばれる.
	/// </summary>
	public virtual void Exit() {}

	/// <summary>
	/// 毎フレーム更新.
	/// </summary>
	public virtual void Update() {}

	/// <summary>
	/// 毎フレーム更新(Update の後).
	/// </summary>
	public virtual void LateUpdate() {}

	/// <summary>
	/// 固定フレーム更新.
	/// </summary>
	public virtual void FixedUpdate() {}

	/// <summary>
	/// 割り込み.
	/// </summary>
	/// <param name="iParameter">割り込みのパラメータ</param>
	/// <returns>割り込み処理を行ったかどうか(0 -> 行っていない)</returns>
	public virtual int Interrupt(int iParameter) {
		return 0;
	}

	//============================================================
	// INITIALIZE
	//============================================================
	/// <summary>
	/// 持ち主とIDを設定する.
	/// EL_FSM に登録された時に呼ばれる.
	/// </summary>
	/// <param name="iThis">ステートマシンの持ち主</param>
	/// <param name="iID">状態ID</param>
	internal void SetUp(T_THIS iThis, T_ID iID) {
		mThis	= iThis;
		mID		= iID;
	}
}
