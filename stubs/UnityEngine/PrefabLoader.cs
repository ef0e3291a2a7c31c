// Part of the Unity engine stand-in (Unity's editor data): builds prefabs and scene placeholders from small text files,
// and binds unset references as Unity's deserialisation of a saved prefab would find them.
//
// A file has one line per object, indented by tabs under its parent:
//   Name [active=0] [layer=N] [tag=T] [pos=x,y,z] [rot=x,y,z] [scale=x,y,z] [Component [member=value ...]] ...
// A word without '=' names a component (a script or an engine class); member=value sets that component's field or
// property: numbers, true/false, enum names, "quoted text", x,y,z vectors, r,g,b,a colours, @Path (a resource),
// #Path (an object of this file, by path or name), #Path:Clip (an AnimationClip: the clip of that name in that object's
// Animation), null, and a|b|c for arrays. A member inside serializable values is a path, Name[i].Field=value (arrays
// grow to the index). Lines starting with '#' are comments.
// An object is on its parent's layer unless it names one.
//
// Binding: a serialized reference field (GameObject, Transform, a component) that the file does not set refers to the
// nearest descendant named like the field with that component; an array field to the children of the descendant
// named like the field. A reference still unbound gets a blank child named like the field (missing art; a blank
// collider is disabled);
// an unbound array is empty.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	internal static class PrefabLoader
	{
		private const BindingFlags FLAGS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		private const int MAX_BLANK_DEPTH = 3;

		private static readonly Dictionary<string, Type> sTypes = new Dictionary<string, Type>();
		private static readonly HashSet<GameObject> sPlaceholders = new HashSet<GameObject>();

		private sealed class Node
		{
			public int Depth;
			public string Line;
			public List<string> Tokens;
			public List<Node> Children = new List<Node>();
		}

		private sealed class Context
		{
			public bool IsAsset;
			public List<GameObject> Roots = new List<GameObject>();
			public List<Action> Deferred = new List<Action>();
			public HashSet<(Component, string)> Assigned = new HashSet<(Component, string)>();
			public List<Component> Components = new List<Component>();
		}

		//============================================================
		// Entry points
		//============================================================
		internal static GameObject LoadAsset(string iFile)
		{
			Context lContext = Build(iFile, true);
			return lContext.Roots.Count > 0 ? lContext.Roots[0] : null;
		}

		internal static void BuildScene(string iName)
		{
			string lFile = Path.Combine(Engine.ScenesPath, iName + ".prefab");
			if(!File.Exists(lFile)) { return; }
			Context lContext = Build(lFile, false);
			foreach(GameObject lRoot in lContext.Roots) { Engine.AwakeTree(lRoot); }
		}

		internal static GameObject CreatePlaceholder(string iName)
		{
			GameObject lObject = new GameObject(iName, true);
			sPlaceholders.Add(lObject);
			return lObject;
		}

		internal static bool IsPlaceholder(GameObject iObject)
		{
			return sPlaceholders.Contains(iObject);
		}

		/// Adds a component to an asset and binds its references, as a saved prefab would have them.
		internal static Component AddBound(GameObject iObject, Type iType)
		{
			int lCount = iObject.mComponents.Count;
			iObject.AddComponentInternal(iType, false);
			Context lContext = new Context { IsAsset = iObject.mIsAsset };
			for(int i = lCount; i < iObject.mComponents.Count; i++) { Bind(iObject.mComponents[i], lContext, 0); }
			return iObject.GetComponent(iType);
		}

		//============================================================
		// Parse and build
		//============================================================
		private static Context Build(string iFile, bool iIsAsset)
		{
			Context lContext = new Context { IsAsset = iIsAsset };
			List<Node> lRoots = Parse(File.ReadAllLines(iFile, Encoding.UTF8), iFile);
			foreach(Node lNode in lRoots) { lContext.Roots.Add(BuildNode(lNode, null, lContext)); }
			foreach(Action lAction in lContext.Deferred) { lAction(); }
			foreach(Component lComponent in lContext.Components) { Bind(lComponent, lContext, 0); }
			return lContext;
		}

		private static List<Node> Parse(string[] iLines, string iFile)
		{
			List<Node> lRoots = new List<Node>();
			List<Node> lStack = new List<Node>();
			for(int i = 0; i < iLines.Length; i++)
			{
				string lLine = iLines[i].TrimEnd();
				int lDepth = 0;
				while(lDepth < lLine.Length && lLine[lDepth] == '\t') { lDepth++; }
				string lText = lLine.Substring(lDepth);
				if(lText.Length == 0 || lText[0] == '#') { continue; }
				Node lNode = new Node { Depth = lDepth, Line = iFile + ":" + (i + 1), Tokens = Tokenize(lText) };
				while(lStack.Count > lDepth) { lStack.RemoveAt(lStack.Count - 1); }
				if(lStack.Count < lDepth) { throw new FormatException(lNode.Line + ": indented too far"); }
				if(lDepth == 0) { lRoots.Add(lNode); } else { lStack[lDepth - 1].Children.Add(lNode); }
				lStack.Add(lNode);
			}
			return lRoots;
		}

		private static List<string> Tokenize(string iText)
		{
			List<string> lTokens = new List<string>();
			StringBuilder lToken = new StringBuilder();
			bool lIsQuoted = false;
			bool lHasToken = false;
			for(int i = 0; i < iText.Length; i++)
			{
				char lChar = iText[i];
				if(lIsQuoted)
				{
					if(lChar == '\\' && i + 1 < iText.Length)
					{
						char lNext = iText[++i];
						lToken.Append(lNext == 'n' ? '\n' : lNext);
					}
					else if(lChar == '"') { lIsQuoted = false; }
					else { lToken.Append(lChar); }
				}
				else if(lChar == '"') { lIsQuoted = true; lHasToken = true; }
				else if(lChar == ' ' || lChar == '\t')
				{
					if(lHasToken) { lTokens.Add(lToken.ToString()); lToken.Clear(); lHasToken = false; }
				}
				else { lToken.Append(lChar); lHasToken = true; }
			}
			if(lHasToken) { lTokens.Add(lToken.ToString()); }
			return lTokens;
		}

		private static GameObject BuildNode(Node iNode, Transform iParent, Context iContext)
		{
			GameObject lObject = new GameObject(iNode.Tokens[0], iContext.IsAsset);
			if(iParent != null)
			{
				lObject.mTransform.SetParentLocal(iParent);
				lObject.layer = iParent.mGameObject.layer;
			}
			Component lComponent = null;
			for(int i = 1; i < iNode.Tokens.Count; i++)
			{
				string lToken = iNode.Tokens[i];
				int lEqual = lToken.IndexOf('=');
				if(lEqual < 0)
				{
					Type lType = FindType(lToken);
					if(lType == null) { throw new FormatException(iNode.Line + ": no component type " + lToken); }
					int lCount = lObject.mComponents.Count;
					lComponent = lObject.GetComponent(lType) ?? lObject.AddComponentInternal(lType, false);
					for(int c = lCount; c < lObject.mComponents.Count; c++) { iContext.Components.Add(lObject.mComponents[c]); }
					continue;
				}
				string lKey = lToken.Substring(0, lEqual);
				string lValue = lToken.Substring(lEqual + 1);
				if(lComponent == null) { SetObjectAttribute(lObject, lKey, lValue, iNode.Line); }
				else { SetMember(lComponent, lKey, lValue, iNode.Line, iContext); }
			}
			foreach(Node lChild in iNode.Children) { BuildNode(lChild, lObject.mTransform, iContext); }
			return lObject;
		}

		private static void SetObjectAttribute(GameObject iObject, string iKey, string iValue, string iLine)
		{
			switch(iKey)
			{
			case "active": iObject.mActiveSelf = (bool)Convert(iValue, typeof(bool), null); break;
			case "layer": iObject.layer = (int)Convert(iValue, typeof(int), null); break;
			case "tag": iObject.tag = iValue; break;
			case "pos": iObject.mTransform.localPosition = (Vector3)Convert(iValue, typeof(Vector3), null); break;
			case "rot": iObject.mTransform.localRotation = Quaternion.Euler((Vector3)Convert(iValue, typeof(Vector3), null)); break;
			case "scale": iObject.mTransform.localScale = (Vector3)Convert(iValue, typeof(Vector3), null); break;
			default: throw new FormatException(iLine + ": unknown object attribute " + iKey);
			}
		}

		private static void SetMember(Component iComponent, string iKey, string iValue, string iLine, Context iContext)
		{
			if(iKey.Contains(".") || iKey.Contains("["))
			{
				Action lSetPath = () => SetPath(iComponent, iKey, iValue, iLine);
				iContext.Assigned.Add((iComponent, iKey.Split('.', '[')[0]));
				if(iValue.Contains("#")) { iContext.Deferred.Add(lSetPath); } else { lSetPath(); }
				return;
			}
			FieldInfo lField = null;
			PropertyInfo lProperty = null;
			for(Type lType = iComponent.GetType(); lType != null && lField == null && lProperty == null; lType = lType.BaseType)
			{
				lField = lType.GetField(iKey, FLAGS | BindingFlags.DeclaredOnly);
				if(lField == null) { lProperty = lType.GetProperty(iKey, FLAGS | BindingFlags.DeclaredOnly); }
			}
			if(lField == null && (lProperty == null || !lProperty.CanWrite))
			{
				throw new FormatException(iLine + ": " + iComponent.GetType().Name + " has no member " + iKey);
			}
			Type lMemberType = lField != null ? lField.FieldType : lProperty.PropertyType;
			Action lSet = () =>
			{
				object lConverted = Convert(iValue, lMemberType, iComponent);
				if(lField != null) { lField.SetValue(iComponent, lConverted); } else { lProperty.SetValue(iComponent, lConverted); }
			};
			iContext.Assigned.Add((iComponent, iKey));
			if(iValue.Contains("#")) { iContext.Deferred.Add(lSet); } else { lSet(); }
		}

		/// A member inside a script's serializable values, as Unity saves them: fields joined by '.', Name[i] for an array
		/// element (e.g. Poses[1].Scale); an array grows to the index, with new elements made as the inspector makes them.
		private static void SetPath(Component iComponent, string iPath, string iValue, string iLine)
		{
			object lTarget = iComponent;
			string[] lParts = iPath.Split('.');
			for(int i = 0; i < lParts.Length; i++)
			{
				string lName = lParts[i];
				int lBracket = lName.IndexOf('[');
				int lIndex = lBracket < 0 ? -1 : int.Parse(lName.Substring(lBracket + 1, lName.Length - lBracket - 2), CultureInfo.InvariantCulture);
				if(lBracket >= 0) { lName = lName.Substring(0, lBracket); }
				FieldInfo lField = null;
				for(Type lType = lTarget.GetType(); lType != null && lField == null; lType = lType.BaseType)
				{
					lField = lType.GetField(lName, FLAGS | BindingFlags.DeclaredOnly);
				}
				if(lField == null) { throw new FormatException(iLine + ": " + lTarget.GetType().Name + " has no member " + lName); }
				bool lIsLast = i == lParts.Length - 1;
				if(lIndex < 0)
				{
					if(lIsLast) { lField.SetValue(lTarget, Convert(iValue, lField.FieldType, iComponent)); return; }
					if(lField.GetValue(lTarget) == null) { lField.SetValue(lTarget, NewValue(lField.FieldType)); }
					lTarget = lField.GetValue(lTarget);
					continue;
				}
				Type lElement = lField.FieldType.GetElementType();
				Array lArray = (Array)lField.GetValue(lTarget);
				if(lArray == null || lArray.Length <= lIndex)
				{
					Array lGrown = Array.CreateInstance(lElement, lIndex + 1);
					int lOld = lArray == null ? 0 : lArray.Length;
					if(lArray != null) { Array.Copy(lArray, lGrown, lOld); }
					for(int e = lOld; e <= lIndex; e++) { lGrown.SetValue(NewValue(lElement), e); }
					lField.SetValue(lTarget, lArray = lGrown);
				}
				if(lIsLast) { lArray.SetValue(Convert(iValue, lElement, iComponent), lIndex); return; }
				lTarget = lArray.GetValue(lIndex);
			}
		}

		/// A new serializable value as Unity makes one: a class with its strings empty, its arrays empty and its classes made.
		private static object NewValue(Type iType)
		{
			if(iType == typeof(string)) { return string.Empty; }
			if(iType.IsValueType) { return Activator.CreateInstance(iType); }
			if(iType.IsArray) { return Array.CreateInstance(iType.GetElementType(), 0); }
			if(typeof(Object).IsAssignableFrom(iType)) { return null; }
			object lValue = Serialization.CreateInstance(iType);
			foreach(FieldInfo lField in Serialization.GetSerializedFields(iType))
			{
				if(lField.GetValue(lValue) == null) { lField.SetValue(lValue, NewValue(lField.FieldType)); }
			}
			return lValue;
		}

		//============================================================
		// Values
		//============================================================
		private static object Convert(string iText, Type iType, Component iOwner)
		{
			if(iType.IsArray || (iType.IsGenericType && iType.GetGenericTypeDefinition() == typeof(List<>)))
			{
				Type lElement = iType.IsArray ? iType.GetElementType() : iType.GetGenericArguments()[0];
				string[] lParts = iText.Length == 0 ? new string[0] : iText.Split('|');
				Array lArray = Array.CreateInstance(lElement, lParts.Length);
				for(int i = 0; i < lParts.Length; i++) { lArray.SetValue(Convert(lParts[i], lElement, iOwner), i); }
				if(iType.IsArray) { return lArray; }
				IList lList = (IList)Activator.CreateInstance(iType);
				foreach(object lItem in lArray) { lList.Add(lItem); }
				return lList;
			}
			if(iText == "null" && !iType.IsValueType) { return null; }
			if(iType == typeof(string)) { return iText; }
			if(iType == typeof(bool)) { return iText == "1" || iText.Equals("true", StringComparison.OrdinalIgnoreCase); }
			if(iType.IsEnum) { return Enum.Parse(iType, iText, true); }
			if(iType.IsPrimitive) { return System.Convert.ChangeType(double.Parse(iText, CultureInfo.InvariantCulture), iType, CultureInfo.InvariantCulture); }
			if(iType == typeof(Vector2) || iType == typeof(Vector3) || iType == typeof(Color) || iType == typeof(Quaternion) || iType == typeof(Rect))
			{
				float[] lValues = Array.ConvertAll(iText.Split(','), s => float.Parse(s, CultureInfo.InvariantCulture));
				float Get(int i) { return i < lValues.Length ? lValues[i] : 0.0f; }
				if(iType == typeof(Vector2)) { return new Vector2(Get(0), Get(1)); }
				if(iType == typeof(Vector3)) { return new Vector3(Get(0), Get(1), Get(2)); }
				if(iType == typeof(Quaternion)) { return Quaternion.Euler(Get(0), Get(1), Get(2)); }
				if(iType == typeof(Rect)) { return new Rect(Get(0), Get(1), Get(2), Get(3)); }
				return new Color(Get(0), Get(1), Get(2), lValues.Length > 3 ? lValues[3] : 1.0f);
			}
			if(typeof(Object).IsAssignableFrom(iType))
			{
				if(iText.StartsWith("@"))
				{
					Type lLoadType = iType == typeof(Object) ? typeof(GameObject) : iType;
					return Resources.Load(iText.Substring(1), lLoadType);
				}
				if(iText.StartsWith("#") && iType == typeof(AnimationClip)) { return FindClip(iOwner.transform.root, iText.Substring(1)); }
				if(iText.StartsWith("#")) { return As(FindInFile(iOwner.transform.root, iText.Substring(1)), iType); }
			}
			throw new FormatException("cannot read \"" + iText + "\" as " + iType.Name);
		}

		private static Transform FindInFile(Transform iRoot, string iPath)
		{
			Transform lFound = iPath.Contains("/") ? iRoot.Find(iPath) : null;
			if(lFound == null)
			{
				foreach(Transform lTransform in iRoot.GetDescendants(true))
				{
					if(lTransform.name == iPath || lTransform.IsPath(iPath)) { lFound = lTransform; break; }
				}
			}
			if(lFound == null) { throw new FormatException("no object " + iPath + " in " + iRoot.name); }
			return lFound;
		}

		/// "Path:Clip": the clip of that name in the Animation of that object of this file.
		private static AnimationClip FindClip(Transform iRoot, string iText)
		{
			int lColon = iText.LastIndexOf(':');
			Animation lAnimation = FindInFile(iRoot, iText.Substring(0, lColon)).mGameObject.GetComponent<Animation>();
			AnimationClip lClip = lAnimation != null ? Array.Find(lAnimation.mClips, c => c.name == iText.Substring(lColon + 1)) : null;
			if(lClip == null) { throw new FormatException("no clip " + iText + " in " + iRoot.name); }
			return lClip;
		}

		private static Object As(Transform iTransform, Type iType)
		{
			if(iTransform == null) { return null; }
			if(iType == typeof(GameObject) || iType == typeof(Object)) { return iTransform.mGameObject; }
			return iTransform.mGameObject.GetComponent(iType);
		}

		internal static Type FindType(string iName)
		{
			Type lType;
			if(sTypes.TryGetValue(iName, out lType)) { return lType; }
			foreach(Assembly lAssembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				lType = lAssembly.GetType(iName) ?? lAssembly.GetType("UnityEngine." + iName);
				if(lType != null && typeof(Component).IsAssignableFrom(lType)) { break; }
				lType = null;
			}
			sTypes[iName] = lType;
			return lType;
		}

		//============================================================
		// Binding
		//============================================================
		private static void Bind(Component iComponent, Context iContext, int iDepth)
		{
			if(Serialization.IsEngineType(iComponent.GetType())) { return; }
			foreach(FieldInfo lField in Serialization.GetSerializedFields(iComponent.GetType()))
			{
				if(iContext.Assigned.Contains((iComponent, lField.Name))) { continue; }
				Type lType = lField.FieldType;
				object lValue = lField.GetValue(iComponent);
				if(IsReferenceType(lType))
				{
					if(!Object.IsNull(lValue as Object)) { continue; }
					// Unity leaves a reference that a saved prefab does not set as null. This
					// loader instead searches descendants breadth first for one whose name equals
					// the field name and that has the field's type, so a Transform field named
					// Muzzle binds to a child named Muzzle. Failing that, it makes a blank.
					Transform lFound = FindDescendant(iComponent.transform, lField.Name, lType);
					Object lBound = lFound != null ? As(lFound, lType) : CreateBlank(iComponent.transform, lField.Name, lType, iContext, iDepth);
					lField.SetValue(iComponent, lBound);
				}
				else if(lType.IsArray && IsReferenceType(lType.GetElementType()))
				{
					if(lValue != null && ((Array)lValue).Length > 0) { continue; }
					Type lElement = lType.GetElementType();
					List<Object> lItems = new List<Object>();
					// Unity leaves an unset array of references empty. Here the children of the
					// first descendant named like the field fill it in child order, and any child
					// lacking the element type is skipped.
					Transform lHolder = FindDescendant(iComponent.transform, lField.Name, typeof(Transform));
					if(lHolder != null)
					{
						foreach(Transform lChild in lHolder.mChildren)
						{
							Object lItem = As(lChild, lElement);
							if(lItem != null) { lItems.Add(lItem); }
						}
					}
					Array lArray = Array.CreateInstance(lElement, lItems.Count);
					for(int i = 0; i < lItems.Count; i++) { lArray.SetValue(lItems[i], i); }
					lField.SetValue(iComponent, lArray);
				}
				else if(lValue == null)
				{
					if(lType == typeof(string)) { lField.SetValue(iComponent, string.Empty); }
					else if(lType.IsArray) { lField.SetValue(iComponent, Array.CreateInstance(lType.GetElementType(), 0)); }
					else if(!typeof(Object).IsAssignableFrom(lType)) { lField.SetValue(iComponent, Serialization.CreateInstance(lType)); }
				}
			}
		}

		private static bool IsReferenceType(Type iType)
		{
			return iType == typeof(GameObject) || typeof(Component).IsAssignableFrom(iType);
		}

		private static Transform FindDescendant(Transform iTransform, string iName, Type iType)
		{
			Queue<Transform> lQueue = new Queue<Transform>(iTransform.mChildren);
			while(lQueue.Count > 0)
			{
				Transform lTransform = lQueue.Dequeue();
				if(lTransform.name == iName && As(lTransform, iType) != null) { return lTransform; }
				foreach(Transform lChild in lTransform.mChildren) { lQueue.Enqueue(lChild); }
			}
			return null;
		}

		private static Object CreateBlank(Transform iParent, string iName, Type iType, Context iContext, int iDepth)
		{
			// Unity never creates objects for unset references. This loader makes a blank child
			// named like the field, disabling it if it is a collider, and binds the blank's own
			// components one level deeper. Blanks are made at depths 0, 1 and 2, so a reference
			// that would need a fourth level stays null.
			if(iDepth >= MAX_BLANK_DEPTH) { return null; }
			Type lType = iType == typeof(Collider) ? typeof(BoxCollider) : iType == typeof(Renderer) ? typeof(MeshRenderer) : iType;
			if(lType.IsAbstract || lType.IsInterface) { return null; }
			GameObject lObject = new GameObject(iName, iContext.IsAsset);
			lObject.mTransform.SetParentLocal(iParent);
			lObject.layer = iParent.mGameObject.layer;
			if(lType == typeof(GameObject)) { return lObject; }
			int lCount = lObject.mComponents.Count;
			Collider lCollider = lObject.AddComponentInternal(lType, false) as Collider;
			if(lCollider != null) { lCollider.enabled = false; }
			for(int i = lCount; i < lObject.mComponents.Count; i++) { Bind(lObject.mComponents[i], iContext, iDepth + 1); }
			return lObject.GetComponent(lType);
		}
	}
}
