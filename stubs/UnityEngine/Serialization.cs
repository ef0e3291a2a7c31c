// Part of the Unity engine stand-in: which fields Unity serializes, and the deep copy that Instantiate makes of them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Serialization
	{
		private const BindingFlags FLAGS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		private const int MAX_DEPTH = 7;

		internal static bool IsEngineType(Type iType)
		{
			return iType.Assembly == typeof(Object).Assembly;
		}

		internal static bool IsSerializableType(Type iType)
		{
			if(iType.IsPrimitive || iType.IsEnum || iType == typeof(string)) { return true; }
			if(typeof(Object).IsAssignableFrom(iType)) { return true; }
			if(iType.IsArray) { return iType.GetArrayRank() == 1 && !iType.GetElementType().IsArray && IsSerializableType(iType.GetElementType()); }
			if(iType.IsGenericType) { return iType.GetGenericTypeDefinition() == typeof(List<>) && IsSerializableType(iType.GetGenericArguments()[0]); }
			if(iType.IsValueType) { return IsEngineType(iType) || iType.IsSerializable; }
			return iType.IsSerializable && !iType.IsAbstract && !typeof(Delegate).IsAssignableFrom(iType) && iType.Assembly != typeof(object).Assembly;
		}

		/// A field that Unity saves: public or [SerializeField], not static, const, readonly or [NonSerialized], of a type it can save.
		internal static bool IsSerializedField(FieldInfo iField)
		{
			if(iField.IsStatic || iField.IsLiteral || iField.IsInitOnly || iField.IsNotSerialized) { return false; }
			if(!iField.IsPublic && iField.GetCustomAttribute(typeof(SerializeField)) == null) { return false; }
			return IsSerializableType(iField.FieldType);
		}

		/// The serialized fields of a script, base classes included.
		internal static List<FieldInfo> GetSerializedFields(Type iType)
		{
			List<FieldInfo> lFields = new List<FieldInfo>();
			for(Type lType = iType; lType != null && lType != typeof(object) && !IsEngineType(lType); lType = lType.BaseType)
			{
				foreach(FieldInfo lField in lType.GetFields(FLAGS))
				{
					if(IsSerializedField(lField)) { lFields.Add(lField); }
				}
			}
			return lFields;
		}

		/// Copies a component's state: every field of the engine's own classes but the [NonSerialized] ones,
		/// and the serialized fields of scripts.
		internal static void CopyFields(object iSource, object iDestination, Dictionary<Object, Object> iMap)
		{
			for(Type lType = iSource.GetType(); lType != typeof(Component) && lType != typeof(object); lType = lType.BaseType)
			{
				bool lIsEngine = IsEngineType(lType);
				foreach(FieldInfo lField in lType.GetFields(FLAGS))
				{
					bool lIsCopied = lIsEngine ? !(lField.IsStatic || lField.IsLiteral || lField.IsInitOnly || lField.IsNotSerialized) : IsSerializedField(lField);
					if(lIsCopied) { lField.SetValue(iDestination, Copy(lField.GetValue(iSource), iMap, 0)); }
				}
			}
		}

		internal static object Copy(object iValue, Dictionary<Object, Object> iMap, int iDepth)
		{
			// A null field stays null in the copy, while Unity's serializer keeps no null for a
			// custom serializable class and gives a new default instance there.
			if(iValue == null) { return null; }
			Object lObject = iValue as Object;
			if(!ReferenceEquals(lObject, null))
			{
				Object lMapped;
				return iMap != null && iMap.TryGetValue(lObject, out lMapped) ? lMapped : lObject;
			}
			Type lType = iValue.GetType();
			if(lType.IsValueType || lType == typeof(string) || iDepth >= MAX_DEPTH) { return iValue; }
			if(lType.IsArray)
			{
				Array lSource = (Array)iValue;
				Array lArray = Array.CreateInstance(lType.GetElementType(), lSource.Length);
				for(int i = 0; i < lSource.Length; i++) { lArray.SetValue(Copy(lSource.GetValue(i), iMap, iDepth + 1), i); }
				return lArray;
			}
			if(lType.IsGenericType && lType.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList lList = (IList)Activator.CreateInstance(lType);
				foreach(object lItem in (IList)iValue) { lList.Add(Copy(lItem, iMap, iDepth + 1)); }
				return lList;
			}
			if(!IsSerializableType(lType) || IsEngineType(lType)) { return iValue; }
			// The copy takes the value's runtime type, so a derived instance keeps its own type
			// and fields, while Unity serializes a custom class by the field's declared type and
			// drops the rest.
			object lCopy = CreateInstance(lType);
			for(Type lLevel = lType; lLevel != null && lLevel != typeof(object); lLevel = lLevel.BaseType)
			{
				foreach(FieldInfo lField in lLevel.GetFields(FLAGS))
				{
					if(IsSerializedField(lField)) { lField.SetValue(lCopy, Copy(lField.GetValue(iValue), iMap, iDepth + 1)); }
				}
			}
			return lCopy;
		}

		internal static object CreateInstance(Type iType)
		{
			ConstructorInfo lConstructor = iType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			return lConstructor != null ? lConstructor.Invoke(null) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(iType);
		}
	}
}
