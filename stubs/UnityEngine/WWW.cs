// Stands in for UnityEngine.WWW: logs the url of the request and sends nothing.
namespace UnityEngine
{
	public class WWW
	{
		public WWW(string url)
		{
			Debug.Log("WWW " + url);
		}
	}
}
