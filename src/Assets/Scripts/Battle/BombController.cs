/*
 * Launches a bomb along a gravity arc toward a horizontal offset. When it touches the ground or
 * ground-enemy layers, it spawns one explosion and destroys itself. Awake caches the transform.
 * SetUp must then supply the launching unit, because Update does nothing until one is set. SetUp
 * solves for flight time from the start height, then sets horizontal speed so the arc covers the
 * offset's length. Update adds gravity each frame using the battle's delta time.
 */
using UnityEngine;

// ボンバー
public class BombController : MonoBehaviour
{
	private const float GRAVITY = -3.92f; // 重力

	public Transform Explosion = null;

	public float Speed = 0f; // 弾速

	private Transform mTransform = null;

	private UnitBase mUnit = null; // 発射ユニット
	private Vector3 mVelocity; // 初速

	public void SetUp(UnitBase iUnit)
	{
		// Uses the current facing as a unit-length offset, so from ground level the bomb lands
		// about one unit ahead.
		SetUp(iUnit, mTransform.forward);
	}
	public void SetUp(UnitBase iUnit, Vector3 iTo)
	{
		// 向き
		Vector3 direction = iTo;
		// Only the facing is flattened to the ground plane; the full length of iTo, height
		// included, still sets the range below.
		direction.y = 0f;
		direction.Normalize();
		mTransform.LookAt(mTransform.position + direction);

		mUnit = iUnit;

		// 初速を決める
		mVelocity = mTransform.forward * Speed;
		mVelocity.y = 1.96f;

		// 頂点Yから飛距離を求める
		Vector3 arrive = mTransform.position;
		// Solves 0.5·GRAVITY·t² + vy·t + y = 0 for the time when height returns to zero. From y =
		// 0, a = -1.96 and b = 1.96, so root = 1.96 and the roots are 0 and 1, giving xPower = 1
		// second.
		float a = GRAVITY * 0.5f;
		float b = mVelocity.y;
		float c = arrive.y;
		float root = Mathf.Sqrt(b * b - 4f * a * c);
		float xMin = (-b + root) / (2f * a);
		float xMax = (-b - root) / (2f * a);
		float xPower = Mathf.Max(xMin, xMax);

		// 飛距離から着地点までの距離に射程延長
		mVelocity = mTransform.forward * (iTo.magnitude / xPower);
		mVelocity.y = b;
	}

	// 衝突通知
	public void OnTriggerEnter(Collider iCollider)
	{
		OnCollider(iCollider);
	}
	public void OnTriggerStay(Collider iCollider)
	{
		OnCollider(iCollider);
	}
	public void OnTriggerExit(Collider iCollider)
	{
		OnCollider(iCollider);
	}

	// 衝突
	protected void OnCollider(Collider iCollider)
	{
		LayerMask mask = Game.GetLayerMask(
			Game.Layer.GROUND,
			Game.Layer.GROUND_ENEMY);

		// 対象絞り込み
		int layer = 1 << iCollider.gameObject.layer;
		// Shifting 1 by the collider's layer index and masking it keeps only ground and
		// ground-enemy hits.
		if ((layer & mask) == 0)
		{
			return;
		}

		// 爆発(爆発済みなら何もしない)
		if (!enabled)
		{
			return;
		}
		enabled = false;
		Transform obj = SceneManager.Instantiate(
			Explosion,
			mTransform.position, mTransform.rotation);
		AttackController attack = obj.GetComponent<AttackController>();
		if (attack != null)
		{
			attack.SetUp(mUnit);
		}

		// 自殺
		Destroy(gameObject);
	}

	private void Awake()
	{
		mTransform = transform;

		mUnit = null;
		mVelocity = Vector3.zero;
	}
	private void Update()
	{
		if (mUnit == null)
		{
			return;
		}

		float dt = BattleManager.GetDeltaTime();

		// 現在位置を取得します
		Vector3 position = mTransform.position;

		// 速度を計算し
		// 現在位置を求めます
		mVelocity.y += GRAVITY * dt;
		position += mVelocity * dt;

		// 移動を終了します
		mTransform.position = position;
	}
}
