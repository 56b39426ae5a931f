// Stand-in for Amazon GameCircle's AGSClient: the service is always ready.
public static class AGSClient
{
	public static bool IsServiceReady()
	{
		// This is always true in this stub; GameCircle reports ready only once its client is
		// initialised.
		return true;
	}
}
