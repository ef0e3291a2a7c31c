using UnityEngine;

/// <summary>çŠ¬æ“ä½œã‚¯ãƒ©ã‚¹</summary>
public class DogController : UnitController
{
	/// <summary>ãƒ¢ãƒ‡ãƒ«</summary>
	private Transform mModel;

	/// <summary>ãƒŠãƒ“ã‚²ãƒ¼ã‚·ãƒ§ãƒ³</summary>
	private NavMeshAgent mAgent;

	/// <summary>ãƒãƒ¼ãƒ³</summary>
	private ChainController mChain;

	/// <summary>ãƒ¦ãƒ‹ãƒƒãƒˆ</summary>
	private UnitDog mUnit;

	/// <summary>è¦ªãƒ¦ãƒ‹ãƒƒãƒˆ</summary>
	private UnitPlayer mUnitPlayer;

	/// <summary>ç¾åœ¨ã®æ”»æ’ƒå¯¾è±¡ã¨ãªã‚‹æ•µ</summary>
	private EnemyController mTargetEnemy;

	/// <summary>ãƒ—ãƒ¬ã‚¤ãƒ¤ãƒ¼æƒ…å ±ï¼ˆãƒ¢ãƒ‡ãƒ«ã¨ã—ã¦è¡¨ç¾ã™ã‚‹ã ã‘æ™‚ä½¿ç”¨ï¼‰</summary>
	private Player mModelPlayer;

	/// <summary>ã‚»ãƒƒãƒˆã‚¢ãƒƒãƒ—</summary>
	public void SetUp(UnitPlayer iPlayer, bool iIsChain)
	{
		//ãƒ¦ãƒ‹ãƒƒãƒˆè¨­å®š
		mUnitPlayer = iPlayer;
		mUnit = new UnitDog(iPlayer);
		SetUp(mUnit, Game.GetLayerMask(Game.Layer.GROUND, Game.Layer.GROUND_ENEMY));

		//ãƒŠãƒ“ã‚²ãƒ¼ã‚·ãƒ§ãƒ³OFF
		mAgent.enabled = false;

		//ãƒ¢ãƒ‡ãƒ«æ›´æ–°ï¼ˆé€£çµãƒœã‚¿ãƒ³ã§é¸æŠžã—ãŸçŠ¬ã®ãƒ¢ãƒ‡ãƒ«ã‚’åæ˜ ï¼‰
		UpdateModel();

		//ãƒ¦ãƒ‹ãƒƒãƒˆè¨­å®š
		mUnit.SetUp(this);
		mUnit.ChangeState<UnitState>(UnitState.IDLE);

		//ãƒãƒ¼ãƒ³ç”Ÿæˆ
		if(iIsChain)
		{
			ChainController aPrefabChain = (ChainController)Resources.Load("Objects/Chain", typeof(ChainController));
			mChain = SceneManager.Instantiate<ChainController>(aPrefabChain);
			mChain.SetUp(mUnitPlayer.GetController().transform, GetTransform(), mUnit.GetMoveRange());
		}

	}

	/// <summary>ã‚»ãƒƒãƒˆã‚¢ãƒƒãƒ—ã‚ªãƒ³ã‚ªãƒ³ãƒ­ãƒ¼ãƒ‡ã‚£ãƒ³ã‚°</summary>
	public void SetUpOnLoading()
	{
		//ã‚³ãƒªãƒ£ã‚¤ãƒ€æ ã‚’æ¶ˆã™ãŸã‚ãƒ¬ã‚¤ãƒ¤ãƒ¼ã‚’å¤‰æ›´
		gameObject.layer = (int)Game.Layer.UI;

		// ãƒ¢ãƒ‡ãƒ«æ›´æ–°ãƒ¢ãƒ‡ãƒ«ä½œæˆãŒå¿…è¦
		UpdateModel();

		// ãƒ«ãƒ¼ãƒ—ãªã—ãƒ­ãƒ¼ãƒ‰ä¸­ãƒ¢ãƒ¼ã‚·ãƒ§ãƒ³å†ç”Ÿ
		GetMotion().Play("loading000");
	}

	/// <summary>ãƒ¢ãƒ‡ãƒ«ç”Ÿæˆç”¨ã®Playeræƒ…å ±ã‚»ãƒƒãƒˆã‚¢ãƒƒãƒ—</summary>
	public void SetModelPlayer(Player iPlayer)
	{
		mModelPlayer = iPlayer;
	}

