using UnityEngine;
using System.Collections;

// loads the scenes; it survives the scene loads
public class LoadingHandler : MonoBehaviour
{
	public enum HandlerStatus
	{
		Finished,
		Loading
	}

	public HandlerStatus m_handlerStatus = HandlerStatus.Finished;

	private void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	// loads the scene at the start of the next frame; _bRestart: the scene brings its own LoadingHandler, so this one goes once it is loaded
	public void load(string _strScene, bool _bRestart)
	{
		if(m_handlerStatus != HandlerStatus.Finished)
		{
			return;
		}
		m_handlerStatus = HandlerStatus.Loading;
		StartCoroutine(loadDeferred(_strScene, _bRestart));
	}

	public void loadInstant(string _strScene)
	{
		updatePlayTime();
		Application.LoadLevel(_strScene);
	}

	private IEnumerator loadDeferred(string _strScene, bool _bRestart)
	{
		yield return null;
		updatePlayTime();
		Application.LoadLevel(_strScene);
		yield return null;
		m_handlerStatus = HandlerStatus.Finished;
		if(_bRestart)
		{
			Destroy(gameObject);
		}
	}

	// adds the time since "lastTimePoint" to "playTime"
	public static void updatePlayTime()
	{
		PlayerPrefs.SetFloat("playTime", PlayerPrefs.GetFloat("playTime") + Time.realtimeSinceStartup - PlayerPrefs.GetFloat("lastTimePoint"));
		PlayerPrefs.SetFloat("lastTimePoint", Time.realtimeSinceStartup);
	}
}
