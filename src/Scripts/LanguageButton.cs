/*
 * Cycles the UI language. Each switch steps an index through the sprite list, stores the matching
 * language name in the profile and saves it. It then reloads localized strings, refreshes every
 * MenuStringLabel and shows the sprite for that index.
 */
using UnityEngine;
using System;


public class LanguageButton : MonoBehaviour
{
    public UISprite m_uiSprite;
    public UIButton m_uiButton;
    public String[] m_arSpriteLanguages;

    private int m_index = 0;

    void Awake()
    {
        if ( m_uiButton == null )
            m_uiButton = GetComponent< UIButton >();
        // Falls back to index 0 when the saved language is not in MenuStrings.arStrLanguages.
        m_index = iIndexOfLanguage();
        adaptSpriteToLanguage();
    }

    public void switchLanguage()
    {
        m_index++;
        // Wraps by the sprite count, so the sprite list and MenuStrings.arStrLanguages have to
        // match index by index; with three sprites, index 2 goes to 0.
        m_index %= m_arSpriteLanguages.Length;

        PlayerProfile.m_strLanguage = MenuStrings.arStrLanguages[ m_index ];
        PlayerProfile.saveToDisc();
        MenuStrings.bReadLocalizedStrings( PlayerProfile.m_strLanguage );

        // update labels
        MenuStringLabel[] arLabels = GameObject.FindObjectsOfType( typeof( MenuStringLabel ) ) as MenuStringLabel[];
        for ( int i = 0; i < arLabels.Length; i++ )
        {
            arLabels[ i ].updateLabelText();
        }

        adaptSpriteToLanguage();
    }

    private void adaptSpriteToLanguage()
    {
        string strSprite    = m_arSpriteLanguages[ m_index ];
        m_uiButton.normalSprite = strSprite;
        m_uiSprite.spriteName   = strSprite;
        // Resizes the sprite to the new image's native pixel size.
        m_uiSprite.MakePixelPerfect();
    }

    private int iIndexOfLanguage()
    {
        for ( int i = 0; i < MenuStrings.arStrLanguages.Length; i++ )
            if ( MenuStrings.arStrLanguages[ i ] == PlayerProfile.m_strLanguage )
                return i;
        return 0;
    }
}
