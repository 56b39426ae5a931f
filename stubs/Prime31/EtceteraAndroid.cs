// Stand-in for Prime31's EtceteraAndroid plugin: the device's dialogs and review prompts are logged and recorded for the host, which may press an alert's button.
using System.Collections.Generic;
using UnityEngine;

public static class EtceteraAndroid
{
	public static List<string> calls = new List<string>();
	public static string lastAlertTitle;

	public static void showAlert(string title, string message, string positiveButton)
	{
		lastAlertTitle = title;
		record("showAlert(" + title + ", " + message + ", " + positiveButton + ")");
	}

	public static void showProgressDialog(string title, string message)
	{
		record("showProgressDialog(" + title + ", " + message + ")");
	}

	public static void hideProgressDialog()
	{
		record("hideProgressDialog()");
	}

	public static void askForReview(int launchesUntilPrompt, int hoursUntilFirstPrompt, int hoursBetweenPrompts, string title, string message, bool isAmazonAppStore)
	{
		record("askForReview(" + launchesUntilPrompt + ", " + hoursUntilFirstPrompt + ", " + hoursBetweenPrompts + ", " + title + ", " + message + ", " + isAmazonAppStore + ")");
	}

	public static void askForReviewNow(string title, string message, bool isAmazonAppStore)
	{
		record("askForReviewNow(" + title + ", " + message + ", " + isAmazonAppStore + ")");
	}

	public static void resetAskForReview()
	{
		record("resetAskForReview()");
	}

	public static void openReviewPageInPlayStore(bool isAmazonAppStore)
	{
		record("openReviewPageInPlayStore(" + isAmazonAppStore + ")");
	}

	// host: the user pressed the button with this text on the open alert
	public static void pressAlertButton(string buttonText)
	{
		record("pressAlertButton(" + buttonText + ")");
		EtceteraAndroidManager.raiseAlertButtonClicked(buttonText);
	}

	// host: the user chose "don't ask again" on the review prompt
	public static void pressReviewDontAskAgain()
	{
		record("pressReviewDontAskAgain()");
		EtceteraAndroidManager.raiseAskForReviewDontAskAgain();
	}

	static void record(string strCall)
	{
		calls.Add(strCall);
		Debug.Log("EtceteraAndroid." + strCall);
	}
}
