/*
 * Spawns a player model for the credits menu under Locator and climbs a helix. Each unit of floor
 * raises this object by HEIGHT and turns it one full revolution about Y. Initialize builds the
 * player data and controller, and SetUp sets the floor range and climb speed. Update then advances
 * the floor by speed times delta time, clamped to 0..mFloorMax. Terminate, which also runs on
 * destroy, destroys the spawned player object.
 */
using UnityEngine;

public class SpiralWalk : MonoBehaviour
{
	private const float HEIGHT = 25.72f;

	public Player.Class Class;
	public Transform Locator;

	private Transform mTransform;
	private Player mPlayer;
	private PlayerController mController;

	private float mFloor;
	private float mFloorMax;
	private float mSpeed;


	public PlayerController GetPlayer()
	{
		return mController;
	}

	public void Initialize()
	{
		Transform aSource = Resources.Load("Objects/Player", typeof(Transform)) as Transform;
		Transform aPlayer = SceneManager.Instantiate(aSource);
		// Assigning parent keeps the world transform, which can change localScale, so the prefab's
		// local scale is saved and restored.
		Vector3 aScale = aPlayer.localScale;
		aPlayer.parent        = Locator;
		aPlayer.localPosition = Vector3.zero;
		aPlayer.localRotation = Quaternion.identity;
		aPlayer.localScale    = aScale;
		aSource = null;

		mPlayer = new Player();

		mPlayer.SetClassMax(Player.Class.LEVEL_4);
		mPlayer.SetClass(Class);

		mPlayer.SetRobeID(1);
		mPlayer.SetMaskID(1);
		mPlayer.SetGripID(1);
		mPlayer.SetBladeID(1);

		mController = aPlayer.GetComponent<PlayerController>();
		mController.SetUp(mPlayer, PlayerState.MENU_CREDIT);
	}

	public void SetUp(float iFloorMax, float iSpeed)
	{
		mFloor    = 0;
		mFloorMax = iFloorMax;
		mSpeed    = iSpeed;
	}

	public void Terminate()
	{
		mPlayer = null;
		if (mController != null)
		{
			Destroy(mController.gameObject);
			mController = null;
		}
	}


	public void SetFloor(float iFloor)
	{
		// Before SetUp, mFloorMax is 0, so the floor stays pinned at 0.
		mFloor = Mathf.Clamp(iFloor, 0, mFloorMax);
	}

	public float GetFloor()
	{
		return mFloor;
	}

	public void AddFloor(float iFloor)
	{
		SetFloor(GetFloor() + iFloor);
	}


	private void Awake()
	{
		mTransform       = transform;
		mPlayer          = null;
		mController      = null;
		mFloor           = 0;
		mFloorMax        = 0;
		mSpeed           = 1.0f;
	}

	private void OnDestroy()
	{
		Terminate();
	}

	private void Update()
	{
		// For example, floor 1.5 gives a height of 38.58 and a Y rotation of -540 degrees.
		mTransform.localPosition = (Vector3.up * (HEIGHT * mFloor));
		mTransform.localRotation = Quaternion.Euler(0, (-360.0f * mFloor), 0);

		// The pose is applied before the floor advances, so the position shown lags this frame's
		// step.
		AddFloor(mSpeed * Time.deltaTime);
	}
}
