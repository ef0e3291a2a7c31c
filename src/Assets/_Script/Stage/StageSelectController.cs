/*
 * Drives the stage-select camera and the per-stage lock and step props. The camera has two modes:
 * scroll, which samples ScrollCamera at a time derived from a scroll value with speed 0, and
 * unlock, which plays UnlockCameras[i] at normal speed. Initialize indexes Locks and Steps by
 * stage position, so both need at least one entry per stage. UnlockAnimation runs the unlock
 * camera, waits for it to finish, plays the lock animation with a sound after half a second, and
 * waits for that animation to end.
 */
using System.Collections;
using UnityEngine;

public class StageSelectController : MonoBehaviour
{
	public Animation CameraAnimation;
	public AnimationClip ScrollCamera;
	public AnimationClip[] UnlockCameras;
    public GameObject[] Locks;
    public Transform[] Steps;


	private bool mIsScroll;
	private int mUnlockIndex;

	private AnimationState mCameraState;

    public void Initialize()
    {
		CameraController.GetInstance().Bind(CameraAnimation.transform.GetChild(0), Vector3.zero, Quaternion.identity);

		Stage[] aStages = Stages.GetStages();
		for (int i = 0 ; i < aStages.Length ; ++i)
		{
			bool aIsUnlocked = aStages[i].IsUnlocked();
            // A lock stays visible only while its stage is still locked.
            Locks[i].SetActiveRecursively(!aIsUnlocked);
            if (Steps[i] != null)
            {
                Steps[i].animation.Play(aIsUnlocked ? "idling001" : "idling000");
            }
		}
    }

    public void Terminate()
    {
    }

    public bool IsCameraAnimation()
    {
        return CameraAnimation.isPlaying;
    }

	public void SetScroll(float iScroll)
	{
		if (!mIsScroll) { return; }

		// Scroll 0 maps to 800/60, about 13.3 seconds, and each further -800 of scroll adds 800/60
		// seconds of clip time.
		mCameraState.time = ((-iScroll + 800.0f) / 60.0f);
	}

	public void SetUpUnlockCamera(int iIndex)
	{
		// The setup is skipped only when the unlock camera for this same index is already active.
		if (!mIsScroll && (mUnlockIndex == iIndex)) { return; }

        CameraAnimation.Play(UnlockCameras[iIndex].name);
        mCameraState = CameraAnimation[UnlockCameras[iIndex].name];
		mCameraState.time  = 0.0f;
		mCameraState.speed = 1.0f;
		mIsScroll          = false;
		mUnlockIndex       = iIndex;
	}

	public void SetUpScrollCamera()
	{
		if (mIsScroll) { return; }

        CameraAnimation.Play(ScrollCamera.name);
        mCameraState = CameraAnimation[ScrollCamera.name];
		mCameraState.time  = 0.0f;
		mCameraState.speed = 0.0f;

		// mIsScroll must be true before SetScroll, which ignores calls otherwise; for example,
		// unlock index 2 gives scroll -1600, which is time 40 seconds.
		if (!mIsScroll)
		{
			mIsScroll = true;
			SetScroll(-800.0f * mUnlockIndex);
        }
		mIsScroll = true;
	}

    public YieldInstruction UnlockAnimation(int iIndex)
    {
        return StartCoroutine(UnlockAnimation_Process(iIndex));
    }

    private IEnumerator UnlockAnimation_Process(int iIndex)
    {
		SetUpUnlockCamera(iIndex);

        if (Steps[iIndex] != null)
		{
			Steps[iIndex].animation.Play("hang");
		}

        // The lock animation waits until the unlock camera clip has stopped.
        while (IsCameraAnimation())
        {
			yield return null;
        }

		Animation aLockAnimation = Locks[iIndex].animation;
		aLockAnimation.Play();

		// The unlock sound plays half a second after the lock animation starts.
		yield return new WaitForSeconds(0.5f);
		SoundManager.Play(SE.MENU_09K2);

		while (aLockAnimation.isPlaying)
		{
            yield return null;
		}

        yield return null;
    }

	private void Awake()
	{
		mIsScroll     = false;
		mUnlockIndex  = 0;
		mCameraState  = null;
	}
}
