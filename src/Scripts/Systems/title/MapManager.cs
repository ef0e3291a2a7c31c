/*
 * Keeps one map scene loaded under this manager's transform and caches the map's start point,
 * camera bounds and numbered enemy spawn capsules. Load either reactivates the current map's
 * children one per frame or, for a different ID, runs ChangeMapProcess. ChangeMapProcess clears
 * the caches, destroys the old map, parks the root objects carrying EL_SingletonBase or UIManager
 * while the "Map_NNN" scene loads, reparents the new scene's roots under this transform, and
 * additively loads "Main". It then scans the map by object name to fill the caches and attach
 * gimmick components. The static getters read these caches, so they only return map data once a
 * change has finished.
 */
using System.Collections.Generic;
using UnityEngine;

//! マネージャ
public class MapManager : Singleton<MapManager>
{
	//! マップIDの定義(xxx.yyyの整数XXXが一致)
	public const int ID_TITLE = 1;
	public const int ID_STAGE_SELECT = 100;
	public const int ID_CREDIT = 101;

	//! 変数群
	private static int sCurrentMapID;
	private static Transform sStartPosition;
	private static BoxCollider sCameraArea;
	private static Dictionary<int, CapsuleCollider> sEnemyAreaMap;
	private static Transform sTransform = null;

	//! read only
	public static YieldInstruction Load ( int iMapID ) { return GetInstance().StartCoroutine(GetInstance().LoadProcess(iMapID)); }
	public static YieldInstruction Release () { return GetInstance().StartCoroutine(GetInstance().ReleaseProcess()); }
	/// <summary>
	/// Needs a loaded map with a "StartPosition" object, because this field is null from the start
	/// of a map change until the final name scan.
	/// </summary>
	public static Vector3 GetStartPosition () { return sStartPosition.position; }
	public static BoxCollider GetCameraArea () { return sCameraArea; }
	/// <summary>
	/// IDs come from the numeric child names under "EnemyAreas". An unknown ID returns null.
	/// </summary>
	public static CapsuleCollider GetEnemyArea ( int iID ) { return sEnemyAreaMap.ContainsKey(iID) ? sEnemyAreaMap[iID] : null; }
	public static Vector3 GetEnemyPosition ( int iID )
	{
		CapsuleCollider aCapsule = GetEnemyArea(iID);
		if ( aCapsule == null ) return Vector3.zero;

		Transform aTransform = aCapsule.transform;
		Vector3 aPosition = aTransform.position;
		float aLength = aCapsule.height * 0.5f;

		Vector3 aAxis = Vector3.zero;
		// The capsule direction values 0, 1 and 2 select the local X, Y and Z axis.
		switch ( aCapsule.direction ) {
		case 0: aAxis = Vector3.right; break;
		case 1: aAxis = Vector3.up; break;
		case 2: aAxis = Vector3.forward; break;
		}

		// Picks a random point on the capsule's axis line, rotated into world space. For example,
		// height 4 gives an offset between -2 and 2 along that axis from the transform position.
		aPosition += aTransform.rotation * ( aAxis * Random.Range(-aLength,aLength) );
		return aPosition;
	}

    //====================================================================================================
	/*!
	@brief 初期化
	*/
	protected override void Initialize ()
	{
		sTransform = transform;
		sCurrentMapID = 0;
		sEnemyAreaMap = new Dictionary<int,CapsuleCollider>();
	}


    //====================================================================================================
	/*!
	@brief 読込処理
	*/
	private System.Collections.IEnumerator LoadProcess ( int iMapID )
	{
		// For the same map, each direct child is reactivated with one frame between children,
		// undoing ReleaseProcess.
		if ( iMapID == sCurrentMapID ) {
			foreach ( Transform aTransform in sTransform ) {
				aTransform.gameObject.SetActiveRecursively(true);
				yield return null;
			}
		} else {
			yield return ChangeMap(iMapID);
		}
	}


    //====================================================================================================
	/*!
	@brief 解放処理
	*/
	private System.Collections.IEnumerator ReleaseProcess ()
	{
		foreach ( Transform aTransform in sTransform ) {
			aTransform.gameObject.SetActiveRecursively(false);
			yield return null;
		}
	}

    //====================================================================================================
	/*!
	@brief マップ切替
	@param iMapID 切替先のマップID
	*/
	public YieldInstruction ChangeMap ( int iMapID )
	{
		return StartCoroutine(ChangeMapProcess(iMapID));
	}

