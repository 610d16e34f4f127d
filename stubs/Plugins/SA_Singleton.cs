// Plain stand-in for the Google Play plugin's singleton base: X.instance makes the one X on first use,
// X.HasInstance tells whether it was made. Each one can take string-keyed listeners.
using UnionAssets.FLE;

public abstract class SA_Singleton<T> : EventDispatcher where T : SA_Singleton<T>, new()
{
	static T _instance;

	public static T instance
	{
		get
		{
			if (_instance == null)
				_instance = new T();
			return _instance;
		}
	}

	public static bool HasInstance
	{
		get { return _instance != null; }
	}

	internal static void Drop()
	{
		_instance = null;
	}
}
