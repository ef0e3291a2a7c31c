/*
 * Runs one battle scene and exposes its state through null-safe static accessors on the instance
 * stored in Awake. Its order of use is Prepare, which loads the map, menus, player, dog, enemy
 * manager and wave controller over several frames; then Begin, which starts the music and the
 * fight; and finally Finish, which tears it all down. In between, Update adds play time and checks
 * for victory or the player's death. The flags mIsBattle and mReviveQuestion gate the flow: death
 * turns the battle off and asks about reviving, and Revive or Lose answers that question.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BattleManager : MonoBehaviour
{
	private static BattleManager sInstance = null;

	public Vector3 CameraPosition;
	public Vector3 CameraRotation;

	/// <summary>
	/// Shared across battles and created only by ClearPorsions, so ClearPorsions must run before
	/// AddPorsion.
	/// </summary>
	private static List<Porsion> sPorsions;

	public static void ClearPorsions()
	{
		if(null == sPorsions)
		{
			sPorsions = new List<Porsion>();
		}

		sPorsions.Clear();
	}

	public static void AddPorsion(Porsion iPorsion)
	{
		sPorsions.Add(iPorsion);
	}

	public static List<Porsion> GetPorsions()
	{
		return sPorsions;
	}

	private BGM mBGM;

	private Menu_Battle mBattleMenu;
	private UI_VirtualStick mMoveStick;
	private UI_VirtualStick mFireStick;
	private Transform mPlayerHP;
	private PlayerController mPlayer;
	private DogController mDog;
	private EnemyManager mEnemyManager;
	private WaveController mWaveController;
	private Transform mCameraBinder;
	private Transform mBattleStart;

	/// <summary>
	/// Counts successful revives in this battle and is read through GetReviveCount.
	/// </summary>
	private int mReviveCount;
	private bool mIsBattle;
	private bool mIsPause;
	private bool mIsVictory;
	/// <summary>
	/// Battle play time in seconds, which becomes the clear time on victory.
	/// </summary>
	private float mTime;
	private float mDeltaTime;

	private BattleResult mResult;
	private Transform mResultUI;

	/// <summary>
	/// True while the revive menu waits for an answer; Revive and Lose act only when it is set and
	/// the battle is off.
	/// </summary>
	private bool mReviveQuestion;

	/// <summary>
	/// Destroys the singleton's object and drops the static reference, after which the static
	/// getters return their empty values.
	/// </summary>
	public static void Terminate()
	{
		Destroy(sInstance.gameObject);
		sInstance = null;
	}

	public static BattleManager GetInstance()
	{
		return sInstance;
	}

	public static Menu_Battle GetBattleMenu()
	{
		return (sInstance != null) ? sInstance.mBattleMenu : null;
	}

	public static UI_VirtualStick GetMoveStick()
	{
		return (sInstance != null) ? sInstance.mMoveStick : null;
	}

	public static UI_VirtualStick GetFireStick()
	{
		return (sInstance != null) ? sInstance.mFireStick : null;
	}

	public static PlayerController GetPlayer()
	{
		return (sInstance != null) ? sInstance.mPlayer : null;
	}

	public static DogController GetDog()
	{
		return (sInstance != null) ? sInstance.mDog : null;
	}

	public static EnemyManager GetEnemyManager()
	{
		return (sInstance != null) ? sInstance.mEnemyManager : null;
	}

	public static WaveController GetWaveController()
	{
		return (sInstance != null) ? sInstance.mWaveController : null;
	}

	public static Transform GetBattleStart()
	{
		return (sInstance != null) ? sInstance.mBattleStart : null;
	}

	public static int GetReviveCount()
	{
		return (sInstance != null) ? sInstance.mReviveCount : 0;
	}

	public static void SetBattle(bool iIs)
	{
		if(sInstance != null)
		{
			sInstance.mIsBattle = iIs;
		}
	}

	public static bool IsBattle()
	{
		return (sInstance != null) ? sInstance.mIsBattle : false;
	}

	public static bool IsPause()
	{
		return (sInstance != null) ? sInstance.mIsPause : false;
	}

	public static bool IsVictory()
	{
		return (sInstance != null) ? sInstance.mIsVictory : false;
	}

	public static float GetTime()
	{
		return (sInstance != null) ? sInstance.mTime : 0.0f;
	}

	public static float GetDeltaTime()
	{
		return (sInstance != null) ? sInstance.mDeltaTime : 0.0f;
	}

	public static BattleResult GetResult()
	{
		return (sInstance != null) ? sInstance.mResult : null;
	}

	/// <summary>
	/// Does nothing if already paused; otherwise sends a SetPause broadcast to the scene objects
	/// and pauses the game.
	/// </summary>
	public static void Pause()
	{
		if(IsPause())
		{
			return;
		}

		SceneManager.Broadcast("SetPause", true);
		sInstance.mIsPause = true;
		Game.SetPause(true);
	}

	public static void Resume()
	{
		if(!IsPause())
		{
			return;
		}

		SceneManager.Broadcast("SetPause", false);
		sInstance.mIsPause = false;
		Game.SetPause(false);
	}

	/// <summary>
	/// Resumes first so the pause state does not carry into the reloaded battle scene.
	/// </summary>
	public static void Restart()
	{
		Resume();
		SceneManager.RequestScene(Game.Scene.BATTLE, true);
	}

	public static void Exit(Game.Scene iScene)
	{
		Resume();
		SceneManager.RequestScene(iScene, false);
	}

	/// <summary>
	/// Ends the fight with a win. It records the clear time and the remaining HP fraction (30 of
	/// 120 HP gives 0.25) and adds the level's soul reward. It then turns the battle off so Update
	/// stops checking, and starts the victory presentation.
	/// </summary>
	public static void Victory()
	{
		if (!sInstance.mIsBattle)
		{
			return;
		}
		Resume();

		BattleManager aManager = GetInstance();
		aManager.mIsVictory = true;

		BattleResult aResult = sInstance.mResult;
		UnitPlayer aPlayer = sInstance.mPlayer.GetUnit();

		aResult.SetClearTime(sInstance.mTime);
		aResult.SetClearHPRate(aPlayer.GetHP() / aPlayer.GetMaxHP());

		Stage aStage = Stages.GetCurrentStage();
		Stage.Level aLevel = aStage.GetCurrentLevel();
		aResult.AddSoul(aLevel.Soul);

		sInstance.mIsBattle = false;
		sInstance.StartCoroutine(sInstance.VictoryProcess());
	}

	/// <summary>
	/// Acts once per death: it needs a running battle and no pending question, then stops the
	/// battle and opens the revive menu.
	/// </summary>
	public static void BootReviveMenu()
	{
		if(!sInstance.mIsBattle)
		{
			return;
		}

		if(sInstance.mReviveQuestion)
		{
			return;
		}

		Resume();
		sInstance.mIsBattle = false;
		UI_Manager.BootChildMenu(sInstance.mBattleMenu, "Menu_Revive");
		sInstance.mReviveQuestion = true;
	}

	/// <summary>
	/// Answers the revive question with yes: calls Heal with 1.0, adds three seconds of
	/// invincibility, switches the player to the revive state and resumes the battle.
	/// </summary>
	public static void Revive()
	{
		if(sInstance.mIsBattle)
		{
			return;
		}

		if(!sInstance.mReviveQuestion)
		{
			return;
		}

		UnitPlayer aPlayer = sInstance.mPlayer.GetUnit();
		aPlayer.Heal(1.0f);
		aPlayer.SetOverInvincible(3.0f);
		aPlayer.ChangeState<UnitState>(UnitState.REVIVE);
		sInstance.mReviveQuestion = false;
		sInstance.mReviveCount++;
		sInstance.mIsBattle = true;
	}

	/// <summary>
	/// Answers the revive question with no and starts the defeat presentation; the battle stays
	/// off.
	/// </summary>
	public static void Lose()
	{
		if(sInstance.mIsBattle)
		{
			return;
		}

		if(!sInstance.mReviveQuestion)
		{
			return;
		}

		sInstance.StartCoroutine(sInstance.LoseProcess());
		sInstance.mReviveQuestion = false;
	}

	/// <summary>
	/// Applies the gathered rewards only after a win, but always clears the result and saves the
	/// game data.
	/// </summary>
	public static void ReflectResult()
	{
		if(sInstance.mIsVictory)
		{
			sInstance.mResult.ReflectResult();
		}

		sInstance.mResult.ClearResult();
		GameData.Save(true);
	}

	public YieldInstruction Prepare()
	{
		return StartCoroutine(PrepareProcess());
	}

	public YieldInstruction Finish()
	{
		return StartCoroutine(TerminateProcess());
	}

	/// <summary>
	/// Starts the fight unless BootTutorial returns true, in which case mIsBattle stays false.
	/// </summary>
	public void Begin()
	{
		SoundManager.Play(mBGM);
		mBattleMenu.UpdateStatus();
		mBattleStart = UI_Manager.CreateUI<Transform>("UI_BattleStart");
		SoundManager.Play(SE.SYSTEM_OK);

		this.mIsBattle = !TutorialManager.BootTutorial();
	}

	/// <summary>
	/// Stores the singleton first so the static accessors work from here on.
	/// </summary>
	private void Awake()
	{
		sInstance = this;

		this.mBGM = BGM.BATTLE;

		this.mBattleMenu = null;
		this.mMoveStick = null;
		this.mFireStick = null;
		this.mPlayer = null;
		this.mDog = null;
		this.mEnemyManager = null;
		this.mWaveController = null;
		this.mCameraBinder = null;
		this.mBattleStart = null;

		this.mReviveCount = 0;
		this.mIsBattle = false;
		this.mIsPause = false;
		this.mIsVictory = false;
		this.mTime = 0.0f;
		this.mDeltaTime = 0.0f;

		this.mResult = new BattleResult();
		this.mResultUI = null;

		this.mReviveQuestion = false;
	}

	private void Update()
	{
		// Taken before any early return so GetDeltaTime stays current even while paused or outside
		// the battle.
		this.mDeltaTime = Time.deltaTime;

		if(SceneManager.IsChangeScene())
		{
			return;
		}

		if(!IsBattle())
		{
			return;
		}

		if(IsPause())
		{
			return;
		}

		// Time counts only while the battle runs unpaused; battle debug mode still counts it but
		// skips the win and death checks below.
		this.mTime += Time.deltaTime;

		if(GameDebug.IsBattleDebug())
		{
			return;
		}

		// Victory needs all waves finished and no enemies left. It is checked before death, so if
		// both happen in one frame it counts as a win.
		if(mWaveController.IsFinish() && mEnemyManager.GetEnemyCount() == 0)
		{
			Victory();
		}
		else
		if(mPlayer.GetUnit().IsDead())
		{
			BootReviveMenu();
		}
	}

	/// <summary>
	/// Collects every soul and item on the field with Immediate and plays a short slow motion with
	/// the camera pulled in. It then waits until those objects are gone and the victory banner
	/// animation ends before opening the result menu.
	/// </summary>
	private IEnumerator VictoryProcess()
	{
		SoulController[] aSouls = FindObjectsOfType(typeof(SoulController)) as SoulController[];
		if(aSouls != null)
		{
			foreach(SoulController aSoul in aSouls)
			{
				aSoul.Immediate();
			}
		}

		ItemController[] aItems = FindObjectsOfType(typeof(ItemController)) as ItemController[];
		if(aItems != null)
		{
			foreach(ItemController aItem in aItems)
			{
				aItem.Immediate();
			}
		}

		float aDefaultTimeScale = Game.GetTimeScale();
		// Slows time to 0.2 and brings the camera to half its usual offset for 0.4 seconds, then
		// restores both.
		Game.SetTimeScale(0.2f);

		CameraController aCamera = CameraController.GetInstance();
		aCamera.Bind(mCameraBinder, CameraPosition * 0.5f, Quaternion.identity, 0.1f);

		yield return new WaitForSeconds(0.4f);

		Game.SetTimeScale(aDefaultTimeScale);	
		aCamera.Bind(mCameraBinder, CameraPosition, Quaternion.identity, 0.3f);

		mResultUI = UI_Manager.CreateUI<Transform>("UI_Victory00");

		SoundManager.Stop();
		SoundManager.Play(SE.SYSTEM_DONE);

		if(aSouls != null)
		{
			for(int i = 0; i < aSouls.Length; i++)
			{
				// Destroyed Unity objects compare equal to null, so each loop waits until that
				// soul has removed itself.
				while(aSouls[i] != null)
				{
					yield return null;
				}
			}
		}

		if(aItems != null)
		{
			for(int i = 0; i < aItems.Length; i++)
			{
				while(aItems[i] != null)
				{
					yield return null;
				}
			}
		}

		Animation aAnimation = mResultUI.animation;
		while(aAnimation.isPlaying)
		{
			yield return null;
		}

		UI_Manager.BootChildMenu(mBattleMenu, "Menu_ResultVictory");
		Menu_ResultVictory aMenu = UI_Manager.GetMenu<Menu_ResultVictory>("Menu_ResultVictory", false);
		aMenu.SetUp(mResultUI);
	}

	/// <summary>
	/// Shows the defeat banner and game over music, waits for the banner animation, then opens the
	/// lose result menu with that banner.
	/// </summary>
	private IEnumerator LoseProcess()
	{
		mResultUI = UI_Manager.CreateUI<Transform>("UI_Lose00");

		SoundManager.Stop();
		SoundManager.Play(BGM.RESULT_GAMEOVER);

		Animation aAnimation = mResultUI.animation;
		while(aAnimation.isPlaying)
		{
			yield return null;
		}

		UI_Manager.BootChildMenu(mBattleMenu, "Menu_ResultLose");
		Menu_ResultLose aMenu = UI_Manager.GetMenu<Menu_ResultLose>("Menu_ResultLose", false);
		aMenu.SetUp(mResultUI);
	}

	/// <summary>
	/// Builds the battle step by step, yielding between steps to spread the loading over frames.
	/// The order matters: the menu must exist before its sticks are read, the player before the dog
	/// and camera that are placed from it, and the stage level before the wave controller.
	/// </summary>
	private IEnumerator PrepareProcess()
	{
		Stage aStage = Stages.GetCurrentStage();
		Stage.Level aLevel = aStage.GetCurrentLevel();

		yield return MapManager.Load(aStage.MapID);
		mBattleMenu = UI_Manager.GetMenu<Menu_Battle>("Menu_Battle", true);
		yield return null;

		UI_Manager.BootMenu(gameObject, "Menu_Battle");
		yield return null;

		mMoveStick = mBattleMenu.MoveStick;
		mFireStick = mBattleMenu.FireStick;
		this.mPlayerHP = UI_Manager.CreateUI<Transform>("UI_HPGauge_001");
		this.mPlayerHP.GetComponentInChildren<ELEZ_Gauge>().SetUp();

		Transform aResource_Player = PrepareResource("Objects/Player");

		yield return null;
		this.mPlayer = PrepareInstance<PlayerController>(aResource_Player);

		yield return null;
		this.mPlayer.transform.localPosition = MapManager.GetStartPosition();
		this.mPlayer.transform.localScale = aResource_Player.localScale;
		this.mPlayer.SetUp(Player.GetMyself(), mPlayerHP);
		aResource_Player = null;

		yield return null;
		Transform aResource_Dog = PrepareResource("Objects/Dog");
		
		yield return null;
		// The dog starts one unit in front of the player and is turned 180 degrees about the
		// vertical axis.
		this.mDog = PrepareInstance<DogController>(aResource_Dog, mPlayer.GetTransform().localPosition + Vector3.forward);

		yield return null;
		this.mDog.transform.localRotation = Quaternion.Euler(0.0f, 180.0f, 0.0f);
		this.mDog.transform.localScale = aResource_Dog.localScale;
		this.mDog.SetUp(mPlayer.GetUnit(), true);
		aResource_Dog = null;

		yield return null;
		Transform aResource_EnemyManager = PrepareResource("Objects/EnemyManager");

		yield return null;
		this.mEnemyManager = PrepareInstance<EnemyManager>(aResource_EnemyManager);

		yield return null;
		aResource_EnemyManager = null;

		yield return null;
		Transform aResource_WaveController = PrepareResource("Objects/WaveController");

		yield return null;
		this.mWaveController = PrepareInstance<WaveController>(aResource_WaveController);

		yield return null;
		this.mWaveController.SetUp(Waves.GetWave(aLevel.WaveID));
		aResource_WaveController = null;

		yield return null;
		// The binder is parented to the player only to take the player's position and the
		// CameraRotation relative to it. It is then detached so it keeps that rotation, while
		// PositionTracer makes it follow the player's position.
		this.mCameraBinder = (new GameObject("CameraBinder")).transform;
		this.mCameraBinder.parent = mPlayer.transform;
		this.mCameraBinder.localPosition = Vector3.zero;
		this.mCameraBinder.localRotation = Quaternion.Euler(CameraRotation);
		this.mCameraBinder.localScale = Vector3.one;
		this.mCameraBinder.parent = null;
		this.mCameraBinder.gameObject.AddComponent<PositionTracer>().SetTarget(mPlayer.transform);

		CameraController aCamera = CameraController.GetInstance();
		aCamera.Bind(this.mCameraBinder, CameraPosition, Quaternion.identity);
		aCamera.SetArea(MapManager.GetCameraArea());

		yield return new WaitForSeconds(0.1f);

		this.mPlayer.SetDirection(Vector3.back);
		// Frees assets no longer referenced after loading and forces a garbage collection before
		// play starts.
		yield return Resources.UnloadUnusedAssets();
		System.GC.Collect();

		yield return null;
		yield return new WaitForSeconds(0.5f);

		WallManager aWallManager = WallManager.GetInstance();
		if(aWallManager != null)
		{
			aWallManager.SetUp();
		}

		yield return new WaitForSeconds(0.5f);

		SoundManager.Play(mBGM);
		SoundManager.Stop();

		yield return null;
	}

	/// <summary>
	/// Undoes PrepareProcess. It waits for the battle menu and any result or pause menu to close,
	/// and releases the walls and camera. It then destroys the spawned objects one per frame and
	/// resets the victory flag and result for the next battle.
	/// </summary>
	private IEnumerator TerminateProcess()
	{
		mBattleMenu.Terminate();
		while(mBattleMenu.IsBoot())
		{
			yield return null;
		}
		mBattleMenu = null;
		yield return null;

		ELEZ_Menu aMenu = UI_Manager.GetMenu<ELEZ_Menu>("Menu_ResultVictory", false);
		if(aMenu != null)
		{
			while(aMenu.IsBoot())
			{
				yield return null;
			}
		}

		aMenu = UI_Manager.GetMenu<ELEZ_Menu>("Menu_ResultLose", false);
		if(aMenu != null)
		{
			while(aMenu.IsBoot())
			{
				yield return null;
			}
		}

		aMenu = UI_Manager.GetMenu<ELEZ_Menu>("Menu_Pause", false);
		if(aMenu != null)
		{
			while(aMenu.IsBoot())
			{
				yield return null;
			}
		}

		WallManager aWallManager = WallManager.GetInstance();
		if(aWallManager != null)
		{
			aWallManager.Terminate();
		}

		CameraController aCamera = CameraController.GetInstance();
		aCamera.Unbind();
		aCamera.SetArea(null);

		yield return null;
		TerminateInstance(ref mPlayerHP);

		yield return null;
		TerminateInstance<PlayerController>(ref mPlayer);

		yield return null;
		TerminateInstance<DogController>(ref mDog);

		yield return null;
		TerminateInstance<EnemyManager>(ref mEnemyManager);

		yield return null;
		TerminateInstance<WaveController>(ref mWaveController);

		yield return null;

		if(mResultUI != null)
		{
			Destroy(mResultUI.gameObject);
			mResultUI = null;
		}
		UI_Manager.DestroyMenus();

		yield return null;

		mIsVictory = false;
		mResult.ClearResult();
	}

	private Transform PrepareResource(string iResourcePath)
	{
		return Resources.Load(iResourcePath, typeof(Transform)) as Transform;
	}

	private T_TYPE PrepareInstance<T_TYPE>(Transform iResource) where T_TYPE : Component
	{
		return PrepareInstance<T_TYPE>(iResource, iResource.localPosition);
	}

	/// <summary>
	/// Spawns a copy of the resource at the given position with the resource's own local rotation,
	/// and returns the requested component from that copy.
	/// </summary>
	private T_TYPE PrepareInstance<T_TYPE>(Transform iResource, Vector3 iPosition) where T_TYPE : Component
	{
		Transform aInstance = SceneManager.Instantiate<Transform>(iResource, iPosition, iResource.localRotation);
		iResource = null;
		return aInstance.GetComponent<T_TYPE>();
	}

	/// <summary>
	/// Returns early on null, and clears the caller's field through ref so a second call does
	/// nothing.
	/// </summary>
	private void TerminateInstance<T_TYPE>(ref T_TYPE iInstance) where T_TYPE : Component
	{
		if(iInstance == null)
		{
			return;
		}
		Destroy(iInstance.gameObject);
		iInstance = null;
	}
}
