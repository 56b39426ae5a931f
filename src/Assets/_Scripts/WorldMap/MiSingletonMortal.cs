using UnityEngine;

// one instance per scene; it goes with its scene
public class MiSingletonMortal<T> : MonoBehaviour where T : MiSingletonMortal<T>
{
	private static T s_instance;

	public static T instance
	{
		get
		{
			return s_instance;
		}
	}

	protected virtual void Awake()
	{
		s_instance = (T)this;
	}

	private void OnDestroy()
	{
		if(s_instance == this)
		{
			s_instance = null;
		}
	}
}
