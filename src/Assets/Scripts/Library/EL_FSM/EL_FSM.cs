using System.Collections.Generic;

/// <summary>
/// ステートマシン.
/// 
/// <note>
/// ChangeState は切り替えの要求だけを記録し、次の Update で
/// 現在の状態の Exit → 新しい状態の Enter の順に切り替える(状態がない時も同じ).
/// </note>
/// </summary>
/// <typeparam name="T_ID">状態ID</typeparam>
/// <typeparam name="T_THIS">ステートマシンの持ち主</typeparam>
public class EL_FSM<T_ID, T_THIS> {
	//============================================================
	// VARIABLE
	//============================================================
	/// <summary>
	/// ステートマシンの持ち主.
	/// </summary>
	private T_THIS											mThis;

	/// <summary>
	/// 登録されている状態.
	/// </summary>
	private Dictionary<T_ID, EL_FSMState<T_ID, T_THIS>>	mStates;

	/// <summary>
	/// 現在の状態. ない時は null.
	/// </summary>
	private EL_FSMState<T_ID, T_THIS>						mCurrentState;

	/// <summary>
	/// 現在の状態ID.
	/// </summary>
	private T_ID											mCurrentID;

	/// <summary>
	/// 前の状態ID.
	/// </summary>
	private T_ID											mPreviousID;

	/// <summary>
	/// 切り替え要求された状態ID.
	/// </summary>
	private T_ID											mRequestID;

	/// <summary>
	/// 切り替え要求があるか.
	/// </summary>
	private bool											mIsRequest;

	//============================================================
	// CONSTRUCTOR
	//============================================================
	public EL_FSM() {
		mStates			= new Dictionary<T_ID, EL_FSMState<T_ID, T_THIS>>();
		mCurrentState	= null;
		mIsRequest		= false;
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	/// <param name="iThis">ステートマシンの持ち主</param>
	/// <returns>自身</returns>
	public EL_FSM<T_ID, T_THIS> Initialize(T_THIS iThis) {
		mThis = iThis;
		return this;
	}

	//============================================================
	// ACCESSOR
	//============================================================
	/// <summary>
	/// 状態を取得する.
	/// </summary>
	/// <param name="iID">状態ID</param>
	/// <returns>登録されていなければ null</returns>
	public EL_FSMState<T_ID, T_THIS> GetState(T_ID iID) {
		EL_FSMState<T_ID, T_THIS> aState;
		return mStates.TryGetValue(iID, out aState) ? aState : null;
	}

	/// <summary>
	/// 現在の状態IDを取得する.
	/// </summary>
	/// <returns></returns>
	public T_ID GetCurrentState() {
		return mCurrentID;
	}

	/// <summary>
	/// 前の状態IDを取得する.
	/// </summary>
	/// <returns></returns>
	public T_ID GetPreviousState() {
		return mPreviousID;
	}

	/// <summary>
	/// 要求されている状態IDを取得する.
	/// 要求がなければ現在の状態ID.
	/// </summary>
	/// <returns></returns>
	public T_ID GetRequestState() {
		return mIsRequest ? mRequestID : mCurrentID;
	}

	/// <summary>
	/// 現在の状態か.
	/// </summary>
	/// <param name="iID">状態ID</param>
	/// <returns></returns>
	public bool IsState(T_ID iID) {
		return mCurrentState != null && IsSameID(mCurrentID, iID);
	}

	//============================================================
	// GLOBAL METHODS
	//============================================================
	/// <summary>
	/// 状態を登録する.
	/// </summary>
	/// <param name="iID">状態ID</param>
	/// <param name="iState">状態</param>
	public void AddState(T_ID iID, EL_FSMState<T_ID, T_THIS> iState) {
		iState.SetUp(mThis, iID);
		mStates.Add(iID, iState);
	}

	/// <summary>
	/// 登録されている状態を差し替える(なければ登録する).
	/// 現在の状態を差し替えた時は、次に切り替わるまで元の状態が動く.
	/// </summary>
	/// <param name="iID">状態ID</param>
	/// <param name="iState">状態</param>
	public void SwapState(T_ID iID, EL_FSMState<T_ID, T_THIS> iState) {
		iState.SetUp(mThis, iID);
		mStates[iID] = iState;
	}

	/// <summary>
	/// 状態の切り替えを要求する. 次の Update で切り替わる.
	/// </summary>
	/// <param name="iID">状態ID</param>
	/// <returns>要求を受け付けたか</returns>
	public bool ChangeState(T_ID iID) {
		return ChangeState(iID, false);
	}

	/// <summary>
	/// 状態の切り替えを要求する. 次の Update で切り替わる.
	/// </summary>
	/// <param name="iID">状態ID</param>
	/// <param name="iForceSame">要求中(または現在)の状態と同じでも切り替え直すか</param>
	/// <returns>要求を受け付けたか(登録されていない状態、同じ状態なら false)</returns>
	public bool ChangeState(T_ID iID, bool iForceSame) {
		if(!mStates.ContainsKey(iID)) { return false; }

		// 同じ状態ならスルー
		if(!iForceSame && (mIsRequest || mCurrentState != null) && IsSameID(GetRequestState(), iID)) { return false; }

		mRequestID		= iID;
		mIsRequest		= true;
		return true;
	}

	/// <summary>
	/// 現在の状態に割り込む.
	/// </summary>
	/// <param name="iParameter">割り込みのパラメータ</param>
	/// <returns>状態の返した値. 状態がなければ 0</returns>
	public int Interrupt(int iParameter) {
		return mCurrentState != null ? mCurrentState.Interrupt(iParameter) : 0;
	}

	/// <summary>
	/// 更新. 要求があれば状態を切り替えてから、現在の状態を更新する.
	/// </summary>
	public void Update() {
		if(mIsRequest) {
			// Exit / Enter 中の要求は次の Update で処理する
			// (受け付けた要求は現在の状態と同じでも入り直す: 別の要求の後で戻された時など)
			mIsRequest = false;

			if(mCurrentState != null) {
				mCurrentState.Exit();
				mPreviousID = mCurrentID;
			}
			mCurrentState	= mStates[mRequestID];
			mCurrentID		= mRequestID;
			mCurrentState.Enter();
		}

		if(mCurrentState != null) {
			mCurrentState.Update();
		}
	}

	/// <summary>
	/// 更新(Update の後).
	/// </summary>
	public void LateUpdate() {
		if(mCurrentState != null) {
			mCurrentState.LateUpdate();
		}
	}

	/// <summary>
	/// 固定フレーム更新.
	/// </summary>
	public void FixedUpdate() {
		if(mCurrentState != null) {
			mCurrentState.FixedUpdate();
		}
	}

	//============================================================
	// PRIVATE METHODS
	//============================================================
	/// <summary>
	/// 同じ状態IDか.
	/// </summary>
	/// <param name="iA"></param>
	/// <param name="iB"></param>
	/// <returns></returns>
	private static bool IsSameID(T_ID iA, T_ID iB) {
		return EqualityComparer<T_ID>.Default.Equals(iA, iB);
	}
}
