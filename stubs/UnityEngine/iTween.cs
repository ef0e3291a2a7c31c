// Stand-in for iTween (Pixelplacement): ValueTo/MoveTo/ScaleTo as a component on the target that runs over "time"
// after "delay" on scaled time, calling "onupdate"/"oncomplete" by name on their targets; Stop.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	/// Only linear is used by the game; spring is a plain damped overshoot.
	public enum EaseType
	{
		linear,
		easeInQuad,
		easeOutQuad,
		easeInOutQuad,
		spring,
		easeOutBack,
	}

	private enum Kind { VALUE, MOVE, SCALE }

	[NonSerialized] private Kind mKind;
	[NonSerialized] private Hashtable mArgs;
	[NonSerialized] private float mElapsed;
	[NonSerialized] private bool mIsRunning;
	[NonSerialized] private bool mIsLocal;
	[NonSerialized] private object mFrom;
	[NonSerialized] private object mTo;

	//============================================================
	// Launch
	//============================================================
	/// A Hashtable of key, value pairs.
	public static Hashtable Hash(params object[] args)
	{
		Hashtable lHash = new Hashtable();
		for(int i = 0; i + 1 < args.Length; i += 2) { lHash[args[i]] = args[i + 1]; }
		return lHash;
	}

	/// Calls "onupdate" with a value going from "from" to "to" (floats, Vector3s or Colors).
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, Kind.VALUE); }

	/// Moves the target to "position" (a Vector3, local when "islocal", or a Transform).
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.MOVE); }

	/// Scales the target to "scale" (a Vector3 or a Transform).
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.SCALE); }

	/// Stops every tween on the target, without callbacks.
	public static void Stop(GameObject target)
	{
		foreach(iTween lTween in target.GetComponents<iTween>())
		{
			lTween.enabled = false;
			Destroy(lTween);
		}
	}

	private static void Launch(GameObject iTarget, Hashtable iArgs, Kind iKind)
	{
		iTween lTween = iTarget.AddComponent<iTween>();
		lTween.mKind = iKind;
		lTween.mArgs = new Hashtable(iArgs, StringComparer.OrdinalIgnoreCase);
	}

	//============================================================
	// Run
	//============================================================
	private void Update()
	{
		if(mArgs == null)
		{
			Destroy(this);
			return;
		}
		mElapsed += Time.deltaTime;
		float lDelay = GetFloat("delay", 0.0f);
		if(mElapsed < lDelay) { return; }
		if(!mIsRunning) { Begin(); }
		float lTime = GetFloat("time", 1.0f);
		float lRate = lTime <= 0.0f ? 1.0f : Mathf.Min((mElapsed - lDelay) / lTime, 1.0f);
		Apply(Ease(lRate));
		if(lRate < 1.0f || !enabled) { return; }
		enabled = false;
		Destroy(this);
		Call("oncomplete", "oncompletetarget", mArgs["oncompleteparams"]);
	}

	/// Takes the start values when the delay is over.
	private void Begin()
	{
		mIsRunning = true;
		if(mKind == Kind.VALUE)
		{
			mFrom = mArgs["from"];
			mTo = mArgs["to"];
			return;
		}
		object lTo = mArgs[mKind == Kind.MOVE ? "position" : "scale"];
		Transform lToTransform = lTo as Transform;
		mIsLocal = mKind == Kind.SCALE || (lToTransform == null && mArgs["islocal"] is bool && (bool)mArgs["islocal"]);
		if(mKind == Kind.MOVE)
		{
			mFrom = mIsLocal ? transform.localPosition : transform.position;
			mTo = lToTransform != null ? lToTransform.position : lTo;
		}
		else
		{
			mFrom = transform.localScale;
			mTo = lToTransform != null ? lToTransform.localScale : lTo;
		}
	}

	private void Apply(float iRate)
	{
		object lValue = Lerp(mFrom, mTo, iRate);
		if(mKind == Kind.VALUE) { Call("onupdate", "onupdatetarget", lValue); }
		else if(mKind == Kind.SCALE) { transform.localScale = (Vector3)lValue; }
		else if(mIsLocal) { transform.localPosition = (Vector3)lValue; }
		else { transform.position = (Vector3)lValue; }
	}

	private void Call(string iNameKey, string iTargetKey, object iValue)
	{
		string lName = mArgs[iNameKey] as string;
		if(lName == null) { return; }
		GameObject lTarget = mArgs[iTargetKey] as GameObject;
		if(ReferenceEquals(lTarget, null)) { lTarget = gameObject; }
		lTarget.SendMessage(lName, iValue, SendMessageOptions.DontRequireReceiver);
	}

	//============================================================
	// Values
	//============================================================
	private float GetFloat(string iKey, float iDefault)
	{
		object lValue = mArgs[iKey];
		return lValue == null ? iDefault : Convert.ToSingle(lValue);
	}

	private static object Lerp(object iFrom, object iTo, float iRate)
	{
		if(iFrom is Vector3) { Vector3 lFrom = (Vector3)iFrom; return lFrom + ((Vector3)iTo - lFrom) * iRate; }
		if(iFrom is Color) { Color lFrom = (Color)iFrom; return lFrom + ((Color)iTo - lFrom) * iRate; }
		float lStart = Convert.ToSingle(iFrom);
		return lStart + (Convert.ToSingle(iTo) - lStart) * iRate;
	}

	private float Ease(float iRate)
	{
		object lType = mArgs["easetype"];
		EaseType lEase = EaseType.linear;
		if(lType is EaseType) { lEase = (EaseType)lType; }
		else if(lType is string) { Enum.TryParse((string)lType, true, out lEase); }
		switch(lEase)
		{
		case EaseType.easeInQuad: return iRate * iRate;
		case EaseType.easeOutQuad: return iRate * (2.0f - iRate);
		case EaseType.easeInOutQuad: return iRate < 0.5f ? 2.0f * iRate * iRate : 1.0f - 2.0f * (1.0f - iRate) * (1.0f - iRate);
		case EaseType.spring: return 1.0f - Mathf.Cos(iRate * Mathf.PI * 2.5f) * (1.0f - iRate) * (1.0f - iRate);
		case EaseType.easeOutBack: { float lBack = iRate - 1.0f; return 1.0f + lBack * lBack * (2.70158f * lBack + 1.70158f); }
		default: return iRate;
		}
	}
}
