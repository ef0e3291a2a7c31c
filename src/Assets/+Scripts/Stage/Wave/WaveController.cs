/*
 * Runs one Wave during battle. SetUp stores the wave, resets the operation cursor and shows the
 * total of all SPAWN_ENEMY counts on the battle menu. Each Update starts, in array order, every
 * operation whose Seconds has come due, and wraps production and enemy-spawn operations in
 * controllers. It then updates all active controllers, drops the finished ones and advances the
 * wave clock. Updates are skipped during battle debug, outside battle, before SetUp and while
 * stopped. IsFinish means every operation has been started, not that the spawning has ended.
 */
using System.Collections.Generic;

using UnityEngine;

public class WaveController : MonoBehaviour
{
    private Wave mWave;
    private int mEnemyCount;
    /// <summary>
    /// Index of the next operation to start; all entries before it have already been started or
    /// skipped.
    /// </summary>
    private int mOperationIndex;
    private List<OperationController> mControllers;

    private bool mIsStop;
    /// <summary>
    /// Wave clock, set to zero in Awake and advanced only at the end of an Update that runs fully.
    /// </summary>
    private float mSeconds;

    public WaveController() : base()
    {
    }

    public void SetUp(Wave iWave)
    {
        this.mWave = iWave;
        this.mEnemyCount = 0;
        this.mOperationIndex = 0;

        foreach (Wave.Operation operation in this.mWave.Operations)
        {
            if (operation.Type == Wave.OperationType.SPAWN_ENEMY)
            {
                // For example, SPAWN_ENEMY counts of 5 and 3 give a total of 8; SPAWN_BOSS
                // operations are not counted.
                this.mEnemyCount += operation.GetSpawnCount();
            }
        }

        Menu_Battle menu = BattleManager.GetBattleMenu();
        // The menu may be null, in which case the total is computed but not shown.
        if (menu != null)
        {
            menu.EnemyTotal.Text = this.mEnemyCount.ToString();
        }
    }

    public int GetEnemyCount()
    {
        return this.mEnemyCount;
    }

    public bool IsFinish()
    {
        // An empty Operations array makes this true at once.
        return this.mOperationIndex >= this.mWave.Operations.Length;
    }

    // コントローラーの動作を止める
    public void SetStop(bool iIs)
    {
        // While stopped, Update returns before the clock advances, so later operations are delayed
        // by the time spent stopped.
        this.mIsStop = iIs;
    }

    private void Awake()
    {
        this.mWave = null;
        this.mEnemyCount = 0;
        this.mOperationIndex = 0;
        this.mControllers = new List<OperationController>();

        this.mIsStop  = false;
        this.mSeconds = 0.0f;
    }

    private void Update()
    {
        if (GameDebug.IsBattleDebug()) { return; }
        if (!BattleManager.IsBattle()) { return; }
        if (this.mWave == null) { return; }
        if (this.mIsStop) { return; }

        // Several due operations can start in one frame. The loop stops at the first one not yet
        // due, so for start times 0, 5, 3 the third waits and starts together with the second.
        while (!this.IsFinish())
        {
            // Operation取得
            Wave.Operation operation = this.mWave.Operations[this.mOperationIndex];

            // 時間を過ぎていなければ,抜ける
            if (operation.Seconds > this.mSeconds) { break; }

            // Operation用のControllerを生成
            OperationController controller = null;
            // Types without a case leave controller null.
            switch (operation.Type)
            {
                case Wave.OperationType.PRODUCTION:
                    controller = new OperationProduction();
                    break;

                case Wave.OperationType.SPAWN_ENEMY:
                    controller = new OperationSpawnEnemy();
                    break;
            }

            // Controllerを実行状態にする(Controllerのない種類は飛ばす)
            if (controller != null)
            {
                controller.SetUp(operation);
                this.mControllers.Add(controller);
            }

            // The index advances even when no controller was made, so those operations are used up
            // without effect.
            this.mOperationIndex++;
        }

        // Controllerの更新
        List<OperationController> remove = new List<OperationController>();

        // Each controller is updated before its IsFinish check, so a production controller is
        // removed on the frame it is created, and the clock advances only after new operations
        // have started.
        foreach (OperationController controller in this.mControllers)
        {
            // 更新
            controller.Update();

            // 終了していたら,リストに入れていく
            if (controller.IsFinish())
            {
                remove.Add(controller);
            }
        }

        // 終了していたコントローラを除去する
        foreach (OperationController controller in remove)
        {
            this.mControllers.Remove(controller);
        }

        // 発生時間を更新
        this.mSeconds += BattleManager.GetDeltaTime();
    }

