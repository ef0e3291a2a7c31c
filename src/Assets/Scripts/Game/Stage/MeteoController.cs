/*
 * Makes a meteor harmless until its animation nears impact, then enables its colliders and shakes
 * the camera once. SetUp must be called with the meteor object; until then, or once that object is
 * destroyed, Update removes this component.
 */
using UnityEngine;

public class MeteoController : MonoBehaviour
{
  private GameObject mMeteo;
  private AnimationState mAnimation;
  private bool mIsAttack;
  
  public void SetUp(GameObject iMeteo)
  {
    mMeteo = iMeteo;
    
    foreach (Collider collider in mMeteo.GetComponentsInChildren<Collider>())
    {
      collider.enabled = false;
    }
    
    // Only the first animation state is kept; its time drives the impact check.
    foreach (AnimationState state in mMeteo.GetComponentInChildren<Animation>())
    {
      mAnimation = state;
      break;
    }
  }
  
  #region MonoBehaviour
  void Awake()
  {
    mMeteo = null;
    mAnimation = null;
    mIsAttack = false;
  }
  
  void Update()
  {
    if (mMeteo == null)
    {
      Destroy(this);
      return;
    }
    
    // Without an animation state the time stays 0, so the impact never fires.
    float time = mAnimation != null ? mAnimation.time : 0.0f;
    
    // mIsAttack makes the collider switch and the quake happen only on the first frame at or past
    // 0.9 s.
    if (!mIsAttack && time >= 0.9F)
    {
      foreach (Collider collider in mMeteo.GetComponentsInChildren<Collider>())
      {
        collider.enabled = true;
      }
      
      CameraController.GetInstance().Quake(QuakeType.SINE, 0.01F, 0.05F, 0.8F);
      
      mIsAttack = true;
    }
    
  }
  #endregion
}
