/*
 * Holds one enemy's battle data and screen UI. The constructor copies stats from the enemy data,
 * picks an AI by enemy ID and registers one state object per state key. Each Update projects the
 * enemy into base-resolution UI space, shows the HP gauge only while the enemy is on screen, and
 * clamps the guide icon to the screen edge. Two static counters, advanced in Update and zeroed in
 * LateUpdate, give each icon and gauge its own depth. The custom fields replace the soul and item
 * that the death state drops.
 */
using UnityEngine;

/******************************************
 *	敵ユニットクラス
 ******************************************/
public class UnitEnemy : UnitBase
{
	/**
	 * 案内アイコン生成数
	 */
	private static int sGuideCount = 0;

	/**
	 * 敵のAPI情報
	 */
	private Enemy mEnemy;

	/**
	 * HPゲージのトランスフォーム
	 */
	private Transform mHPGauge;

	/**
	 * 案内アイコンのトランスフォーム
	 */
	private Transform mGuideIcon;

	/**
	 * ウェーブから生成されたか
	 */
	private bool mIsFromWave;

	/**
	 * カスタム用フラグ
	 */
	private bool mIsCustom;

	/**
	 * カスタム用ソウル数
	 */
	private int mCustomSoul;

	/**
	 * カスタム用ドロップアイテム情報
	 */
	private int mCustomItem;

	/**
	 * コンストラクタ
	 * 
	 * @param iEnemy         敵のAPI情報
	 * @param iGauge         HPゲージの Transform
	 * @param iGuideIcon     案内アイコンの Transform
	 */
	public UnitEnemy(Enemy iEnemy, Transform iGauge, Transform iGuideIcon) : base(UnitKind.ENEMY)
	{
		mEnemy = iEnemy;
		mHPGauge = iGauge;
		mGuideIcon = iGuideIcon;
		mIsCustom = false;
		mCustomSoul = 0;
		mCustomItem = 0;

		// UpdateStatus runs first so the max HP from the enemy data is set before Heal. It runs
		// again afterwards so the gauge reflects the HP after healing.
		UpdateStatus();
		Heal();
		UpdateStatus();

		EnemyAI ai = null;
		// IDs without a case get the normal melee attack. Several IDs share the same arrow state,
		// and ID 29 alone gets the boss AI.
		switch (mEnemy.ID)
		{
		case 3:	ai = new EnemyAI_Attack(EnemyState.ATTACK_003);			break;
		case 4:	ai = new EnemyAI_Attack(EnemyState.ATTACK_ARROW_001);	break;
		case 5:	ai = new EnemyAI_Attack(EnemyState.ATTACK_005);			break;
		case 8:	ai = new EnemyAI_Attack(EnemyState.ATTACK_008);			break;
		case 9:	ai = new EnemyAI_Attack(EnemyState.ATTACK_ARROW_003);	break;
		case 10:ai = new EnemyAI_Attack(EnemyState.ATTACK_010);			break;
		case 13:ai = new EnemyAI_Attack(EnemyState.ATTACK_ARROW_002);	break;
		case 14:ai = new EnemyAI_Attack(EnemyState.ATTACK_014);			break;
		case 17:ai = new EnemyAI_Attack(EnemyState.ATTACK_ARROW_001);	break;
		case 18:ai = new EnemyAI_Attack(EnemyState.SUMMON);				break;
		case 21:ai = new EnemyAI_Attack(EnemyState.ATTACK_ARROW_003);	break;
		case 22:ai = new EnemyAI_Attack(EnemyState.ATTACK_022);			break;
		case 25:ai = new EnemyAI_Attack(EnemyState.ATTACK_ARROW_002);	break;
		case 26:ai = new EnemyAI_Attack(EnemyState.ATTACK_026);			break;
		case 27:ai = new EnemyAI_Attack(EnemyState.ATTACK_027);			break;
		case 28:ai = new EnemyAI_Attack(EnemyState.ATTACK_028);			break;
		case 29:ai = new EnemyAI_Boss();								break;
		default:ai = new EnemyAI_Attack(EnemyState.ATTACK_NORMAL);		break;
		}
		AddAI(0, ai);
		ChangeAI(0);

		// 状態を登録
		SwapState(UnitState.RUN, new EnemyState_Run());
		// Each state key gets a new instance for this unit, so the fields those states keep
		// between Enter, Update and Exit belong to this enemy alone.
		SwapState(UnitState.DEATH, new EnemyState_Death());
		SwapState(EnemyState.ATTACK_NORMAL, new EnemyState_AttackNormal());
		SwapState(EnemyState.ATTACK_ARROW_001, new EnemyState_AttackArrow_001());
		SwapState(EnemyState.ATTACK_ARROW_002, new EnemyState_AttackArrow_002());
		SwapState(EnemyState.ATTACK_ARROW_003, new EnemyState_AttackArrow_003());
		SwapState(EnemyState.ATTACK_003, new EnemyState_Attack_003());
		SwapState(EnemyState.ATTACK_005, new EnemyState_Attack_005());
		SwapState(EnemyState.ATTACK_008, new EnemyState_Attack_008());
		SwapState(EnemyState.ATTACK_010, new EnemyState_Attack_010());
		SwapState(EnemyState.ATTACK_014, new EnemyState_Attack_014());
		SwapState(EnemyState.ATTACK_022, new EnemyState_Attack_022());
		SwapState(EnemyState.ATTACK_026, new EnemyState_Attack_026());
		SwapState(EnemyState.ATTACK_027, new EnemyState_Attack_027());
		SwapState(EnemyState.ATTACK_028, new EnemyState_Attack_028());
		SwapState(EnemyState.SUMMON, new EnemyState_Summon());
		SwapState(EnemyState.BOSS_ATTACK_001, new EnemyState_BossAttack_001());
		SwapState(EnemyState.BOSS_ATTACK_002, new EnemyState_BossAttack_002());
		SwapState(EnemyState.BOSS_ATTACK_003, new EnemyState_BossAttack_003());
		SwapState(EnemyState.BOSS_ATTACK_004, new EnemyState_BossAttack_004());
	}
	
	
	/**
	 * ゲージ生成数
	 */
	static int sGaugeCount = 0;

