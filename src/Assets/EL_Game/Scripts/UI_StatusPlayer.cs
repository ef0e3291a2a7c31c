/*
 * Eases this transform each frame toward a pose chosen by the player's class and the current
 * status tab. ClassPoses is indexed by the class enum value and then by the tab enum value.
 */
using UnityEngine;

public class UI_StatusPlayer : MonoBehaviour {
	//----- params -----

	public float MoveRate;
	public EquipPose[] ClassPoses;

	//----- field -----

	private Transform mTransform;
	private Pose mPose;
	private Player.Class mClass;
	private Menu_Status.Tab mTab;

	//----- method -----

	public void SetTab(Menu_Status.Tab iTab) {
		mTab = iTab;
	}
	public Pose GetCurrentPose() {
		int aEquip = (int)mClass;
		int aTab = (int)mTab;
		return ClassPoses[aEquip].Poses[aTab];
	}

	//----- callback -----

	void Awake() {
		mTransform = transform;
		// The pose starts at zero position, zero rotation and unit scale, so the first frames
		// glide from there.
		mPose = new Pose();
		// The class is read only once here, so a later class change is not picked up.
		mClass = Player.GetMyself().GetClass();
		mTab = Menu_Status.Tab.MASK;
	}
	void Update() {
		if(mPose == null) {
			return;
		}
		var aPose = GetCurrentPose();
		if(aPose == null) {
			return;
		}
		// A fixed per-frame fraction closes the gap each frame. With MoveRate 0.5 the distance
		// halves every frame, so the speed depends on frame rate. Rotation is blended as Euler
		// angles, component by component.
		mPose.Position = Vector3.Lerp(mPose.Position, aPose.Position, MoveRate);
		mPose.Rotation = Vector3.Lerp(mPose.Rotation, aPose.Rotation, MoveRate);
		mPose.Scale = Vector3.Lerp(mPose.Scale, aPose.Scale, MoveRate);
		mTransform.localPosition = mPose.Position;
		mTransform.localRotation = Quaternion.Euler(mPose.Rotation);
		mTransform.localScale = mPose.Scale;
	}

	//----- sub class -----

	[System.Serializable]
	public class Pose {
		public Vector3 Position = Vector3.zero;
		public Vector3 Rotation = Vector3.zero;
		public Vector3 Scale = Vector3.one;
	}
	[System.Serializable]
	public class EquipPose {
		public Pose[] Poses;
	}
}
