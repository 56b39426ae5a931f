/*
 * Holds the game's menu, help, achievement and level texts as static fields with built-in
 * defaults, and can replace most of them from a semicolon-separated table loaded as the Resources
 * text asset "locdata". bReadLocalizedStrings picks a language column from the table's header row.
 * It then walks the data rows in a fixed order, with strLocalized returning one trimmed cell per
 * call and advancing a shared row counter, so the order of the assignments is the table's format.
 * The enums for help texts and achievements map to the current field values, and achievement
 * values also map to an array of platform achievement IDs and back.
 */
using UnityEngine;

public static class MenuStrings {

	/// <summary>
	/// The initializers are the texts in use until bReadLocalizedStrings runs. That method
	/// overwrites most text fields, including strWebsiteURL, but strIPhoneAdder, strVersion, the
	/// buy, Facebook-link, demo-URL and review fields, strBuyURL and arStrLanguages keep these
	/// values.
	/// </summary>
	public static string strIPhoneAdder = string.Empty;
	public static string strVersion = "android00";
	public static string strBuyIOS = "http://ios.balloongame.example";
	public static string strBuyAndroid = "http://android.balloongame.example";
	public static string strBuyWP8 = "http://windowsphone.balloongame.example";
	public static string strLinkFacebook = "http://fb.studio.example";
	public static string strWebsiteURL = "http://www.balloongame.example";
	public static string strWebsiteDemoURL = "http://itunes.balloongame.example";
	public static string strEMailAdress = "feedback@balloongame.example";
	public static string strEMailSubject = "My Feedback";
	public static string strEMailBody = "My feedback for brabeTia";
	public static string strAskForReviewTitle = "Review this app?";
	public static string strAskForReviewMsg = "We would love to get your feedback!";
	public static string strITunesReviewURL = "YOUR_ITUNES_APP_ID";
	public static string strBuyURL = "http://buy.balloongame.example";
	public static string strPoints = "pts";
	public static string strLevel = "Level";
	public static string strYes = "Yes";
	public static string strNo = "No";
	public static string strOkay = "Okay";
	public static string strDelete = "Delete all data?";
	public static string strSaveChanges = "Quit without saving?";
	public static string strDoYouWantToBuy = "Do you want to buy this? Price";
	public static string strTitle = "brabeTia";
	public static string strScore = "Score";
	public static string strTime = "Time";
	public static string strYourTime = "Your Time";
	public static string strTargetTime = "Target Time";
	public static string strItems = "Items";
	public static string strDamage = "Damage";
	public static string strHighscore = "Highscore";
	public static string strNewHighscore = "New Highscore";
	public static string strSuccess = "Success";
	public static string strAchievements = "Achievements";
	public static string strNewAchievements = "New Achievements!";
	public static string strFacebook = "Facebook";
	public static string strFailPopupCaption = "Error!";
	public static string strStandardImageCaption = "brabeTia Screenshot";
	public static string strStandardPostMessage = "I love brabeTia! :-)";
	public static string strStandardPostMessageHighscore = "My Highscore in";
	public static string strQuestionTextLogin = "Do you want to login to Facebook?";
	public static string strQuestionTextLogout = "Do you want to logout from Facebook?";
	public static string strNoInternet = "You are not connected to the internet.";
	public static string strFinishedSth = "Finished!";
	public static string strPostedToFacebook = "Posted to Facebook.";
	public static string strLoggedIn = "You are now logged in!";
	public static string strLoggedOut = "You are now logged out!";
	public static string strTryAgain = "Please try again.";
	public static string strPictureCaption = "Picture Caption";
	public static string strCouldntUploadPicture = "Couldnt transfer image to Facebook.";
	public static string strAchieveEdgeOfTheWorld = "Edge of the World";
	public static string strAchieveEdgeOfTheWorldDesc = "Fly to the edge of the world.";
	public static string strAchieveTraveler = "Traveler";
	public static string strAchieveTravelerDesc = "Make a few trips.";
	public static string strAchieveExplorer = "Explorer";
	public static string strAchieveExplorerDesc = "Expand your travels.";
	public static string strAchieveDiscoverer = "Discoverer";
	public static string strAchieveDiscovererDesc = "Travel beyond the horizon.";
	public static string strAchieveInventor = "Inventor";
	public static string strAchieveInventorDesc = "Share your blueprints online.";
	public static string strAchieveEntrepreneur = "Entrepreneur";
	public static string strAchieveEntrepreneurDesc = "Share your results online.";
	public static string strAchieveStargazer = "Stargazer";
	public static string strAchieveStargazerDesc = "Collect 30 stars.";
	public static string strAchieveAstronomer = "Astronomer";
	public static string strAchieveAstronomerDesc = "Collect 70 stars.";
	public static string strAchieveAstronaut = "Astronaut";
	public static string strAchieveAstronautDesc = "Collect all 135 stars.";
	public static string strAchieveNovicePilot = "Novice Pilot";
	public static string strAchieveNovicePilotDesc = "Get to know your balloon.";
	public static string strAchieveExperiencedPilot = "Experienced Pilot";
	public static string strAchieveExperiencedPilotDesc = "Spend some time with your balloon.";
	public static string strAchieveVeteranPilot = "Veteran Pilot";
	public static string strAchieveVeteranPilotDesc = "Become a dedicated balloonist.";
	public static string strAchieveTradeWind = "Trade Wind";
	public static string strAchieveTradeWindDesc = "Draw enough winds to span the globe.";
	public static string strAchieveWhirlwind = "Whirlwind";
	public static string strAchieveWhirlwindDesc = "Make the world spin.";
	public static string strFirstTimeStart = "First Time Start";
	public static string strGetFreeUpdates = "Do you want to recieve free ingame update-news and vote for new features (English language)?";
	/// <summary>
	/// These fields have no initializer and stay null until bReadLocalizedStrings fills them from
	/// the table.
	/// </summary>
	public static string strExplanationDamage;
	public static string strExplanationItems;
	public static string strExplanationTime;
	public static string strExplanationStars;
	public static string strSweepstake;
	public static string strSweepstakeText;
	/// <summary>
	/// The array length fixes how many consecutive table rows bReadLocalizedStrings reads as level
	/// names, 52 here; resizing it shifts every row read after the loop.
	/// </summary>
	public static string[] strArrayLevelNames = new string[52];
	public static string strNormalWorld = "Normal World";
	public static string strBonusWorld = "Bonus World";
	public static string strNewSkinsUnlocked = "Congratulations, you unlocked new balloon skins!";
	public static string strTooSlow = "Too slow!";
	public static string strCrackDetected = "Crack detected!";
	public static string strPleaseBuy = "Your device ID has been tracked. Please buy brabeTia.";
	public static string strHelpFly = "Draw wind to\nmove your balloon.";
	public static string strHelpMountains = "Watch those\nmountains.";
	public static string strHelpTrees = "Don't mind\nthose trees.";
	public static string strHelpCircle = "If you draw\na single circle ...";
	public static string strHelpCircleBoth = "Tornados work both ways.";
	public static string strHelpWindsAnywhere = "You can draw winds anywhere.";
	public static string strHelpFasterStronger = "The faster you draw,\nthe stronger your wind.";
	public static string strHelpSmashThem = "Smash them against mountains.";
	public static string strHelpHiddenItems = "Some objects hide items.";
	public static string strHelpCompass = "If you are lost,\nuse the compass.";
	public static string strThisIsADemo = "This version of brabeTia has been created specifically for demonstration purposes.";
	public static string strFeatureUnavailable = "Feature not enabled for this demo.";	
	public static string strSaving = "Saving...";
	public static string strStars = "Stars";
	/// <summary>
	/// After bReadLocalizedStrings runs, this holds the short code used to find the column ("en",
	/// "de" and so on, or "disable"), not the language name; the name goes to
	/// PlayerProfile.m_strLanguage.
	/// </summary>
	public static string strCurrentLanguage;
	/// <summary>
	/// Each entry matches a named case in bReadLocalizedStrings, so passing one of them selects its
	/// code rather than the English fallback.
	/// </summary>
	public static string[] arStrLanguages = new string[] {"English", "German", "Spanish", "French", "Italian", "Portuguese", "Russian", "Japanese" };
	
