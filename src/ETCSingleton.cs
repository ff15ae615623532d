/*
 * Gives each subclass T one shared component, found in the scene or created on a new GameObject
 * when first read, and creates none once the application has quit.
 */
using UnityEngine;

/// <summary>
/// Singleton Pattern.
/// </summary>
public class ETCSingleton<T> : MonoBehaviour where T : ETCSingleton<T>
{
	private static T _instance; // ok with any kind of monobehaviour


	private static bool applicationIsQuitting = false;

	public static T instance {
		get {
			if(_instance == null)	_instance = FindObjectOfType(typeof(T)) as T;
			if (_instance == null && !applicationIsQuitting)
			{
				_instance = new GameObject("ETCSingleton " + typeof(T).ToString(), typeof(T)).GetComponent<T>();
				// Init runs only for components created here, not for ones found in the scene or
				// claimed in Awake.
				_instance.Init();
			}
			return _instance;
		}
	}


	void Awake()
	{
		if(_instance == null)
			_instance = this as T;
	}

	public virtual void Init()
	{
	
	}
		

	void OnApplicationQuit () {
		_instance = null;
		applicationIsQuitting = true;
	}
}
