/*
 * Drives the dog companion tied to a player unit. SetUp creates the UnitDog, disables navigation,
 * builds the model and can spawn a chain between player and dog. UpdateModel swaps in the dog
 * model chosen by the relevant player's Grip and rebinds motion and the face transform. Each
 * unpaused battle frame, Update picks the enemy nearest the player, keeps it only for AI dogs
 * within reach, and switches between ATTACK, RUN and IDLE before the base update.
 */
using UnityEngine;

/// <summary>犬操作クラス</summary>
public class DogController : UnitController
{
	/// <summary>モデル</summary>
	private Transform mModel;

	/// <summary>ナビゲーション</summary>
	private NavMeshAgent mAgent;

	/// <summary>チェーン</summary>
	private ChainController mChain;

	/// <summary>ユニット</summary>
	private UnitDog mUnit;

	/// <summary>親ユニット</summary>
	private UnitPlayer mUnitPlayer;

	/// <summary>現在の攻撃対象となる敵</summary>
	private EnemyController mTargetEnemy;

	/// <summary>プレイヤー情報（モデルとして表現するだけ時使用）</summary>
	private Player mModelPlayer;

	/// <summary>セットアップ</summary>
	public void SetUp(UnitPlayer iPlayer, bool iIsChain)
	{
		//ユニット設定
		mUnitPlayer = iPlayer;
		mUnit = new UnitDog(iPlayer);
		SetUp(mUnit, Game.GetLayerMask(Game.Layer.GROUND, Game.Layer.GROUND_ENEMY));

		//ナビゲーションOFF
		mAgent.enabled = false;

		//モデル更新（連結ボタンで選択した犬のモデルを反映）
		UpdateModel();

		//ユニット設定
		mUnit.SetUp(this);
		mUnit.ChangeState<UnitState>(UnitState.IDLE);

		//チェーン生成
		if(iIsChain)
		{
			ChainController aPrefabChain = (ChainController)Resources.Load("Objects/Chain", typeof(ChainController));
			mChain = SceneManager.Instantiate<ChainController>(aPrefabChain);
			mChain.SetUp(mUnitPlayer.GetController().transform, GetTransform(), mUnit.GetMoveRange());
		}

	}

	/// <summary>セットアップオンオンローディング</summary>
	public void SetUpOnLoading()
	{
		//コリャイダ枠を消すためレイヤーを変更
		gameObject.layer = (int)Game.Layer.UI;

		// モデル更新モデル作成が必要
		UpdateModel();

		// ループなしロード中モーション再生
		GetMotion().Play("loading000");
	}

	/// <summary>モデル生成用のPlayer情報セットアップ</summary>
	public void SetModelPlayer(Player iPlayer)
	{
		mModelPlayer = iPlayer;
	}

	/// <summary>モデル更新（データ構成完了を前提にしています）</summary>
	public void UpdateModel()
	{
		MotionController aMotionController = GetMotion();

		//モデルが既にある場合は消去
		if (mModel != null)
		{
			//今のモーション状態をセーブしておく
			aMotionController.BackUp();

			//モデル消去
			Destroy(mModel.gameObject);
			mModel = null;
		}

		//Player情報
		Grip aPlayerGrip = Player.GetMyself().GetGrip();

		//パーティ所属ユニットの場合はパーティ所属ユニットの情報から生成
		if (mUnitPlayer != null)
		{
			//プレイヤー接続
			aPlayerGrip = mUnitPlayer.GetPlayer().GetGrip();
		}
		//Player情報セットアップが実施されている場合はその情報で表示
		if (mModelPlayer != null)
		{
			// Later sources override earlier ones: the local player's Grip, then the party unit's
			// player, then a player set by SetModelPlayer, which wins.
			aPlayerGrip = mModelPlayer.GetGrip();
		}

		//犬モデルをロード
		EL_ObjectLinker aLinker = GetComponent<EL_ObjectLinker>();
		aLinker.Object = aPlayerGrip.GetDogResource<Transform>();
		mModel = aLinker.Create();
        // The linker's Object is cleared once the model exists, so the prefab reference is not
        // left on it.
        aLinker.Object = null;

		//モーション情報更新
		aMotionController.SetUp(mModel.GetComponentInChildren<Animation>());

		//顔のデータへの参照を設定
		foreach (Transform aTransform in mModel.GetComponentsInChildren<Transform>())
		{
			// Only the first transform named Dog_Face is used; without one, SetSpine is not
			// called.
			if (aTransform.name == "Dog_Face")
			{
				SetSpine(aTransform);
				break;
			}
		}
	}

	/// <summary>ユニット取得</summary>
	public UnitDog GetUnit()
	{
		return mUnit;
	}

	/// <summary>ナビゲーション取得</summary>
	public NavMeshAgent GetAgent()
	{
		return mAgent;
	}