	/// <summary>ãƒ¢ãƒ‡ãƒ«æ›´æ–°ï¼ˆãƒ‡ãƒ¼ã‚¿æ§‹æˆå®Œäº†ã‚’å‰æã«ã—ã¦ã„ã¾ã™ï¼‰</summary>
	public void UpdateModel()
	{
		MotionController aMotionController = GetMotion();

		//ãƒ¢ãƒ‡ãƒ«ãŒæ—¢ã«ã‚ã‚‹å ´åˆã¯æ¶ˆåŽ»
		if (mModel != null)
		{
			//ä»Šã®ãƒ¢ãƒ¼ã‚·ãƒ§ãƒ³çŠ¶æ…‹ã‚’ã‚»ãƒ¼ãƒ–ã—ã¦ãŠã
			aMotionController.BackUp();

			//ãƒ¢ãƒ‡ãƒ«æ¶ˆåŽ»
			Destroy(mModel.gameObject);
			mModel = null;
		}

		//Playeræƒ…å ±
		Grip aPlayerGrip = Player.GetMyself().GetGrip();

		//ãƒ‘ãƒ¼ãƒ†ã‚£æ‰€å±žãƒ¦ãƒ‹ãƒƒãƒˆã®å ´åˆã¯ãƒ‘ãƒ¼ãƒ†ã‚£æ‰€å±žãƒ¦ãƒ‹ãƒƒãƒˆã®æƒ…å ±ã‹ã‚‰ç”Ÿæˆ
		if (mUnitPlayer != null)
		{
			//ãƒ—ãƒ¬ã‚¤ãƒ¤ãƒ¼æŽ¥ç¶š
			aPlayerGrip = mUnitPlayer.GetPlayer().GetGrip();
		}
		//Playeræƒ…å ±ã‚»ãƒƒãƒˆã‚¢ãƒƒãƒ—ãŒå®Ÿæ–½ã•ã‚Œã¦ã„ã‚‹å ´åˆã¯ãã®æƒ…å ±ã§è¡¨ç¤º
		if (mModelPlayer != null)
		{
			aPlayerGrip = mModelPlayer.GetGrip();
		}

		//çŠ¬ãƒ¢ãƒ‡ãƒ«ã‚’ãƒ­ãƒ¼ãƒ‰
		EL_ObjectLinker aLinker = GetComponent<EL_ObjectLinker>();
		aLinker.Object = aPlayerGrip.GetDogResource<Transform>();
		mModel = aLinker.Create();
        aLinker.Object = null;

		//ãƒ¢ãƒ¼ã‚·ãƒ§ãƒ³æƒ…å ±æ›´æ–°
		aMotionController.SetUp(mModel.GetComponentInChildren<Animation>());

		//é¡”ã®ãƒ‡ãƒ¼ã‚¿ã¸ã®å‚ç…§ã‚’è¨­å®š
		foreach (Transform aTransform in mModel.GetComponentsInChildren<Transform>())
		{
			if (aTransform.name == "Dog_Face")
			{
				SetSpine(aTransform);
				break;
			}
		}
	}

	/// <summary>ãƒ¦ãƒ‹ãƒƒãƒˆå–å¾—</summary>
	public UnitDog GetUnit()
	{
		return mUnit;
	}

	/// <summary>ãƒŠãƒ“ã‚²ãƒ¼ã‚·ãƒ§ãƒ³å–å¾—</summary>
	public NavMeshAgent GetAgent()
	{
		return mAgent;
	}

	/// <summary>ãƒ€ãƒ¡ãƒ¼ã‚¸ã‚’å—ã‘ãŸæ™‚ï¼ˆãƒ€ãƒ¡ãƒ¼ã‚¸è¨ˆç®—æ¸ˆã¿ï¼‰</summary>
	public override bool OnDamage(out float oDamage, IAttack iAttack)
	{
		oDamage = 0;

		return false;
	}

	/// <summary>ç¾åœ¨ã®æ”»æ’ƒå¯¾è±¡ã¨ãªã‚‹æ•µã®å–å¾—</summary>
	public EnemyController GetTargetEnemy()
	{
		return mTargetEnemy;
	}

	/// <summary>ã‚¢ãƒ¯ãƒ¼ã‚¯æ™‚åˆºæ¿€</summary>
	protected override void Awake()
	{
		base.Awake();

		//ãƒ¢ãƒ‡ãƒ«äº‹å‰è¨­å®š
		mModel = null;

		//ãƒŠãƒ“ã‚²ãƒ¼ã‚·ãƒ§ãƒ³è¨­å®š
		mAgent = GetComponent<NavMeshAgent>();

		//å¤‰æ•°åˆæœŸåŒ–
		mChain = null;
		mUnit = null;
		mUnitPlayer = null;
		mTargetEnemy = null;
		mModelPlayer = null;

		//ã‚¢ãƒ‹ãƒ¡ãƒ¼ã‚·ãƒ§ãƒ³åˆ¶å¾¡åœæ­¢
		SetMoveControl(false);
	}

	/// <summary>ç ´æ£„æ™‚åˆºæ¿€</summary>
	void OnDestroy()
	{
		//ãƒãƒ¼ãƒ³ã®ç ´æ£„
		if (mChain != null)
		{
			Destroy(mChain.gameObject);
			mChain = null;
		}
	}

