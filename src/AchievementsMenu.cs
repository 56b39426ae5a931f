/*
 * Draws a full-screen menu that switches between a scrollable list of achievements and a
 * scrollable list of per-level highscores. Start takes the achievement array from PlayerProfile,
 * builds the text styles and then lays out every rectangle once. Each frame, Update eases the
 * shared scroll position toward a touch-driven target, and OnGUI draws the list that
 * m_displayState selects with that position. The target is clamped against the content height of
 * whichever list is showing. Both lists step their rows with the same spacing that setRectangles
 * used to size them.
 */
using UnityEngine;

public class AchievementsMenu : MonoBehaviour {

	public enum DisplayState {Achievements, Leaderboards}

    /// <summary>
    /// Shared with PlayerProfile.m_arrayAchievements rather than copied. It is refreshed by
    /// updateAchievements at start and on each return from the leaderboards.
    /// </summary>
    AchievementBrabeTia[] m_arrayAchievements;

    public Color m_colorGrayed = new Color(0.5f, 0.5f, 0.5f, 0.5f);

	public DisplayState m_displayState;
	public Texture2D m_tex2DBlackboard;
	public Texture2D m_tex2DBlackboardFadeLow;
	public Texture2D m_tex2DBlackboardFadeHigh;

	private Rect m_rectBlackboard;
	private Rect m_rectBlackboardFadeLow;
	private Rect m_rectBlackboardFadeHigh;

	public Texture2D m_tex2DContinue;
	public Vector2 m_v2Continue;

	private Rect m_rectContinue;

	public Rect m_rectHeading;
	
	public Texture2D m_tex2DBack;
    public Vector2 m_v2Back;

	private Rect m_rectBack;
	
	public Texture2D m_tex2DGameCenter;
	
	private Rect m_rectGameCenter;

	private Rect m_rectScrollArea;
	private Rect m_rectScrollView;
    private Rect m_rectScrollViewLevels;
	private Rect m_rectIcon;
	private Rect m_rectTextGroup;
	private Rect m_rectTextTitle;
	private Rect m_rectTextDesc;
	private Rect m_rectTextTime;
	private Rect m_rectTextPoints;
	
	/// <summary>
	/// Only y is used. Update eases it, and GUI.BeginScrollView hands it back each OnGUI, so both
	/// paths write the same value.
	/// </summary>
	private Vector2 m_v2ScrollPos = Vector2.zero;
	private GUIStyle m_guiStyleEmpty = new GUIStyle();
	
	private GUIStyle m_guiStyleFontLeft;
	private GUIStyle m_guiStyleFontRight;
	
	private GUIStyle m_guiStyleFontLeftSmall;
	private GUIStyle m_guiStyleFontRightSmall;

	
	public float m_fOuterPadding = 25; //used on x and y
	public float m_fYPadding = 15;	
	
	/// <summary>
	/// Icon size before division by GUIHelpers.m_fHDDivisor. It also fixes the row height, because
	/// the text group is made twice this tall.
	/// </summary>
	private Vector2 m_v2IconSize = new Vector2(80, 80);
	
	public Texture2D m_tex2DIconMap;

    public float m_fLowerScrollPadding = 150;
    public float m_fUpperPadding = 25;

    /// <summary>
    /// Scroll offset that touch input aims for; scrollListView moves m_v2ScrollPos toward it a
    /// fraction per frame.
    /// </summary>
    private float m_fTargetYScroll = 0;

    public float m_fGUIMoveSpeed = 0.02f;

    private float m_fAddToMaxScroll;

