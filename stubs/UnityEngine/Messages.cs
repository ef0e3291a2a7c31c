// Part of the Unity engine stand-in: calls script methods by name (Unity's messages, SendMessage), private ones included.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Messages
	{
		private const BindingFlags FLAGS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		private static readonly Dictionary<(Type, string), MethodInfo[]> sCache = new Dictionary<(Type, string), MethodInfo[]>();

		/// The methods named iName on the most derived class of iType that declares one.
		private static MethodInfo[] Find(Type iType, string iName)
		{
			MethodInfo[] lMethods;
			if(sCache.TryGetValue((iType, iName), out lMethods)) { return lMethods; }
			lMethods = new MethodInfo[0];
			for(Type lType = iType; lType != null && lType != typeof(MonoBehaviour); lType = lType.BaseType)
			{
				List<MethodInfo> lFound = new List<MethodInfo>();
				foreach(MethodInfo lMethod in lType.GetMethods(FLAGS))
				{
					if(lMethod.Name == iName && lMethod.GetParameters().Length <= 1 && !lMethod.IsGenericMethodDefinition) { lFound.Add(lMethod); }
				}
				if(lFound.Count > 0) { lMethods = lFound.ToArray(); break; }
			}
			sCache[(iType, iName)] = lMethods;
			return lMethods;
		}

		/// Calls iName on iTarget (with iArgument when the method takes one); false when it has no such method.
		internal static bool Call(MonoBehaviour iTarget, string iName, object iArgument = null, bool iHasArgument = false)
		{
			MethodInfo[] lMethods = Find(iTarget.GetType(), iName);
			if(lMethods.Length == 0) { return false; }
			MethodInfo lChosen = null;
			foreach(MethodInfo lMethod in lMethods)
			{
				ParameterInfo[] lParameters = lMethod.GetParameters();
				if(lParameters.Length == 1 && iHasArgument
					&& (iArgument == null ? !lParameters[0].ParameterType.IsValueType : lParameters[0].ParameterType.IsInstanceOfType(iArgument)))
				{
					lChosen = lMethod;
					break;
				}
				if(lParameters.Length == 0 && (lChosen == null || !iHasArgument)) { lChosen = lMethod; }
			}
			if(lChosen == null) { lChosen = lMethods[0]; }
			ParameterInfo[] lChosenParameters = lChosen.GetParameters();
			object[] lArguments = new object[lChosenParameters.Length];
			if(lArguments.Length == 1)
			{
				Type lParameterType = lChosenParameters[0].ParameterType;
				lArguments[0] = iHasArgument && (iArgument == null || lParameterType.IsInstanceOfType(iArgument)) ? iArgument
					: (lParameterType.IsValueType ? Activator.CreateInstance(lParameterType) : null);
			}
			try
			{
				IEnumerator lRoutine = lChosen.Invoke(iTarget, lArguments) as IEnumerator;
				if(lRoutine != null) { iTarget.StartCoroutine(lRoutine); }
			}
			catch(TargetInvocationException lException)
			{
				Engine.ReportException(lException.InnerException ?? lException);
			}
			return true;
		}

		/// SendMessage: every script on an active object that has the method receives it.
		internal static bool Send(GameObject iObject, string iName, object iArgument)
		{
			if(iObject.mIsDestroyed || !iObject.activeInHierarchy) { return false; }
			bool lIsReceived = false;
			foreach(Component lComponent in iObject.mComponents.ToArray())
			{
				MonoBehaviour lBehaviour = lComponent as MonoBehaviour;
				if(lBehaviour == null || lBehaviour.mIsDestroyed) { continue; }
				lIsReceived |= Call(lBehaviour, iName, iArgument, true);
			}
			return lIsReceived;
		}
	}
}
