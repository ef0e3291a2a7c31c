/*
 * A portal that carries units touching it to the goal set by SetUp: it shrinks them, slides them
 * there and grows them back. Each transport is a Warp from a ring of 32 that steps through
 * DISAPPEAR, MOVE, APPEAR and FINISH, calling StartWarp at the start and FinishWarp at the end.
 * OnTriggerStay claims the slot at mIndex. When the player enters, it also claims the next slot
 * for the dog, so the dog lands keeping its offset from the player. SetUp must come before any
 * unit touches the portal, because the goal's position is read then.
 */
using UnityEngine;

public class MapGimmick_WarpPotal : MonoBehaviour
{
/*
 * 定数定義
 */
    /// <summary>
    /// ワープ数最大.
    /// </summary>
    private const int       WARP_MAX = 32;
    /// <summary>
    /// 判定用.
    /// </summary>
    private const float     TRIGGER_RADIUS = 1.0f;

/*
 * 構造体定義
 */
    /// <summary>
    /// ワープ処理.
    /// </summary>
    private class Warp
    {
/*
 * 構造体定義
 */
        private enum Step
        {
            /// <summary>
            /// 消滅中.
            /// </summary>
            DISAPPEAR,
            /// <summary>
            /// 移動中.
            /// </summary>
            MOVE,
            /// <summary>
            /// 出現中.
            /// </summary>
            APPEAR,
            /// <summary>
            /// 完了.
            /// </summary>
            FINISH,
        }

/*
 * 定数定義
 */
        /// <summary>
        /// 出現・消滅時間.
        /// </summary>
        private const float     APPEAR_SECONDS = 0.5f;
        /// <summary>
        /// 移動スピード.
        /// </summary>
        private const float     MOVE_SPEED = 20.0f;

/*
 * 変数定義
 */
        /// <summary>
        /// ユニット.
        /// </summary>
        private UnitController  mUnit;
        /// <summary>
        /// ゴール.
        /// </summary>
        private Vector3         mGoal;
        /// <summary>
        /// 段階.
        /// </summary>
        private Step            mStep;
        /// <summary>
        /// 経過時間.
        /// </summary>
        private float           mSeconds;

/*
 * 関数定義
 */
        public  Warp            ()
        {
            mUnit = null;
            mGoal = Vector3.zero;
            // FINISH is the idle step; whether a slot is busy depends only on mUnit.
            mStep = Step.FINISH;
            mSeconds = 0.0f;
        }
        /// <summary>
        /// 動作中か判定.
        /// </summary>
        public  bool            Is                  ()
        {
            return (mUnit != null);
        }
        /// <summary>
        /// ワープ開始処理.
        /// </summary>
        public  void            SetUp               ( UnitController iUnit,
            Vector3 iGoal )
        {
            mUnit = iUnit;
            mGoal = iGoal;
            mStep = Step.DISAPPEAR;
            mSeconds = 0.0f;

			// 開始
            mUnit.GetUnit().StartWarp();
        }

        public  void            Update              ()
        {
            if (!Is()) { return; }
            
            switch (mStep)
            {
                case Step.DISAPPEAR:
                    Update_Disappear();
                    break;
                case Step.MOVE:
                    Update_Move();
                    break;
                case Step.APPEAR:
                    Update_Appear();
                    break;
            }

            // This is checked after the step has run, so the unit is released in the same frame
            // that APPEAR completes.
            if (mStep == Step.FINISH)
            {
				// 完全に終わったら終了.
                mUnit.GetUnit().FinishWarp();

                mUnit = null;
            }
        }

        private void    Update_Disappear()
        {
			// スケール
            Vector3 tScale = Vector3.one;

            // Once APPEAR_SECONDS have passed, the unit becomes a thin column (x and z 0, y 2),
            // physics is turned off for the slide, and the timer resets for APPEAR.
            if (mSeconds >= APPEAR_SECONDS)
            {
				// ちっちゃくする.
				tScale.x = 0.0f;
				tScale.y = 2.0f;
				tScale.z = 0.0f;

                mSeconds = 0.0f;

                // 移動中は物理演算オフにする.
                mUnit.rigidbody.isKinematic = true;
                NextStep();
            }
            else
            {
				// 小さくするアニメーション処理.
				tScale.y = mSeconds / APPEAR_SECONDS;
                // With t = mSeconds / APPEAR_SECONDS, x and z are 1 - t and y is 1 + t; at 0.25
                // seconds t is 0.5, giving (0.5, 1.5, 0.5), so the unit thins while it stretches
                // upward.
                tScale.x = 1.0f - tScale.y;
                tScale.y++;
                mSeconds += BattleManager.GetDeltaTime();
            }
			// Both branches leave z equal to x.
			tScale.z = tScale.x;

			mUnit.SetScale(tScale);
        }