	/// <summary>
	/// Cursor state shared by bReadLocalizedStrings and strLocalized: the column of the chosen
	/// language and the next data row to read. Row 0 is the header, so reading starts at 1.
	/// </summary>
	private static int m_iLanguageColumn = 0;
	private static int m_iCurrentRow = 1;
	
	/// <summary>
	/// Reads the localized strings.
	/// </summary>
	/// <returns><c>true</c>, if localized strings was read, <c>false</c> otherwise.</returns>
	/// <param name="_strLanguage">_str language.</param>
	public static bool bReadLocalizedStrings(string _strLanguage) {
		// Returns true on every path that completes. A missing "locdata" asset, a table with fewer
		// than 151 lines, or a row with fewer cells than the chosen column throws instead of
		// returning false. The line count works out as 72 rows before the level names, 52 level
		// names and 26 after them, which makes 150 data rows below the header.
		string[] recordArray = new string[0];
		TextAsset textFile = (TextAsset) Resources.Load("locdata", typeof(TextAsset)); 
		// Both Windows and Unix line endings are accepted, and blank lines are dropped before the
		// rows are counted, so a blank line in the table takes up no row.
		recordArray = textFile.text.Split(new string[] {"\r\n" ,"\n"}, System.StringSplitOptions.RemoveEmptyEntries);
		// The header row lists one language code per semicolon-separated column; that column's
		// position decides which cell is taken from each data row.
		string[] languageArray = recordArray[0].Split (';');
		
		// "None" means no choice was made, so the device language name is used, e.g. "German".
		if (_strLanguage == "None") {
			strCurrentLanguage = Application.systemLanguage.ToString ();
		} else {
			strCurrentLanguage = _strLanguage;
		}
		// The profile keeps the full name as given or detected, even a name such as "Dutch" that
		// the switch below turns into English.
		PlayerProfile.m_strLanguage = strCurrentLanguage;
		
		// Maps the name to the code searched for in the header; any name not listed falls back to
		// "en". Japanese maps to "disable", which selects a column only if the header has one with
		// that label; otherwise the search below leaves column 0.
		switch (strCurrentLanguage) {
		case "English"   : strCurrentLanguage = "en"; break;
		case "German"    : strCurrentLanguage = "de"; break;
		case "Spanish"   : strCurrentLanguage = "es"; break;
		case "French"    : strCurrentLanguage = "fr"; break;
		case "Italian"   : strCurrentLanguage = "it"; break;
		case "Portuguese" : strCurrentLanguage = "pt"; break;
		case "Russian"   : strCurrentLanguage = "ru"; break;
		case "Japanese"  : strCurrentLanguage = "disable"; break;
		default          : strCurrentLanguage = "en"; break;
		}

		Debug.Log (strCurrentLanguage);
		
		int iColumn = 0;
		// Case-insensitive search over the header with no break, so if a code appears twice the
		// last column wins, and if it is absent iColumn stays 0, the first column.
		for (int i=0; i<languageArray.Length; i++) {
			if (languageArray[i].ToLower() == strCurrentLanguage.ToLower ()) {
				iColumn = i;
				Debug.Log ("found language");
			}
		}	
		
		m_iLanguageColumn = iColumn;
		// Resetting the cursor lets the method run again, e.g. after a language change, and start
		// from the first data row.
		m_iCurrentRow = 1;
		
		// Each strLocalized call consumes the next row, so the order of these assignments must
		// match the row order in the table exactly; inserting or removing a line here shifts every
		// text after it.
		strWebsiteURL = strLocalized(recordArray);
		strEMailAdress = strLocalized(recordArray);
		strEMailSubject = strLocalized(recordArray);
		strEMailBody = strLocalized(recordArray);
		strAskForReviewTitle = strLocalized(recordArray);
		strAskForReviewMsg = strLocalized(recordArray);
		// This row is read into a local and not stored in a field; the read still advances the
		// cursor so the rows after it stay aligned.
		string strAskForReviewRate = strLocalized(recordArray);
		strPoints = strLocalized(recordArray);
		strLevel = strLocalized(recordArray);
		strYes = strLocalized(recordArray);
		strNo = strLocalized(recordArray);
		strOkay = strLocalized(recordArray);
		strDelete = strLocalized(recordArray);
		strSaveChanges = strLocalized(recordArray);
		strDoYouWantToBuy = strLocalized(recordArray);
		strTitle = strLocalized(recordArray);
		strScore = strLocalized(recordArray);
		strTime = strLocalized(recordArray);
		strYourTime = strLocalized(recordArray);
		strTargetTime = strLocalized(recordArray);
		strItems = strLocalized(recordArray);
		strDamage = strLocalized(recordArray);
		strHighscore = strLocalized(recordArray);
		strNewHighscore = strLocalized(recordArray);
		strSuccess = strLocalized(recordArray);
		strAchievements = strLocalized(recordArray);
		strNewAchievements = strLocalized(recordArray);		
		strFacebook = strLocalized(recordArray);
		strFailPopupCaption = strLocalized(recordArray);
		strStandardImageCaption = strLocalized(recordArray);
		strStandardPostMessage = strLocalized(recordArray);
		strStandardPostMessageHighscore = strLocalized(recordArray);		
		strQuestionTextLogin = strLocalized(recordArray);
		strQuestionTextLogout = strLocalized(recordArray);
		strNoInternet = strLocalized(recordArray);
		strFinishedSth = strLocalized(recordArray);
		strPostedToFacebook = strLocalized(recordArray);
		strLoggedIn = strLocalized(recordArray);
		strLoggedOut = strLocalized(recordArray);
		strTryAgain = strLocalized(recordArray);
		strPictureCaption = strLocalized(recordArray);
		strCouldntUploadPicture = strLocalized(recordArray);
		strAchieveEdgeOfTheWorld = strLocalized(recordArray);
		strAchieveEdgeOfTheWorldDesc = strLocalized(recordArray);
		strAchieveTraveler = strLocalized(recordArray);
		strAchieveTravelerDesc = strLocalized(recordArray);
		strAchieveExplorer = strLocalized(recordArray);
		strAchieveExplorerDesc = strLocalized(recordArray);
		strAchieveDiscoverer = strLocalized(recordArray);
		strAchieveDiscovererDesc = strLocalized(recordArray);
		strAchieveInventor = strLocalized(recordArray);
		strAchieveInventorDesc = strLocalized(recordArray);
		strAchieveEntrepreneur = strLocalized(recordArray);
		strAchieveEntrepreneurDesc = strLocalized(recordArray);
		strAchieveStargazer = strLocalized(recordArray);
		strAchieveStargazerDesc = strLocalized(recordArray);
		strAchieveAstronomer = strLocalized(recordArray);
		strAchieveAstronomerDesc = strLocalized(recordArray);
		strAchieveAstronaut = strLocalized(recordArray);
		strAchieveAstronautDesc = strLocalized(recordArray);
		strAchieveNovicePilot = strLocalized(recordArray);
		strAchieveNovicePilotDesc = strLocalized(recordArray);
		strAchieveExperiencedPilot = strLocalized(recordArray);
		strAchieveExperiencedPilotDesc = strLocalized(recordArray);
		strAchieveVeteranPilot = strLocalized(recordArray);
		strAchieveVeteranPilotDesc = strLocalized(recordArray);
		strAchieveTradeWind = strLocalized(recordArray);
		strAchieveTradeWindDesc = strLocalized(recordArray);
		strAchieveWhirlwind = strLocalized(recordArray);
		strAchieveWhirlwindDesc = strLocalized(recordArray);
		strFirstTimeStart = strLocalized(recordArray);
		strGetFreeUpdates = strLocalized(recordArray);
		// Reads one row per array slot, taking the level names in row order.
		for (int i=0; i<strArrayLevelNames.Length; i++) {
			strArrayLevelNames[i] = strLocalized(recordArray);
		}
		strNormalWorld = strLocalized(recordArray);
		strBonusWorld = strLocalized(recordArray);
		strNewSkinsUnlocked = strLocalized(recordArray);
		strTooSlow = strLocalized(recordArray);
		strCrackDetected = strLocalized(recordArray);
		strPleaseBuy = strLocalized(recordArray);
		strHelpFly = strLocalized(recordArray);
		strHelpMountains = strLocalized(recordArray);
		strHelpTrees = strLocalized(recordArray);
		strHelpCircle = strLocalized(recordArray);
		strHelpCircleBoth = strLocalized(recordArray);
		strHelpWindsAnywhere = strLocalized(recordArray);
		strHelpFasterStronger = strLocalized(recordArray);
		strHelpSmashThem = strLocalized(recordArray);
		strHelpHiddenItems = strLocalized(recordArray);
		strHelpCompass = strLocalized(recordArray);
		strExplanationDamage = strLocalized(recordArray);
		strExplanationItems = strLocalized(recordArray);
		strExplanationTime = strLocalized(recordArray);
		strExplanationStars = strLocalized(recordArray);
		strSweepstake = strLocalized(recordArray);
		strSweepstakeText = strLocalized(recordArray);
		strThisIsADemo = strLocalized(recordArray);
		strFeatureUnavailable = strLocalized(recordArray);
		// A trailing space is appended to whatever the table holds for this row.
		strSaving = strLocalized(recordArray) + " ";
		strStars = strLocalized(recordArray);
		
		return true;
	}
	