	// Use this for initialization
	void Start () {
		// Must run before setRectangles, which reads m_arrayAchievements.Length to size the scroll
		// content.
		updateAchievements();
		
		m_guiStyleFontLeft = new GUIStyle(GUIHelpers.m_guiStyleTextMedium);
		m_guiStyleFontLeft.alignment = TextAnchor.MiddleLeft;
		m_guiStyleFontLeft.normal.textColor = Color.white;
		
		m_guiStyleFontRight = new GUIStyle(GUIHelpers.m_guiStyleTextMedium);
		m_guiStyleFontRight.alignment = TextAnchor.MiddleRight;
		m_guiStyleFontRight.normal.textColor = Color.white;
		
		m_guiStyleFontLeftSmall = new GUIStyle(GUIHelpers.m_guiStyleTextSmall);
		m_guiStyleFontLeftSmall.alignment = TextAnchor.UpperLeft;
		m_guiStyleFontLeftSmall.normal.textColor = Color.white;
		
		m_guiStyleFontRightSmall = new GUIStyle(GUIHelpers.m_guiStyleTextSmall);
		m_guiStyleFontRightSmall.alignment = TextAnchor.UpperRight;
		m_guiStyleFontRightSmall.normal.textColor = Color.white;

		// Comes after the styles, because the loop in setRectangles measures wrapped descriptions
		// with m_guiStyleFontLeftSmall.
		setRectangles();
        
	}

	/// <summary>
	/// Leaves the current array untouched and only logs when PlayerProfile has none.
	/// </summary>
	void updateAchievements()
	{
        if (PlayerProfile.m_arrayAchievements != null)
        {
            m_arrayAchievements = PlayerProfile.m_arrayAchievements;
        }
        else
        {
            Debug.LogError("Array Achievements in PlayerProfile missing!");
        }
	}
	
	// Update is called once per frame
	public void Update () {
		
        scrollListView();

	}
	
	public void OnGUI () {
		
		// The blackboard is drawn first so everything else lands on top of it.
		GUI.DrawTexture(m_rectBlackboard, m_tex2DBlackboard);

        GUI.Label(m_rectHeading, m_displayState == DisplayState.Achievements ? MenuStrings.strAchievements : MenuStrings.strHighscore, GUIHelpers.m_guiStyleTextLarge);
		
        // Button handling comes before drawing, so a state change made by a click already shows
        // its new list in the same OnGUI call.
        switch (m_displayState)
        {
            case DisplayState.Achievements:
				if (GUI.Button(m_rectContinue, m_tex2DContinue, m_guiStyleEmpty))
				{
					PlayerProfile.m_buttonClickSound.click();
                    m_displayState = DisplayState.Leaderboards;
				}
                break;
            case DisplayState.Leaderboards:
				if (GUI.Button(m_rectBack, m_tex2DBack, m_guiStyleEmpty))
				{
					PlayerProfile.m_buttonClickSound.click();
                    m_displayState = DisplayState.Achievements;
					// Re-reads the achievement array when going back, so changes made in the
					// meantime are shown.
					updateAchievements();
				}
                break;
        }

        switch (m_displayState)
        {
            case DisplayState.Achievements:
                showAchievements();
                break;
            case DisplayState.Leaderboards:
                showLeaderboards();
                break;
        }
		
		// The fade textures are drawn after the list, so they cover its top and bottom edges as
		// rows scroll past.
		GUI.DrawTexture(m_rectBlackboardFadeHigh, m_tex2DBlackboardFadeHigh);
		GUI.DrawTexture(m_rectBlackboardFadeLow, m_tex2DBlackboardFadeLow);
		
	}
	
