// Stand-in for Unity 4's UnityEngine.AndroidJNI and jvalue, answering for the game's Android MainActivity
// (com/summer/time/studio/DarkReaperShoots/MainActivity): ads and reviews are only recorded, and a full-screen ad
// closes at once by sending OnFinishFullScreenAds to the Native object, as the phone's UnitySendMessage would.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
#pragma warning disable CS8981 // Unity's name
	public struct jvalue
	{
		public bool z;
		public byte b;
		public char c;
		public short s;
		public int i;
		public long j;
		public float f;
		public double d;
		public IntPtr l;
	}
#pragma warning restore CS8981

	public sealed class AndroidJNI
	{
		private const string ACTIVITY_CLASS = "com/summer/time/studio/DarkReaperShoots/MainActivity";
		private const string STORE_URL = "market://details?id=com.summer.time.studio.DarkReaperShoots";
		private static readonly string[] METHODS = { "GetApplicationURL", "OpenReviews", "InitializeAdView", "TerminateAdView", "ShowFullScreenAds" };
		private static readonly IntPtr CLASS = (IntPtr)1;
		private static readonly IntPtr INSTANCE_FIELD = (IntPtr)2;
		private static readonly IntPtr ACTIVITY = (IntPtr)3;
		private const long METHOD_BASE = 16;
		private static long sNextString = 1024;

		/// The names of the activity's methods called so far, in order (the host and tests read it).
		public static readonly List<string> Calls = new List<string>();
		/// Whether the banner ad is shown (the host and tests read it).
		public static bool IsBannerShown;

		public static IntPtr FindClass(string name)
		{
			return name == ACTIVITY_CLASS ? CLASS : IntPtr.Zero;
		}

		public static IntPtr GetMethodID(IntPtr clazz, string name, string sig)
		{
			int lIndex = Array.IndexOf(METHODS, name);
			return clazz == CLASS && lIndex >= 0 ? (IntPtr)(METHOD_BASE + lIndex) : IntPtr.Zero;
		}

		public static IntPtr GetStaticFieldID(IntPtr clazz, string name, string sig)
		{
			return clazz == CLASS && name == "sInstance" ? INSTANCE_FIELD : IntPtr.Zero;
		}

		public static IntPtr GetStaticObjectField(IntPtr clazz, IntPtr fieldID)
		{
			return clazz == CLASS && fieldID == INSTANCE_FIELD ? ACTIVITY : IntPtr.Zero;
		}

		public static IntPtr NewGlobalRef(IntPtr obj)
		{
			return obj;
		}

		public static IntPtr NewStringUTF(string bytes)
		{
			return (IntPtr)(++sNextString);
		}

		public static void ExceptionClear() {}

		public static string CallStringMethod(IntPtr obj, IntPtr methodID, jvalue[] args)
		{
			return GetMethod(obj, methodID) == "GetApplicationURL" ? STORE_URL : null;
		}

		public static void CallVoidMethod(IntPtr obj, IntPtr methodID, jvalue[] args)
		{
			string lMethod = GetMethod(obj, methodID);
			if(lMethod == null) { return; }
			Calls.Add(lMethod);
			switch(lMethod)
			{
			case "InitializeAdView": IsBannerShown = true; break;
			case "TerminateAdView": IsBannerShown = false; break;
			case "ShowFullScreenAds":
				GameObject lNative = GameObject.Find("Native");
				if(lNative != null) { lNative.SendMessage("OnFinishFullScreenAds", SendMessageOptions.DontRequireReceiver); }
				break;
			}
		}

		/// The activity's method that methodID names, or null when the call is not on the activity.
		private static string GetMethod(IntPtr iObject, IntPtr iMethod)
		{
			long lIndex = (long)iMethod - METHOD_BASE;
			return iObject == ACTIVITY && lIndex >= 0 && lIndex < METHODS.Length ? METHODS[lIndex] : null;
		}
	}
}
