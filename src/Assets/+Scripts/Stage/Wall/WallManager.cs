/*
 * Singleton that places walls at random locators during battle. SetUp gathers the direct children
 * of Parent as locators. While the battle runs, Update spawns WallResource under a random unused
 * locator every Span seconds and gives it a lifetime of Seconds. It stops after Count walls or
 * when no locators remain. Terminate destroys everything placed under the locators and clears the
 * list, so SetUp can gather them again.
 */
using System.Collections.Generic;

using UnityEngine;

public class WallManager : Singleton<WallManager>
{
    public Transform Parent;
    public Transform WallResource;
    public float Seconds;

    public float Span;
    public int Count;

    private List<Transform> mLocators;

    private int mCount;
    private float mSeconds;

    public WallManager() : base()
    {
    }

    public void SetUp()
    {
        // Repeat calls are ignored while a locator list exists; only Terminate clears it.
        if (this.mLocators != null) { return; }

        this.mLocators = new List<Transform>();
        this.mCount = 0;
        this.mSeconds = 0.0f;

        // Enumerating a Transform yields only its direct children, so nested objects are not
        // locators.
        foreach (Transform child in this.Parent)
        {
            this.mLocators.Add(child);
        }
    }

    public void Terminate()
    {
        if (this.mLocators == null) { return; }

        // Walls are instantiated under their locators, so destroying each locator's children
        // removes them.
        foreach (Transform locator in this.Parent)
        {
            foreach (Transform child in locator)
            {
                Destroy(child.gameObject);
            }
        }

        this.mLocators = null;
    }

    /// <summary>
    /// A null locator list keeps Update idle until SetUp runs.
    /// </summary>
    protected override void Initialize()
    {
        this.mLocators = null;
        this.mCount = 0;
        this.mSeconds = 0.0f;
    }

    private void Update()
    {
        // 展開が済んでいない場合,
        if (this.mLocators == null) { return; }
        // 配置位置がなくなっていたら,
        if (this.mLocators.Count == 0) { return; }
        // 決められた数の展開が済んでいたら,
        if (this.mCount >= this.Count) { return; }

        // The timer only advances during battle, so Span counts battle time only.
        if (!BattleManager.IsBattle()) { return; }

        // For example, with Span 5 and Count 3, walls appear after about 5, 10 and 15 seconds of
        // battle time.
        if (this.mSeconds >= this.Span)
        {
            // ランダムな配置位置に壁を生成
            Transform locator = this.mLocators[Random.Range(0, this.mLocators.Count)];
            // A used locator is removed, so no locator gets two walls.
            this.mLocators.Remove(locator);
            Transform result = SceneManager.Instantiate<Transform>(this.WallResource, locator);
            result.GetComponent<WallController>().SetUp(this.Seconds);

            this.mCount++;
            // The early return skips adding time on the spawn frame.
            this.mSeconds = 0.0f;

            return;
        }

        // 時間加算
        this.mSeconds += BattleManager.GetDeltaTime();
    }
}
