/*
 * Fires one arrow from an enemy as a state. The arrow prefab is chosen by a name given to the
 * constructor, so each subclass only supplies that name. Enter stops the enemy, stores the
 * direction to the player both in full and flattened, and turns the enemy toward the flattened
 * one. Update launches the arrow once the motion clock reaches 0.6 and returns to IDLE when the
 * motion ends. Exit undoes Enter's move control and motion speed.
 */
using UnityEngine;

/**********************************************************
 *	敵ユニット：弓攻撃状態
 *	
 *	▼ 状態のクラス化
 *	ArrowController内で処理を行うので、
 *	ここでは矢の生成のみ処理を行わせて、
 *	状態そのものは1つのクラスとして書いたほうが、
 *	矢の種類の数だけクラスを書く手間がなくて良さそうだと考え、
 *	基底クラスを作成しました。
 **********************************************************/
public class EnemyState_AttackArrow : UnitState_Base<UnitEnemy>
{
	/**
	 * コンストラクタ
	 * @param iArrowName 矢の名前
	 */
	public EnemyState_AttackArrow(string iArrowName)
	{
		// Used as the suffix of the resource path, so "Arrow_001" loads "Effects/Arrow_001".
		mArrowName = iArrowName;
	}

	/**
	 * 変更予約された時の処理
	 */
	public override void OnChangeRequest()
	{
		base.OnChangeRequest();

		// 状態変更を予約できるように戻す
		GetThis().SetChangeable(UnitState.DEATH, true);
	}

	/**
	 * 状態に入る瞬間にのみ呼ばれる有効処理
	 */
	public override void Enter()
	{
		// 基底処理
		base.Enter();

		// ユニットを取得
		UnitEnemy unit = GetThis();

		// コントローラーを取得
		EnemyController controller = unit.GetController();

		// モーション制御クラスを取得
		MotionController motion = controller.GetMotion();

		// プレイヤーを取得
		PlayerController player = BattleManager.GetPlayer();
		Transform transform = controller.GetTransform();

		// プレイヤーへの方向を正面にしておく
		mToPlayer = transform.forward;
		mDirection = mToPlayer;
		mIsAttack = false;

		// プレイヤーが存在するなら
		if (player != null)
		{
			// プレイヤーの方向
			mToPlayer = player.transform.position - transform.position;
			// mToPlayer keeps its height component, so the arrow is aimed at the player in 3D.
			// mDirection is flattened only for turning the body. Without a player both stay the
			// enemy's current forward.
			mDirection = mToPlayer;
			mDirection.y = 0.0f;
			mDirection.Normalize();
			mToPlayer.Normalize();
		}

		// 移動制御を開始し、その場で攻撃
		controller.SetMoveControl(true);
		controller.SetVelocity(Vector3.zero, false);
		controller.SetDirection(mDirection);
		motion.CrossFade("attack000", 0.2f);
		motion.SetSpeed(unit.GetAttackSpeed());
	}

	/**
	 * 更新
	 */
	public override void Update()
	{
		// ユニットを取得
		UnitEnemy unit = GetThis();

		// コントローラーを取得
		EnemyController controller = unit.GetController();

		// モーションが終わっていたら待機に戻る
		MotionController motion = controller.GetMotion();
		if (motion.IsPlaying(0.3f) == false)
		{
			unit.SetChangeableAll();
			unit.ChangeState(UnitState.IDLE);
			return;
		}

		// モーションの時間を取得
		float time = motion.GetTime();

		// 発射
		if (mIsAttack == false && time >= 0.6f)
		{
			// 矢のプレハブを取得
			Transform prefab = (Transform)Resources.Load("Effects/" + mArrowName, typeof(Transform));

			// 指定秒数後に削除されるようにする
			Transform play = SceneManager.Instantiate(prefab);
			// The arrow's original parent is saved. The arrow is then parented to the enemy just
			// long enough to place it 0.2 ahead and 0.3 up with the enemy's rotation, and then put
			// back. Since reparenting keeps world pose, it then flies free of the enemy instead of
			// moving with it.
			Transform parent = play.parent;
			play.parent = controller.GetTransform();
			play.localPosition = Vector3.forward * 0.2f + Vector3.up * 0.3f;
			play.localRotation = Quaternion.identity;
			play.localScale = prefab.localScale;
			play.parent = parent;
			prefab = null;
			ArrowController arrow = play.GetComponent<ArrowController>();
			arrow.SetUp(unit, mToPlayer);
			SoundManager.Play(SE.HIT_ENEMY_ARROW);

			mIsAttack = true;
		}

	}

	/**
	 * 状態を抜ける時に呼ばれる
	 */
	public override void Exit()
	{
		// 移動制御を終了
		GetThis().GetController().SetMoveControl(false);

		// モーション制御クラスを取得し、速度を戻す
		MotionController motion = GetThis().GetController().GetMotion();
		motion.SetSpeed();
	}

	/**
	 * 矢の名前
	 */
	private string mArrowName;

	/**
	 * プレイヤーへの方向
	 */
	private Vector3 mToPlayer;

	/**
	 * 方向
	 */
	private Vector3 mDirection;
	
	/**
	 * 攻撃フラグ
	 */
	private bool mIsAttack;
}