	/**
	 * 現在のステータスをコントローラーに設定する
	 * 
	 * @param iController コントローラー（nullの場合空のコントローラーがセットされる）
	 */
	public void SetUp(EnemyController iController)
	{
		base.SetUp(iController);
	}

	/**
	 * 現在のステータスをコントローラーに設定する
	 * 
	 * @param iController コントローラー（nullの場合空のコントローラーがセットされる）
	 */
	protected new void SetUp(UnitController iController)
	{
		// The new modifier hides the base SetUp(UnitController) as a protected member here,
		// leaving SetUp(EnemyController) as this type's public entry.
		base.SetUp(iController);
	}

	/**
	 * コントローラーに設定した時のインスタンスを取得する
	 * 
	 * @return コントローラー
	 */
	public EnemyController GetController()
	{
		return GetController<EnemyController>();
	}

	/**
	 * 更新
	 */
	public override void UpdateStatus()
	{
		// API情報から設定する
		SetMaxHP(mEnemy.HP);
		SetAttack(mEnemy.Attack);
		SetAttackSpeed(mEnemy.AttackSpeed);
		SetSpeed(mEnemy.Speed);
		SetRange(mEnemy.Range);
		
		// HPゲージが存在するなら、ゲージを更新する
		if (mHPGauge != null)
		{
			ELEZ_Gauge gauge = mHPGauge.GetComponentInChildren<ELEZ_Gauge>();
			// The gauge shows HP as a fraction of max HP. It is skipped when no gauge Transform
			// was given.
			gauge.SetValue(GetHP() / GetMaxHP());
		}
	}
	
	/**
	 * 敵の情報を取得する
	 * @return 敵のAPI情報
	 */
	public Enemy GetEnemy()
	{
		return mEnemy;
	}

	/**
	 * ソウル数を取得する
	 * @return ソウル数
	 */
	public int GetSoul()
	{
		return mEnemy.Soul;
	}

	/**
	 * ウェーブから生成されたのか設定する
	 * @param iIs
	 */
	public void SetFromWave(bool iIs)
	{
		mIsFromWave = iIs;	
	}

	/**
	 * ウェーブから生成されたのか
	 * @return true:ウェーブから生成された false:それ以外
	 */
	public bool IsFromWave()
	{
		return mIsFromWave;
	}

	/**
	 * カスタマイズ
	 * @param iIs カスタマイズ
	 */
	public void SetCustom(bool iIs)
	{
		mIsCustom = iIs;
	}

	/**
	 * カスタマイズか
	 * @return true:カスタマイズ
	 */
	public bool IsCustom()
	{
		return mIsCustom;
	}

	/**
	 * ドロップソウルを設定する
	 * @param iSoul ソウル数
	 */
	public void SetCustomSoul(int iSoul)
	{
		mCustomSoul = iSoul;
	}

	/**
	 * ドロップソウル
	 * @return ソウル数
	 */
	public int GetCustomSoul()
	{
		return mCustomSoul;
	}

