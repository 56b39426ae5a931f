using UnityEngine;

// one instance that survives scene loads; copies that come later destroy themselves
public class MiSingletonKeeper<T> : MonoBehaviour where T : MiSingletonKeeper<T>
{
	private static T s_instance;

	public static T instance
	{
		get
		{
			if(s_instance == null)
			{
				Object[] arObjects = FindObjectsOfType(typeof(T));
				if(arObjects.Length > 0)
				{
					((T)arObjects[0]).Awake();
				}
			}
			return s_instance;
		}
	}

	protected virtual void Awake()
	{
		if(s_instance == null)
		{
			s_instance = (T)this;
			DontDestroyOnLoad(gameObject);
		}
		else if(s_instance != this)
		{
			Destroy(gameObject);
		}
	}
}
