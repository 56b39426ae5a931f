/*
 * Draws the animated title logo with immediate-mode GUI. Cog wheels, wind wheel, trees and balloon
 * are texture-frame animations that advance in FixedUpdate and are drawn as clickable buttons in
 * OnGUI. Clicking a wheel or the trees toggles its speed multiplier and appends it to an input
 * buffer. Clicking the balloon makes it rise and checks the last presses against three cheat
 * sequences, which take effect only while the shop material is red. Rectangles are computed once
 * in Start and scaled by the HD divisor.
 */
using UnityEngine;
using System.Collections.Generic;

public class Logo : MonoBehaviour {

	public float m_fSmallCogWheelSpeed = 0.1f;
	public float m_fBigCogWheelSpeed = 0.1f;
	public float m_fWindWheelSpeed = 0.1f;
	public float m_fTreeSpeed = 0.1f;
	public float m_fBalloonLerpSpeed = 0.01f;
	public float m_fBalloonSpeed = 0.05f;

	
	float m_fSmallCogWheelPos;
	float m_fBigCogWheelPos;
	float m_fWindWheelPos;
	float m_fTreePos;
	float m_fBalloonPos;
	

	public Texture2D m_tex2DLogo;
	public Texture2D[] m_arrayCogWheelSmall;
	public Texture2D[] m_arrayCogWheelBig;
	public Texture2D[] m_arrayWindWheel;
	public Texture2D[] m_arrayBalloon;
	public Texture2D[] m_arrayTrees;

	public float m_fLogoY;
	public Vector2 m_v2CogWheelSmall;
	public Vector2 m_v2CogWheelBig;
	public Vector2 m_v2WindWheel;
	public Vector2 m_v2Trees;
	public Vector2 m_v2BalloonTargetPos;

	Rect m_rectLogo;
	Rect m_rectCogWheelSmall;
	Rect m_rectCogWheelBig;
	Rect m_rectWindWheel;
	Rect m_rectBalloon;
	Rect m_rectTrees;

	AudioSource m_audioSource;
	public AudioClip m_audioClipJingle;

	enum PressedButton{Big, Small, WindWheel, Trees};
	/// <summary>
	/// Each cheat is an exact ordered sequence of eight presses; balloon clicks are never recorded.
	/// </summary>
	List<PressedButton> m_listGodMode = new List<PressedButton>(){
		PressedButton.Big, PressedButton.Big, PressedButton.Small, PressedButton.Small, 
		PressedButton.Trees, PressedButton.WindWheel, PressedButton.Trees, PressedButton.WindWheel
	};
	List<PressedButton> m_listLevels = new List<PressedButton>(){
		PressedButton.Big, PressedButton.WindWheel, PressedButton.Big, PressedButton.WindWheel, 
		PressedButton.Trees, PressedButton.Trees, PressedButton.Trees, PressedButton.Trees, 
	};
	List<PressedButton> m_listStars = new List<PressedButton>(){
		PressedButton.Big, PressedButton.Small, PressedButton.Trees, PressedButton.WindWheel, 
		PressedButton.Big, PressedButton.Small, PressedButton.Trees, PressedButton.WindWheel, 
	};
	/// <summary>
	/// Buffer of recent presses, trimmed to the last eight in OnGUI.
	/// </summary>
	List<PressedButton> m_listInput = new List<PressedButton>(8);

	GUIStyle m_guiStyleEmpty = new GUIStyle();
	bool m_bClickedBalloon = false;
	bool m_bDoubleSpeedSmallWheel = false;
	bool m_bDoubleSpeedTrees = false;
	bool m_bDoubleSpeedBigWheel = false;
	bool m_bDoubleSpeedWindWheel = false;

	public Material m_matShop;

	public void Start()
	{
		setRectangles();
		m_audioSource = GetComponent<AudioSource>();
		m_audioSource.PlayOneShot(m_audioClipJingle);
	}

