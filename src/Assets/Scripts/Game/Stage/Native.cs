/*
 * Bridges to the Android activity through JNI. Initialize finds the activity class, takes a global
 * reference to its static instance and caches the method IDs that the public static wrappers call.
 * It runs when the activity reports creation, and IsInitialize tells callers whether those cached
 * handles are set. The full-screen ad flag is set before the Java call and cleared by the finish
 * callback, and each change calls Game.UpdateReleaseAd.
 */
using UnityEngine;

public class Native : Singleton<Native>
{
  private const string ACTIVITY_PACKAGE   = "com/summer/time/studio/DarkReaperShoots";
  private const string ACTIVITY_CLASS_NAME = "MainActivity";
  
  /// <summary>
  /// Passed as the argument array to every no-argument Java method below.
  /// </summary>
  private static readonly jvalue[] NO_PARAMS = { new jvalue() };
  
  private static bool sIsInitialize = false;
  private static bool sIsFullScreenAds = false;
  
  /// <summary>
  /// These stay IntPtr.Zero until Initialize succeeds, and the wrappers pass them through
  /// unchecked.
  /// </summary>
  private static System.IntPtr sReference_Activity = System.IntPtr.Zero;
  private static System.IntPtr sFunction_GetApplicationURL = System.IntPtr.Zero;
  private static System.IntPtr sFunction_OpenReviews = System.IntPtr.Zero;
  private static System.IntPtr sFunction_InitializeAdView = System.IntPtr.Zero;
  private static System.IntPtr sFunction_TerminateAdView = System.IntPtr.Zero;
  private static System.IntPtr sFunction_ShowFullScreenAds = System.IntPtr.Zero;
  
  public static bool IsInitialize() { return sIsInitialize; }
  public static bool IsFullScreenAds() { return sIsFullScreenAds; }
  
  public static string GetApplicationURL()
  {
    return AndroidJNI.CallStringMethod(sReference_Activity, sFunction_GetApplicationURL, NO_PARAMS);
  }
  
  public static void OpenReviews()
  {
    AndroidJNI.CallVoidMethod(sReference_Activity, sFunction_OpenReviews, NO_PARAMS);
  }
  
  public static void InitializeAdView()
  {
    AndroidJNI.CallVoidMethod(sReference_Activity, sFunction_InitializeAdView, NO_PARAMS);
  }
  
  public static void TerminateAdView()
  {
    AndroidJNI.CallVoidMethod(sReference_Activity, sFunction_TerminateAdView, NO_PARAMS);
  }
  
  public static void ShowFullScreenAds()
  {
    // The flag and Game's ad state change before the Java call returns; OnFinishFullScreenAds
    // reverts both.
    sIsFullScreenAds = true;
    Game.UpdateReleaseAd();

    AndroidJNI.CallVoidMethod(sReference_Activity, sFunction_ShowFullScreenAds, NO_PARAMS);
  }

  protected override void Initialize()
  {
    string activityClassPath = CombinePackage(ACTIVITY_PACKAGE, ACTIVITY_CLASS_NAME);
    System.IntPtr classInstance = AndroidJNI.FindClass(activityClassPath);
    // On a missing class, the pending Java exception is cleared so later JNI calls still work, and
    // sIsInitialize stays false.
    if (System.IntPtr.Zero.Equals(classInstance))
    {
      Debug.LogError(string.Format("Class \"{0}\" is not found.", activityClassPath));
      AndroidJNI.ExceptionClear();
      return;
    }

    // Reads the activity's static sInstance field, whose type is the activity class itself.
    System.IntPtr filedID_Instance = AndroidJNI.GetStaticFieldID(classInstance, "sInstance", EL_JNISignature.Class(activityClassPath));
    System.IntPtr reference_Instance = AndroidJNI.GetStaticObjectField(classInstance, filedID_Instance);
    // A global reference keeps the activity handle valid beyond the current JNI local frame.
    sReference_Activity = AndroidJNI.NewGlobalRef(reference_Instance);

    sFunction_GetApplicationURL = AndroidJNI.GetMethodID(classInstance, "GetApplicationURL", EL_JNISignature.Function("Ljava/lang/String;"));
    sFunction_OpenReviews = AndroidJNI.GetMethodID(classInstance, "OpenReviews", EL_JNISignature.Function("V"));
    sFunction_InitializeAdView = AndroidJNI.GetMethodID(classInstance, "InitializeAdView", EL_JNISignature.Function("V"));
    sFunction_TerminateAdView = AndroidJNI.GetMethodID(classInstance, "TerminateAdView", EL_JNISignature.Function("V"));
    sFunction_ShowFullScreenAds = AndroidJNI.GetMethodID(classInstance, "ShowFullScreenAds", EL_JNISignature.Function("V"));

    // Set only after every method ID has been fetched.
    sIsInitialize = true;
  }
  
  #region Callback from Native
  /// <summary>
  /// These callbacks take no arguments and are looked up by name.
  /// </summary>
  private void OnCreateActivity()
  {
    Initialize();
  }
  
  private void OnDestroyActivity()
  {
    sIsInitialize = false;
  }
  
  private void OnFinishFullScreenAds()
  {
    sIsFullScreenAds = false;
    Game.UpdateReleaseAd();
  }
  #endregion

  #region Private
  /// <summary>
  /// JNI class paths use slashes, so the package and class name are joined with "/".
  /// </summary>
  private static string CombinePackage(string iFirst, string iSecond)
  {
    return iFirst + "/" + iSecond;
  }
  
  /// <summary>
  /// Maps each boxed argument onto the jvalue field for its JNI type. A string becomes a new Java
  /// UTF string. Any other type must be a boxed IntPtr, or the cast throws, and a null argument
  /// fails at GetType.
  /// </summary>
  private static jvalue[] MakeParams(params object[] iParams)
  {
    jvalue[] jvalueParams = new jvalue[iParams.Length];
    for (int i = 0; i < iParams.Length; ++i)
    {
      jvalue jvalueParam = new jvalue();

      object param = iParams[i];
      System.Type type = param.GetType();
      if (type == typeof(bool))
      {
        jvalueParam.z = (bool)param;
      }
      else if (type == typeof(byte))
      {
        jvalueParam.b = (byte)param;
      }
      else if (type == typeof(char))
      {
        jvalueParam.c = (char)param;
      }
      else if (type == typeof(short))
      {
        jvalueParam.s = (short)param;
      }
      else if (type == typeof(int))
      {
        jvalueParam.i = (int)param;
      }
      else if (type == typeof(long))
      {
        jvalueParam.j = (long)param;
      }
      else if (type == typeof(float))
      {
        jvalueParam.f = (float)param;
      }
      else if (type == typeof(double))
      {
        jvalueParam.d = (double)param;
      }
      else if (type == typeof(string))
      {
        jvalueParam.l = AndroidJNI.NewStringUTF((string)param);
      }
      else
      {
        jvalueParam.l = (System.IntPtr)param;
      }

      jvalueParams[i] = jvalueParam;
    }

    return jvalueParams;
  }
  #endregion
}
