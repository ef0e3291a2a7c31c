/*
 * A bounce pad that launches units upward and horizontally toward its own x,z position and plays
 * its animations. Each launch is tracked by a Jump taken from a fixed ring of 32. TryJump uses the
 * slot at mIndex, skips the launch if that slot is busy, and moves the index on after a launch.
 * Update keeps the idle clip looping and steps every Jump. A Jump moves its unit by a fixed
 * horizontal velocity each frame until the unit's warp state ends or the unit lands.
 */
using System;

using UnityEngine;

///<summary>
///マップギミック * きのこ : 上に跳ね上げるきのこ型のギミック
///</summary>

public class MapGimmick_Mushroom : MonoBehaviour
{
    private const int   JUMP_MAX = 32;
	/// <summary>
	/// y is the upward launch speed given to the rigidbody; z is used as the size of the horizontal
	/// speed, not as a world axis.
	/// </summary>
	private static readonly Vector3
						JUMP_SPEED = new Vector3(0.0f, 5.0f, 5.0f);

/*
 * 構造体定義
 */
	/// <summary>
    /// ジャンプの状態.
    /// </summary>
    private class Jump
    {
/*
 * 変数定義
 */
		/// <summary>
        /// ユニット.
        /// </summary>
        private UnitController  mUnit;
		/// <summary>
        /// 剛体.
        /// </summary>
        private Rigidbody       mRigidbody;
		/// <summary>
        /// 飛ばす速度.
        /// </summary>
        private Vector3         mVelocity;
        /// <summary>
        /// 直前の 座標.
        /// </summary>
        private Vector3         mPreviousPosition;

/*
 * 関数宣言
 */
        public  Jump    ()      { mUnit = null; }

        /// <summary>
        /// 動作中か判定.
        /// </summary>
        public  bool    Is      ()
        {
            return (mUnit != null);
        }

        /// <summary>
        /// 飛ばす.
        /// </summary>
        public  void    SetUp   ( UnitController iUnit, Vector3 iVelocity )
        {
            mUnit = iUnit;
            mRigidbody = mUnit.GetComponent<Rigidbody>();
            mPreviousPosition = mRigidbody.position;
            mVelocity = iVelocity;

			// 開始
            mUnit.GetUnit().StartWarp();

			// ジャンプ処理
			Vector3 tJumpSpeed = Vector3.up * JUMP_SPEED.y;
            // Only the vertical part goes to the rigidbody, so gravity shapes the arc; Update adds
            // the horizontal movement by hand.
            mRigidbody.velocity = tJumpSpeed;
        }

        public  void    Update  ()
        {
			if( !Is() ) return;

			// 完全に終わったら終了
            if (!mUnit.GetUnit().IsWarp())
            {
                // If the warp state was ended elsewhere, the slot is freed without calling
                // FinishWarp.
                mUnit = null;
                return;
            }
            
            // 移動
            Transform	tTransform = mUnit.GetTransform();
            Vector3 tPosition = tTransform.position;
            tPosition += mVelocity *
                BattleManager.GetDeltaTime();

			// 何度かうねうね跳ねてしまうので調整
			if(mRigidbody.velocity.y < 0.0f)
	            if( Mathf.Abs(0.0f-tPosition.y) < 0.05f ||
	                 tPosition.y > mPreviousPosition.y)
	            {
	                // While falling, the jump ends when the unit is within 0.05 of height zero or
	                // has started rising again, which stops repeated small bounces; the position
	                // for that frame is not applied.
	                mUnit.GetUnit().FinishWarp();
	                mUnit = null;
	                return;
	            }
            
			// 処理終了
            tTransform.position = tPosition;
            mPreviousPosition = tPosition;
        }
    }
    
/*
 * 変数定義
 */
    /// <summary>
    /// Animation.
    /// Meshの子にある.
    /// </summary>
    private Animation           mAnimation;
    /// <summary>
    /// きのこのいるx,z座標.
    /// </summary>
    private Vector3             mPosition;
    /// <summary>
    /// 跳ねている状態.
    /// </summary>
    private Jump[]              mJumps;
    /// <summary>
    /// Jumpsのindex番号.
    /// </summary>
    private int                 mIndex;

/*
 * Unity関数
 */
    void    Awake   ()
    {
		// 検索
        mAnimation = GetComponentInChildren<Animation>();

        // 初期化
        mPosition = transform.position;
        mJumps = new Jump[JUMP_MAX];
        mIndex = 0;
		for( int i = 0; i < JUMP_MAX; ++i )
		{
        	mJumps[i] = new Jump();
        }
    }

    void    Update  ()
    {
		if (mAnimation.isPlaying == false) 
		{
			mAnimation.Play ("MushRoomLoop");
		}
		
        foreach (Jump tJump in mJumps)
        {
            tJump.Update();
        }
    }

    void    OnTriggerEnter  ( Collider iCollider )
    {
        TryJump(iCollider);
    }

    void    OnTriggerStay   ( Collider iCollider )
    {
        // Handling stay as well as enter lets a unit that was turned away earlier, because of a
        // busy slot or no warp, be launched while it is still inside.
        TryJump(iCollider);
    }

    private void    TryJump ( Collider iCollider )
    {
        Jump    tJump = mJumps[mIndex];
        if (tJump.Is()) { return; }

        Rigidbody   tRigidbody = iCollider.attachedRigidbody;
        if (tRigidbody == null) { return; }

        UnitController  tController = tRigidbody.GetComponent<UnitController>();
        if (tController == null) { return; }

        // ワープしていたら吹き飛ばさない
        if (!tController.GetUnit().IsWarpable()) { return; }

        // 吹き飛ばす
        Vector3 tVelocity = mPosition - tController.transform.position;
        // The direction runs from the unit toward the mushroom's centre on the ground plane and is
        // scaled to JUMP_SPEED.z. A unit exactly at the centre normalizes to a zero vector and
        // only bounces straight up.
        tVelocity.y = 0.0f;
        tVelocity.Normalize();
        tVelocity *= (JUMP_SPEED.z);
        tJump.SetUp(tController, tVelocity );
        
        // The index only moves after a launch, so a busy slot at mIndex blocks new launches even
        // when other slots are free.
        mIndex = (mIndex + 1) % JUMP_MAX;
		
		//キノコ起動
		mAnimation.Play("MushRoomJump");
    }
}