	/// <summary>
	/// Splits the current row on every semicolon, takes the cell in the chosen column, trims
	/// surrounding whitespace and moves to the next row. For example, with column 1 and the row
	/// "Yes;Ja;Oui" the result is "Ja". A semicolon inside a text is treated as a separator and
	/// shifts the cells after it.
	/// </summary>
	private static string strLocalized(string[] _arrayData) {		
		string str = _arrayData[m_iCurrentRow].Split (';')[m_iLanguageColumn].Trim();
		m_iCurrentRow++;
		return str;
	}
	
	/// <summary>
	/// Returns the help text currently held in the matching field, so it reflects the last loaded
	/// language. A value outside the listed cases, such as a cast integer, returns null.
	/// </summary>
	public static string enumHelptextsToString(enumHelptexts _enumHelptexts) {
		string str = null;
		switch (_enumHelptexts) {
		case enumHelptexts.strCircle          : str = strHelpCircle; break;	
		case enumHelptexts.strCircleBoth      : str = strHelpCircleBoth; break;
		case enumHelptexts.strFly             : str = strHelpFly; break;
		case enumHelptexts.strMountains       : str = strHelpMountains; break;
		case enumHelptexts.strTrees           : str = strHelpTrees; break;
		case enumHelptexts.strWindsAnywhere   : str = strHelpWindsAnywhere; break;
		case enumHelptexts.strFasterStronger  : str = strHelpFasterStronger; break;
		case enumHelptexts.strSmashThem       : str = strHelpSmashThem; break;
		case enumHelptexts.strHiddenItems     : str = strHelpHiddenItems; break;
		case enumHelptexts.strCompass         : str = strHelpCompass; break;
		}
		return str;
	}
		
