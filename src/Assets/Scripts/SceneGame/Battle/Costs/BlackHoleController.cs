/*
 * A black hole attack that pulls each unit it may hit toward its center, turns to face the camera
 * and destroys itself after its lifetime. Its AttackManager is cleared every frame, so each unit
 * can be pulled again in the next frame.
 */
using UnityEngine;

public class BlackHoleController : Attack, AttackManagerConnector
{
	public Transform Hit;

	private Transform mTransform;
	private AttackManager mManager;

	private float mLifeTime;
	private float mSpeed;

	private float mSeconds;

	public AttackManager GetManager()
	{
		return this.mManager;
	}

	public void SetUp(UnitBase iUnit, float iSeconds, float iSpeed)
	{
		this.mManager.SetUp(iUnit);
		this.mLifeTime = iSeconds;
		this.mSpeed = iSpeed;
	}

	protected override bool OnAttack(UnitController iUnit)
	{
		if(base.OnAttack(iUnit))
		{
			Transform aTarget = iUnit.transform;
			Vector3 aTargetPosition = aTarget.position;
			Vector3 aCenter = transform.position;
			Vector3 aPositionDiff = aCenter - aTargetPosition;
			float aMove = this.mSpeed * BattleManager.GetDeltaTime();

			// Each frame the target moves speed times frame time toward the center, so speed 5 at
			// 0.02 s moves 0.1. A target closer than one step snaps to the center.
			if(aPositionDiff.sqrMagnitude < aMove * aMove)
			{
				aTarget.position = aCenter;
			}
			else
			{
				aTarget.position = aTargetPosition + aPositionDiff.normalized * aMove;
			}

			return true;
		}

		return false;
	}

	protected override void Awake()
	{
		base.Awake();

		this.mTransform = transform;
		this.mManager = new AttackManager();

		this.mLifeTime = 0.0f;
		this.mSpeed = 0.0f;
		this.mSeconds = 0.0f;
	}

	private void Update()
	{
		this.mManager.Clear();

		if(this.mSeconds >= this.mLifeTime)
		{
			Destroy(gameObject);
			return;
		}

		this.mSeconds += BattleManager.GetDeltaTime();

		CameraController aCamera = CameraController.GetInstance();
		if(aCamera != null)
		{
			this.mTransform.LookAt(aCamera.MainCamera.position);
		}
	}

}