	/// <summary>
	/// Computes every layout rectangle once, from design pixels divided by GUIHelpers.m_fHDDivisor.
	/// </summary>
	void setRectangles()
	{
		m_rectIcon = new Rect(0, 0, m_v2IconSize.x / GUIHelpers.m_fHDDivisor, m_v2IconSize.y / GUIHelpers.m_fHDDivisor);
		// Makes a 900-unit-wide column centred horizontally on screen. It starts below the outer
		// and upper padding and stops short of the bottom by the outer and lower paddings.
		m_rectScrollArea = new Rect(Screen.width / 2f - 450 / GUIHelpers.m_fHDDivisor,
                                    (m_fOuterPadding + m_fUpperPadding) / GUIHelpers.m_fHDDivisor, 900 / GUIHelpers.m_fHDDivisor,
                                    Screen.height - 2 * m_fOuterPadding / GUIHelpers.m_fHDDivisor - m_fLowerScrollPadding / GUIHelpers.m_fHDDivisor);
		// The text group sits to the right of the icon, nudged up 5 units. It is twice the icon's
		// height, and its half-height is used as the row step.
		m_rectTextGroup = new Rect(m_rectIcon.x + m_rectIcon.width + m_fYPadding / GUIHelpers.m_fHDDivisor, m_rectIcon.y - 5 / GUIHelpers.m_fHDDivisor, m_rectScrollArea.width - m_rectIcon.width - m_fYPadding / GUIHelpers.m_fHDDivisor, m_rectIcon.height * 2);
		// Each row takes half the text group height plus padding. With a divisor of 1 that is 80 +
		// 15 = 95 per row, so 10 achievements give 950. Wrapped descriptions add more height in
		// the loop below.
		m_rectScrollView = new Rect(0, 0, m_rectScrollArea.width - m_fOuterPadding / GUIHelpers.m_fHDDivisor, m_rectTextGroup.height / 2f * m_arrayAchievements.Length + m_fYPadding / GUIHelpers.m_fHDDivisor * m_arrayAchievements.Length);
        m_rectScrollViewLevels = m_rectScrollView;
        // The same per-row formula, counted over every entry of
        // PlayerProfile.m_arraySaveDataLevel.
        m_rectScrollViewLevels.height = m_rectTextGroup.height / 2f * PlayerProfile.m_arraySaveDataLevel.Length + m_fYPadding / GUIHelpers.m_fHDDivisor * PlayerProfile.m_arraySaveDataLevel.Length;
        m_rectTextTitle = new Rect(0, 0, m_rectTextGroup.width, GUIHelpers.m_iMediumFontSize);
		m_rectTextPoints = m_rectTextTitle;
		m_rectTextDesc = new Rect(0, GUIHelpers.m_iMediumFontSize / 1.5f, m_rectTextGroup.width, GUIHelpers.m_iSmallFontSize * 2);
		// The time rectangle is copied before the description is narrowed to 505 units. The
		// right-aligned date therefore keeps the full width while the description wraps within the
		// narrower box.
		m_rectTextTime = m_rectTextDesc;
		m_rectTextDesc.width = 505 / GUIHelpers.m_fHDDivisor;

		// The blackboard is laid out in a 1024x768 design space and mapped to the screen by
		// GUIHelpers.
		m_rectBlackboard = GUIHelpers.rectResizedCentered(new Rect(0, 0, 1024, 768),0);
		m_rectBlackboardFadeLow = GUIHelpers.rectResizedCentered(new Rect(0,  158, m_tex2DBlackboardFadeLow.width, m_tex2DBlackboardFadeLow.height), 0);
		m_rectBlackboardFadeHigh = GUIHelpers.rectResizedCentered(new Rect(0, 547, m_tex2DBlackboardFadeHigh.width, m_tex2DBlackboardFadeHigh.height), -6);
		m_rectContinue = GUIHelpers.rectFromVectorTexCenteredX(m_v2Continue, m_tex2DContinue);
		m_rectBack = GUIHelpers.rectFromVectorTexCenteredX(m_v2Back, m_tex2DBack);
		m_rectHeading = GUIHelpers.rectResizedCentered(m_rectHeading, 0);
		m_rectGameCenter = GUIHelpers.rectFromVectorTexCenteredX(new Vector2(0, 635), m_tex2DGameCenter);

        //calc Scrollview height for different textboxes
        for (int a = 0; a < m_arrayAchievements.Length; a++)
        {
            // Builds the same string that showAchievements draws, including the optional
            // "progress/condition" suffix, so the measured height matches what is shown.
            string strDescription = MenuStrings.enumAchieveToString(m_arrayAchievements[a].m_enumStringDesc) + (m_arrayAchievements[a].m_bShowStatus ? " " + m_arrayAchievements[a].iProgress + "/" + m_arrayAchievements[a].m_iCondition : string.Empty);

            // Any description taller than one small-font line adds one small-font height to the
            // content. showAchievements shifts the following rows by the same amount.
            if (m_guiStyleFontLeftSmall.CalcHeight(new GUIContent(strDescription), m_rectTextDesc.width) > GUIHelpers.m_iSmallFontSize)
            {
                m_rectScrollView.height += GUIHelpers.m_iSmallFontSize;
            }
        }
	}