	/// <summary>
	/// Titles and descriptions alternate, so every even value is an achievement title and the next
	/// odd value is its description; the 28 members form 14 achievements. strAchieveToAndroidID
	/// depends on this pairing and order.
	/// </summary>
	public enum enumAchieve {
		strAchieveEdgeOfTheWorld,
		strAchieveEdgeOfTheWorldDesc,
		strAchieveTraveler,
		strAchieveTravelerDesc,
		strAchieveExplorer,
		strAchieveExplorerDesc,
		strAchieveDiscoverer,
		strAchieveDiscovererDesc,
		strAchieveInventor,
		strAchieveInventorDesc,
		strAchieveEntrepreneur,
		strAchieveEntrepreneurDesc,
		strAchieveStargazer,
		strAchieveStargazerDesc,
		strAchieveAstronomer,
		strAchieveAstronomerDesc,
		strAchieveAstronaut,
		strAchieveAstronautDesc,
		strAchieveNovicePilot,
		strAchieveNovicePilotDesc,
		strAchieveExperiencedPilot,
		strAchieveExperiencedPilotDesc,
		strAchieveVeteranPilot,
		strAchieveVeteranPilotDesc,
		strAchieveTradeWind,
		strAchieveTradeWindDesc,
		strAchieveWhirlwind,
		strAchieveWhirlwindDesc
	}
	