        private void    Update_Move()
        {
			// 移動.
			float tMove = MOVE_SPEED*BattleManager.GetDeltaTime();
			Transform 	tTransform = mUnit.GetTransform();
            // Arrival is when the remaining distance is within one frame's step at 20 units per
            // second; e.g. at delta 0.05 the step is 1, so the unit snaps onto the goal within 1
            // unit instead of overshooting.
            Vector3	tDistance = mGoal - tTransform.position;


			// 到着.
			if (tDistance.sqrMagnitude <= tMove*tMove) {
				// 座標調整.
            	tTransform.position = mGoal;
				
				// 移動したら物理演算オンにする.
				mUnit.rigidbody.isKinematic=false;

				// 次のステップへ.
				NextStep ();
			} else {
				// まだ移動中.
				tTransform.position = (tTransform.position + tDistance.normalized*tMove);
			}

        }

        private void    Update_Appear()
        {
            Vector3 tScale = Vector3.one;

            // After APPEAR_SECONDS the scale stays at its starting (1, 1, 1), and the step becomes
            // FINISH.
            if (mSeconds >= APPEAR_SECONDS)
            {
                NextStep();
            }
            else
            {
				// 大きくするアニメーィョン処理.
                tScale.x = mSeconds / APPEAR_SECONDS;
                // Growing mirrors shrinking: x and z go from 0 to 1 while y goes from 2 to 1.
                tScale.y = 2.0f - tScale.x;
                mSeconds += BattleManager.GetDeltaTime();
            }
			tScale.z = tScale.x;

			mUnit.SetScale(tScale);
        }
        
        private void    NextStep            ()
        {
            // This relies on the declared order of Step. APPEAR moves on to FINISH, and Update
            // releases the unit at FINISH before any further step.
            mStep = (Step)((int)mStep + 1);
        }
    }

/*
 * 変数定義
 */
    /// <summary>
    /// コライダー.
    /// </summary>
    private CapsuleCollider mCollider;
    /// <summary>
    /// ゴール.
    /// </summary>
    private Transform       mGoal;
    /// <summary>
    /// ワープ処理.
    /// </summary>
    private Warp[]          mWarps;
    /// <summary>
    /// Warpsのindex番号.
    /// </summary>
    private int             mIndex;

/*
 * 関数定義
 */

    public  void    SetUp   ( Transform iGoal )
    {
        mGoal = iGoal;
    }

/*
 * Unity関数
 */

    void    Awake   ()
    {
        // 初期化
        mCollider = gameObject.AddComponent<CapsuleCollider>();
        mGoal = null;
        mWarps = new Warp[WARP_MAX];
        mIndex = 0;

        // 設定
        mCollider.isTrigger = true;
        mCollider.radius = TRIGGER_RADIUS;

		// 初期化
		for( int i = 0; i < WARP_MAX; ++i )
		{
            mWarps[i] = new Warp();
		}

        gameObject.layer = (int)Game.Layer.TRAP;
    }

    void    Update  ()
    {

        foreach (Warp tWarp in mWarps)
        {
            tWarp.Update();
        }
    }

    void    OnTriggerStay   ( Collider iCollider )
    {
        // Only the slot at mIndex is looked at; if it is busy, no new warp starts this step.
        Warp    tWarp = mWarps[mIndex];
        if (tWarp.Is()) { return; }

        Rigidbody   tRigidbody = iCollider.attachedRigidbody;
        if (tRigidbody == null) { return; }

        UnitController  tController = tRigidbody.GetComponent<UnitController>();
        if (tController == null) { return; }

        // ワープしていたら吹き飛ばさない
        if (!tController.GetUnit().IsWarpable()) { return; }

        // 吹き飛ばす
        // プレイヤーが入ったのなら、必ずドラゴも一緒に登録する
        if (tController is PlayerController)
        {
            // The dog needs the slot after the player's; if that slot is busy, the player is not
            // warped this time either.
            int tIndex = (mIndex + 1) % WARP_MAX;
            if (mWarps[tIndex].Is()) { return; }

            DogController   tDog = BattleManager.GetDog();
            // ドラゴがワープ中なら、二重に登録しない
            if (!tDog.GetUnit().IsWarp())
            {
                // The dog's goal keeps its present offset from the player; e.g. a dog 2 units
                // behind the player lands 2 units behind the goal. mIndex moves onto the dog's
                // slot so the increment below steps past it.
                mWarps[tIndex].SetUp(tDog, mGoal.position +
                    (tDog.GetTransform().position - tController.GetTransform().position));
                mIndex = tIndex;
            }
        }
        // tWarp is still the slot taken at the top, so the player ends up in the slot before the
        // dog's.
        tWarp.SetUp(tController, mGoal.position);
        mIndex = (mIndex + 1) % WARP_MAX;
    }
}
