/*
 * Timed stage wall. Awake resets its state and builds the visual through EL_ObjectLinker, keeping
 * its child Animation. Until SetUp gives a non-zero lifetime, Update does nothing. After that it
 * loops "UVScroll", and once the accumulated battle time reaches the lifetime it plays
 * "ScrollOut". When that animation stops, it destroys its GameObject.
 */
using UnityEngine;

public class WallController : MonoBehaviour
{
    private Animation mAnimation;

    private bool mIsFinish;

    private float mLifeSeconds;
    private float mSeconds;

    public WallController() : base()
    {
    }

    public void SetUp(float iSeconds)
    {
        // A value of 0 keeps the wall idle, because Update returns early on zero.
        this.mLifeSeconds = iSeconds;
    }

    private void Awake()
    {
        this.mIsFinish      = false;
        this.mLifeSeconds   = 0.0f;
        this.mSeconds       = 0.0f;
        EL_ObjectLinker linker = this.GetComponent<EL_ObjectLinker>();
        Transform resource;
        resource = linker.Create();
        this.mAnimation = resource.GetComponentInChildren<Animation>();
    }

    private void Update()
    {
        // 生存時間が未設定なら早期リターン
        if (this.mLifeSeconds == 0.0f) { return; }

        // 終了していたら,終了処理
        if (this.mIsFinish)
        {
            // In the finished phase, the object is destroyed only after ScrollOut has stopped
            // playing.
            if (!this.mAnimation.isPlaying)
            {
                Destroy(this.gameObject);
            }

            return;
        }

        // UVScroll restarts whenever no clip is playing, so it repeats for the wall's lifetime.
        if (!this.mAnimation.isPlaying)
        {
            this.mAnimation.Play("UVScroll");
        }

        // For example, with a lifetime of 10, ScrollOut starts on the first frame where the
        // accumulated time is at least 10.
        if (this.mSeconds >= this.mLifeSeconds)
        {
            this.mAnimation.Play("ScrollOut");
            this.mIsFinish = true;
        }

        this.mSeconds += BattleManager.GetDeltaTime();
    }
}
