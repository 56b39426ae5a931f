// Stands in for UnityEngine.WWW: keeps and logs the url of the request and sends nothing.
namespace UnityEngine
{
	public class WWW
	{
		internal string m_strUrl;

		public WWW(string url)
		{
			m_strUrl = url;
			Debug.Log("WWW " + url);
		}
	}
}
