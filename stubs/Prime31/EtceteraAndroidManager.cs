// Stand-in for Prime31's EtceteraAndroidManager: the events the plugin raises when the user answers a dialog.
using System;

public static class EtceteraAndroidManager
{
	public static event Action<string> alertButtonClickedEvent;
	public static event Action askForReviewDontAskAgainEvent;

	internal static void raiseAlertButtonClicked(string buttonText)
	{
		if (alertButtonClickedEvent != null) alertButtonClickedEvent(buttonText);
	}

	internal static void raiseAskForReviewDontAskAgain()
	{
		if (askForReviewDontAskAgainEvent != null) askForReviewDontAskAgainEvent();
	}
}
