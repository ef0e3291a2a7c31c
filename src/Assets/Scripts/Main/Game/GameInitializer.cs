/*
 * Bootstraps the game from a scene object. Awake clones the configured prefabs on every load. The
 * first Start sets the debug time scale to 1, authenticates achievements and requests FirstScene.
 * A static flag prevents repeats, and the initializer object always destroys itself.
 */
using UnityEngine;

/// <summary>
/// ゲーム初期化クラス
/// </summary>
public class GameInitializer : MonoBehaviour
{
	public Game.Scene FirstScene;
	public UIManager UIManager;
	public GameObject[] Objects;
	
	private static bool sIsInitialize = false;
	
	public static bool IsInitialize()
	{
		return sIsInitialize;
	}
	
	private void Awake()
	{
		if (sIsInitialize)
		{
			// After the first initialization, this scene's UIManager object is destroyed, but
			// Objects are still cloned.
			Destroy(UIManager.gameObject);
		}
		Application.targetFrameRate = 60;
		
		foreach(var lObj in Objects)
		{
			if(lObj == null)
			{
				continue;
			}
			GameObject lObjClone = (GameObject)Instantiate(lObj);
			// Copies the prefab's name so the clone has no "(Clone)" suffix.
			lObjClone.name = lObj.name;
		}
	}
	
	private void Start()
	{
		if(!sIsInitialize)
		{
			GameDebug.SetTimeScale(1.0f);
			
			// 実績の認証を行う
			if (!AchievementManager.IsAuthorized())
			{
				AchievementManager.Authenticate();
			}
			
			SceneManager.RequestScene(FirstScene, true);
			sIsInitialize = true;
		}
		
		Destroy(gameObject);
	}
}