	void setRectangles()
	{
		// Centres the logo horizontally: with screen width 1280, a 512-px texture and divisor 2,
		// it is 256 wide at x = 640 − 128 = 512.
		m_rectLogo = new Rect(Screen.width / 2 - (float)m_tex2DLogo.width / 2.0f / GUIHelpers.m_fHDDivisor, m_fLogoY / GUIHelpers.m_fHDDivisor, (float)m_tex2DLogo.width / GUIHelpers.m_fHDDivisor, (float)m_tex2DLogo.height / GUIHelpers.m_fHDDivisor);

		m_rectCogWheelSmall = GUIHelpers.rectFromVectorTexCenteredX(m_v2CogWheelSmall, m_arrayCogWheelSmall[0]);
		m_rectCogWheelBig = GUIHelpers.rectFromVectorTexCenteredX(m_v2CogWheelBig, m_arrayCogWheelBig[0]);
		m_rectWindWheel = GUIHelpers.rectFromVectorTexCenteredX(m_v2WindWheel, m_arrayWindWheel[0]);
		m_rectTrees = GUIHelpers.rectFromVectorTexCenteredX(m_v2Trees, m_arrayTrees[0]);
		m_rectBalloon = GUIHelpers.rectFromVectorTexCenteredX(m_v2BalloonTargetPos, m_arrayBalloon[0]);

		// Keeps the centred rect's y as the balloon target and starts the balloon fully left of
		// the screen.
		m_v2BalloonTargetPos.y = m_rectBalloon.y;
		m_rectBalloon.x = -(float)m_arrayBalloon[0].width/GUIHelpers.m_fHDDivisor;
	}	
	
	/// <summary>
	/// Each position is a fractional frame index that grows by speed × multiplier × 3 per fixed
	/// step and wraps to 0 at the frame count; OnGUI truncates it to pick the texture.
	/// </summary>
	public void FixedUpdate()
	{
		// Example: speed 0.1 with the toggle on gives 0.1 × 3 × 3 = 0.9 per step, so 10 frames
		// wrap on the 12th step (10.8).
		m_fSmallCogWheelPos += m_fSmallCogWheelSpeed * (m_bDoubleSpeedSmallWheel ? 3 : 1)* 3;
		if(m_fSmallCogWheelPos >= m_arrayCogWheelSmall.Length)
		{
			m_fSmallCogWheelPos = 0;
		}


		m_fBigCogWheelPos += m_fBigCogWheelSpeed * (m_bDoubleSpeedBigWheel ? 4 : 1) * 3;
		if(m_fBigCogWheelPos >= m_arrayCogWheelBig.Length)
		{
			m_fBigCogWheelPos = 0;
		}


		// Toggling the wind wheel multiplies its speed by 0, which freezes it on its current
		// frame.
		m_fWindWheelPos += m_fWindWheelSpeed * (m_bDoubleSpeedWindWheel ? 0 : 1) * 3;
		if(m_fWindWheelPos >= m_arrayWindWheel.Length)
		{
			m_fWindWheelPos = 0;
		}


		m_fTreePos += m_fTreeSpeed * (m_bDoubleSpeedTrees ? 10 : 1) * 3;
		if(m_fTreePos >= m_arrayTrees.Length)
		{
			m_fTreePos = 0;
		}

		// Balloon frames advance only while its rect is right of the logo's x, and they stop at
		// the last frame instead of wrapping.
		if(m_rectBalloon.x > m_rectLogo.x)
		{
			m_fBalloonPos += m_fBalloonSpeed * 3;
			if(m_fBalloonPos >= m_arrayBalloon.Length)
			{
				m_fBalloonPos = m_arrayBalloon.Length - 1;
			}
		}
		Debug.Log(m_v2BalloonTargetPos);
		// x is overwritten every step from the target x, so the off-screen start from
		// setRectangles lasts only until the first step.
		m_rectBalloon.x = m_v2BalloonTargetPos.x / GUIHelpers.m_fHDDivisor + 10 * GUIHelpers.m_fHDDivisor;
		// Before a click the balloon bobs with a sine of real time, so it ignores timeScale,
		// giving an offset between about −2.33 and 4.33; after a click the offset is 0.
		float fOffsetY = m_bClickedBalloon == false ? 
			Mathf.Sin(Time.realtimeSinceStartup * 2) / 0.3f + 1 : 
			0.0f;
		m_rectBalloon.y = -m_v2BalloonTargetPos.y + fOffsetY / GUIHelpers.m_fHDDivisor;
		// After a click the target y grows by speed × 30 each step until it reaches the balloon
		// height; y is drawn negated, so the balloon moves up.
		if(m_bClickedBalloon && m_v2BalloonTargetPos.y < m_rectBalloon.height)
		{
			m_v2BalloonTargetPos.y += m_fBalloonSpeed * 10 * 3;
		}
	}