	/// <summary>æ¯Žãƒ•ãƒ¬ãƒ¼ãƒ åˆºæ¿€</summary>
	protected override void Update()
	{
		if (mUnit == null) return;
		if (BattleManager.IsPause()) return;

		//ãƒˆãƒ©ãƒ³ã‚¹ãƒ•ã‚©ãƒ¼ãƒ å–å¾—
		Transform aTransform = GetTransform();

		//ãƒ‘ãƒ¼ãƒ†ã‚£æƒ…å ±ã‚’å–å¾—
		Vector3 aPosition = aTransform.position;
		PlayerController aPlayerController = mUnitPlayer.GetController();
		Vector3 aPlayerPosition = (aPlayerController != null) ? aPlayerController.transform.position : Vector3.zero;
		float aPlayerRange = mUnit.GetRange();
		float aPlayerMoveRange = mUnit.GetMoveRange();

		//æ•µå¯¾è±¡è¨ˆç®—
		if (BattleManager.IsBattle() && !mUnit.IsState<DogState>(DogState.ATTACK))
		{
			//æ•µã®æ¤œç´¢ã‚’è¡Œã†
			EnemyManager aEnemyManager = BattleManager.GetEnemyManager();
			mTargetEnemy = aEnemyManager.GetNearestEnemy(aPlayerPosition);

			//æ•µã‚’æ ¼ç´ã™ã‚‹ãŸã‚ã®å¤‰æ•°
			Vector3 aEnemyPosition = Vector3.zero;
			if (mTargetEnemy !=  null)
			{
				//æ•µã‚’å–å¾—ã§ããŸã‚‰æ•°å€¤ã‚’å–å¾—
				aEnemyPosition = mTargetEnemy.transform.position;

				//æ•µã‹ã‚‰ãƒ—ãƒ¬ã‚¤ãƒ¤ãƒ¼ã¸ã®å‘ãã‚’æ±‚ã‚ã¦è·é›¢ãŒäºˆå®šå€¤ä»¥ä¸Šãªã‚‰å¿˜ã‚Œã•ã›ã‚‹
				Vector3 aEnemyDistance = aEnemyPosition - aPlayerPosition;
				aEnemyDistance.y = 0;
				float aEnemyDispLength = aPlayerMoveRange + 2;
				if (aEnemyDistance.sqrMagnitude > aEnemyDispLength * aEnemyDispLength)
				{
					mTargetEnemy = null;
				}
			}
			
			//AIä»¥å¤–ã¯å¼·åˆ¶çš„ã«å¿˜ã‚Œã•ã›ã‚‹
			if (!GetUnit().IsAI())
			{
				mTargetEnemy = null;
			}

			//æ•µãŒã„ã‚‹å ´åˆã®ã¿æ”»æ’ƒå‘½ä»¤ã€ã„ãªã‘ã‚Œã°ãƒ—ãƒ¬ã‚¤ãƒ¤ãƒ¼è¿½å°¾ã€æ”»æ’ƒç¯„å›²å†…ã«ã„ã‚Œã°æ”»æ’ƒãƒ¢ãƒ¼ã‚·ãƒ§ãƒ³ã€ãã†ã§ãªã‘ã‚Œã°ç§»å‹•
			if (mTargetEnemy != null)
			{
				//æ”»æ’ƒå¯¾è±¡ã«å¯¾ã—ç§»å‹•å§‹ã‚
				if (mAgent.enabled)
				{
					mAgent.SetDestination(aEnemyPosition);
				}

				//æ•µãŒæ”»æ’ƒç¯„å›²å†…ã‹ã®ãƒã‚§ãƒƒã‚¯
				Vector3 aEnemyDistance = (aEnemyPosition - aPosition);
				aEnemyDistance.y = 0;
				float aEnemyDispRange = Mathf.Max(mTargetEnemy.GetSize() - 0.5f, 0) + aPlayerRange;
				if (aEnemyDistance.sqrMagnitude <= aEnemyDispRange * aEnemyDispRange)
				{
					//æ”»æ’ƒçŠ¶æ…‹å¤‰æ›´
					mUnit.ChangeState<DogState>(DogState.ATTACK);
				}
				else
				{
					//ç§»å‹•ãƒ¢ãƒ¼ã‚·ãƒ§ãƒ³è¨­å®š
					mUnit.ChangeState<UnitState>(UnitState.RUN);
				}
			}
			else
			{
				//ãƒ—ãƒ¬ã‚¤ãƒ¤ãƒ¼ã‚’è¿½ã„ã‹ã‘ã‚‹
				if (mAgent.enabled)
				{
					mAgent.SetDestination(aPlayerPosition);
				}
				Vector3 aPlayerDistance = (aPlayerPosition - aPosition);
				aPlayerDistance.y = 0;
				if (aPlayerDistance.sqrMagnitude <= 2 * 2)
				{
					mUnit.ChangeState<UnitState>(UnitState.IDLE);
				}
				else
				{
					mUnit.ChangeState<UnitState>(UnitState.RUN);
				}
			}
		}

		//åŸºåº•å‡¦ç†
		base.Update();
	}
}
