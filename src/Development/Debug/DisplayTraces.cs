using UnityEngine;
using System.Collections.Generic;

// trace lines for the screen; each is also logged
public static class DisplayTraces
{
	private const int c_iMaxLines = 10;
	private static List<string> s_listLines = new List<string>();

	public static void addMessage(string _strMessage)
	{
		s_listLines.Add(_strMessage);
		if(s_listLines.Count > c_iMaxLines)
		{
			s_listLines.RemoveAt(0);
		}
		Debug.Log("Trace: " + _strMessage);
	}
}
