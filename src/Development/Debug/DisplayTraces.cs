/*
 * Sends each message to Debug.Log with "Trace: " in front, unbuffered and unfiltered.
 */
using UnityEngine;

// trace lines, logged
public static class DisplayTraces
{
	public static void addMessage(string _strMessage)
	{
		Debug.Log("Trace: " + _strMessage);
	}
}
