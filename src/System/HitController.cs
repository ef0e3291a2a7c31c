/*
 * Runs a list of timed operations that activate, deactivate, toggle the collider of, or destroy
 * game objects. Nothing runs until SetUp is called; operations can be added before or after it.
 * Each Update carries out, in list order, every operation whose time has been reached, then
 * advances its clock by battle delta time. So the list must be sorted by Seconds: an entry with an
 * earlier time still waits behind the one before it.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class HitController : MonoBehaviour
{
/*
 * 構造体定義
 */
    /// <summary>
    /// Operation定義.
    /// </summary>
    public enum OperationType
    {
        ACTIVE,
        DEACTIVE,
        COLLIDER_ENABLED,
        COLLIDER_DISABLED,
        DESTROY,
    }

    /// <summary>
    /// Operation構造体.
    /// </summary>
    [Serializable]
    public class Operation
    {
        public float Seconds;
        public GameObject Object;
        public OperationType Type;
    }

/*
 * 変数定義
 */
    /// <summary>
    /// Operation.
    /// </summary>
    private List<Operation> mOperations;
    private bool mIsSetup;
    private float mSeconds;
    private int mIndex;

/*
 * インタフェース宣言
 */
    /// <summary>
    /// 関数のタイミング.
    /// </summary>
	public void SetUp( Operation[] iOperations = null )
    {
        // Later SetUp calls are ignored, together with any operations passed to them.
        if (mIsSetup) { return; }
        if (iOperations != null) { mOperations.AddRange(iOperations); }
        mIsSetup = true;
    }

    public void AddOperation(Operation iOperation)
    {
        mOperations.Add(iOperation);
    }

/*
 * Unity関数
 */
    void    Awake   ()
    {
        // 初期化
        mOperations = new List<Operation>();
        mIsSetup = false;
        mSeconds = 0.0f;
        mIndex = 0;
    }

    void    Update  ()
    {
        if (!mIsSetup) { return; }

        while (mIndex < mOperations.Count)
        {
            Operation tOperation = mOperations[mIndex];
            // Seconds counts from the first Update after setup, because the clock only moves while
            // set up; e.g. an operation at 0 runs on that first frame.
            if (tOperation.Seconds > mSeconds) { break; }

            switch (tOperation.Type)
            {
                case OperationType.ACTIVE:
                    {
                        tOperation.Object.SetActiveRecursively(true);
                    }
                    break;
                case OperationType.DEACTIVE:
                    {
                        tOperation.Object.SetActiveRecursively(false);
                    }
                    break;
                case OperationType.COLLIDER_ENABLED:
                    {
                        tOperation.Object.GetComponent<Collider>().enabled = true;
                    }
                    break;
                case OperationType.COLLIDER_DISABLED:
                    {
                        tOperation.Object.GetComponent<Collider>().enabled = false;
                    }
                    break;
                case OperationType.DESTROY:
                    {
                        // If the destroyed object is this one, Unity removes it only at the end of
                        // the frame, so the rest of this loop still runs.
                        Destroy(tOperation.Object);
                    }
                    break;
            }

            // Each operation runs once, because mIndex never moves back.
            ++mIndex;
        }

        mSeconds += BattleManager.GetDeltaTime();
    }

}
