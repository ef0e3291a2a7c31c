// Does Unity's part and no more: builds the first scene (EZ GUI's UIManager with its UI camera, and GameInitializer
// with the boot prefabs), imports the master data into the boot prefabs as the editor does, runs frames of 1/60 s,
// and carries out the commands: wait SECONDS, tap NAME (or A/B, A[N]/B), touch X Y, move X Y, release, key escape,
// screen, quit, and debug (GameDebug.BootDebugMenu(null), standing in for the game's debug button, which is not among
// its files).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

public class GameHost
{
	/// <summary>
	/// The boot prefabs (Resources/Boot/NAME), in the order they must initialise (the master data before GameData, whose Load fills it with the saved values).
	/// </summary>
	private static readonly string[] BOOT_OBJECTS =
	{
		"UI_Manager", "TutorialManager", "Native",
		"GameStrings", "DailyBonuses", "Stages", "Waves", "Blades", "Grips", "Masks", "Robes", "Items", "Skills",
		"Enemies", "Levels", "Porsions", "Helps", "Products", "Weapons",
		"GameData", "SceneManager", "MapManager",
	};

	private static readonly Game.Layer[] UI_LAYERS = { Game.Layer.UI, Game.Layer.UI_IGNORE_RAYCAST, Game.Layer.UI_DROP_TARGET };

	private readonly TextWriter mOutput;

	public GameHost(TextWriter iOutput)
	{
		mOutput = iOutput;
	}

	//============================================================
	// Start
	//============================================================
	/// <summary>
	/// Builds the first scene. Its objects awake at once; the game starts running with the first frame.
	/// </summary>
	public void Boot()
	{
		GameObject[] lObjects = new GameObject[BOOT_OBJECTS.Length];
		for(int i = 0; i < BOOT_OBJECTS.Length; i++)
		{
			// Import runs on the loaded prefab asset itself, so the master data is in place before
			// GameInitializer receives the prefabs through Objects.
			lObjects[i] = (GameObject)Resources.Load("Boot/" + BOOT_OBJECTS[i], typeof(GameObject));
			foreach(Component lComponent in lObjects[i].GetComponents<Component>())
			{
				// The interface has no members, so Import is looked up by name; each such
				// component needs one public parameterless method called Import.
				if(lComponent is EL_IXMLImport) { lComponent.GetType().GetMethod("Import").Invoke(lComponent, null); }
			}
		}

		// The project's physics settings: the UI layers meet nothing.
		for(int lLayer = 0; lLayer < 32; lLayer++)
		{
			foreach(Game.Layer lUILayer in UI_LAYERS) { Physics.IgnoreLayerCollision((int)lUILayer, lLayer, true); }
		}

		GameObject lUI = new GameObject("UIManager");
		lUI.layer = (int)Game.Layer.UI;
		GameObject lCameraObject = new GameObject("UICamera");
		lCameraObject.layer = (int)Game.Layer.UI;
		Camera lCamera = lCameraObject.AddComponent<Camera>();
		lCamera.orthographic = true;
		// Orthographic size is half the view height, so one world unit is one pixel of the based
		// resolution: a height of 640 gives a size of 320.
		lCamera.orthographicSize = UI_Manager.BASED_RESOLUTION.y * 0.5f;
		lCameraObject.transform.parent = lUI.transform;
		lCameraObject.transform.localPosition = new Vector3(0.0f, 0.0f, -500.0f);
		// Awake is not called on an inactive object, so UIManager wakes only at SetActive(true),
		// after uiCameras has been set.
		lUI.SetActive(false);
		UIManager lManager = lUI.AddComponent<UIManager>();
		lManager.uiCameras = new EZCameraSettings[] { new EZCameraSettings { camera = lCamera, mask = Game.GetLayerMask(UI_LAYERS) } };
		lUI.SetActive(true);

		GameObject lStart = new GameObject("GameInitializer");
		// Kept inactive for the same reason: GameInitializer must see FirstScene, UIManager and
		// Objects when it wakes.
		lStart.SetActive(false);
		GameInitializer lInitializer = lStart.AddComponent<GameInitializer>();
		lInitializer.FirstScene = Game.Scene.TITLE;
		lInitializer.UIManager = lManager;
		lInitializer.Objects = lObjects;
		lStart.SetActive(true);
	}

	/// <summary>
	/// Ends the program as Unity does: OnApplicationQuit, then PlayerPrefs are written.
	/// </summary>
	public void Quit()
	{
		Engine.Quit();
	}

