/*
 * Base for EZ GUI menus that open and close a screen with a fixed real-time transition and keep
 * input off while another menu covers them. Boot shows the menu and registers it with the menu it
 * returns to, which it disables. BootProcess then enables it after the transition, unless another
 * menu already sits over it. Terminate disables it and closes its children first; TerminateProcess
 * then hides it and re-enables the covered menu once nothing else covers that one. Derived screens
 * fill in BringIn, OnBootFinish, OnTerminateFinish, OnDismissFinish, OnResume and the back and
 * escape handlers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// EZ GUI のメニュー(画面)の基底.
/// Boot で表示して BringIn、切り替え演出の後に OnBootFinish で操作可能になる.
/// Terminate で操作不可にして、演出の後に非表示にして OnTerminateFinish、戻り先のメニューを再開する.
/// </summary>
public class ELEZ_Menu : MonoBehaviour
{
	//============================================================
	// VARIABLE
	//============================================================
	/// <summary>
	/// 起動・終了の切り替え演出の秒数.
	/// </summary>
	private const float TRANSITION_SECONDS = 0.25f;

	/// <summary>
	/// 戻り先(スタックの後ろにあるオブジェクト).
	/// </summary>
	private GameObject mResumeObject = null;

	/// <summary>
	/// このメニューの上で起動中のメニュー.
	/// </summary>
	private List<ELEZ_Menu> mOverMenus = new List<ELEZ_Menu>();

	/// <summary>
	/// 子として起動したメニュー.
	/// </summary>
	private List<ELEZ_Menu> mChildren = new List<ELEZ_Menu>();

	/// <summary>
	/// mIsBoot lasts from Boot until the closing transition ends, and mIsBootFinish only from the
	/// end of the opening transition. mIsEnable is the input switch that both of them steer.
	/// </summary>
	private bool mIsBoot = false;
	private bool mIsBootFinish = false;
	private bool mIsTerminate = false;
	private bool mIsEnable = false;
	private bool mIsEscape = true;

	//============================================================
	// ACCESSOR
	//============================================================
	/// <summary>
	/// 起動中か(終了演出中も含む).
	/// </summary>
	public bool IsBoot()
	{
		return mIsBoot;
	}

	/// <summary>
	/// 起動し終えていないか、終了中か.
	/// </summary>
	public bool IsTerminate()
	{
		// Also true before any Boot, since mIsBootFinish starts false.
		return !mIsBootFinish || mIsTerminate;
	}

	/// <summary>
	/// 操作を受け付けるか.
	/// </summary>
	public bool IsEnable()
	{
		return mIsEnable;
	}

	public virtual void SetEnable(bool iEnable)
	{
		mIsEnable = iEnable;
	}

	/// <summary>
	/// エスケープ(戻るキー)を受け付けるかを設定する.
	/// </summary>
	public void SetEscape(bool iIs)
	{
		mIsEscape = iIs;
	}

	/// <summary>
	/// 名前が接頭辞で始まるならその後ろを、そうでなければ null を返す.
	/// </summary>
	public string GetValueFromPrefix(string iName, string iPrefix)
	{
		// For example, iName "Skill3" with prefix "Skill" gives "3", and "Back" with that prefix
		// gives null.
		return iName.StartsWith(iPrefix) ? iName.Substring(iPrefix.Length) : null;
	}

	//============================================================
	// METHODS
	//============================================================
	/// <summary>
	/// 起動する.
	/// </summary>
	/// <param name="iResumeObject">戻り先. メニューなら終了まで操作不可になる</param>
	public virtual void Boot(GameObject iResumeObject)
	{
		// A menu that is still closing keeps mIsBoot, so booting it again before TerminateProcess
		// ends is ignored.
		if(mIsBoot) { return; }

		mIsBoot = true;
		mIsBootFinish = false;
		mIsTerminate = false;
		mIsEnable = false;
		mResumeObject = iResumeObject;

		// Only a resume object that carries an ELEZ_Menu is covered and disabled; any other object
		// is just passed on to BringIn and OnResume.
		ELEZ_Menu aResumeMenu = GetResumeMenu();
		if(aResumeMenu != null)
		{
			aResumeMenu.mOverMenus.Add(this);
			aResumeMenu.SetEnable(false);
		}

		BringIn(iResumeObject);
		StartCoroutine(BootProcess());
	}

	/// <summary>
	/// 子のメニューとして起動する. 自身の終了時に一緒に終了する.
	/// </summary>
	public void BootChild(ELEZ_Menu iMenu)
	{
		mChildren.Add(iMenu);
		// Passing this object as the resume target keeps this menu disabled until the child
		// closes.
		iMenu.Boot(gameObject);
	}

	/// <summary>
	/// 終了する.
	/// </summary>
	public virtual void Terminate()
	{
		if(!mIsBoot || mIsTerminate) { return; }

		mIsTerminate = true;
		SetEnable(false);

		// Destroyed children compare equal to null and are skipped; the list is cleared so a later
		// boot starts with no children.
		foreach(ELEZ_Menu aChild in mChildren)
		{
			if(aChild != null) { aChild.Terminate(); }
		}
		mChildren.Clear();

		StartCoroutine(TerminateProcess());
	}

	//============================================================
	// VIRTUAL
	//============================================================
	/// <summary>
	/// 表示する. 派生先で画面の内容を設定する.
	/// </summary>
	protected virtual void BringIn(GameObject iResumeObject)
	{
		gameObject.SetActiveRecursively(true);
	}

	/// <summary>
	/// 起動演出が終わった時に呼ばれる.
	/// </summary>
	protected virtual void OnBootFinish()
	{
	}

	/// <summary>
	/// 終了演出が終わった時に呼ばれる.
	/// </summary>
	protected virtual void OnTerminateFinish()
	{
	}

	/// <summary>
	/// 自身を戻り先として起動したメニューが終了した時に呼ばれる.
	/// </summary>
	protected virtual void OnDismissFinish(ELEZ_Menu iMenu)
	{
	}

	/// <summary>
	/// 戻る. 戻るボタンと、既定のエスケープから呼ばれる. 既定では終了する.
	/// </summary>
	protected virtual void OnBack()
	{
		Terminate();
	}

	/// <summary>
	/// エスケープ(戻るキー).
	/// </summary>
	/// <returns>処理したかどうか</returns>
	protected virtual bool OnEscape()
	{
		OnBack();
		return true;
	}

	/// <summary>
	/// ボタンが押された時に呼ばれる.
	/// </summary>
	/// <param name="iButton">押されたボタン</param>
	/// <returns>処理が受け付けられたかどうか</returns>
	public virtual bool OnButtonPressed(ELEZ_ButtonAction iButton)
	{
		if(!IsEnable()) { return false; }

		if(iButton.Type == ELEZ_ButtonAction.SystemType.ESCAPE)
		{
			// With escape turned off, OnEscape is never called and the press is reported as
			// unhandled.
			return mIsEscape && OnEscape();
		}
		if(iButton.name == "Back")
		{
			OnBack();
			return true;
		}
		return false;
	}

	//============================================================
	// PRIVATE METHODS
	//============================================================
	private ELEZ_Menu GetResumeMenu()
	{
		return mResumeObject != null ? mResumeObject.GetComponent<ELEZ_Menu>() : null;
	}

	private IEnumerator BootProcess()
	{
		// The wait uses real time, so it lasts the same whatever Time.timeScale is.
		float aEnd = Time.realtimeSinceStartup + TRANSITION_SECONDS;
		while(Time.realtimeSinceStartup < aEnd)
		{
			yield return null;
		}

		// If Terminate came during the opening, mIsBootFinish stays false and input stays off;
		// TerminateProcess finishes the close.
		if(mIsTerminate) { yield break; }

		mIsBootFinish = true;
		// A menu booted over this one during the opening keeps it disabled; the last covering menu
		// to close enables it instead.
		if(mOverMenus.Count == 0)
		{
			SetEnable(true);
		}
		OnBootFinish();
	}

	private IEnumerator TerminateProcess()
	{
		float aEnd = Time.realtimeSinceStartup + TRANSITION_SECONDS;
		while(Time.realtimeSinceStartup < aEnd)
		{
			yield return null;
		}

		// 通知の中で起動し直されても、新しい戻り先を消さないように先に取り出す.
		ELEZ_Menu aResumeMenu = GetResumeMenu();
		GameObject aResumeObject = mResumeObject;
		mResumeObject = null;

		mIsBoot = false;
		mIsBootFinish = false;
		mIsTerminate = false;
		gameObject.SetActiveRecursively(false);
		OnTerminateFinish();

		if(aResumeMenu != null)
		{
			aResumeMenu.mOverMenus.Remove(this);
			// A covered menu that is still opening is left to its own BootProcess, and one that is
			// closing or no longer booted stays off.
			if(aResumeMenu.mIsBoot && !aResumeMenu.mIsTerminate && aResumeMenu.mIsBootFinish && aResumeMenu.mOverMenus.Count == 0)
			{
				aResumeMenu.SetEnable(true);
			}
			aResumeMenu.OnDismissFinish(this);
		}
		OnResume(aResumeObject);
	}

	/// <summary>
	/// 終了後、戻り先に通知する. 非表示にした後に呼ばれる.
	/// </summary>
	protected virtual void OnResume(GameObject iResumeObject)
	{
	}

	//============================================================
	// MONOBEHAVIOUR METHODS
	//============================================================
	protected virtual void Awake()
	{
		mIsBoot = false;
		mIsTerminate = false;
		mIsEnable = false;
	}

	/// <summary>
	/// 起動していなければ隠す.
	/// </summary>
	protected virtual void Start()
	{
		// Menus placed in the scene start hidden unless something booted them before Start.
		if(!mIsBoot)
		{
			gameObject.SetActiveRecursively(false);
		}
	}

	protected virtual void OnDestroy()
	{
	}
}
