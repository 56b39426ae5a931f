/*
 * Plays background music that persists across scene loads. The first instance sets StaticMusic,
 * keeps itself alive, plays the start clip and starts a coroutine that restarts itself; later
 * copies destroy themselves. Each cycle waits for the current clip plus optional silence. It then
 * picks a category by normalized weight, leaving out those the previous category forbids, and
 * picks a file inside it by weight or forces the longest-skipped one. Debug mode replaces waits
 * with m_fDebugTime and logs the choices.
 */
using UnityEngine;
using System.Collections;

static public class StaticMusic
{
    /// <summary>
    /// Static flag shared across scenes; set once by the first PreserveMusic so later copies
    /// destroy themselves.
    /// </summary>
    static public bool m_bMusicLoaded = false;
}

public class PreserveMusic : MonoBehaviour
{
    public AudioClip            m_StartMusic;
    public MusicFileArray[]     m_arrayMusicFileArray;
    public AudioSource          m_audioSource;
    private MiAudioSource       m_miAudioSource;
    private float               m_fPause                = 0.0f;
    public float fChanceForSilence = 0.5f;
    public Vector2 fMinMaxSilence = new Vector2( 1.0f, 6.0f );
    /// <summary>
    /// Skip count at which getRandomMusicFile returns the most-skipped file without a random draw.
    /// </summary>
    public int m_iMaxNotChosen = 30;

    public bool m_bDebug = true;
    public float m_fDebugTime = 5.0f;
    /// <summary>
    /// Category picked last, -1 before the first pick; its exclusion list filters the next pick.
    /// </summary>
    private int m_iMusicFileArrayIndex = -1;



    public void Awake()
    {
        m_miAudioSource = MiAudioSource.miAudioSource( gameObject, m_audioSource );
        if ( !StaticMusic.m_bMusicLoaded )
        {
            DontDestroyOnLoad( gameObject );
            StaticMusic.m_bMusicLoaded = true;
            initMusic();
        }
        else
            Destroy( gameObject );

        // Runs for the surviving copy and the destroyed one alike, since Destroy takes effect only
        // at the end of the frame.
        PlayerProfile.m_loadingHandler.loadInstant( "StartMenu" );
    }


    private void initMusic()
    {
        m_audioSource.clip = m_StartMusic;
        m_miAudioSource.play();

        for ( int i = 0; i < m_arrayMusicFileArray.Length; i++ )
        {
            // Every category and file starts at its base chance.
            m_arrayMusicFileArray[i].initChance( i );
            for ( int j = 0; j < m_arrayMusicFileArray[i].m_arrayMusicFiles.Length; j++ )
            {
                m_arrayMusicFileArray[i].m_arrayMusicFiles[j].initChance();
            }
        }

        StartCoroutine( playNext() );
    }




    IEnumerator playNext()
    {
        // m_fPause already holds the silence the previous MusicFile chose (0 at first); adding the
        // clip length makes the wait cover the whole clip.
        m_fPause += m_audioSource.clip.length;
        float fPauseValue = Random.value;
        // This component's own chance of extra silence, added on top of the file's pause.
        if ( fPauseValue <= fChanceForSilence )
        {
            m_fPause += Random.Range( fMinMaxSilence.x, fMinMaxSilence.y );
        }

        if ( m_bDebug )
        {
            yield return new WaitForSeconds( m_fDebugTime );
        }
        else
            yield return new WaitForSeconds( m_fPause );


        // If the clip is still playing after the wait, it waits 0.3 s once more and then switches
        // anyway.
        if ( m_audioSource.isPlaying && !m_bDebug )
        {
            // short wait while still playing
            yield return new WaitForSeconds( 0.3f );
        }

        MusicFile musicFile = getRandomMusic();
        // The pause to follow this clip is chosen now and added to its length in the next cycle.
        m_fPause = musicFile.randomPause();

        m_audioSource.clip = musicFile.m_audioClip;
        m_miAudioSource.play();
        if ( m_bDebug )
            Debug.Log( "play: " + m_audioSource.clip.name );
        // Each coroutine starts the next one and then ends, so a single chain keeps running.
        StartCoroutine( playNext() );
    }