    void scrollListView()
    {
        // Only the first touch is read, and only while it lies inside the scroll area.
        if (Input.touchCount > 0)
        {
            // Touch positions count y from the bottom of the screen while GUI rects count from the
            // top, so y is flipped before the test.
            if (m_rectScrollArea.Contains(new Vector2(Input.touches[0].position.x, Screen.height - Input.touches[0].position.y)))
            {
                // Moving the finger upward raises the target. For example, a delta of 10 over 0.02
                // s on a device other than iPad or iPhone4 adds 10 × 0.02 × 1 × 11 = 2.2.
                m_fTargetYScroll += Input.touches[0].deltaPosition.y * Time.deltaTime * (GUIHelpers.m_deviceType == GUIHelpers.DeviceType.iPad || GUIHelpers.m_deviceType == GUIHelpers.DeviceType.iPhone4 ? 4.5f : 1) * 11;
                // The upper bound is the content height of the list now showing minus the visible
                // area height, which stops scrolling past the last row.
                m_fTargetYScroll = Mathf.Clamp(m_fTargetYScroll, 0, (m_displayState == DisplayState.Achievements ? m_rectScrollView.height : m_rectScrollViewLevels.height) - m_rectScrollArea.height);
            }
        }
        float yScroll;
        // Snaps to the target once within one unit, so the ease-out comes to rest instead of
        // approaching forever.
        if (Mathf.Abs(m_fTargetYScroll - m_v2ScrollPos.y) < 1)
        {
            yScroll = m_fTargetYScroll;
        }
        else
        {
            // Moves a fixed fraction of the remaining distance each frame. With the default speed
            // of 0.02 that fraction is 0.04, so from 0 toward 100 the next value is 4.
            yScroll = Mathf.Lerp(m_v2ScrollPos.y, m_fTargetYScroll, m_fGUIMoveSpeed * 2);
        }
        m_v2ScrollPos = new Vector2(0, yScroll);
    }

    void showLeaderboards()
    {
        // Clears the thumb texture and zeroes the scrollbar size on the shared GUI.skin, which
        // leaves the view scrolling without a visible bar.
        GUI.skin.verticalScrollbarThumb.normal.background = null;
        GUI.skin.verticalScrollbar.fixedHeight = 0;
        GUI.skin.verticalScrollbar.fixedWidth = 0;
        // The returned position is stored back, so any scrolling done by the GUI itself also feeds
        // the next Update.
        m_v2ScrollPos = GUI.BeginScrollView(m_rectScrollArea, m_v2ScrollPos, m_rectScrollViewLevels);

        Rect rectIconTmp = m_rectIcon;
        Rect rectTextGroupTmp = m_rectTextGroup;
        // The first row's text starts half a large font height above zero instead of at the text
        // group's own y.
        rectTextGroupTmp.y = -GUIHelpers.m_iLargeFontSize / 2f;

        for (int a = 0; a < PlayerProfile.m_arraySaveDataLevel.Length; a++)
        {
            // Index 49 is skipped. The shown number is the index plus one below 50 and the index
            // itself from 50 on, so index 48 shows 49, index 50 shows 50, and the labels have no
            // gap.
            if (a == 49)
                continue;

            int iCheatDisplace = a;
            if (a < 50)
                iCheatDisplace++;

            GUI.color = Color.white;
            
            GUI.DrawTexture(rectIconTmp, m_tex2DIconMap);

            GUI.Label(rectIconTmp, iCheatDisplace.ToString(), GUIHelpers.m_guiStyleTextMedium);
            GUI.Label(rectTextGroupTmp, MenuStrings.strArrayLevelNames[a], m_guiStyleFontLeft);
            GUI.Label(rectTextGroupTmp, PlayerProfile.m_arraySaveDataLevel[a].m_iHighscore.ToString() + " " + MenuStrings.strPoints, m_guiStyleFontRight);

            // The icon steps by its height plus padding and the text by half its height plus
            // padding. These are equal, because the text group is twice the icon height.
            rectIconTmp.y += rectIconTmp.height + (m_fYPadding / GUIHelpers.m_fHDDivisor);
            rectTextGroupTmp.y += rectTextGroupTmp.height / 2 + (m_fYPadding / GUIHelpers.m_fHDDivisor);
        }

        GUI.EndScrollView();
    }