	/// <summary>
	/// Each value has a case in enumHelptextsToString; a new value needs a matching case there or
	/// it maps to null.
	/// </summary>
	public enum enumHelptexts {
		strFly,
		strMountains,
		strTrees,
		strCircle,
		strCircleBoth,
		strWindsAnywhere,
		strFasterStronger,
		strSmashThem,
		strHiddenItems,
		strCompass
	}
	
	// GOOGLE PLAY
	private static string[] c_arStrAndroidAchieveIDs = new string[] {"YOUR_ACHIEVEMENT_ID_01",
																     "YOUR_ACHIEVEMENT_ID_02",
																	 "YOUR_ACHIEVEMENT_ID_03",
																	 "YOUR_ACHIEVEMENT_ID_04",
																	 "YOUR_ACHIEVEMENT_ID_05",
																	 "YOUR_ACHIEVEMENT_ID_06",
																	 "YOUR_ACHIEVEMENT_ID_07",
																	 "YOUR_ACHIEVEMENT_ID_08",
																	 "YOUR_ACHIEVEMENT_ID_09",
																	 "YOUR_ACHIEVEMENT_ID_10",
																	 "YOUR_ACHIEVEMENT_ID_11",
																	 "YOUR_ACHIEVEMENT_ID_12", "YOUR_ACHIEVEMENT_ID_13", "YOUR_ACHIEVEMENT_ID_14"};
	/// <summary>
	/// Halves the enum value with integer division so that a title and its description share one
	/// ID. For example, strAchieveStargazerDesc is 13, and 13 / 2 = 6 gives the seventh ID. The 14
	/// IDs cover the 14 pairs in order; a cast value of 28 or more indexes past the array and
	/// throws.
	/// </summary>
	public static string strAchieveToAndroidID(enumAchieve _enumArchieve) {
		string str = string.Empty;
		int index = (int) _enumArchieve / 2;
		
		str = c_arStrAndroidAchieveIDs[index];
		return str;
	}
	