	public void OnGUI()
	{
		// Drops the oldest presses so that at most eight remain.
		while(m_listInput.Count > 8)
		{
			m_listInput.RemoveAt(0);
		}
		// Later GUI calls draw on top, so the logo covers the wind wheel and trees, while the cog
		// wheels and balloon appear over it.
		GUI.depth = 10;
			if(GUI.Button(m_rectWindWheel, m_arrayWindWheel[(int)m_fWindWheelPos], m_guiStyleEmpty))
			{
				PlayerProfile.m_buttonClickSound.click();
				m_bDoubleSpeedWindWheel = !m_bDoubleSpeedWindWheel;
				m_listInput.Add(PressedButton.WindWheel);
			}
			if(GUI.Button(m_rectTrees, m_arrayTrees[(int)m_fTreePos], m_guiStyleEmpty))
			{
				PlayerProfile.m_buttonClickSound.click();
				m_bDoubleSpeedTrees = !m_bDoubleSpeedTrees;
				m_listInput.Add(PressedButton.Trees);
			}
			
			GUI.DrawTexture(m_rectLogo, m_tex2DLogo);
			
			
			
			if(GUI.Button(m_rectCogWheelSmall, m_arrayCogWheelSmall[(int)m_fSmallCogWheelPos], m_guiStyleEmpty))
			{
				PlayerProfile.m_buttonClickSound.click();
				m_bDoubleSpeedSmallWheel = !m_bDoubleSpeedSmallWheel;
				m_listInput.Add(PressedButton.Small);
			}
			if(GUI.Button(m_rectCogWheelBig, m_arrayCogWheelBig[(int)m_fBigCogWheelPos], m_guiStyleEmpty))
			{
				PlayerProfile.m_buttonClickSound.click();
				m_bDoubleSpeedBigWheel = !m_bDoubleSpeedBigWheel;
				m_listInput.Add(PressedButton.Big);
			}
		if(GUI.Button(m_rectBalloon, m_arrayBalloon[(int)m_fBalloonPos], m_guiStyleEmpty))
		{
			PlayerProfile.m_buttonClickSound.click();
			m_bClickedBalloon = true;
			checkForCheats();
		}
	}

	void checkForCheats()
	{
		// Cheats do nothing, with no sound, unless the shop material is exactly red; any count
		// other than eight plays the error sound.
		if(m_matShop.color != Color.red)
			return;
		if(m_listInput.Count != 8)
		{
			PlayerProfile.m_buttonClickSound.error();
			return;
		}
		bool bCheat = false;
		if(inputListEquals(m_listGodMode))
		{
			PlayerProfile.m_bGodMode = true;
			bCheat = true;
		}
		// Sequences are checked one by one, but eight fixed presses can match only one of them.
		if(inputListEquals(m_listLevels))
		{
			for(int i = 0; i < PlayerProfile.m_arrayIntLevelProgress.Length; i++)
			{
				// Sets every level progress entry to the total number of levels and sets skins
				// unlocked to 50.
				PlayerProfile.m_arrayIntLevelProgress[i] = PlayerProfile.m_arraySaveDataLevel.Length;
			}
			PlayerProfile.m_iSkinsUnlocked = 50;
			bCheat = true;
		}
		if(inputListEquals(m_listStars))
		{
			// Three stars per level, for every level.
			PlayerProfile.m_iStars = PlayerProfile.m_arraySaveDataLevel.Length * 3;
			bCheat = true;
		}
		if(bCheat)
		{
			PlayerProfile.m_buttonClickSound.cheat();
		} else {
			PlayerProfile.m_buttonClickSound.error();
		}
	}

	bool inputListEquals(List<PressedButton> _listCheat)
	{
		// Indexes the cheat list by the input length, so it depends on checkForCheats having
		// confirmed exactly eight inputs.
		for(int i = 0; i < m_listInput.Count; i++)
		{
			if(m_listInput[i] != _listCheat[i])
				return false;
		}
		return true;
	}

}
