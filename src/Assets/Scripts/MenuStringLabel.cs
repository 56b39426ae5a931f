/*
 * Shows a fixed menu string on an NGUI label. The inspector picks a LocaString value, and on
 * Awake, or whenever updateLabelText is called, strGetLocaString maps it to the matching static
 * MenuStrings member and writes that into the label. The label is looked up on the same GameObject
 * if the field was left empty. The enum and the switch must stay in step, because a value with no
 * case produces an empty label.
 */
using UnityEngine;

public class MenuStringLabel : MonoBehaviour
{
	/// <summary>
	/// Target label. It may be left unassigned in the inspector, in which case updateLabelText
	/// fills it from a UILabel on the same GameObject the first time it runs.
	/// </summary>
	public UILabel m_uiLabel;

	/// <summary>
	/// Keys for the strings a label can show, each mapped by one case in strGetLocaString. Members
	/// take the implicit values 0, 1, 2 and so on in declaration order, and Unity stores enum
	/// fields such as m_eLocaString by that number. Inserting or removing a member anywhere but the
	/// end therefore shifts which string existing scenes and prefabs display, so append new members
	/// at the end and add their case.
	/// </summary>
	public enum LocaString
	{
		IPhoneAdder,
		Version,
		WebsiteURL,
		WebsiteDemoURL,
		EMailAdress,
		EMailSubject,
		EMailBody,
		AskForReviewTitle,
		AskForReviewMsg,
		ITunesReviewURL,
		BuyURL,
		Points,
		Level,
		Yes,
		No,
		Okay,
		Delete,
		SaveChanges,
		DoYouWantToBuy,
		Title,
		Score,
		Time,
		YourTime,
		TargetTime,
		Items,
		Damage,
		Highscore,
		NewHighscore,
		Success,
		Achievements,
		NewAchievements,
		Facebook,
		FailPopupCaption,
		StandardImageCaption,
		StandardPostMessage,
		StandardPostMessageHighscore,
		QuestionTextLogin,
		QuestionTextLogout,
		NoInternet,
		FinishedSth,
		PostedToFacebook,
		LoggedIn,
		LoggedOut,
		TryAgain,
		PictureCaption,
		CouldntUploadPicture,
		/// <summary>
		/// Achievement titles and their descriptions come in pairs, with each Desc member directly
		/// following its title.
		/// </summary>
		AchieveEdgeOfTheWorld,
		AchieveEdgeOfTheWorldDesc,
		AchieveTraveler,
		AchieveTravelerDesc,
		AchieveExplorer,
		AchieveExplorerDesc,
		AchieveDiscoverer,
		AchieveDiscovererDesc,
		AchieveInventor,
		AchieveInventorDesc,
		AchieveEntrepreneur,
		AchieveEntrepreneurDesc,
		AchieveStargazer,
		AchieveStargazerDesc,
		AchieveAstronomer,
		AchieveAstronomerDesc,
		AchieveAstronaut,
		AchieveAstronautDesc,
		AchieveNovicePilot,
		AchieveNovicePilotDesc,
		AchieveExperiencedPilot,
		AchieveExperiencedPilotDesc,
		AchieveVeteranPilot,
		AchieveVeteranPilotDesc,
		AchieveTradeWind,
		AchieveTradeWindDesc,
		AchieveWhirlwind,
		AchieveWhirlwindDesc,
		FirstTimeStart,
		GetFreeUpdates,
		NormalWorld,
		BonusWorld,
		NewSkinsUnlocked,
		TooSlow,
		CrackDetected,
		PleaseBuy,
		HelpFly,
		HelpMountains,
		HelpTrees,
		HelpCircle,
		HelpCircleBoth,
		HelpWindsAnywhere,
		HelpFasterStronger,
		HelpSmashThem,
		HelpHiddenItems,
		ExplanationDamage,
		ExplanationItems,
		ExplanationTime,
		ExplanationStars,
		Sweepstake,
		SweepstakeText,
		ThisIsADemo,
		FeatureUnavailable,
		Saving,
		Stars,
	}

	/// <summary>
	/// Which string this label shows, chosen in the inspector and read by updateLabelText. Changing
	/// it at runtime has no visible effect until updateLabelText is called again.
	/// </summary>
	public LocaString m_eLocaString;

	/// <summary>
	/// Sets the text once when the object is first activated, so the label is filled before any
	/// Start code on other components reads it.
	/// </summary>
	private void Awake()
	{
		updateLabelText();
	}

	/// <summary>
	/// Public so callers can refresh the label after something changes what the MenuStrings members
	/// return, since Awake fills it only once. It reads the current string on every call instead of
	/// caching it, so repeated calls always pick up the present values.
	/// </summary>
	public void updateLabelText()
	{
		// The lazy lookup lets prefabs work without wiring the field. It needs a UILabel on this
		// GameObject, because with none GetComponent returns null and the assignment below throws
		// a NullReferenceException.
		if (m_uiLabel == null)
		{
			m_uiLabel = GetComponent<UILabel>();
		}
		// The string is read from MenuStrings at call time; for example, m_eLocaString = Highscore
		// shows whatever MenuStrings.strHighscore holds at that moment.
		m_uiLabel.text = strGetLocaString(m_eLocaString);
		// Applies this label's settings to NGUI's text state right after the text change.
		m_uiLabel.UpdateNGUIText();
	}