	/**
	 * ドロップアイテムを設定する
	 * @param iID アイテムのID
	 */
	public void SetCustomItem(int iID)
	{
		mCustomItem = iID;
	}

	/**
	 * ドロップアイテムを取得する
	 * @return アイテムのID
	 */
	public int GetCustomItem()
	{
		return mCustomItem;
	}

	/**
	 * ワープ可能？
	 * @return 可能/不可能
	 */
	public override bool IsWarpable()
	{
		return false;
	}
	
	/**
	 * 更新
	 */
	public override void Update()
	{
		// 基底処理
		base.Update();
		
		// コントローラー、カメラを取得
		EnemyController controller = GetController();
		Camera camera = CameraController.GetInstance().GetCamera();
		
		// コントローラーを取得し、その座標をスクリーン座標へ
		Vector3 position = controller.GetTransform().position;
		Vector3 screen = camera.WorldToScreenPoint(position);
		
		// カメラの前にいる場合
		bool isInScreen = false;
		// A positive screen z means the enemy is in front of the camera, and only then can it
		// count as on screen. The bounds are strict, so a point exactly on an edge is off screen.
		if (screen.z > 0.0f)
		{
			// スクリーン内に座標があるか
			isInScreen = 0.0f < screen.x && screen.x < Screen.width && 0.0f < screen.y && screen.y < Screen.height;
		}
		// カメラの後ろにいる場合
		else
		{
			// カメラ取得
			Transform camTransform = camera.transform;
			Vector3 camPosition = camTransform.position;
			Vector3 camForward = camTransform.forward;

			// カメラ前方に持ってくる
			position += camForward * (Vector3.Dot(camForward, camPosition - position) + 5.0f);
			screen = CameraController.GetInstance().GetCamera().WorldToScreenPoint(position);
		}
		
		// コントローラーのHPを表示するか？
		controller.SetHPGauge(isInScreen);
		
		// z座標は利用しないので
		screen.z = 0.0f;

		// スクリーン座標を UIカメラの原点基準に
		screen.x -= Screen.width / 2.0f;
		screen.y -= Screen.height / 2.0f;
		
		// 基準解像度へ
		screen.x *= UI_Manager.BASED_RESOLUTION.x / Screen.width;
		// Together with the centering above, x = 1440 on a 1920-wide screen becomes 480. It then
		// becomes 480 × BASED_RESOLUTION.x / 1920, a quarter of the base width right of center.
		screen.y *= UI_Manager.BASED_RESOLUTION.y / Screen.height;

		// 案内アイコンが存在するなら
		if (mGuideIcon != null)
		{
			// アイコンサイズ
			Vector2 IconSize = new Vector2(48.0f, 48.0f);

			// 基準解像度分、アイコンサイズ分だけ距離を取る
			Vector2 limit = (UI_Manager.BASED_RESOLUTION - IconSize) * 0.5f;
			// The icon is kept half an icon from the left, right and bottom edges. From the top it
			// is kept a further 1.5 icon heights away, which is 72 for the 48-unit icon.
			position.x = Mathf.Clamp(screen.x, -limit.x, +limit.x);
			position.y = Mathf.Clamp(screen.y, -limit.y, +limit.y - IconSize.y * 1.5f);

			// めり込まないように
			position.z = screen.z + (-50.0f + -2.0f * sGuideCount++);

			// 座標設定
			mGuideIcon.localPosition = position;

			// 案内アイコンの前表示の設定
			position.z = 0.0f;
			// The direction runs from the clamped position to the projected point. While the enemy
			// is on screen and unclamped this is the zero vector, since normalizing a near-zero
			// vector gives zero.
			mGuideIcon.GetComponent<UI_EnemyGuideIcon>().SetDirection((screen - position).normalized);
		}
		
		// ゲージが存在するなら
		if (mHPGauge != null)
		{
			// ゲージの座標をスクリーン座標に設定
			position.x = screen.x;
			position.y = screen.y + 8.0f;
			// The gauge sits 8 above the projected point. Each gauge takes the next count, so the
			// third gauge placed in a cycle gets z −4, while the third guide icon gets −54.
			position.z = screen.z + -2.0f * sGaugeCount++;

			// ゲージの座標を設定
			mHPGauge.localPosition = position;
		}
	}

	/**
	 * 更新（Update後）
	 */
	public override void LateUpdate()
	{
		// 基底処理
		base.LateUpdate();
		
		// ゲージグループ生成数をリセット
		sGaugeCount = 0;
		// Zeroing both counters here restarts the depth numbering for the next cycle. Any enemy's
		// LateUpdate resets them for all enemies.
		sGuideCount = 0;
	}
}