	/// <summary>ダメージを受けた時（ダメージ計算済み）</summary>
	public override bool OnDamage(out float oDamage, IAttack iAttack)
	{
		// Every hit reports zero damage and false, and the base damage handling is never called.
		oDamage = 0;

		return false;
	}

	/// <summary>現在の攻撃対象となる敵の取得</summary>
	public EnemyController GetTargetEnemy()
	{
		return mTargetEnemy;
	}

	/// <summary>アワーク時刺激</summary>
	protected override void Awake()
	{
		base.Awake();

		//モデル事前設定
		mModel = null;

		//ナビゲーション設定
		mAgent = GetComponent<NavMeshAgent>();

		//変数初期化
		mChain = null;
		mUnit = null;
		mUnitPlayer = null;
		mTargetEnemy = null;
		mModelPlayer = null;

		//アニメーション制御停止
		SetMoveControl(false);
	}

	/// <summary>破棄時刺激</summary>
	void OnDestroy()
	{
		//チェーンの破棄
		if (mChain != null)
		{
			Destroy(mChain.gameObject);
			mChain = null;
		}
	}

	/// <summary>毎フレーム刺激</summary>
	protected override void Update()
	{
		// Nothing runs until SetUp has created the unit, and pausing also skips the base update.
		if (mUnit == null) return;
		if (BattleManager.IsPause()) return;

		//トランスフォーム取得
		Transform aTransform = GetTransform();

		//パーティ情報を取得
		Vector3 aPosition = aTransform.position;
		PlayerController aPlayerController = mUnitPlayer.GetController();
		// With no player controller, the dog works from the world origin.
		Vector3 aPlayerPosition = (aPlayerController != null) ? aPlayerController.transform.position : Vector3.zero;
		float aPlayerRange = mUnit.GetRange();
		float aPlayerMoveRange = mUnit.GetMoveRange();

		//敵対象計算
		if (BattleManager.IsBattle() && !mUnit.IsState<DogState>(DogState.ATTACK))
		{
			//敵の検索を行う
			EnemyManager aEnemyManager = BattleManager.GetEnemyManager();
			// The search centres on the player, not the dog. The whole block is skipped while in
			// ATTACK, so the target holds until that state ends.
			mTargetEnemy = aEnemyManager.GetNearestEnemy(aPlayerPosition);

			//敵を格納するための変数
			Vector3 aEnemyPosition = Vector3.zero;
			if (mTargetEnemy !=  null)
			{
				//敵を取得できたら数値を取得
				aEnemyPosition = mTargetEnemy.transform.position;

				//敵からプレイヤーへの向きを求めて距離が予定値以上なら忘れさせる
				Vector3 aEnemyDistance = aEnemyPosition - aPlayerPosition;
				aEnemyDistance.y = 0;
				// The enemy is dropped when its horizontal distance from the player exceeds the
				// move range plus 2. With a move range of 5, that means beyond 7 units, checked as
				// a squared length against 49.
				float aEnemyDispLength = aPlayerMoveRange + 2;
				if (aEnemyDistance.sqrMagnitude > aEnemyDispLength * aEnemyDispLength)
				{
					mTargetEnemy = null;
				}
			}
			
			//AI以外は強制的に忘れさせる
			if (!GetUnit().IsAI())
			{
				// Only AI-controlled dogs keep a target; others always follow the player.
				mTargetEnemy = null;
			}

			//敵がいる場合のみ攻撃命令、いなければプレイヤー追尾、攻撃範囲内にいれば攻撃モーション、そうでなければ移動
			if (mTargetEnemy != null)
			{
				//攻撃対象に対し移動始め
				if (mAgent.enabled)
				{
					mAgent.SetDestination(aEnemyPosition);
				}

				//敵が攻撃範囲内かのチェック
				Vector3 aEnemyDistance = (aEnemyPosition - aPosition);
				aEnemyDistance.y = 0;
				// Reach is the enemy size minus 0.5, floored at 0, plus the dog's range. Size 1.5
				// and range 1 give 2, so the dog attacks within 2 horizontal units and otherwise
				// runs.
				float aEnemyDispRange = Mathf.Max(mTargetEnemy.GetSize() - 0.5f, 0) + aPlayerRange;
				if (aEnemyDistance.sqrMagnitude <= aEnemyDispRange * aEnemyDispRange)
				{
					//攻撃状態変更
					mUnit.ChangeState<DogState>(DogState.ATTACK);
				}
				else
				{
					//移動モーション設定
					mUnit.ChangeState<UnitState>(UnitState.RUN);
				}
			}
			else
			{
				//プレイヤーを追いかける
				if (mAgent.enabled)
				{
					mAgent.SetDestination(aPlayerPosition);
				}
				Vector3 aPlayerDistance = (aPlayerPosition - aPosition);
				aPlayerDistance.y = 0;
				// Within 2 horizontal units of the player the dog idles; farther away it runs.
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

		//基底処理
		base.Update();
	}
}
