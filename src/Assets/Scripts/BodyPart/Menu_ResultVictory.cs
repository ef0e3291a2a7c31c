/*
 * Shows the victory result screen. BringIn fills the labels with the final values from
 * BattleManager's result and hides every animated part. OnBootFinish then starts a coroutine that
 * reveals the parts one after another with slide, fade, spin and flash effects. While that
 * coroutine runs, mIsAnimation stays true, Update copies the counting values into the labels every
 * frame, and button presses are refused. When the Continue part appears the flag clears, and
 * pressing Continue applies the result and leaves the battle for the chosen scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Menu_ResultVictory : ELEZ_Menu {
	
	/// <summary>
	/// SetUp slides the result UI to this locator's local position, with this menu's own local z
	/// added to the depth.
	/// </summary>
	public Transform Locator;
	
	// ↓ リザルト情報
	public UI_String HP;
	public UI_String Death;
	public GameObject Bronze;
	public GameObject Silver;
	public GameObject Gold;
	public SpriteText Soul;
	public UI_RewardItems RewardItems;
	
	// ↓ アニメーション用パーツ
	public GameObject AnimHPLabel;
	public GameObject AnimHP;
	public GameObject AnimDeathLabel;
	public GameObject AnimDeath;
	public GameObject AnimSoulLabel;
	public GameObject AnimSoul;
	public GameObject AnimItemLabel;
	public GameObject[] AnimItems;
	public GameObject AnimRank;
	public GameObject AnimContinue;
	
	// ↓ 表示用パラメータ
	private int mHP;
	/// <summary>
	/// mHP holds the final HP percentage set by UpdateStatus; mHPCurrent is the value AnimationHP
	/// counts up to it, and it is what Update displays.
	/// </summary>
	private int mHPCurrent;
	private int mDeath;
	private int mSoul;
	
	// ↓ アニメーションの制御
	private bool mIsAnimation;
	/// <summary>
	/// Both effect objects are destroyed and cleared in Terminate; mContinueEffect is created at
	/// the end of the reveal sequence.
	/// </summary>
	private Transform mContinueEffect;
	private Transform mStageClear;
	
	public void SetContinue(bool iIs) {
		// このコントロールを最優先
		TutorialManager.SetButtons(AnimContinue, iIs);
	}
	
	public bool IsAnimation() {
		return mIsAnimation;
	}
	
	/// <summary>
	/// The tween is linear and takes 0.3 s, with the z of the target offset by this menu's z so the
	/// moved UI keeps its relative depth.
	/// </summary>
	public void SetUp(Transform iResultUI) {
		
		// UIを移動開始位置へ
		Vector3 aDestination = Locator.localPosition;
		aDestination.z += transform.localPosition.z;
		Hashtable aParameters = iTween.Hash(
			"position", aDestination,
			"time", 0.3f,
			"easetype", iTween.EaseType.linear);
		iTween.MoveTo(
			iResultUI.gameObject, aParameters);
	}
	
	/// <summary>
	/// The checks run in order: scene change, disabled menu, then animation in progress. Each one
	/// returns false, so Continue cannot be pressed until the reveal has finished.
	/// </summary>
	public override bool OnButtonPressed(ELEZ_ButtonAction iButton) {
		
		if (SceneManager.IsChangeScene()) {
			return false;
		}
		
		if (!IsEnable()) {
			return false;
		}
		
		if (IsAnimation()) {
			return false;
		}
		
		if (iButton.name == "Continue") {
			OnBack();
			return true;
		}
		
		return base.OnButtonPressed(iButton);
	}
	
	/// <summary>
	/// The result is applied before the exit. Later checks override earlier ones: with the battle
	/// tutorial unfinished, MAIN replaces STAGE_SELECT, but a clear with the ending not yet seen
	/// still sends the player to CREDITS.
	/// </summary>
	protected override void OnBack() {
		BattleManager.ReflectResult();
		
		Game.Scene aNextScene = Game.Scene.STAGE_SELECT;
		
		// チュートリアルの処理
		if (!TutorialManager.IsFinish(TutorialID.BATTLE)) {
			aNextScene = Game.Scene.MAIN;
		}
		
		// クリア
		if (Game.IsClear() && !Game.IsEnding()) {
			aNextScene = Game.Scene.CREDITS;
		}
		
		BattleManager.Exit(aNextScene);
	}
	
	/// <summary>
	/// Returns without changing anything when there is no result. Otherwise it writes final values,
	/// which Update overwrites with counting values once the animation starts.
	/// </summary>
	public void UpdateStatus() {
		
		BattleResult aResult = BattleManager.GetResult();
		
		if (aResult == null) {
			return;
		}
		
		// HP
		mHP = (int)(aResult.GetClearHPRate() * 100);
		HP.SetString(string.Format("{0}%", mHP));
		
		// 死亡回数
		Death.SetString(string.Format("{0}", BattleManager.GetReviveCount()));
		
		// 魂
		Soul.Text = string.Format("{0:N0}", aResult.GetSoul());
		
		// アイテム
		RewardItems.SetUp(aResult.GetDropItems());
		
		// ランク
		UpdateClearRank();
	}
	
	/// <summary>
	/// Any revive forces BRONZE; only a clear with no revives takes its rank from Stages by HP
	/// rate. Exactly one of the three medal objects is left active, and the rank is written back
	/// into the result.
	/// </summary>
	public void UpdateClearRank() {
		
		BattleResult aResult = BattleManager.GetResult();
		
		if (aResult == null) {
			return;
		}
		
		ClearRank aRank = ClearRank.BRONZE;
		
		// 復活回数が0のとき
		if (BattleManager.GetReviveCount() == 0) {
			aRank = Stages.GetRank(aResult.GetClearHPRate());
		}
		
		Bronze.SetActiveRecursively(aRank == ClearRank.BRONZE);
		Silver.SetActiveRecursively(aRank == ClearRank.SILVER);
		Gold.SetActiveRecursively(aRank == ClearRank.GOLD);
		
		aResult.SetClearRank(aRank);
	}
	
	/// <summary>
	/// The null checks and resets mean a repeated call skips objects that were already destroyed.
	/// </summary>
	public override void Terminate() {
		if (mContinueEffect != null) {
			Destroy(mContinueEffect.gameObject);
			mContinueEffect = null;
		}
		
		if (mStageClear != null) {
			Destroy(mStageClear.gameObject);
			mStageClear = null;
		}
		
		base.Terminate();
	}
	
	// ↓ UnityEventHandler
	protected override void BringIn(GameObject iResumeObject) {
		// The labels are filled before the parts are hidden, so nothing is visible until
		// OnBootFinish starts the reveal.
		base.BringIn(iResumeObject);
		
		UpdateStatus();
		
		HideAllAnimations();
	}
	
	protected override void OnBootFinish() {
		base.OnBootFinish();
		
		StartAnimation();
	}
	
	protected override void Awake() {
		base.Awake();
		
		mHP = 0;
		mHPCurrent = 0;
		mDeath = 0;
		mSoul = 0;
		
		mIsAnimation = false;
		
		mContinueEffect = null;
		mStageClear = null;
	}
	
	/// <summary>
	/// Labels track the counters only while the flag is set; after the sequence ends they keep the
	/// last values written.
	/// </summary>
	private void Update() {
		
		if (mIsAnimation) {
			UpdateParameters();
		}
	}
	
	// ↓ アニメーションの制御
	private void HideAllAnimations() {
		// Every entry in AnimItems is hidden here, whatever the number of dropped items; the
		// sequence later shows only as many as there are drops.
		AnimHPLabel.SetActiveRecursively(false);
		AnimHP.SetActiveRecursively(false);
		AnimDeathLabel.SetActiveRecursively(false);
		AnimDeath.SetActiveRecursively(false);
		AnimSoulLabel.SetActiveRecursively(false);
		AnimSoul.SetActiveRecursively(false);
		AnimItemLabel.SetActiveRecursively(false);
		AnimRank.SetActiveRecursively(false);
		AnimContinue.SetActiveRecursively(false);
		
		foreach (GameObject aItem in AnimItems) {
			aItem.SetActiveRecursively(false);
		}
	}
	
	/// <summary>
	/// The flag is set before the coroutine starts, so Update and the button guard see the
	/// animation as running from the first frame.
	/// </summary>
	private void StartAnimation() {
		mIsAnimation = true;
		
		StartCoroutine(AnimationProcess());
	}
	
	/// <summary>
	/// Each part is activated, moved to an offset with alpha 0, then slid back to local zero while
	/// it fades in. The waits are shorter than the effects, so the steps overlap; for example, the
	/// HP value starts counting 0.2 s into the label's 0.5 s slide.
	/// </summary>
	private IEnumerator AnimationProcess() {
		
		// HP文言表示
		AnimHPLabel.SetActiveRecursively(true);
		
		// The label starts 128 units to the right and eases back to its origin over 0.5 s.
		Transform aTransform = AnimHPLabel.GetComponent<Transform>();
		UI_Color aColor = AnimHPLabel.GetComponent<UI_Color>();
		aTransform.localPosition = Vector3.right * 128;
		aColor.SetAlpha(0);
		
		StartCoroutine(AnimationMove(aTransform, 0.5f));
		StartCoroutine(AnimationAlpha(aColor, 0.5f));
		
		SoundManager.Play(SE.SYSTEM_WINDOW);
		
		// HP表示
		aTransform = AnimHP.GetComponent<Transform>();
		// The value begins its slide while still inactive and becomes visible 0.2 s later, partway
		// through the move.
		aTransform.localPosition = Vector3.left * 32;
		
		StartCoroutine(AnimationMove(aTransform, 0.5f));
		
		yield return new WaitForSeconds(0.2f);
		
		// The count runs for 0.4 s on mHPCurrent, which Update shows each frame.
		StartCoroutine(AnimationHP(0.4f));
		
		AnimHP.SetActiveRecursively(true);
		aColor = AnimHP.GetComponent<UI_Color>();
		aColor.SetAlpha(0);
		
		StartCoroutine(AnimationAlpha(aColor, 0.4f));
		
		SoundManager.Play(SE.SYSTEM_WINDOW);
		
		yield return new WaitForSeconds(0.4f);
		
		// 死亡文言表示
		AnimDeathLabel.SetActiveRecursively(true);
		
		aTransform = AnimDeathLabel.GetComponent<Transform>();
		aColor = AnimDeathLabel.GetComponent<UI_Color>();
		aTransform.localPosition = Vector3.right * 128;
		aColor.SetAlpha(0);
		
		StartCoroutine(AnimationMove(aTransform, 0.5f));
		StartCoroutine(AnimationAlpha(aColor, 0.5f));
		
		SoundManager.Play(SE.SYSTEM_WINDOW);
		
		// 死亡表示
		aTransform = AnimDeath.GetComponent<Transform>();
		aTransform.localPosition = Vector3.left * 32;
		
		StartCoroutine(AnimationMove(aTransform, 0.5f));
		
		yield return new WaitForSeconds(0.2f);
		
		StartCoroutine(AnimationDeath(0.4f));
		
		AnimDeath.SetActiveRecursively(true);
		aColor = AnimDeath.GetComponent<UI_Color>();
		aColor.SetAlpha(0);
		
		StartCoroutine(AnimationAlpha(aColor, 0.4f));
		
		SoundManager.Play(SE.SYSTEM_WINDOW);
		
		yield return new WaitForSeconds(0.4f);
		
		// ランク表示
		AnimRank.SetActiveRecursively(true);
		// Called after the recursive activation of AnimRank, so the medal choice is applied last.
		UpdateClearRank();
		
		aTransform = AnimRank.GetComponent<Transform>();
		aColor = AnimRank.GetComponent<UI_Color>();
		// Gives a scale of (3,3,1), so x and y start three times larger while z stays 1.
		// AnimationScale shrinks it to one as it spins 360 degrees back to no rotation.
		aTransform.localScale = Vector3.one * 3 - Vector3.forward * 2;
		aColor.SetAlpha(0);
		
		StartCoroutine(AnimationRotate(aTransform, 360, 0.5f));
		StartCoroutine(AnimationScale(aTransform, 0.5f));
		StartCoroutine(AnimationAlpha(aColor, 0.5f));
		
		SoundManager.Play(SE.SYSTEM_WINDOW);
		
		yield return new WaitForSeconds(0.5f);
		
		// Starts only after the rank has landed, dimming the rank to half brightness and back.
		StartCoroutine(AnimationFlush(aColor, 0.5f));
		
		yield return new WaitForSeconds(0.5f);
		
		// 魂文言表示
		AnimSoulLabel.SetActiveRecursively(true);
		
		aTransform = AnimSoulLabel.GetComponent<Transform>();
		aColor = AnimSoulLabel.GetComponent<UI_Color>();
		aTransform.localPosition = Vector3.right * 128;
		aColor.SetAlpha(0);
		
		StartCoroutine(AnimationMove(aTransform, 0.5f));
		StartCoroutine(AnimationAlpha(aColor, 0.5f));
		
		SoundManager.Play(SE.SYSTEM_WINDOW);
		
		yield return new WaitForSeconds(0.2f);
		
		// 魂表示
		AnimSoul.SetActiveRecursively(true);
		
		aTransform = AnimSoul.GetComponent<Transform>();
		aColor = AnimSoul.GetComponent<UI_Color>();
		aTransform.localPosition = Vector3.left * 16;
		aColor.SetAlpha(0);
		
		StartCoroutine(AnimationMove(aTransform, 0.3f));
		StartCoroutine(AnimationAlpha(aColor, 0.3f));
		StartCoroutine(AnimationSoul(0.3f));
		
		SoundManager.Play(SE.SYSTEM_WINDOW);
		
		yield return new WaitForSeconds(0.3f);
		
		// 獲得アイテム文言表示
		AnimItemLabel.SetActiveRecursively(true);
		
		aTransform = AnimItemLabel.GetComponent<Transform>();
		aColor = AnimItemLabel.GetComponent<UI_Color>();
		aTransform.localPosition = Vector3.right * 128;
		aColor.SetAlpha(0);
		
		StartCoroutine(AnimationMove(aTransform, 0.5f));
		StartCoroutine(AnimationAlpha(aColor, 0.5f));
		
		SoundManager.Play(SE.SYSTEM_WINDOW);
		
		yield return new WaitForSeconds(0.2f);
		
		// 獲得アイテム
		int aItemCount = BattleManager.GetResult().GetDropItems().Count;
		for (int aIndex = 0; aIndex < aItemCount; ++aIndex) {
			
			AnimItems[aIndex].SetActiveRecursively(true);
			
			aTransform = AnimItems[aIndex].GetComponent<Transform>();
			aColor = AnimItems[aIndex].GetComponent<UI_Color>();
			aTransform.localPosition = Vector3.left * 32;
			aColor.SetAlpha(0);
			
			StartCoroutine(AnimationMove(aTransform, 0.3f));
			StartCoroutine(AnimationAlpha(aColor, 0.3f));
			
			SoundManager.Play(SE.SYSTEM_WINDOW);
			
			yield return new WaitForSeconds(0.1f);
		}
		
		yield return new WaitForSeconds(0.5f);
		
		// Continue
		AnimContinue.SetActiveRecursively(true);
		
		aTransform = AnimContinue.GetComponent<Transform>();
		aColor = AnimContinue.GetComponent<UI_Color>();
		aTransform.localPosition = Vector3.right * 128;
		aColor.SetAlpha(0);
		
		StartCoroutine(AnimationMove(aTransform, 0.5f));
		StartCoroutine(AnimationAlpha(aColor, 0.5f));
		
		SoundManager.Play(SE.SYSTEM_WINDOW);
		
		yield return new WaitForSeconds(0.5f);
		
		// エフェクト作成
		mContinueEffect = UI_Manager.CreateUI<Transform>(AnimContinue.transform, "UI_ContinueEff");
		
		// Clearing the flag here, after the Continue effect is created, is what lets the Continue
		// button work and stops Update from rewriting the labels.
		mIsAnimation = false;
	}
	
	// ↓ アニメーション関数
	private IEnumerator AnimationHP(float iSeconds) {
		// The value is computed before time advances, so the first frame shows 0. The value grows
		// linearly and is truncated; for example, mHP 80 at 0.2 s of 0.4 s gives 40. The loop ends
		// once the elapsed time passes iSeconds, so the final assignment sets the exact target.
		float aSeconds = 0;
		while (aSeconds < iSeconds) {
			mHPCurrent = (int)(mHP * (aSeconds / iSeconds));
			aSeconds += Time.deltaTime;
			yield return null;
		}
		mHPCurrent = mHP;
	}

	/// <summary>
	/// Takes the revive count once at the start and counts mDeath up to it the same way AnimationHP
	/// does.
	/// </summary>
	private IEnumerator AnimationDeath(float iSeconds) {
		int aDeath = BattleManager.GetReviveCount();
		float aSeconds = 0;
		while (aSeconds < iSeconds) {
			mDeath = (int)(aDeath * (aSeconds / iSeconds));
			aSeconds += Time.deltaTime;
			yield return null;
		}
		mDeath = aDeath;
	}
	
	/// <summary>
	/// Takes the soul total once at the start and counts mSoul up to it linearly, ending exactly on
	/// the total.
	/// </summary>
	private IEnumerator AnimationSoul(float iSeconds) {
		int aSoul = BattleManager.GetResult().GetSoul();
		float aSeconds = 0;
		while (aSeconds < iSeconds) {
			mSoul = (int)(aSoul * (aSeconds / iSeconds));
			aSeconds += Time.deltaTime;
			yield return null;
		}
		mSoul = aSoul;
	}
	
	/// <summary>
	/// Alpha rises linearly from 0 and is set to exactly 1 at the end, whatever the frame timing.
	/// </summary>
	private IEnumerator AnimationAlpha(UI_Color iColor, float iSeconds) {
		float aSeconds = 0;
		while (aSeconds < iSeconds) {
			iColor.SetAlpha(aSeconds / iSeconds);
			aSeconds += Time.deltaTime;
			yield return null;
		}
		iColor.SetAlpha(1);
		yield return null;
	}
	
	/// <summary>
	/// The brightness follows 0.5 + 0.5·sin over 0..π, so it goes from 0.5 up to 1 at the midpoint
	/// and back toward 0.5. It then settles on Color.gray.
	/// </summary>
	private IEnumerator AnimationFlush(UI_Color iColor, float iSeconds) {
		float aAngle = Mathf.PI;
		float aSeconds = 0;
		while (aSeconds < iSeconds) {
			float aSin = Mathf.Sin(aAngle * (aSeconds / iSeconds));
			Color aColor = Color.white * (0.5f + 0.5f * aSin);
			iColor.SetRGB(aColor);
			aSeconds += Time.deltaTime;
			yield return null;
		}
		iColor.SetRGB(Color.gray);
		yield return null;
	}
	
	/// <summary>
	/// Ease-out toward local zero: the remaining offset is the start offset times (1 − sin(π/2·t)).
	/// At half time about 29% remains, so 128 is about 37.5. The move always ends at Vector3.zero,
	/// not at any other target.
	/// </summary>
	private IEnumerator AnimationMove(Transform iTransform, float iSeconds) {
		Vector3 aMove = iTransform.localPosition;
		float aAngle = 0.5f * Mathf.PI;
		float aSeconds = 0;
		while (aSeconds < iSeconds) {
			float aSin = Mathf.Sin(aAngle * (aSeconds / iSeconds));
			iTransform.localPosition = aMove * (1 - aSin);
			aSeconds += Time.deltaTime;
			yield return null;
		}
		iTransform.localPosition = Vector3.zero;
		yield return null;
	}
	
	/// <summary>
	/// Rotates about z from iAngle down to 0 with the same ease-out as AnimationMove, finishing at
	/// identity.
	/// </summary>
	private IEnumerator AnimationRotate(Transform iTransform, float iAngle, float iSeconds) {
		float aMove = iAngle;
		float aAngle = 0.5f * Mathf.PI;
		float aSeconds = 0;
		while (aSeconds < iSeconds) {
			float aSin = Mathf.Sin(aAngle * (aSeconds / iSeconds));
			iTransform.localRotation = Quaternion.Euler(0, 0, aMove * (1 - aSin));
			aSeconds += Time.deltaTime;
			yield return null;
		}
		iTransform.localRotation = Quaternion.identity;
		yield return null;
	}
	
	/// <summary>
	/// The offset from unit scale shrinks with the same ease-out; from (3,3,1) the offset is
	/// (2,2,0), so z never changes.
	/// </summary>
	private IEnumerator AnimationScale(Transform iTransform, float iSeconds) {
		Vector3 aMove = iTransform.localScale - Vector3.one;
		float aAngle = 0.5f * Mathf.PI;
		float aSeconds = 0;
		while (aSeconds < iSeconds) {
			float aSin = Mathf.Sin(aAngle * (aSeconds / iSeconds));
			iTransform.localScale = Vector3.one + aMove * (1 - aSin);
			aSeconds += Time.deltaTime;
			yield return null;
		}
		iTransform.localScale = Vector3.one;
		yield return null;
	}
	
	/// <summary>
	/// Uses the same formats as UpdateStatus, so the labels during the count match the final
	/// layout.
	/// </summary>
	private void UpdateParameters() {
		HP.SetString(string.Format("{0}%", mHPCurrent));
		Death.SetString(string.Format("{0}", mDeath));
		Soul.Text = string.Format("{0:N0}", mSoul);
	}
}