    /// <summary>
    /// Base controller: by default Update does nothing and IsFinish is true, so a subclass must
    /// override both to stay active.
    /// </summary>
    private abstract class OperationController
    {
        private Wave.Operation mOperation;

        public OperationController()
        {
            this.mOperation = null;
        }

        public virtual void SetUp(Wave.Operation iOperation)
        {
            this.mOperation = iOperation;
        }
        public virtual void Update()
        {
        }

        public virtual bool IsFinish()
        {
            return true;
        }

        public Wave.Operation GetOperation()
        {
            return this.mOperation;
        }
    }

    /// <summary>
    /// Creates one production prefab under the UI manager and then finishes at once; the created
    /// object is not destroyed here.
    /// </summary>
    private class OperationProduction : OperationController
    {
        // 生成時のパスフォーマット
        private const string PRODUCTION_PATH_FORMAT = "Productions/Production_{0:000}";

        // 生成済みのオブジェクト
        private Transform mProduction;

        public OperationProduction() : base()
        {
        }

        public override void SetUp(Wave.Operation iOperation)
        {
            base.SetUp(iOperation);

            // パスを取得
            string path = string.Format(PRODUCTION_PATH_FORMAT, this.GetOperation().GetProductionID());
            // リソース取得
            Object resource;
            resource = Resources.Load(path, typeof(Transform));

            // 生成
            this.mProduction = SceneManager.Instantiate<Transform>(resource as Transform, Singleton<UI_Manager>.GetInstance().transform);
            // The prefab's own localPosition is reapplied under the UI manager's transform.
            this.mProduction.localPosition = (resource as Transform).localPosition;
        }

        /// <summary>
        /// True as soon as the instance exists, which is right after SetUp.
        /// </summary>
        public override bool IsFinish()
        {
            // 生成済みのオブジェクトが存在していれば,終了とする
            return this.mProduction != null;
        }
    }

    /// <summary>
    /// Spawns GetSpawnCount enemies, one every GetSpawnSpan seconds, through the enemy manager.
    /// </summary>
    private class OperationSpawnEnemy : OperationController
    {
        private int   mCount;
        private float mSeconds;

        public OperationSpawnEnemy() : base()
        {
            this.mCount = 0;
            this.mSeconds = 0.0f;
        }

        /// <summary>
        /// Starting the timer at the full span makes the first Update spawn immediately.
        /// </summary>
        public override void SetUp(Wave.Operation iOperation)
        {
            base.SetUp(iOperation);

            // 最初の一体目は即時湧くようにする
            this.mSeconds = iOperation.GetSpawnSpan();
        }

        public override void Update()
        {
            // 終了していれば,実行しない
            if (this.IsFinish()) { return; }

            Wave.Operation operation = this.GetOperation();

            // 規定時間になっていたら,キャラクター生成
            if (this.mSeconds >= operation.GetSpawnSpan())
            {
                int enemyID = operation.GetSpawnEnemyID();
                int areaID = operation.GetSpawnAreaID();
                // Enemy ID and area ID come from parameter slots 0 and 1.
                BattleManager.GetEnemyManager().CreateEnemy(enemyID, true, areaID);

                this.mCount++;
                // No time is added on a spawn frame, so later spawns come every span plus one
                // frame. For example, a count of 3 with a span of 2 spawns at about 0, 2 and 4
                // seconds.
                this.mSeconds = 0.0f;
            }
            else
            {
                this.mSeconds += BattleManager.GetDeltaTime();
            }
        }

        /// <summary>
        /// A count of 0 or less makes this true immediately, so no enemy is spawned.
        /// </summary>
        public override bool IsFinish()
        {
            // 所定数の発生を終了するまで終わらない
            return this.mCount >= this.GetOperation().GetSpawnCount();
        }
    }
}
