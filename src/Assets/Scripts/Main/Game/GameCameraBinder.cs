/*
 * Binds this object's transform to the CameraController, retrying each frame until an instance
 * exists. On destruction it unbinds, but only if a bind happened.
 */
using UnityEngine;

/// <summary>
/// カメラとbindする
/// </summary>
public class GameCameraBinder : MonoBehaviour 
{

	private bool mIsBind;

	private void Awake()
	{
		mIsBind = false;
		Update();
	}

	private void OnDestroy()
	{
		if (mIsBind)
		{
			var lCc = CameraController.GetInstance();
			if (lCc != null)
			{
				lCc.Unbind();
			}
			mIsBind = false;
		}
	}

	private void Update()
	{
		if (mIsBind)
		{
			return;
		}

		var lCc = CameraController.GetInstance();
		if (lCc != null)
		{
			lCc.Bind(transform, Vector3.zero, Quaternion.identity);
			mIsBind = true;
		}
	}
}
