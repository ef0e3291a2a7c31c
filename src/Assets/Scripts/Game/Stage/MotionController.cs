/*
 * Wraps a Unity Animation so a single speed value applies to every clip and mState tracks the clip
 * last started. BackUp records that clip and its time. A later SetUp with a different non-null
 * Animation replays it from that point. Update clears mState once the animation stops, so
 * IsPlaying and GetTime then report nothing playing.
 */
using UnityEngine;

public class MotionController : MonoBehaviour
{
  public bool SetUpOnAwake;
  
  private Animation mAnimation;
  private AnimationState mState;
  private float mSpeed;
  
  private string mBackupName;
  private float mBackupTime;
  
  public Animation GetAnimation() { return mAnimation; }
  public AnimationState GetState() { return mState; }
  
  public void SetSpeed(float iSpeed = 1.0f)
  {
    mSpeed = iSpeed;
    
    UpdateSpeed();
  }
  public float GetSpeed() { return mSpeed; }
  public float GetTime() { return mState != null ? mState.time : 0.0f; }
  
  public void SetUp(Animation iAnimation)
  {
    // An identical Animation returns early, so any pending backup stays stored.
    if (mAnimation == iAnimation) return;
    mAnimation = iAnimation;
    
    if (mAnimation == null) return;
    
    if (mBackupName != null)
    {
      Play(mBackupName);
      mState.time = mBackupTime;
      mBackupName = null;
    }
  }
  
  public void BackUp()
  {
    mBackupName = mState != null ? mState.name : null;
    mBackupTime = mState != null ? mState.time : 0.0f;
  }
  
  public bool IsPlaying() { return IsPlaying(0.0f); }
  /// <summary>
  /// For Once clips, true only while more than iSeconds remain. With length 2, time 1.5 and
  /// iSeconds 0.3, 0.2 remains and it is true; with 0.6 it is false. Looping clips count as playing
  /// while mState is set.
  /// </summary>
  public bool IsPlaying(float iSeconds)
  {
    if (mState == null) return false;
    if (mState.wrapMode != WrapMode.Once) return true;
      
    return mState.length - (mState.time + iSeconds) > 0.0f;
  }
  
  public void Play(string iName)
  {
    bool isPlaying = mAnimation.IsPlaying(iName);
    
    mAnimation.Play(iName);
    UpdateSpeed();
    mState = mAnimation[iName];
    
    // Play does not rewind a clip that is already running, so the time is reset here to restart
    // it.
    if (isPlaying)
    {
      mState.time = 0.0f;
    }
  }
  
  public void CrossFade(string iName, float iSeconds)
  {
    bool isPlaying = mAnimation.IsPlaying(iName);
    
    mAnimation.CrossFade(iName, iSeconds);
    UpdateSpeed();
    mState = mAnimation[iName];
    
    if (isPlaying)
    {
      mState.time = 0.0f;
    }
  }
  
  public void Stop()
  {
    mAnimation.Stop();
    mState = null;
  }
  
  private void UpdateSpeed()
  {
    if (mAnimation == null) return;
    
    foreach (AnimationState state in mAnimation)
    {
      state.speed = mSpeed;
    }
  }
  
  #region MonoBehaviour
  void Awake()
  {
    mAnimation = null;
    mState = null;
    mSpeed = 1.0f;
    mBackupName = null;
    mBackupTime = 0.0f;
    
    if (SetUpOnAwake)
    {
      SetUp(GetComponentInChildren<Animation>());
    }
  }
  
  void Update()
  {
    // Requires SetUp or SetUpOnAwake first; before that Update does nothing.
    if (mAnimation == null) return;
    if (!mAnimation.isPlaying)
    {
      mState = null;
    }
  }
  #endregion
}
