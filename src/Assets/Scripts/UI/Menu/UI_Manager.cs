/*
 * Holds static UI state for the scene: the root transform, the UI camera, a name-keyed menu cache,
 * the loading screen and the escape button action, all set by Initialize and Start. GetMenu and
 * CreateUI find menus or instantiate them from Resources under "UIs/<name>", and the Boot methods
 * show them with the DIALOG_* button codes. Start stretches the root horizontally by the screen
 * aspect against the 800x480 base, and CreateUI passes that factor to each new instance's UI_IBase
 * components. Initialize and Start must therefore run before the static helpers are used.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(ELEZ_ButtonAction))]
public class UI_Manager : Singleton<UI_Manager>
{
	// 変数(static)
	public static readonly Vector2 BASED_RESOLUTION = new Vector2(800, 480);
	public static readonly Vector2 AD_VIEW_SIZE = new Vector2(480, 72);

	public const int DIALOG_CANCEL = 0;
	public const int DIALOG_OK     = 1;
	public const int DIALOG_YES    = 2;
	public const int DIALOG_NO     = 3;

	private const string UI_RESOURCE_PATH_FORMAT = "UIs/{0}";

	private static Transform sTransform = null;
	private static Camera sUICamera = null;
	/// <summary>
	/// Keys are menu names; a key can map to null after a lookup made without creation.
	/// </summary>
	private static Dictionary<string, ELEZ_Menu> sMenuMap = null;
	private static UI_Loading sLoadingUI = null;
	/// <summary>
	/// Passed as the pressed button when escape is dispatched; Initialize gives it the ESCAPE type.
	/// </summary>
	private static ELEZ_ButtonAction sEscapeAction = null;
	private static bool sIsQuitDialogEnable = false;

	// 変数
	[SerializeField] public string LoadingUIName      = "UI_Loading";
	[SerializeField] public string CommonDialogName   = "Dialog_Common";
	[SerializeField] public string QuitDialogName     = "Dialog_Quit";
	[SerializeField] public string PurchaseDialogName = "Dialog_Purchase";
	[SerializeField] public string TutorialDialogName = "Dialog_Tutorial";
	[SerializeField] public string QuitDialogMessageID = "System_QuitMessage";

	// プロパティ(static)
	public static Camera GetUICamera()
	{
		return(sUICamera);
	}

	public static bool IsBootPurchaseDialog()
	{
		// Looks up without creating, so an absent dialog counts as not booted.
		ELEZ_Dialog lDialog = GetMenu<ELEZ_Dialog>(UI_Manager.GetInstance().PurchaseDialogName, false);
		return((lDialog != null) && lDialog.IsBoot());
	}

	public static bool BootPurchaseDialog(GameObject iResumeObject, string iMessage)
	{
		ELEZ_Dialog lDialog = GetMenu<ELEZ_Dialog>(UI_Manager.GetInstance().PurchaseDialogName, true);
		if(lDialog == null)
		{
			return(false);
		}
		// An already shown dialog is left as it is, and the call reports false.
		if(lDialog.IsBoot())
		{
			return(false);
		}

		int[] lButtons = { UI_Manager.DIALOG_OK };
		if(!lDialog.SetUp(iMessage, lButtons))
		{
			return(false);
		}

		lDialog.Boot(iResumeObject);
		return(true);
	}

	public static bool BootTutorialDialog(GameObject iResumeObject, string iMessage)
	{
		Dialog_Tutorial lDialog = GetMenu<Dialog_Tutorial>(UI_Manager.GetInstance().TutorialDialogName, true);
		if(lDialog == null)
		{
			return(false);
		}
		if(lDialog.IsBoot())
		{
			return(false);
		}

		if(!lDialog.SetUp(iMessage))
		{
			return(false);
		}

		lDialog.Boot(iResumeObject);
		return(true);
	}

	public static void SetQuitDialogEnable(bool iIs)
	{
		sIsQuitDialogEnable = iIs;
	}

	public static bool IsQuitDialogEnable()
	{
		return(sIsQuitDialogEnable);
	}

	public static void DispatchEscape()
	{
		// Open menus are copied out first so that handlers adding or removing menus do not disturb
		// the dictionary enumeration. Only booted and enabled menus receive escape, and the
		// loading screen gets it afterwards.
		ELEZ_Menu[] lMenus = new ELEZ_Menu[sMenuMap.Count];
		int lCount = 0;
		foreach(ELEZ_Menu lMenu in sMenuMap.Values)
		{
			if(lMenu == null){ continue; }

			if(!lMenu.IsBoot()  ){ continue; }
			if(!lMenu.IsEnable()){ continue; }

			lMenus[lCount++] = lMenu;
		}

		foreach(ELEZ_Menu lMenu in lMenus)
		{
			if(lMenu == null){ continue; }
			lMenu.OnButtonPressed(sEscapeAction);
		}

		if(sLoadingUI != null)
		{
			sLoadingUI.OnButtonPressed(sEscapeAction);
		}
	}

	public static bool BootQuitDialog(GameObject iResumeObject)
	{
		// Returns false without showing anything while quit dialogs are disabled.
		if(!sIsQuitDialogEnable){ return(false); }

		string lMessage = GameStrings.GetString(UI_Manager.GetInstance().QuitDialogMessageID);
		ELEZ_Dialog lDialog = GetMenu<ELEZ_Dialog>(UI_Manager.GetInstance().QuitDialogName, true);
		if(lDialog == null)
		{
			return(false);
		}

		int[] lButtons = { UI_Manager.DIALOG_YES, UI_Manager.DIALOG_NO };
		if(!lDialog.SetUp(lMessage, lButtons))
		{
			return(false);
		}

		lDialog.Boot(iResumeObject);
		return(true);
	}

	public static bool BootCommonDialogOK(GameObject iResumeObject, string iMessage)
	{
		return(BootCommonDialog(iResumeObject, iMessage, new int[] { DIALOG_OK }));
	}

	public static bool BootCommonDialogYesNo(GameObject iResumeObject, string iMessage)
	{
		return(BootCommonDialog(iResumeObject, iMessage, new int[] { DIALOG_YES, DIALOG_NO }));
	}

	public static bool BootCommonDialog(GameObject iResumeObject, string iMessage,
			params int[] iButtons)
	{
		ELEZ_Dialog lDialog = GetMenu<ELEZ_Dialog>(UI_Manager.GetInstance().CommonDialogName, true);
		if(lDialog == null)
		{
			return(false);
		}

		if(!lDialog.SetUp(iMessage, iButtons))
		{
			return(false);
		}

		lDialog.Boot(iResumeObject);
		return(true);
	}

	public static bool BootMenu(GameObject iResumeObject, string iName)
	{
		ELEZ_Menu lMenu = GetMenu<ELEZ_Menu>(iName, true);
		if(lMenu == null){ return(false); }
		if(lMenu.IsBoot() ){ return(false); }

		lMenu.Boot(iResumeObject);
		return(true);
	}

	public static bool BootChildMenu(ELEZ_Menu iMenu, string iName)
	{
		ELEZ_Menu lMenu = GetMenu<ELEZ_Menu>(iName, true);
		if(lMenu == null){ return(false); }
		if(lMenu.IsBoot() ){ return(false); }

		iMenu.BootChild(lMenu);
		return(true);
	}

	public static void DestroyMenus()
	{
		string[] lKeys = new string[sMenuMap.Count];
		int lCount = 0;
		foreach(KeyValuePair<string, ELEZ_Menu> lMap in sMenuMap)
		{
			// Only menus that are not booted are destroyed. Their keys are removed after the loop,
			// because a dictionary cannot change while it is being enumerated, and null entries
			// remain in the map.
			if((lMap.Value != null) && !lMap.Value.IsBoot())
			{
				if(lMap.Value != null){ Destroy(lMap.Value.gameObject); }
				lKeys[lCount] = lMap.Key;
				lCount++;
			}
		}
		for(int i = 0; i < lCount; i++)
		{
			sMenuMap.Remove(lKeys[i]);
		}
	}

	public static void UpdateStatusAll()
	{
		foreach(ELEZ_Menu lMenu in sMenuMap.Values)
		{
			if(lMenu == null){ continue; }
			// DontRequireReceiver lets menus without an UpdateStatus method pass silently.
			lMenu.gameObject.SendMessage("UpdateStatus", SendMessageOptions.DontRequireReceiver);
		}
	}

	public static bool IsBetweenEnabledUI(Vector2 iPosition)
	{
		Ray lRay = sUICamera.ScreenPointToRay(iPosition);
		// Both UI layers are in the mask, but only a nearest hit on the UI layer counts. An
		// ignore-raycast collider in front of a UI collider therefore makes this return false.
		LayerMask lMask = Game.GetLayerMask(Game.Layer.UI, Game.Layer.UI_IGNORE_RAYCAST);

		RaycastHit lHit;
		if(Physics.Raycast(lRay, out lHit, float.PositiveInfinity, lMask))
		{
			if(lHit.collider.gameObject.layer == (int)Game.Layer.UI)
			{
				return(true);
			}
		}
		return(false);
	}

	public static bool IsBetweenUI(Vector2 iPosition)
	{
		Ray lRay = sUICamera.ScreenPointToRay(iPosition);
		LayerMask lMask = Game.GetLayerMask(Game.Layer.UI);
		// True when any UI-layer collider lies under the point.
		return(Physics.Raycast(lRay, float.PositiveInfinity, lMask));
	}

	/// <summary>
	/// Converts screen pixels to base-resolution coordinates centred on the screen. On a 1280x720
	/// screen, (1280, 720) maps to (400, 240) and the centre maps to (0, 0).
	/// </summary>
	public static Vector2 ConvertToGame(Vector2 iRealPoint)
	{
		Vector2 lPoint = iRealPoint;
		lPoint.x -= Screen.width  * 0.5f;
		lPoint.y -= Screen.height * 0.5f;
		lPoint.x /= Screen.width;
		lPoint.y /= Screen.height;
		lPoint.x *= BASED_RESOLUTION.x;
		lPoint.y *= BASED_RESOLUTION.y;
		return(lPoint);
	}

	public static T_TYPE GetMenu<T_TYPE>(string iName, bool iIsCreate) where T_TYPE : ELEZ_Menu
	{
		// A missing name is recorded with a null value even when iIsCreate is false.
		if(!sMenuMap.ContainsKey(iName))
		{
			sMenuMap.Add(iName, null);
		}

		ELEZ_Menu lMenu = sMenuMap[iName];
		if((lMenu == null) && iIsCreate)
		{
			lMenu = CreateUI<T_TYPE>(iName);
			sMenuMap[iName] = lMenu;
		}

		// Returns null when the cached menu is not of the requested type.
		return(lMenu as T_TYPE);
	}

	public static void StartLoadingUI()
	{
		// Only one loading screen exists at a time; a second start is ignored until
		// FinishLoadingUI destroys the first.
		if(sLoadingUI != null){ return; }

		sLoadingUI = CreateUI<UI_Loading>(UI_Manager.GetInstance().LoadingUIName);
	}

	public static UI_Loading GetLoadingUI()
	{
		return(sLoadingUI);
	}

	public static void FinishLoadingUI()
	{
		if(sLoadingUI == null){ return; }

		Destroy(sLoadingUI.gameObject);
		sLoadingUI = null;
	}

	public static void ResolutionAdjustment()
	{
		Vector3 lScale = Vector3.one;
		// Only x is scaled, by the screen aspect over the base aspect 800/480. For example,
		// 1280x720 gives 1.778 / 1.667, about 1.067.
		lScale.x = (float)Screen.width / (float)Screen.height / (BASED_RESOLUTION.x / BASED_RESOLUTION.y);
		sTransform.localScale = lScale;

		CallResolutionAdjustments(sTransform);
	}

	public static T_TYPE CreateIfUI<T_TYPE>(string iName) where T_TYPE : Component
	{
		return(CreateIfUI<T_TYPE>(sTransform, iName));
	}

	public static T_TYPE CreateUI<T_TYPE>(string iName) where T_TYPE : Component
	{
		return(CreateUI<T_TYPE>(sTransform, iName));
	}

	public static T_TYPE CreateIfUI<T_TYPE>(Transform iParent, string iName) where T_TYPE : Component
	{
		// The checking variant returns null silently for a missing resource; the other logs an
		// error first.
		return(CreateUI<T_TYPE>(iParent, iName, true));
	}

	public static T_TYPE CreateUI<T_TYPE>(Transform iParent, string iName) where T_TYPE : Component
	{
		return(CreateUI<T_TYPE>(iParent, iName, false));
	}

	private static T_TYPE CreateUI<T_TYPE>(Transform iParent, string iName, bool iIsCheck) where T_TYPE : Component
	{
		Transform lSource = GetResource<Transform>(iName);
		if(lSource == null)
		{
			if(!iIsCheck){ Debug.LogError(string.Format("CreateUI is not found. [{0}]", iName)); }
			return(null);
		}

		// Local position, rotation and scale are copied back after reparenting, so the instance
		// sits under its parent as the prefab was authored.
		Transform lTransform = (Transform)Instantiate(lSource);
		lTransform.name = lSource.name;
		lTransform.parent = iParent;
		lTransform.localPosition = lSource.localPosition;
		lTransform.localRotation = lSource.localRotation;
		lTransform.localScale = lSource.localScale;

		// New instances get the root's current factor, so they match the present aspect.
		CallResolutionAdjustments(lTransform);

		return(lTransform.GetComponent<T_TYPE>());
	}

	private static void CallResolutionAdjustments(Transform iTransform)
	{
		// Reads the factor from the root's x scale, which ResolutionAdjustment sets.
		float lResolution = sTransform.localScale.x;

		// Inactive children are included too.
		foreach(Component lComponent in iTransform.GetComponentsInChildren<Component>(true))
		{
			UI_IBase lI = lComponent as UI_IBase;
			if(lI != null)
			{
				lI.OnResolutionAdjustment(lResolution);
			}
		}
	}

	// メソッド
	protected override void Initialize()
	{
		sTransform = transform;
		sUICamera = null;
		sMenuMap = new Dictionary<string, ELEZ_Menu>();
		sLoadingUI = null;
		sEscapeAction = GetComponent<ELEZ_ButtonAction>();
		sIsQuitDialogEnable = false;

		foreach(ELEZ_Menu lMenu in transform.GetComponentsInChildren<ELEZ_Menu>())
		{
			// Menus already placed under the manager are registered by GameObject name; a later
			// duplicate name overwrites the earlier entry.
			sMenuMap[lMenu.name] = lMenu;
		}

		sEscapeAction.Type = ELEZ_ButtonAction.SystemType.ESCAPE;
	}

	private void Start()
	{
		// Takes the first camera of the UIManager instance and sorts it orthographically; the
		// raycast helpers need this camera set.
		sUICamera = UIManager.instance.uiCameras[0].camera;
		sUICamera.transparencySortMode = TransparencySortMode.Orthographic;
		ResolutionAdjustment();
	}

	private static T_TYPE GetResource<T_TYPE>(string iName) where T_TYPE : Component
	{
		return((T_TYPE)Resources.Load(GetResourcePath(iName), typeof(T_TYPE)));
	}

	private static string GetResourcePath(string iName)
	{
		return(string.Format(UI_RESOURCE_PATH_FORMAT, iName));
	}
}
