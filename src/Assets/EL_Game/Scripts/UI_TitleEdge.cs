/*
 * Loops an edge animation. Each time it ends, a randomly picked camera clip is played, named
 * "Animation" followed by a three-digit index. Nothing runs until SetUp provides the camera.
 */
using UnityEngine;

public class UI_TitleEdge : MonoBehaviour {
	//----- field -----

	private Animation mAnimation;
	private Animation mCamera;

	//----- method -----

	public void SetUp(Transform iCamera) {
		mCamera = iCamera.GetComponentInChildren<Animation>();
	}

	//----- callback -----

	void Awake() {
		mAnimation = null;
		mCamera = null;
		var aTransform = GetComponent<EL_ObjectLinker>().Create();
		mAnimation = aTransform.GetComponentInChildren<Animation>();
	}
	void Update() {
		if(mCamera == null) {
			return;
		}
		if(!mAnimation.isPlaying) {
			mAnimation.Play();
			// The integer Random.Range excludes its maximum. With 3 clips the names run from
			// "Animation000" to "Animation002".
			var aClip = Random.Range(0, mCamera.GetClipCount());
			var aClipName = string.Format("Animation{0:000}", aClip);
			mCamera.Stop();
			mCamera.Play(aClipName);
		}
	}
}
