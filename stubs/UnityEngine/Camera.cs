// Stand-in for Unity 4's UnityEngine.Camera: the projection between the world and the 800x480 screen (origin bottom left,
// a screen point's z is its distance in front of the camera). The camera looks along its forward (+z), up is its up.
using System;

namespace UnityEngine
{
	public enum TransparencySortMode
	{
		Default = 0,
		Perspective = 1,
		Orthographic = 2,
	}

	public class Camera : Behaviour
	{
		private float mFieldOfView = 60.0f;
		private bool mIsOrthographic;
		private float mOrthographicSize = 5.0f;
		private float mNearClipPlane = 0.3f;
		private TransparencySortMode mTransparencySortMode;

		/// The first enabled camera on an active object tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach(GameObject lObject in Engine.GetLiveObjects())
				{
					if(lObject.tag != "MainCamera" || !lObject.activeInHierarchy) { continue; }
					Camera lCamera = lObject.GetComponent<Camera>();
					if(lCamera != null && lCamera.enabled) { return lCamera; }
				}
				return null;
			}
		}

		/// The vertical field of view in degrees.
		public float fov { get { return mFieldOfView; } set { mFieldOfView = value; } }
		public bool orthographic { get { return mIsOrthographic; } set { mIsOrthographic = value; } }
		public float orthographicSize { get { return mOrthographicSize; } set { mOrthographicSize = value; } }
		public float aspect { get { return (float)Screen.width / Screen.height; } }
		public TransparencySortMode transparencySortMode { get { return mTransparencySortMode; } set { mTransparencySortMode = value; } }

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 lLocal = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			Vector2 lHalf = GetHalfView(lLocal.z);
			return new Vector3((lLocal.x / lHalf.x + 1.0f) * 0.5f * Screen.width, (lLocal.y / lHalf.y + 1.0f) * 0.5f * Screen.height, lLocal.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector2 lHalf = GetHalfView(position.z);
			Vector3 lLocal = new Vector3((position.x / Screen.width * 2.0f - 1.0f) * lHalf.x, (position.y / Screen.height * 2.0f - 1.0f) * lHalf.y, position.z);
			return transform.position + transform.rotation * lLocal;
		}

		/// The ray from the near plane through the screen point.
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 lOrigin = ScreenToWorldPoint(new Vector3(position.x, position.y, mNearClipPlane));
			return new Ray(lOrigin, mIsOrthographic ? transform.forward : lOrigin - transform.position);
		}

		/// Half the width and height of the view at iDistance in front of the camera.
		private Vector2 GetHalfView(float iDistance)
		{
			float lHalfHeight = mIsOrthographic ? mOrthographicSize : (float)Math.Tan(mFieldOfView * 0.5f * Mathf.Deg2Rad) * iDistance;
			return new Vector2(lHalfHeight * aspect, lHalfHeight);
		}
	}
}