	/// <summary>
	/// A one-to-one map from key to string. Each of the 101 declared LocaString members has exactly
	/// one case, which returns the MenuStrings member of the same name with the str prefix. The
	/// cases follow the enum's order, which makes a member without a case easy to spot.
	/// </summary>
	private static string strGetLocaString(LocaString _eLocaString)
	{
		switch (_eLocaString)
		{
			case LocaString.IPhoneAdder:
				return MenuStrings.strIPhoneAdder;
			case LocaString.Version:
				return MenuStrings.strVersion;
			case LocaString.WebsiteURL:
				return MenuStrings.strWebsiteURL;
			case LocaString.WebsiteDemoURL:
				return MenuStrings.strWebsiteDemoURL;
			case LocaString.EMailAdress:
				return MenuStrings.strEMailAdress;
			case LocaString.EMailSubject:
				return MenuStrings.strEMailSubject;
			case LocaString.EMailBody:
				return MenuStrings.strEMailBody;
			case LocaString.AskForReviewTitle:
				return MenuStrings.strAskForReviewTitle;
			case LocaString.AskForReviewMsg:
				return MenuStrings.strAskForReviewMsg;
			case LocaString.ITunesReviewURL:
				return MenuStrings.strITunesReviewURL;
			case LocaString.BuyURL:
				return MenuStrings.strBuyURL;
			case LocaString.Points:
				return MenuStrings.strPoints;
			case LocaString.Level:
				return MenuStrings.strLevel;
			case LocaString.Yes:
				return MenuStrings.strYes;
			case LocaString.No:
				return MenuStrings.strNo;
			case LocaString.Okay:
				return MenuStrings.strOkay;
			case LocaString.Delete:
				return MenuStrings.strDelete;
			case LocaString.SaveChanges:
				return MenuStrings.strSaveChanges;
			case LocaString.DoYouWantToBuy:
				return MenuStrings.strDoYouWantToBuy;
			case LocaString.Title:
				return MenuStrings.strTitle;
			case LocaString.Score:
				return MenuStrings.strScore;
			case LocaString.Time:
				return MenuStrings.strTime;
			case LocaString.YourTime:
				return MenuStrings.strYourTime;
			case LocaString.TargetTime:
				return MenuStrings.strTargetTime;
			case LocaString.Items:
				return MenuStrings.strItems;
			case LocaString.Damage:
				return MenuStrings.strDamage;
			case LocaString.Highscore:
				return MenuStrings.strHighscore;
			case LocaString.NewHighscore:
				return MenuStrings.strNewHighscore;
			case LocaString.Success:
				return MenuStrings.strSuccess;
			case LocaString.Achievements:
				return MenuStrings.strAchievements;
			case LocaString.NewAchievements:
				return MenuStrings.strNewAchievements;
			case LocaString.Facebook:
				return MenuStrings.strFacebook;
			case LocaString.FailPopupCaption:
				return MenuStrings.strFailPopupCaption;
			case LocaString.StandardImageCaption:
				return MenuStrings.strStandardImageCaption;
			case LocaString.StandardPostMessage:
				return MenuStrings.strStandardPostMessage;
			case LocaString.StandardPostMessageHighscore:
				return MenuStrings.strStandardPostMessageHighscore;
			case LocaString.QuestionTextLogin:
				return MenuStrings.strQuestionTextLogin;
			case LocaString.QuestionTextLogout:
				return MenuStrings.strQuestionTextLogout;
			case LocaString.NoInternet:
				return MenuStrings.strNoInternet;
			case LocaString.FinishedSth:
				return MenuStrings.strFinishedSth;
			case LocaString.PostedToFacebook:
				return MenuStrings.strPostedToFacebook;
			case LocaString.LoggedIn:
				return MenuStrings.strLoggedIn;
			case LocaString.LoggedOut:
				return MenuStrings.strLoggedOut;
			case LocaString.TryAgain:
				return MenuStrings.strTryAgain;
			case LocaString.PictureCaption:
				return MenuStrings.strPictureCaption;
			case LocaString.CouldntUploadPicture:
				return MenuStrings.strCouldntUploadPicture;
			case LocaString.AchieveEdgeOfTheWorld:
				return MenuStrings.strAchieveEdgeOfTheWorld;
			case LocaString.AchieveEdgeOfTheWorldDesc:
				return MenuStrings.strAchieveEdgeOfTheWorldDesc;
			case LocaString.AchieveTraveler:
				return MenuStrings.strAchieveTraveler;
			case LocaString.AchieveTravelerDesc:
				return MenuStrings.strAchieveTravelerDesc;
			case LocaString.AchieveExplorer:
				return MenuStrings.strAchieveExplorer;
			case LocaString.AchieveExplorerDesc:
				return MenuStrings.strAchieveExplorerDesc;
			case LocaString.AchieveDiscoverer:
				return MenuStrings.strAchieveDiscoverer;
			case LocaString.AchieveDiscovererDesc:
				return MenuStrings.strAchieveDiscovererDesc;
			case LocaString.AchieveInventor:
				return MenuStrings.strAchieveInventor;
			case LocaString.AchieveInventorDesc:
				return MenuStrings.strAchieveInventorDesc;
			case LocaString.AchieveEntrepreneur:
				return MenuStrings.strAchieveEntrepreneur;
			case LocaString.AchieveEntrepreneurDesc:
				return MenuStrings.strAchieveEntrepreneurDesc;
			case LocaString.AchieveStargazer:
				return MenuStrings.strAchieveStargazer;
			case LocaString.AchieveStargazerDesc:
				return MenuStrings.strAchieveStargazerDesc;
			case LocaString.AchieveAstronomer:
				return MenuStrings.strAchieveAstronomer;
			case LocaString.AchieveAstronomerDesc:
				return MenuStrings.strAchieveAstronomerDesc;
			case LocaString.AchieveAstronaut:
				return MenuStrings.strAchieveAstronaut;
			case LocaString.AchieveAstronautDesc:
				return MenuStrings.strAchieveAstronautDesc;
			case LocaString.AchieveNovicePilot:
				return MenuStrings.strAchieveNovicePilot;
			case LocaString.AchieveNovicePilotDesc:
				return MenuStrings.strAchieveNovicePilotDesc;
			case LocaString.AchieveExperiencedPilot:
				return MenuStrings.strAchieveExperiencedPilot;
			case LocaString.AchieveExperiencedPilotDesc:
				return MenuStrings.strAchieveExperiencedPilotDesc;
			case LocaString.AchieveVeteranPilot:
				return MenuStrings.strAchieveVeteranPilot;
			case LocaString.AchieveVeteranPilotDesc:
				return MenuStrings.strAchieveVeteranPilotDesc;
			case LocaString.AchieveTradeWind:
				return MenuStrings.strAchieveTradeWind;
			case LocaString.AchieveTradeWindDesc:
				return MenuStrings.strAchieveTradeWindDesc;
			case LocaString.AchieveWhirlwind:
				return MenuStrings.strAchieveWhirlwind;
			case LocaString.AchieveWhirlwindDesc:
				return MenuStrings.strAchieveWhirlwindDesc;
			case LocaString.FirstTimeStart:
				return MenuStrings.strFirstTimeStart;
			case LocaString.GetFreeUpdates:
				return MenuStrings.strGetFreeUpdates;
			case LocaString.NormalWorld:
				return MenuStrings.strNormalWorld;
			case LocaString.BonusWorld:
				return MenuStrings.strBonusWorld;
			case LocaString.NewSkinsUnlocked:
				return MenuStrings.strNewSkinsUnlocked;
			case LocaString.TooSlow:
				return MenuStrings.strTooSlow;
			case LocaString.CrackDetected:
				return MenuStrings.strCrackDetected;
			case LocaString.PleaseBuy:
				return MenuStrings.strPleaseBuy;
			case LocaString.HelpFly:
				return MenuStrings.strHelpFly;
			case LocaString.HelpMountains:
				return MenuStrings.strHelpMountains;
			case LocaString.HelpTrees:
				return MenuStrings.strHelpTrees;
			case LocaString.HelpCircle:
				return MenuStrings.strHelpCircle;
			case LocaString.HelpCircleBoth:
				return MenuStrings.strHelpCircleBoth;
			case LocaString.HelpWindsAnywhere:
				return MenuStrings.strHelpWindsAnywhere;
			case LocaString.HelpFasterStronger:
				return MenuStrings.strHelpFasterStronger;
			case LocaString.HelpSmashThem:
				return MenuStrings.strHelpSmashThem;
			case LocaString.HelpHiddenItems:
				return MenuStrings.strHelpHiddenItems;
			case LocaString.ExplanationDamage:
				return MenuStrings.strExplanationDamage;
			case LocaString.ExplanationItems:
				return MenuStrings.strExplanationItems;
			case LocaString.ExplanationTime:
				return MenuStrings.strExplanationTime;
			case LocaString.ExplanationStars:
				return MenuStrings.strExplanationStars;
			case LocaString.Sweepstake:
				return MenuStrings.strSweepstake;
			case LocaString.SweepstakeText:
				return MenuStrings.strSweepstakeText;
			case LocaString.ThisIsADemo:
				return MenuStrings.strThisIsADemo;
			case LocaString.FeatureUnavailable:
				return MenuStrings.strFeatureUnavailable;
			case LocaString.Saving:
				return MenuStrings.strSaving;
			case LocaString.Stars:
				return MenuStrings.strStars;
			// Reached only for values outside the cases. These include an integer cast to
			// LocaString, a stale serialized number left after members were removed, or a newly
			// added member that has no case yet. The label then shows an empty string instead of
			// throwing.
			default:
				return string.Empty;
		}
	}
}
