/*
 * Shows a debug overlay with the frame rate and the current touches, refreshed once every
 * UpdateFrameSpan frames. Each refresh divides the real time since the last refresh by the span to
 * get seconds per frame, shows the inverse, and writes one line per touch slot.
 */
using UnityEngine;

public class Menu_DebugRender : ELEZ_Menu
{   
    protected override void OnBack(){}
    
    protected override void Awake()
    {
        base.Awake();
        mFrameCount = 0;
        mLastUpdateTime = 0.0f;
        FPSDefine.Text = GetFPSString(Time.deltaTime);
    }
	
	void Update()
	{
        // A span below 1 is raised to 1, so the division in UpdateStatus never uses zero.
        UpdateFrameSpan = Mathf.Max(UpdateFrameSpan,1);
        if(mFrameCount >= UpdateFrameSpan)
        {
            UpdateStatus();
            mFrameCount = 0;
        }
        mFrameCount++;
	}
    
    private void UpdateStatus()
    {
        float prm_time = Time.realtimeSinceStartup;
        float prm_span = (prm_time - mLastUpdateTime);
        // For example, 0.5 s over 30 frames gives 1/(0.5/30) = 60.00. The first refresh measures
        // from time 0.
        FPSReal.Text = GetFPSString(prm_span / UpdateFrameSpan);
        
        int prm_touch_count = EL_InputManager.GetTouchCount();
        TouchCount.Text = prm_touch_count.ToString();
        int prm_idx;
        EL_InputManager.Touch prm_info = new EL_InputManager.Touch();
        for(prm_idx = 0;prm_idx < Touches.Length;prm_idx++)
        {
            if(prm_idx < prm_touch_count)
            {
                EL_InputManager.GetTouch(out prm_info,prm_idx);
                Touches[prm_idx].Text = string.Format("FingerID[{0}] Phase[{1}] {2}",prm_info.FingerID,prm_info.Phase,prm_info.Position);
            }
            else
            {
                // Slots past the touch count are blanked, so lines from earlier touches do not
                // linger.
                Touches[prm_idx].Text = string.Empty;
            }
        }
        mLastUpdateTime = prm_time;
    }
    
    private string GetFPSString(float iSPF)
    {
        return string.Format("{0:00.00}",(1.0f / iSPF));
    }
    
    public int UpdateFrameSpan;
    public SpriteText FPSDefine;
    public SpriteText FPSReal;
    public SpriteText TouchCount;
    public SpriteText[] Touches;
    private int mFrameCount;
    private float mLastUpdateTime;
}