    /// <summary>
    /// Draws one row per achievement inside the scroll view. Each row has a title, points, a
    /// description with optional progress, and the date once achieved.
    /// </summary>
    void showAchievements()
    {
        if (m_arrayAchievements == null || m_arrayAchievements.Length <= 0)
        {
            return;
        }

		GUI.skin.verticalScrollbarThumb.normal.background = null;
		GUI.skin.verticalScrollbar.fixedHeight = 0;
		GUI.skin.verticalScrollbar.fixedWidth = 0;
        // The content rect is m_rectScrollView, whose height setRectangles already grew for
        // wrapped descriptions.
        m_v2ScrollPos = GUI.BeginScrollView(m_rectScrollArea, m_v2ScrollPos, m_rectScrollView);

        Rect rectIconTmp = m_rectIcon;
        Rect rectTextGroupTmp = m_rectTextGroup;
        
        for (int a = 0 ; a < m_arrayAchievements.Length ; a++)
        {
            // Unachieved rows are tinted with m_colorGrayed. GUI.color is global, so it is reset
            // to white after each row.
            if (!m_arrayAchievements[a].bAchieved)
                GUI.color = m_colorGrayed;
            
            GUI.BeginGroup(rectTextGroupTmp);
            GUI.Label(m_rectTextTitle, MenuStrings.enumAchieveToString(m_arrayAchievements[a].m_enumStringTitle), m_guiStyleFontLeft);
            GUI.Label(m_rectTextPoints, m_arrayAchievements[a].m_iPoints.ToString() + " " + MenuStrings.strPoints, m_guiStyleFontRight);

            string strDescription = MenuStrings.enumAchieveToString(m_arrayAchievements[a].m_enumStringDesc) + (m_arrayAchievements[a].m_bShowStatus ? " " + m_arrayAchievements[a].iProgress + "/" + m_arrayAchievements[a].m_iCondition : string.Empty);
            GUI.Label(m_rectTextDesc, strDescription, m_guiStyleFontLeftSmall);

            if (m_arrayAchievements[a].bAchieved)
            {
                GUI.Label(m_rectTextTime, m_arrayAchievements[a].m_dateTime.ToString(), m_guiStyleFontRightSmall);
            }

            GUI.EndGroup();
			
			GUI.color = Color.white;

            // Mirrors the height check in setRectangles. A wrapped description pushes every
            // following row down one small-font line, keeping the rows aligned with the content
            // height.
            if (m_guiStyleFontLeftSmall.CalcHeight(new GUIContent(strDescription), m_rectTextDesc.width) > GUIHelpers.m_iSmallFontSize)
            {
                rectIconTmp.y += GUIHelpers.m_iSmallFontSize;
                rectTextGroupTmp.y += GUIHelpers.m_iSmallFontSize;
            }
            rectIconTmp.y += rectIconTmp.height + (m_fYPadding / GUIHelpers.m_fHDDivisor);
            rectTextGroupTmp.y += rectTextGroupTmp.height / 2 + (m_fYPadding / GUIHelpers.m_fHDDivisor);
        }
        
        GUI.EndScrollView();
    }
}
