/*
 * Drives one level button on the world map. Awake works out the level name, then uses the player
 * profile to pick the normal or inaccessible sprite and to show the balloon and finished marker.
 * Start tints the button by area. If this was the last level visited and its next level has just
 * become reachable, Start runs the unlock sequence: wait a frame and for the camera zoom, draw the
 * path line, play particles and sound, then fly the balloon to the next button. A click loads the
 * level if it is unlocked, otherwise it plays an error sound.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class MapButtonNGUI : MonoBehaviour
{
    public ParticleSystem m_particleUnlock;
    public ParticleSystem m_particleSub;
    public GameObject m_goFinished;

    private bool        m_bLerp         = false;

    // lerp extra scale
    public CoroLerp                 cl;
    private CoroLerp.delegateLerp   delegateLerp;
    private CoroLerp.delegateEnd    delegateEnd;
    private Vector3                 orgScale;

    public bool m_bOptionalLevel       = false;
    public string strLevelName      = string.Empty;
    public UIButton m_uiButton;
    public string m_strSpriteFinished = string.Empty;
    public string m_strSpriteInaccessable = string.Empty;
    private string m_strSpriteNormal = string.Empty;
    public GameObject m_gobjBalloon = null;
    private bool startedOnButton = false;
    private Transform m_transThis;

    /// <summary>
    /// Reachable comes from bCanAccessLevel alone; accessible also needs bLevelUnlocked and is
    /// worked out again on every click.
    /// </summary>
    private bool      m_bLevelAccessable    = false;
    private bool      m_bCanReachLevel      = false;

    public bool canReachLevel
    {
        get { return m_bCanReachLevel; }
    }

    private bool hoveringButton             = false;
    



    public AudioSource  m_audioSource;
    public AudioClip    m_audioClipUnlock;
    private GameObject  m_goNextBalloon;
    private Transform   m_transBalloon;
    private Vector3     m_v3Start;
    private Vector3     m_v3End;
    private HoveringY   m_hoveringY;
    /// <summary>
    /// Index of the next button in the list found by initLerpBalloon, clamped so a missing match
    /// still yields a valid index.
    /// </summary>
    private int         m_iNextButton       = -1;


    /// <summary>
    /// Seconds the unlock coroutine waits before playing audio and drawing the line.
    /// </summary>
    public float m_fUnlockDelay              = 0.5f;
    
    /// <summary>
    /// Seconds for the path line to grow from 0 toward full.
    /// </summary>
    public float m_fLineDrawTime            = 0.4f;
    /// <summary>
    /// Seconds between the next button's unlock particles and its sprite change.
    /// </summary>
    public float m_fCircleDrawTime          = 0.42f;
    /// <summary>
    /// Passed to CoroLerp.start as the speed argument of the balloon flight.
    /// </summary>
    public float m_fBalloonSpeed            = 1.0f;
    
    public float zoomFactor = 1.5f;
    /// <summary>
    /// Maps flight progress to the balloon position; the default eases in and out over 0..1.
    /// </summary>
    public AnimationCurve m_acBalloonLerp = AnimationCurve.EaseInOut( 0.0f, 0.0f, 1.0f, 1.0f );
    
    public string strSceneToLoad 
    {
        get { return m_strSceneToLoad; }
        set { m_strSceneToLoad = value; }
    }
    private string m_strSceneToLoad = string.Empty;
    private MapButtonNGUI nextButton;
    private int m_iWiiuDemoLevels = 2;


    public void Awake()
    {
        m_transThis = transform;
        orgScale = transform.localScale;
        m_strSpriteNormal = m_uiButton.normalSprite;

        // With no name set, the parent GameObject's name is used, so button objects sit under an
        // object named after the level.
        if ( strLevelName == string.Empty )
            strLevelName = transform.parent.gameObject.name;

        // LEVEL ACCESSABLE?
        m_bCanReachLevel = PlayerProfile.bCanAccessLevel( strLevelName );


        // UNREACHABLE?
        if ( !m_bCanReachLevel )
        {
            // Unreachable levels get the inaccessible sprite and no balloon.
            m_uiButton.normalSprite = m_strSpriteInaccessable;
            m_gobjBalloon.SetActive( false );
        }
        // reachable
        else
        {
            // already unlocked?
            m_bLevelAccessable = m_bCanReachLevel && PlayerProfile.bLevelUnlocked( strLevelName );
            // STOP ON BALLOON?
            bool bBalloon = PlayerProfile.m_strLastLevelWorldMap != strLevelName && PlayerProfile.m_strLastLevelBonusMap != strLevelName;

            // A true bBalloon hides the balloon: the balloon shows only on the level last visited
            // on the world or bonus map.
            if ( bBalloon )
            {
                // make balloon invisible
                m_gobjBalloon.SetActive( false );
            }
                
            else
            {
                m_gobjBalloon.SetActive( true );
            }

            // show finished marker
            bool bFinished = PlayerProfile.bFinishedLevel( strLevelName );
            m_goFinished.SetActive( bFinished );
            // A previous button's initLerpBalloon, run from its Start after all Awakes, can set
            // this back to the inaccessible sprite until its unlock finishes.
            m_uiButton.normalSprite = m_strSpriteNormal;
        }

        // register optional level
        if ( m_bOptionalLevel )
            PlayerProfile.addOptionalLevel( strLevelName );
    }

    void Start()
    {
        setAreaColor();

        // don't redraw anything when optional
        if ( !m_bOptionalLevel )
        {
            // With levels A, B, C in order, A animates only if B is reachable, C is not and A was
            // last visited, so B has just been unlocked and C still waits.
            bool startAnimation = PlayerProfile.bCanAccessLevel( LevelID.strNextLevelName( strLevelName ) );
            startAnimation &= !PlayerProfile.bCanAccessLevel( LevelID.strNextLevelName( LevelID.strNextLevelName( strLevelName ) ) );
            startAnimation &= PlayerProfile.m_strLastLevelWorldMap == strLevelName || PlayerProfile.m_strLastLevelBonusMap == strLevelName;
            startAnimation &= PlayerProfile.m_strLastLevelWorldMap != PlayerProfile.c_strLastNormalLevel;

            // is at the unreachable end of an available path
            if ( startAnimation )
            {
                // initLerpBalloon has to run first: it finds nextButton, which startUnlock and
                // unlock rely on.
                initLerpBalloon();
                StartCoroutine( waitForMapZoom() );
            }
        }
    }

    IEnumerator waitForMapZoom()
    {
        // one frame to wait for DrawMapButtonLines
        yield return null;

        // all lines except the line of the next button
        int iLine = LevelID.levelIDFromString( strLevelName ).iLevelNumber;
        // Draws this level's line at 0 progress before waiting for the zoom; unlock grows it
        // afterwards.
        DrawMapButtonLines.instance.drawLine( iLine, 0 );

        // wait for zoom ready
        while ( !CloudManager.instance.bZoomReady )
            yield return 0;


        startUnlock( iLine );
    }



    void OnClick()
    {
        // Worked out again on each click because profile state can change after Awake.
        m_bLevelAccessable = m_bCanReachLevel && PlayerProfile.bLevelUnlocked( strLevelName );

        // OPEN
        if ( m_bLevelAccessable )
        {
            // The scene loaded comes from LevelOrder by the level number parsed from strLevelName,
            // not from strSceneToLoad.
            PlayerProfile.m_buttonClickSound.click();
            // level number
            PlayerProfile.m_loadingHandler.load( LevelOrder.instance.m_arStrLevels[ LevelID.levelIDFromString( strLevelName ).iLevelNumber ], false ); 
        }
        // CLOSED
        else
            PlayerProfile.m_buttonClickSound.error(); 
    }

    /// <summary>
    /// FindIndex predicate: matches the transform named after this level's next level, which is the
    /// next button's parent.
    /// </summary>
    private bool bNextButton( Transform _go )
    {
        return _go.name == LevelID.strNextLevelName( strLevelName );
    }

    /// <summary>
    /// Converter from a button to its parent transform, because level names live on the parents.
    /// </summary>
    public static Transform transformParent( MapButtonNGUI mapButton )
    {
        return mapButton.transform.parent;
    }

    private void startUnlock( int _iLine )
    {
        // Pans the camera to the next button alongside the unlock coroutine.
        MapCamController.s_instance.moveCamToPOI( nextButton.transform, 0.0f, 1.0f, null, null );
        StartCoroutine( unlock( _iLine ) );
    }



    IEnumerator unlock( int iLine )
    {
        // wait for...
        yield return new WaitForSeconds( m_fUnlockDelay );

        // unlock track
        m_audioSource.Play();
        float fTime     = 0;
        float fPercent  = 0;
        
        // draw line
        while ( fTime < m_fLineDrawTime )
        {
            // The loop stops once fTime reaches m_fLineDrawTime, so progress stays below 1; 0.4 s
            // at 60 fps is about 24 steps.
            fPercent = fTime / m_fLineDrawTime;
            DrawMapButtonLines.instance.drawLine( iLine, fPercent );
            fTime += Time.deltaTime;
            yield return null;
        }

        // unlock next level -> change sprite and animate it
        nextButton.m_particleUnlock.Play();
        yield return new WaitForSeconds( m_fCircleDrawTime );
        m_audioSource.PlayOneShot( m_audioClipUnlock );
        // The next button gets this button's normal sprite name.
        nextButton.m_uiButton.normalSprite = m_strSpriteNormal;

        startLerpBalloon();
    }

    private void initLerpBalloon()
    {
        // Collects every map button in the scene, then finds the next one by its parent's name.
        List< MapButtonNGUI > liMapButtonNGUI       = new List< MapButtonNGUI >( (MapButtonNGUI[])GameObject.FindObjectsOfType( typeof( MapButtonNGUI ) ) );
        List< Transform > liMapButtonTransforms     = liMapButtonNGUI.ConvertAll( new Converter< MapButtonNGUI, Transform >( MapButtonNGUI.transformParent ) );
        m_iNextButton                               = liMapButtonTransforms.FindIndex( bNextButton );
        // FindIndex gives -1 when no parent matches; clamping then picks index 0, the first button
        // found.
        m_iNextButton                               = Mathf.Clamp( m_iNextButton, 0, liMapButtonNGUI.Count - 1 );
        nextButton                                  = liMapButtonNGUI[ m_iNextButton ];
        // Shows the next level as locked until unlock switches its sprite back.
        nextButton.m_uiButton.normalSprite          = m_strSpriteInaccessable;
        m_goNextBalloon                             = nextButton.m_gobjBalloon;
        m_transBalloon                              = m_goNextBalloon.transform;
        m_v3Start                                   = m_gobjBalloon.transform.position;
        m_v3End                                     = m_transBalloon.position;
        m_hoveringY                                 = m_transBalloon.GetComponent< HoveringY >();
        // Hovering on the next balloon stays off during the flight and is turned back on in
        // finishBalloonLerp.
        m_hoveringY.enabled                         = false;
        // Moves the next balloon to this balloon's position, then shows only the next balloon.
        lerpBalloon( 0 );
        onSelect( false );
        nextButton.onSelect( true );
    }

    // END ANIMATION
    private void startLerpBalloon()
    {
        // Each run builds a new CoroLerp on this behaviour, passing the curve, range 0 to 1,
        // lerpBalloon and finishBalloonLerp as callbacks, the speed and delta-time mode.
        cl                  = new CoroLerp();
        delegateLerp        = new CoroLerp.delegateLerp( lerpBalloon );
        delegateEnd         = new CoroLerp.delegateEnd( finishBalloonLerp );

        cl.start( this, m_acBalloonLerp, 0, 1, delegateLerp, new CoroLerp.delegateEnd( finishBalloonLerp ), m_fBalloonSpeed, MiTime.TimeMode.deltaTime );
    }

    private void lerpBalloon( float lerpValue )
    {
        // A value of 0 gives this button's balloon position; 1 gives the next balloon's position
        // as stored in initLerpBalloon.
        m_transBalloon.position = Vector3.Lerp( m_v3Start, m_v3End, lerpValue );
    }

    private void finishBalloonLerp()
    {
        m_hoveringY.enabled = true;
    }


    /// <summary>
    /// Returns the last two characters, e.g. "Level07" gives "07"; a name shorter than two
    /// characters throws.
    /// </summary>
    private string strLevelNumber( string _strLevelName )
    {
        return _strLevelName.Substring( _strLevelName.Length - 2 );
    }

   
    /// <summary>
    /// Shows or hides this button's balloon; MapButtonKeys calls it so the balloon follows keyboard
    /// selection.
    /// </summary>
    public void onSelect( bool _bState )
    {
        m_gobjBalloon.SetActive( _bState );
    }

    private void setAreaColor()
    {
        // The area index comes from the level number and selects a colour from AreaColors. That
        // colour goes to the sprite, the button default and both particle systems.
        int iArea = LevelOrder.iAreaOfLevel( LevelID.levelIDFromString( strLevelName ).iLevelNumber );
        Color color = AreaColors.instance.m_arColors[ iArea ];
        m_uiButton.GetComponent< UISprite >().color = color;
        m_uiButton.defaultColor                     = color;
        m_particleUnlock.startColor                 = color;
        m_particleSub.startColor                    = color;
    }
}
