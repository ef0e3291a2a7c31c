/*
 * Provides a MonoBehaviour singleton per type. The first instance to Awake becomes the instance,
 * and later duplicates destroy their GameObject. Initialize runs only once per type, since
 * sIsInitialize is never reset, even after the instance is destroyed and replaced.
 */
using UnityEngine;

public abstract class Singleton<T_TYPE> : EL_SingletonBase
	where T_TYPE : class
{
	private static T_TYPE sInstance;
	private static bool sIsInitialize = false;

	public static T_TYPE GetInstance()
	{
		return sInstance;
	}

	protected abstract void Initialize();

	protected Singleton()
	{
	}
	
	private void Awake()
	{
		if (sInstance != null)
		{
			Destroy(gameObject);
			return;
		}

		if (!sIsInitialize)
		{
			Initialize();
			sIsInitialize = true;
		}

		sInstance = this as T_TYPE;
	}
	
	private void OnDestroy()
	{
		// The instance is cleared only when the object being destroyed is the current instance.
		if (sInstance == this as T_TYPE)
		{
			sInstance = null;
		}
	}
}
