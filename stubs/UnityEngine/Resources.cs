// Stand-in for Unity 4's UnityEngine.Resources and TextAsset: prefab files (src/Assets/Resources/<path>.prefab),
// XML/text assets (<path>.xml or .txt), and a blank placeholder for art that is missing.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		internal string mText = string.Empty;

		public string text { get { return mText; } }
	}

	public sealed class Resources
	{
		private static readonly Dictionary<string, Object> sAssets = new Dictionary<string, Object>();

		public static Object Load(string path, Type systemTypeInstance)
		{
			if(systemTypeInstance == typeof(TextAsset)) { return LoadText(path); }
			Object lAsset;
			if(!sAssets.TryGetValue(path, out lAsset))
			{
				string lFile = Path.Combine(Engine.ResourcesPath, path + ".prefab");
				// A missing prefab file gives a cached blank placeholder, whereas Unity's
				// Resources.Load returns null for a path it cannot find.
				lAsset = File.Exists(lFile) ? PrefabLoader.LoadAsset(lFile) : PrefabLoader.CreatePlaceholder(Path.GetFileName(path));
				sAssets[path] = lAsset;
			}
			GameObject lObject = (GameObject)lAsset;
			if(systemTypeInstance == typeof(GameObject) || systemTypeInstance == typeof(Object)) { return lObject; }
			if(!typeof(Component).IsAssignableFrom(systemTypeInstance)) { return null; }
			Component lComponent = lObject.GetComponent(systemTypeInstance);
			if(lComponent == null && PrefabLoader.IsPlaceholder(lObject)) { lComponent = PrefabLoader.AddBound(lObject, systemTypeInstance); }
			return lComponent;
		}

		private static Object LoadText(string iPath)
		{
			Object lAsset;
			if(sAssets.TryGetValue(iPath + "#text", out lAsset)) { return lAsset; }
			foreach(string lExtension in new string[] { ".xml", ".txt" })
			{
				string lFile = Path.Combine(Engine.ResourcesPath, iPath + lExtension);
				if(!File.Exists(lFile)) { continue; }
				TextAsset lText = new TextAsset { mText = File.ReadAllText(lFile) };
				lText.name = Path.GetFileName(iPath);
				sAssets[iPath + "#text"] = lText;
				return lText;
			}
			return null;
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			// This frees nothing and is done at once, unlike Unity, which unloads assets no longer
			// referenced.
			return new AsyncOperation { mIsDone = true };
		}
	}
}