	//============================================================
	// Commands
	//============================================================
	/// <summary>
	/// Carries out one command line. False when the program has ended.
	/// </summary>
	public bool Execute(string iLine)
	{
		string[] lWords = iLine.Trim().Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		// A blank line, or one of only spaces and tabs, is no command and runs no frame.
		if(lWords.Length == 0) { return true; }
		try
		{
			switch(lWords[0])
			{
			// Seconds become whole frames: at 1/60 s, wait 0.5 runs 30 frames, and a wait under
			// half a frame runs none.
			case "wait": Step((int)Math.Round(ParseFloat(lWords[1]) / Engine.FRAME_SECONDS)); break;
			case "tap":
				if(lWords.Length < 2) { throw new FormatException("tap needs a button name"); }
				// Cut from the line, not the words, so the name may hold spaces; Substring(4)
				// drops "tap" and the one whitespace after it.
				Tap(iLine.Trim().Substring(4).Trim());
				Step(1);
				break;
			case "touch": Engine.BeginTouch(ParseFloat(lWords[1]), ParseFloat(lWords[2])); Step(1); break;
			case "move": Engine.MoveTouch(ParseFloat(lWords[1]), ParseFloat(lWords[2])); Step(1); break;
			case "release": Engine.EndTouches(); Step(1); break;
			case "key":
				if(lWords[1] != "escape") { throw new FormatException("only 'key escape' is known"); }
				Engine.PressKey(KeyCode.Escape);
				Step(1);
				break;
			case "debug": GameDebug.BootDebugMenu(null); Step(1); break;
			case "screen": PrintScreen(); break;
			case "quit": Quit(); return false;
			default: mOutput.WriteLine("unknown command: " + lWords[0]); break;
			}
		}
		catch(Exception lException) when (lException is FormatException || lException is IndexOutOfRangeException)
		{
			// Missing arguments and bad numbers are reported and the host goes on; other
			// exceptions pass through.
			mOutput.WriteLine("bad command: " + iLine.Trim() + " (" + lException.Message + ")");
		}
		// The game may ask to quit during any command's frames; the host then quits and stops
		// reading commands.
		if(Engine.IsQuitRequested)
		{
			Quit();
			return false;
		}
		return true;
	}

	private static float ParseFloat(string iText)
	{
		return float.Parse(iText, CultureInfo.InvariantCulture);
	}

	private void Step(int iFrames)
	{
		for(int i = 0; i < iFrames && !Engine.IsQuitRequested; i++) { Engine.Step(); }
	}

	/// <summary>
	/// Taps the active button named iName (or whose path ends with iName, "A/B", "A[2]/B"); the enabled and newest one first.
	/// </summary>
	private void Tap(string iName)
	{
		UIButton lFound = null;
		foreach(UIButton lButton in UnityEngine.Object.FindObjectsOfType(typeof(UIButton)))
		{
			if(!IsPath(lButton.transform, iName)) { continue; }
			// An enabled button replaces any earlier one, a disabled one only another disabled
			// one; among equals the last one found wins.
			if(lFound == null || lButton.controlIsEnabled || !lFound.controlIsEnabled) { lFound = lButton; }
		}
		if(lFound == null)
		{
			mOutput.WriteLine("tap " + iName + ": no such button");
			return;
		}
		if(!lFound.Tap()) { mOutput.WriteLine("tap " + iName + ": the button is disabled"); }
	}

	private static bool IsPath(Transform iTransform, string iPath)
	{
		string[] lParts = iPath.Split('/');
		// Parts are matched from the last one up through the parents, so only the end of the
		// hierarchy must match; a path longer than the hierarchy fails.
		for(int i = lParts.Length - 1; i >= 0; i--, iTransform = iTransform.parent)
		{
			if(iTransform == null || !IsName(iTransform, lParts[i])) { return false; }
		}
		return true;
	}

	/// <summary>
	/// A name (names may hold brackets, as "SkillSlot[0]"), or "Name[N]": the N-th (from 1) of the objects of that name
	/// under the same parent, as in a list of items.
	/// </summary>
	private static bool IsName(Transform iTransform, string iName)
	{
		int lBracket = iName.IndexOf('[');
		// An exact name is tried first, so a name holding brackets matches as it stands before any
		// [N] is read as an index.
		if(iTransform.name == iName || lBracket < 0 || !iName.EndsWith("]")) { return iTransform.name == iName; }
		string lName = iName.Substring(0, lBracket);
		if(iTransform.name != lName || iTransform.parent == null) { return false; }
		int lCount = 0;
		// Counts the siblings of that name in child order, up to and including this one, starting
		// from 1.
		foreach(Transform lSibling in iTransform.parent)
		{
			if(lSibling.name == lName) { lCount++; }
			if(lSibling == iTransform) { break; }
		}
		// The text between the brackets must equal the count, so "Item[02]" and "Item[x]" never
		// match.
		return lCount.ToString(CultureInfo.InvariantCulture) == iName.Substring(lBracket + 1, iName.Length - lBracket - 2);
	}

