/*
 * Shows the scrolling credits, whose lines come from the game strings "Credits_Text_000" onward,
 * with lines hidden when their string is missing. Dragging moves the scroll and otherwise it
 * advances at ScrollSpeed. While interactive it wraps around and allows back and escape to return
 * to the title. After a clear that has not yet reached the ending, Update runs a sequence instead:
 * once the camera animation stops, the player is moved into a wing UI and jumps. After
 * WING_SECONDS a stage-clear banner appears. A touch after STAGE_CLEAR_SECONDS marks the ending
 * and returns to the title.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Menu_Credits : ELEZ_Menu
{
	const float WING_SECONDS = 1.0f;
	const float STAGE_CLEAR_SECONDS = 5.0f;

	public GameObject Back;
	public Transform WingLocator;
	public Transform Scroll;
	public float ScrollSpeed;
	public SpriteText Title;
	public SpriteText[] Texts;
	UI_Scroll mScroll;
	CreditsManager mManager;
	Transform mWing;
	Transform mStageClear;
	float mSeconds;

	#region コンポーネント処理群
	protected override void OnBack ()
	{
		SceneManager.RequestScene(Game.Scene.TITLE,false);
	}

	protected override void BringIn( GameObject iResumeObject )
	{
		base.BringIn(iResumeObject);

		mManager = GameObject.Find("CreditsManager").GetComponent<CreditsManager>();
		mSeconds = 0.0f;

		for ( int i = 0; i < Texts.Length; ++i ) {
			GameString aString = GameStrings.GetGameString(string.Format("Credits_Text_{0:000}",i));
			if ( aString != null ) {
				Texts[i].Hide(false);
				Texts[i].Text = aString;
			} else {
				Texts[i].Hide(true);
			}
		}

		// Interactive unless the game is cleared and the ending flag is not yet set, which is
		// exactly when the clear sequence in Update runs. Back and escape follow the same state.
		mScroll.SetEnabled(Game.IsClear() == false || Game.IsEnding());

		Back.SetActiveRecursively(mScroll.IsEnabled());
		SetEscape(mScroll.IsEnabled());
	}

	protected override void Awake()
	{
		base.Awake();
		mScroll = GetComponent<UI_Scroll>();
	}

	void Update ()
	{
		if ( IsBoot() == false ) return;
		if ( IsEnable() == false ) return;

		// スクロール処理
		Vector3 aPosition = Scroll.localPosition;
		Vector2 aSpeed = mScroll.GetVelocity();
		// A drag faster than 0.1 overrides the automatic scroll, and the drag velocity is applied
		// with its Y sign reversed.
		if ( Mathf.Abs(aSpeed.y) > 0.1f ) {
			aPosition.y -= aSpeed.y;
		} else {
			aPosition.y += ScrollSpeed*Time.deltaTime;
		}

		if ( mScroll.IsEnabled() ) {
			UI_Area aArea = Scroll.GetComponent<UI_Area>();
			// With base height H, going above Size.y + H/2 wraps to -H/2 and going below -H/2
			// wraps to the top. Wrapping only happens while interactive.
			if ( aPosition.y > aArea.Size.y + UI_Manager.BASED_RESOLUTION.y*0.5f ) {
				aPosition.y = -( UI_Manager.BASED_RESOLUTION.y*0.5f );
			} else if ( aPosition.y < -( UI_Manager.BASED_RESOLUTION.y*0.5f ) ) {
				aPosition.y = aArea.Size.y + UI_Manager.BASED_RESOLUTION.y*0.5f;
			}
		}

		Scroll.localPosition = aPosition;

		if ( Game.IsClear() && !Game.IsEnding() ) {
			if ( mWing == null ) {
				if ( !mManager.CameraAnimation.isPlaying ) {
					mWing = UI_Manager.CreateUI<Transform>(WingLocator,"UI_Wing");

					// Takes the player out of the fourth walker, so Walks needs at least four
					// entries.
					SpiralWalk aWalk = mManager.Walks[3];
					aWalk.enabled = false;
					PlayerController aPlayer = aWalk.GetPlayer();
					aPlayer.GetUnit().ChangeState<UnitState>(UnitState.IDLE);

					Transform aCharacter = aPlayer.transform;
					aCharacter.parent = WingLocator;
					// Places the player 100 forward and 200 down from the wing locator, turns it
					// 180 degrees about Y and scales it up. Every descendant is then moved to the
					// UI layer.
					aCharacter.localPosition = Vector3.forward*100.0f + Vector3.down*200.0f;
					aCharacter.localRotation = Quaternion.Euler(0.0f,180.0f,0.0f);
					aPlayer.SetScale(new Vector3(200.0f,200.0f,1.0f));
					foreach ( Transform aTransform in aCharacter.GetComponentsInChildren<Transform>() ) {
						aTransform.gameObject.layer = (int)Game.Layer.UI;
					}

					// 飛着続ける
					StartCoroutine(ReaperJump(aCharacter));
				}
			} else if ( mStageClear == null ) {
				// mSeconds counts only after the wing exists. It is reset when the banner appears
				// so it can then count toward STAGE_CLEAR_SECONDS.
				if ( mSeconds >= WING_SECONDS ) {
					mStageClear = UI_Manager.CreateUI<Transform>(transform,"UI_StageClear");
					mSeconds = 0.0f;
				} else {
					mSeconds += Time.deltaTime;
				}
			} else if ( mSeconds >= STAGE_CLEAR_SECONDS ) {
				EL_InputManager.Touch aTouch;
				if ( EL_InputManager.GetTouch(out aTouch) ) {
					// Only a touch that ends after the wait finishes the sequence. It removes both
					// UIs and sets the ending flag, which makes the next credits run interactive.
					if ( aTouch.Phase == TouchPhase.Ended ) {
						Destroy(mWing.gameObject);
						Destroy(mStageClear.gameObject);
						Game.SetEnding ( true );
						OnBack();
					}
				}
			} else {
				mSeconds += Time.deltaTime;
			}
		}
	}

	IEnumerator ReaperJump ( Transform iTransform )
	{
		Vector3 aPosition = iTransform.localPosition;
		Vector3 aVelocity = new Vector3(0,700,0);
		Vector3 aGravity = new Vector3(0,-980,0);

		bool aIsUpper = false;
		// The loop ends only after the jump has risen above 32 and fallen back to 32 or below.
		// From y = -200 with upward speed 700 and gravity 980, it peaks about 250 higher, near 50.
		while ( aIsUpper == false || aPosition.y > 32.0f ) {
			aPosition += aVelocity * Time.deltaTime;
			aVelocity += aGravity * Time.deltaTime;
			iTransform.localPosition = aPosition;

			if ( aPosition.y > 32.0f ) {
				aIsUpper = true;
			}

			yield return null;
		}

		// Clamps the overshoot from the last frame so the player rests at exactly 32.
		aPosition.y = 32.0f;
		iTransform.localPosition = aPosition;

		yield return null;
	}

	#endregion
}
