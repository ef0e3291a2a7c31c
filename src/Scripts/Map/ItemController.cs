/*
 * A dropped item that waits on the ground, flies to the player once picked up, and may otherwise
 * shrink away after a timeout. SetUp must be called before Update does anything, because Update
 * returns while mTransform is null. Each frame Update takes one of three branches: the pickup
 * flight toward the player's spine, the range and timeout check, or the shrinking vanish. mSeconds
 * gathers battle delta time for the last two branches and is reset when the vanish starts.
 */
using UnityEngine;

public class ItemController : MonoBehaviour
{
/*
 * 変数宣言
 */
    public Transform Hit;
    public float PickUpDistance;
    public float MoveSpeed;
    public float AliveSeconds;
    public float VanishSeconds;

/*
 * 変数定義
 */
    private Transform   mTransform;
    private int         mItemID;
    private bool        mIsPickUp;
    private bool        mIsVanishable;
    private bool        mIsVanish;
    private float       mSeconds;

/*
 * 関数定義
 */
    /// <summary>
    /// 関数のタイミング.
    /// </summary>
    public void SetUp( int iItemID, bool iIsVanish )
    {
        // 初期化
        mTransform = transform;
        mItemID = iItemID;
        mIsVanishable = iIsVanish;
        mSeconds = 0.0f;
    }

    /// <summary>
    /// 関数のタイミング.
    /// </summary>
    public void Immediate()
    {
        // Once the shrinking has begun the item can no longer be forced into pickup; otherwise it
        // starts flying on the next Update without any range check.
        if (mIsVanish) { return; }

        mIsPickUp = true;
    }

/*
 * Unity関数
 */
    void    Awake   ()
    {
        // 初期化
        mTransform = null;
        mItemID = 0;
        mIsPickUp = false;
        mIsVanishable = false;
        mIsVanish = false;
        mSeconds = 0.0f;
    }

    void    Update  ()
    {
        if (mTransform == null) { return; }

        if (mIsPickUp)
        {
            PlayerController tPlayer = BattleManager.GetPlayer();
            if (tPlayer == null) { return; }

            float tDeltaTime = BattleManager.GetDeltaTime();

            Vector3 tSelfPosition = mTransform.position;
            Vector3 tTargetPosition = tPlayer.GetSpine().position;

            Vector3 tMove = tTargetPosition - tSelfPosition;
            float tSpeed = MoveSpeed * tDeltaTime;

            // Arrival is when the remaining distance is shorter than one frame's step, which stops
            // the item from overshooting; e.g. MoveSpeed 10 at delta 0.02 gives a step of 0.2, so
            // the item is collected within 0.2 units of the spine.
            if (tMove.sqrMagnitude < tSpeed * tSpeed)
            {
                // アイテムを拾った処理
                {
					BattleManager.GetResult().AddDropItemID(mItemID);
					BattleManager.GetBattleMenu().ItemEffect();
                    BattleManager.GetBattleMenu().UpdateStatus();
                    SoundManager.Play( SE.GET_ITEM );
                }

                // 取得エフェクト表示
                {
                    Transform tHit = SceneManager.Instantiate
                        <Transform>(Hit, tPlayer.transform);
                    Vector3 tPosition = Vector3.zero;
                    // The effect is parented to the player and raised by the spine's height above
                    // the player's root.
                    tPosition.y = (tTargetPosition.y - tPlayer.transform.position.y);
                    tHit.localPosition = tPosition;
                }

                Destroy(gameObject);
            }
            else
            {
                // 取得アニメーション移動処理
                mTransform.position = tSelfPosition +
                    tMove.normalized * tSpeed;
            }
        }
        else if (!mIsVanish)
        {
            // 拾うかどうか判定
			if( mIsVanishable && mSeconds >= AliveSeconds )
			{
				// The timer restarts at zero so that from here it measures the vanish duration
				// against VanishSeconds.
				mSeconds = 0.0f;
				mIsVanish = true;
			}
			else
			{
				PlayerController tPlayer = BattleManager.GetPlayer();
				if (tPlayer == null) { return; }

				// 拾える範囲内に入ったら取得アニメーション開始
				if( !mIsPickUp )
				{
					Vector3 tMove = tPlayer.GetTransform().position -
						mTransform.position;
					// Range is checked on the horizontal plane only, so a height difference does
					// not block pickup.
					tMove.y = 0.0f;

					mIsPickUp = tMove.sqrMagnitude <
						( PickUpDistance * PickUpDistance );
				}
			}
        }
        else
        {
            // 消滅処理
            if (mSeconds >= VanishSeconds)
            {
                Destroy(gameObject);
            }
            else
            {
                // Scale falls linearly from 1 to 0 over VanishSeconds; halfway through it is 0.5.
                float tRatio = 1.0f - (mSeconds / VanishSeconds);
                mTransform.localScale = new Vector3(tRatio, tRatio, tRatio);
            }
        }

        mSeconds += BattleManager.GetDeltaTime();
    }

}
