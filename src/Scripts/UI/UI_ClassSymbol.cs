/*==========================================================================================

  File:UI_ClassSymbol.cs
  Summary: 職業のシンボルマーク
  Date : 2013/7/9

==========================================================================================*/
using UnityEngine;
/*****************************************************************************************
 * 職業のシンボルマーク
 *****************************************************************************************/
public class UI_ClassSymbol : MonoBehaviour
{
    //-------------------------------------------------------------
    /* リソースリソースフォーマット */
	const string RESOURCE_FORMAT = "ClassSymbols/Class_{0}";
	
	/// <summary>
	/// RGB pulses between 0.5 and 0.8. Alpha is handled separately by the fade.
	/// </summary>
	const float 	COLOR_MIN		= 0.50f;					//>	暗闇色
	const float 	COLOR_MAX		= 0.8f;						//>	暗闇色
	/// <summary>
	/// One full bright-dark-bright pulse lasts 3 seconds.
	/// </summary>
	const float 	BLINK_SECONDS	= 3.0f;						//>	発光周期
	/// <summary>
	/// A full fade out or in takes 1 second, whatever mAlphaMax is, because each step is scaled by
	/// mAlphaMax.
	/// </summary>
	const float 	FADE_SECONDS	= 1.0f;						//>	フェード時間
	/// <summary>
	/// Alpha ceiling that fade-ins stop at.
	/// </summary>
	float mAlphaMax;
	
	    //-------------------------------------------------------------
    /*	プライベート変数 */
	Player.Class mRequestClass;
	/// <summary>
	/// mRequestClass is the class asked for and mCurrentClass is the class actually loaded. A
	/// switch is finished only when they match and alpha is back at the ceiling.
	/// </summary>
	Player.Class mCurrentClass;
	/// <summary>
	/// True from ChangeSymbol until the fade-in completes.
	/// </summary>
	bool mIsSwitch;
	
	Transform mSymbol;
	
	Color mColor;
	float mSeconds;
	
	MeshRenderer mRenderer;

    //-------------------------------------------------------------
    /* パブリック関数 */

/*****************************************************************************************
 * 最大アルファ値設定
 * iAlpha : アルファ
*****************************************************************************************/
public void SetAlphaMax(float iAlpha)
{
	// An unchanged value is skipped.
	if (iAlpha == mAlphaMax)
		return;
		
	mAlphaMax = iAlpha;
	// Alpha jumps straight to the new ceiling, even during a fade. Update then carries on from
	// this value.
	mColor.a = mAlphaMax;
	if (mRenderer != null)
		mRenderer.material.color = mColor;
}

/*****************************************************************************************
 * シンボルマーク切り替え
 * iClass : 職業
 *****************************************************************************************/
public void ChangeSymbol(Player.Class iClass)
{
	// A repeated request for the same class is ignored. The visible change happens over later
	// Update frames, not here.
	if (iClass == mRequestClass)
		return;
		
	mRequestClass = iClass;
	
	mIsSwitch = true;
}

/*****************************************************************************************
シンボルマーク切り替え中判定
* return : 切り替え中判定
 *****************************************************************************************/
public bool IsSwitching()
{
	return mIsSwitch;
}

/*****************************************************************************************
 * シンボルマーク作成
 * iClass : 職業
 *****************************************************************************************/
public void SetSymbol(Player.Class iClass)
{
	// Reloading the class already shown is skipped.
	if (iClass == mCurrentClass)
		return;
		
    //---------------------------------------------------------
    /* オブジェクトの破棄 */
	if (mSymbol != null)
	{
		// The old symbol is destroyed before the new one is loaded, so at most one exists under
		// this object.
		GameObject.Destroy(mSymbol.gameObject);
		mSymbol = null;
		mRenderer = null;
	}

    //---------------------------------------------------------
    /* オブジェクトの作成 */

			mCurrentClass = iClass;
			
			// 職業毎のリソースパスの作成
			string path = string.Format(RESOURCE_FORMAT, mCurrentClass);
			
			// リソース取得
			Transform symbol = (Transform)Resources.Load(path, typeof(Transform));
			
			// リソース保持チェック
			if (symbol != null)
			{
				// オブジェクトの作成
				mSymbol = SceneManager.Instantiate<Transform>(symbol, transform);
				// The instance takes the prefab's own scale.
				mSymbol.localScale = symbol.localScale;
				symbol = null;
				
				// 使用する各プロパティの設定
				mRenderer = mSymbol.GetComponent<MeshRenderer>();
				// Applies the current colour, so a symbol loaded at alpha 0 during a switch starts
				// invisible and then fades in.
				mRenderer.material.color = mColor;
	}

	
}



/*****************************************************************************************
 * 起動関数
 *****************************************************************************************/
void Awake()
{
	mAlphaMax = 1.0f;
	// The requested class starts as the player's current class.
	mRequestClass = Player.GetMyself().GetClass();
	// Starting at MAX makes the SetSymbol call below load the player's class, unless that class is
	// MAX itself.
	mCurrentClass = Player.Class.MAX;
	mIsSwitch = false;
	mSymbol = null;
	mColor = Color.gray;
	mColor.a = mAlphaMax;
	mSeconds = 0.0f;
	mRenderer = null;
		
	// The first symbol is loaded directly, without a fade, since mIsSwitch stays false.
	SetSymbol(mRequestClass);
}
/*****************************************************************************************
 * 更新関数
 *****************************************************************************************/
void Update()
{
	//
	// フェード処理
	//
	if (mIsSwitch)
	{
		// Fade-out phase. With mAlphaMax 1 at 60 frames per second, alpha drops about 0.0167 per
		// frame and reaches 0 after about 60 frames. SetSymbol then makes the two classes equal,
		// so the next frame takes the fade-in branch.
		if (mRequestClass != mCurrentClass)
		{
			mColor.a = Mathf.Max(mColor.a - mAlphaMax * (Time.deltaTime / FADE_SECONDS), 0.0f);
			if (mColor.a == 0.0f)
				SetSymbol(mRequestClass);
		}
		else
		{
			// Fade-in is clamped with Min so alpha lands exactly on mAlphaMax and the equality
			// test can end the switch. A new request during fade-in sends the next frame back to
			// fading out from the current alpha.
			mColor.a = Mathf.Min(mColor.a + mAlphaMax * (Time.deltaTime / FADE_SECONDS), mAlphaMax);
			if (mColor.a == mAlphaMax)
				mIsSwitch = false;
		}
	}
	
		//	発光周期を超えたらループ
		while (mSeconds >= BLINK_SECONDS)
		mSeconds -= BLINK_SECONDS;
	
		//	角度を求める
		float Angle = (360.0f * Mathf.Deg2Rad) * (mSeconds / BLINK_SECONDS);
		
		//	暗闇に対する発光の比率を求める
		mColor.r =COLOR_MIN + ( COLOR_MAX - COLOR_MIN)* ((Mathf.Cos(Angle) + 1.0f) * 0.5f);
		// The while loop above keeps mSeconds below 3. The cosine factor is 1 at 0 seconds, giving
		// 0.8, and 0 at 1.5 seconds, giving 0.5. G and B copy R, so the symbol stays gray.
		mColor.g = mColor.r;
		mColor.b = mColor.r;

		// The whole colour, including the fade alpha, is pushed every frame, whether or not a
		// switch is running.
		if (mRenderer != null)
			mRenderer.material.color = mColor;
			
	// Time is added after the colour is set, so the first frame uses 0 seconds.
	mSeconds += Time.deltaTime;		// 時間の加算
	
}
}