    //====================================================================================================
	/*!
	@brief マップ切替処理
	@param iMapID 切替先のマップID
	*/
	private System.Collections.IEnumerator ChangeMapProcess ( int iMapID )
	{
		sStartPosition = null;
		sCameraArea = null;
		sEnemyAreaMap.Clear();

		// コモンを除いてマップの中身を破棄してしまう
		while ( sTransform.childCount > 0 ) {
			Destroy(sTransform.GetChild(0).gameObject);
			yield return null;
		}

		Transform aSceneRoot = new GameObject("SceneRoot").transform;
		// The holding root survives the level load, so the objects placed under it are carried
		// across.
		DontDestroyOnLoad(aSceneRoot.gameObject);
		yield return null;

		// 今あるシーンの中身を一時的に移し替え
		foreach ( Transform aTransform in FindObjectsOfType(typeof(Transform)) ) {
			if ( aTransform == aSceneRoot ) continue;
			// Only top-level objects are handled. Those without EL_SingletonBase or UIManager are
			// destroyed, and the rest survive by being moved under the holding root.
			if ( aTransform.parent == null ) {
				if ( aTransform.GetComponent<EL_SingletonBase>() == null && aTransform.GetComponent<UIManager>() == null ) {
					Destroy(aTransform.gameObject);
				} else {
					aTransform.parent = aSceneRoot;
				}
			}
		}
		yield return null;

		// 次のレベルを読み込み
		string aSceneName = string.Format("Map_{0:000}",iMapID);
		yield return Application.LoadLevelAsync(aSceneName);

		// 2重にならないように退避先のRootを戻す
		foreach ( Transform aTransform in FindObjectsOfType(typeof(Transform)) ) {
			// Top-level objects from the newly loaded scene become children of this manager, which
			// is what the later name scan searches. Parked objects return to the top level.
			if ( aTransform.parent == null ) {
				aTransform.parent = sTransform;
			} else if ( aTransform.parent == aSceneRoot ) {
				aTransform.parent = null;
			}
		}
		yield return null;

		// 退避させていたものを破棄
		Destroy(aSceneRoot.gameObject);
		yield return null;

		// Mainシーンを追加で開く
		yield return Application.LoadLevelAdditiveAsync("Main");
		yield return null;

		// Main用以外のカメラは位置を引き継いで破棄する
		Transform aCameraController = CameraController.GetInstance().transform;
		Transform aMainCamera = CameraController.GetInstance().MainCamera;
		// Each extra camera tagged MainCamera hands its pose to the camera controller and is then
		// destroyed. Parenting the controller under that camera with a zero local pose copies the
		// camera's world pose, and restoring the old parent keeps that world pose.
		foreach ( GameObject aCamera in GameObject.FindGameObjectsWithTag("MainCamera") ) {
			if ( aCamera == aMainCamera.gameObject ) continue;
			Transform aParent = aCameraController.parent;
			aCameraController.parent = aCamera.transform;
			aCameraController.localPosition = Vector3.zero;
			aCameraController.localRotation = Quaternion.identity;
			aCameraController.parent = aParent;
			Destroy(aCamera);
			yield return null;
		}
		yield return null;

		// コモンを除いて中の要素を取得
		foreach ( Transform aTransform in sTransform.GetComponentsInChildren<Transform>() ) {
			if ( aTransform.name == "StartPosition" ) sStartPosition = aTransform;
			if ( aTransform.name == "CameraArea" ) sCameraArea = aTransform.GetComponent<BoxCollider>();
			if ( aTransform.name == "EnemyAreas" ) {
				foreach ( Transform aChild in aTransform ) {
					// Child names must parse as integers, and repeated names fail because
					// Dictionary.Add rejects duplicate keys.
					sEnemyAreaMap.Add ( int.Parse(aChild.name), aChild.GetComponent<CapsuleCollider>() );
				}
			}
			// The length check needs text after the prefix, so an object named exactly
			// "RockLight_" gets no gimmick. The same rule applies to "Mushroom_".
			if ( aTransform.name.Length > "RockLight_".Length && aTransform.name.Substring(0,"RockLight_".Length) == "RockLight_" ) {
				aTransform.gameObject.AddComponent<MapGimmick_RockLight>();
			}
			if ( aTransform.name.Length > "Mushroom_".Length && aTransform.name.Substring(0,"Mushroom_".Length) == "Mushroom_" ) {
				aTransform.gameObject.AddComponent<MapGimmick_Mushroom>();
			}
			if ( aTransform.name == "Damage" ) {
				aTransform.gameObject.AddComponent<MapGimmick_Damage>();
			}
			if ( aTransform.name == "WarpPotal" ) {
				Transform aStart = aTransform.Find("Start");
				Transform aGoal = aTransform.Find("Goal");
				// A warp is built only when both "Start" and "Goal" children exist, and the
				// component goes on Start with Goal as its destination.
				if ( aStart != null && aGoal != null ) {
					aStart.gameObject.AddComponent<MapGimmick_WarpPotal>().SetUp(aGoal);
				}
			}
		}
		yield return null;

		// マップの更新
		sCurrentMapID = iMapID;
	}
}