	/// <summary>
	/// Returns the current text of the field named like the enum value. Values with no case yield
	/// the literal "Invalid." rather than null, unlike enumHelptextsToString.
	/// </summary>
	public static string enumAchieveToString(enumAchieve _enumAchieve) {
		string str = null;
		switch (_enumAchieve) {
		case enumAchieve.strAchieveEdgeOfTheWorld        : str = strAchieveEdgeOfTheWorld; break;
		case enumAchieve.strAchieveEdgeOfTheWorldDesc    : str = strAchieveEdgeOfTheWorldDesc; break;
		case enumAchieve.strAchieveTraveler              : str = strAchieveTraveler; break;
		case enumAchieve.strAchieveTravelerDesc          : str = strAchieveTravelerDesc; break;
		case enumAchieve.strAchieveExplorer              : str = strAchieveExplorer; break;
		case enumAchieve.strAchieveExplorerDesc          : str = strAchieveExplorerDesc; break;
		case enumAchieve.strAchieveDiscoverer            : str = strAchieveDiscoverer; break;
		case enumAchieve.strAchieveDiscovererDesc        : str = strAchieveDiscovererDesc; break;
		case enumAchieve.strAchieveInventor              : str = strAchieveInventor; break;
		case enumAchieve.strAchieveInventorDesc          : str = strAchieveInventorDesc; break;
		case enumAchieve.strAchieveEntrepreneur          : str = strAchieveEntrepreneur; break;
		case enumAchieve.strAchieveEntrepreneurDesc      : str = strAchieveEntrepreneurDesc; break;
		case enumAchieve.strAchieveStargazer		     : str = strAchieveStargazer; break;
		case enumAchieve.strAchieveStargazerDesc 		 : str = strAchieveStargazerDesc; break;
		case enumAchieve.strAchieveAstronomer 		     : str = strAchieveAstronomer; break;
		case enumAchieve.strAchieveAstronomerDesc 		 : str = strAchieveAstronomerDesc; break;
		case enumAchieve.strAchieveAstronaut 		     : str = strAchieveAstronaut; break;
		case enumAchieve.strAchieveAstronautDesc 		 : str = strAchieveAstronautDesc; break;
		case enumAchieve.strAchieveNovicePilot 			 : str = strAchieveNovicePilot; break;
		case enumAchieve.strAchieveNovicePilotDesc 		 : str = strAchieveNovicePilotDesc; break;
		case enumAchieve.strAchieveExperiencedPilot		 : str = strAchieveExperiencedPilot; break;
		case enumAchieve.strAchieveExperiencedPilotDesc  : str = strAchieveExperiencedPilotDesc; break;
		case enumAchieve.strAchieveVeteranPilot			 : str = strAchieveVeteranPilot; break;
		case enumAchieve.strAchieveVeteranPilotDesc 	 : str = strAchieveVeteranPilotDesc; break;
		case enumAchieve.strAchieveTradeWind			 : str = strAchieveTradeWind; break;
		case enumAchieve.strAchieveTradeWindDesc 		 : str = strAchieveTradeWindDesc; break;
		case enumAchieve.strAchieveWhirlwind    		 : str = strAchieveWhirlwind; break;
		case enumAchieve.strAchieveWhirlwindDesc 		 : str = strAchieveWhirlwindDesc; break;
		default : str = "Invalid."; break;
		}
		
		return str;
	}
	
	/// <summary>
	/// A linear search that returns the position of the first exact, case-sensitive match, or -1
	/// when the ID is not in the array. Position i is the index strAchieveToAndroidID computes for
	/// enum values 2i and 2i+1.
	/// </summary>
	public static int iIndexFromAndroidAchieveID(string _strAndroidID) {
		
		int iIndex = -1;
		
		for (int i=0; i<c_arStrAndroidAchieveIDs.Length; i++) {
			if (c_arStrAndroidAchieveIDs[i] == _strAndroidID) {
				iIndex = i;
				break;
			}
		}
		
		return iIndex;
	}
}
