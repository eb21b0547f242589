/*
 * Lazy singleton for MonoBehaviour types. Instance reuses a component of T already in the scene,
 * or creates a new GameObject carrying one, and marks it to survive scene loads. The static fields
 * are separate for each T. OnDestroy clears the cached instance, and OnApplicationQuit stops new
 * ones from being created during shutdown.
 */
using UnityEngine;

public class UnitySingleton<T> : MonoBehaviour where T: MonoBehaviour
{
	private static T _instance;
	
	private static object _lock = new object();

	public static T Instance
	{
		get
		{	
			// Outside play mode any cached instance is destroyed and null is returned, so no
			// singleton object is left behind.
			if (!Application.isPlaying){
				if(_instance != null){
					_instance = (T)FindObjectOfType(typeof(T));
				}
				
				if(_instance != null){
					Destroy(_instance.gameObject);
					_instance = null;
				}
				
				return _instance; //any function that relies on the Instance will for sure fail, that is intended
			}
			
			// While the application is quitting nothing new is created, and the cached value is
			// returned as it is.
			if (applicationIsQuitting)
			{
				Debug.LogWarning("[Singleton] Instance '" + typeof(T) +
				   "' already destroyed on application quit." +
				   " Won't create again - returning null.");
				return _instance;
			}
			
			lock (_lock)
			{
				if (_instance == null)
				{
					_instance = (T)FindObjectOfType(typeof(T));

					// Finding more than one existing component is logged as an error, and the
					// first one found is returned without being marked persistent.
					if ( FindObjectsOfType(typeof(T)).Length > 1 )
					{
						Debug.LogError("[Singleton] Something went really wrong " +
							" - there should never be more than 1 singleton!" +
							" Reopenning the scene might fix it.");
						return _instance;
					}

					if (_instance == null)
					{
						GameObject singleton = new GameObject();
						_instance = singleton.AddComponent<T>();
						singleton.name = "(singleton) "+ typeof(T).ToString();

						DontDestroyOnLoad(singleton);
					}
					else
					{
						DontDestroyOnLoad(_instance);
						Debug.Log("[Singleton] Using instance already created: " +
							_instance.gameObject.name);
					}
				}
				
				return _instance;
			}
		}
	}


	public static bool IsInited()
	{
		return _instance != null;
	}

	private static bool applicationIsQuitting = false;
	public bool IsApplicationIsQuitting() { return applicationIsQuitting; }
	private static bool instanceDestroy = false;
	void OnDestroy () 
	{
		instanceDestroy = true;

		// The cache is cleared only when the destroyed component is the cached one, so destroying
		// a duplicate keeps the real instance.
		if (_instance == this)
		{
			_instance = null;
		}
	}
	
	protected virtual void OnApplicationQuit () 
	{
		applicationIsQuitting = true;
	}

}