	//============================================================
	// Screen
	//============================================================
	/// <summary>
	/// The scene, the booted menus, the sound, the banner ad, the achievements sign-in, the buttons that can be tapped and
	/// every shown text.
	/// </summary>
	private void PrintScreen()
	{
		StringBuilder lText = new StringBuilder();
		lText.Append("scene: ").Append(SceneManager.GetInstance() == null ? "(none)" : SceneManager.GetCurrentScene().ToString());
		if(SceneManager.GetInstance() != null && SceneManager.IsChangeScene()) { lText.Append(" (changing)"); }
		lText.AppendLine();

		List<string> lMenus = new List<string>();
		foreach(ELEZ_Menu lMenu in UnityEngine.Object.FindObjectsOfType(typeof(ELEZ_Menu)))
		{
			if(lMenu.IsBoot() || lMenu is UI_Loading) { lMenus.Add(lMenu.name); }
		}
		lText.Append("menus: ").AppendLine(string.Join(", ", lMenus));
		lText.Append("bgm: ").Append(SoundManager.GetCurrentBGM()).AppendLine(SoundManager.IsPlayingBGM() ? " (playing)" : " (stopped)");
		lText.Append("volume: BGM ").Append(SoundManager.GetVolumeBGM().ToString("0.##", CultureInfo.InvariantCulture))
			.Append(", SE ").AppendLine(SoundManager.GetVolumeSE().ToString("0.##", CultureInfo.InvariantCulture));
		lText.Append("banner ad: ").AppendLine(AndroidJNI.IsBannerShown ? "shown" : "hidden");
		lText.Append("sign-in: ").Append(AchievementManager.IsAuthorized() ? "signed in" : "not signed in");
		lText.Append(" (asks: ").Append(AchievementManager.AuthenticateCount).AppendLine(")");

		List<string> lButtons = new List<string>();
		foreach(UIButton lButton in UnityEngine.Object.FindObjectsOfType(typeof(UIButton)))
		{
			if(lButton.controlIsEnabled) { lButtons.Add(lButton.name); }
		}
		lText.Append("buttons: ").AppendLine(string.Join(", ", lButtons));

		lText.AppendLine("text:");
		foreach(SpriteText lSprite in UnityEngine.Object.FindObjectsOfType(typeof(SpriteText)))
		{
			if(lSprite.IsHidden() || string.IsNullOrEmpty(lSprite.Text)) { continue; }
			lText.Append("  ").Append(GetPath(lSprite.transform)).Append(": ").AppendLine(lSprite.Text.Replace("\n", "\\n"));
		}
		// A UI_String spells its string with one character object (named after its character) under each locator, the last first.
		foreach(UI_String lString in UnityEngine.Object.FindObjectsOfType(typeof(UI_String)))
		{
			StringBuilder lSpelt = new StringBuilder();
			for(int i = lString.Locators.Length - 1; i >= 0; i--)
			{
				// Instantiated characters carry a "(Clone)" suffix, which is removed so only the
				// character is shown.
				foreach(Transform lCharacter in lString.Locators[i]) { lSpelt.Append(lCharacter.name.Replace("(Clone)", string.Empty)); }
			}
			if(lSpelt.Length > 0) { lText.Append("  ").Append(GetPath(lString.transform)).Append(": ").AppendLine(lSpelt.ToString()); }
		}
		mOutput.Write(lText.ToString());
	}

	/// <summary>
	/// The path of an object below its menu (or its root).
	/// </summary>
	private static string GetPath(Transform iTransform)
	{
		string lPath = iTransform.name;
		for(Transform lParent = iTransform.parent; lParent != null; lParent = lParent.parent)
		{
			lPath = lParent.name + "/" + lPath;
			// The menu's own name is kept as the first part; with no menu above, the path runs to
			// the root.
			if(lParent.GetComponent<ELEZ_Menu>() != null) { break; }
		}
		return lPath;
	}
}
