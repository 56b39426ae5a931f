using UnityEngine;



/// <summary>
/// Class for rain foreground animation.
/// </summary>
public class Rain : GameMonoBehaviour
{
    /// <summary>
    /// Material to animate between the drop textureclips.
    /// </summary>
    public Material m_matDrops;
    /// <summary>
    /// Material to animate between the rain textureclips.
    /// </summary>
    public Material m_matRain;

    /// <summary>
    /// Offset of the drops to make the animation natural.
    /// </summary>
    public float    m_fDropsOffset = 0.05f;
    /// <summary>
    /// Speed of the drop animation.
    /// </summary>
    public float    m_fDropsSpeed = 0.25f;
    /// <summary>
    /// Time for the drop animation.
    /// </summary>
    private float   m_fTime = 0.25f; //To adjust with m_fDropsSpeed
    /// <summary>
    /// Speed of the rain animation.
    /// </summary>
    public float    m_fAnimSpeed = 0.001f;
    /// <summary>
    /// Iteration of the drop animation.
    /// </summary>
    private int     m_iAnimStep;

    #region SetBackValues
    /// <summary>
    /// Offset value of m_matRain at the start of the game.
    /// </summary>
    private Vector2 m_v2matRainOffset = Vector2.zero;
    /// <summary>
    /// Offset value of m_matDrops at the start of the game.
    /// </summary>
    private Vector2 m_v2matDropsOffset = Vector2.zero;
    #endregion




    public override void Awake()
    {
        base.Awake();

        // Edits to material assets at runtime persist in the editor, so the start offsets are
        // stored here and restored in OnApplicationQuit.
        m_v2matRainOffset = m_matRain.mainTextureOffset;
        m_v2matDropsOffset = m_matDrops.mainTextureOffset;
    }

    /// <summary>
    /// Main animation function that has to be called every frame.
    /// </summary>
    public void Update()
    {
        // Moves a fixed amount per frame, not per second, so scroll speed follows the frame rate.
        m_matRain.mainTextureOffset = new Vector2(m_matRain.mainTextureOffset.x, m_matRain.mainTextureOffset.y + m_fAnimSpeed);

        // m_fTime starts at 0.25, so with the default m_fDropsSpeed the first drop clip is applied
        // on the first frame.
        m_fTime += Time.deltaTime;
        if (m_fTime >= m_fDropsSpeed)
        {
            animateDrops();
            // Resetting to zero discards any overshoot past m_fDropsSpeed.
            m_fTime = 0;
        }
    }

    /// <summary>
    /// Advances the drop animation to its next texture clip.
    /// </summary>
    private void animateDrops()
    {
        // Cycles the four quarters of a 2x2 atlas in the order shown and returns to the start.
        switch (m_iAnimStep)
        {
            case 0:
                m_matDrops.mainTextureOffset = new Vector2(0, 0);
                m_iAnimStep++;
                break;
            case 1:
                m_matDrops.mainTextureOffset = new Vector2(0.5f, 0);
                m_iAnimStep++;
                break;
            case 2:
                m_matDrops.mainTextureOffset = new Vector2(0, 0.5f);
                m_iAnimStep++;
                break;
            case 3:
                m_matDrops.mainTextureOffset = new Vector2(0.5f, 0.5f);
                m_iAnimStep = 0;
                break;
            default:
                break;
        }
    }

    private void OnApplicationQuit()
    {
        m_matRain.mainTextureOffset = m_v2matRainOffset;
        m_matDrops.mainTextureOffset = m_v2matDropsOffset;
    }
}