    private MusicFile getRandomMusic()
    {
        if ( m_bDebug )
            Debug.Log( "### new selection ###" );

        MusicFile   musicFile       = null;
        float       fSumChance      = 0;

        for ( int i = 0; i < m_arrayMusicFileArray.Length; i++ )
        {
            // Exclusion is checked against the previous category's list; excluded categories
            // neither gain weight nor add to the sum.
            bool bForbiddenTrack = false;
            // check if this track is allowed
            if ( m_iMusicFileArrayIndex >= 0 )
            {
                for ( int j = 0; j < m_arrayMusicFileArray[ m_iMusicFileArrayIndex ].m_arrayMusicFilesDontAllow.Length; j++ )
                {
                    if ( m_arrayMusicFileArray[ m_iMusicFileArrayIndex ].m_arrayMusicFilesDontAllow[ j ] == m_arrayMusicFileArray[ i ] )
                    {
                        if ( m_bDebug )
                            Debug.Log( "m_bForbiddenTrack" );
                        bForbiddenTrack = true;
                        m_arrayMusicFileArray[ i ].m_bForbidden = true;
                        break;
                    }
                }
            }
            if ( !bForbiddenTrack )
                fSumChance += m_arrayMusicFileArray[ i ].increaseChance();
            
        }
        // Example: allowed weights 0.6 and 0.2 give fNormalize 1.25 and ranges [0, 0.75] and
        // [0.75, 1.0]; a random value of 0.8 picks the second.
        float fNormalize = 1.0f / fSumChance;
        float randomValue = Random.value;

        float fMinRange = 0.0f;
        for ( int i = 0; i < m_arrayMusicFileArray.Length; i++ )
        {
            // Checks the stored m_bForbidden flag rather than this round's bForbiddenTrack.
            if ( m_arrayMusicFileArray[i].m_bForbidden )
            {
                continue;
            }
            float fNormChance = m_arrayMusicFileArray[i].fCurrentChance * fNormalize;

            // Check random value
            if ( randomValue >= fMinRange && randomValue <= ( fMinRange + fNormChance ) )
            {
                m_arrayMusicFileArray[i].resetChance();
                m_iMusicFileArrayIndex = i;
                // In debug mode the loop goes on after a match to log, so a later match replaces
                // musicFile; otherwise the first match returns at once.
                if ( m_bDebug )
                {
                    Debug.Log( "! Array: " + i );
                    musicFile = getRandomMusicFile( m_arrayMusicFileArray[ i ].m_arrayMusicFiles );
                }
                else
                    return getRandomMusicFile( m_arrayMusicFileArray[ i ].m_arrayMusicFiles );

                
            }
            fMinRange += fNormChance;
        }

        return musicFile;
    }



    private MusicFile getRandomMusicFile( MusicFile[] _arrayMusicFiles )
    {
        // Default result is the first file, so the array must not be empty.
        MusicFile musicFile   = _arrayMusicFiles[0];
        float       fSumChance  = 0;
        int maxMusicFileNotChosen = 0;
        int maxMusicFileArrayIndex = 0;

        for ( int i = 0; i < _arrayMusicFiles.Length; i++ )
        {
            // Every file gains weight this round, even the one about to be picked; resetChance
            // then lowers the winner.
            fSumChance += _arrayMusicFiles[i].increaseChance();
            if ( _arrayMusicFiles[ i ].m_iNotChosen > maxMusicFileNotChosen )
            {
                maxMusicFileNotChosen = _arrayMusicFiles[ i ].m_iNotChosen;
                maxMusicFileArrayIndex = i;
            }
        }

        // Example with limit 30: a file passed over for 30 rounds is returned directly, and the
        // lowest index wins a tie.
        if ( maxMusicFileNotChosen >= m_iMaxNotChosen )
        {
            _arrayMusicFiles[maxMusicFileArrayIndex].resetChance();
            return _arrayMusicFiles[maxMusicFileArrayIndex];
        }
        

        float fNormalize    = 1.0f / fSumChance;
        float randomValue   = Random.value;

        float fMinRange     = 0.0f;
        for ( int i = 0; i < _arrayMusicFiles.Length; i++ )
        {
            float fNormChance = _arrayMusicFiles[i].fCurrentChance * fNormalize;

            if ( m_bDebug )
            Debug.Log( _arrayMusicFiles[ i ].m_audioClip.name + ":   NormChance: " + fNormChance + " fCurrentChance: " + _arrayMusicFiles[ i ].fCurrentChance + "    " + fMinRange + " / " +  ( fMinRange + fNormChance ) );

            // Check random value
            if ( randomValue >= fMinRange && randomValue <= ( fMinRange + fNormChance ) )
            {
                _arrayMusicFiles[i].resetChance();
                if ( m_bDebug )
                {
                    Debug.Log( "! Play clip: " + _arrayMusicFiles[ i ].m_audioClip.name );
                    musicFile = _arrayMusicFiles[ i ];
                }
                else
                    return _arrayMusicFiles[ i ];

                
            }
            fMinRange += fNormChance;
        }

        return musicFile;
    }
}
