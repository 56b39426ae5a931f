/*
 * Toggles a pulse of the material colour between gray and m_color: the first react starts it, and
 * the next react asks it to stop, which happens at the next point where the sine is not positive.
 */
using UnityEngine;

public class ReactionColorAnim : Reaction
{
    public Renderer m_renderToChange;
    public Color m_color;
    public float m_fSpeed = 5f;
    private Material m_matToChange;
    private bool m_bStop;

    public override void Awake()
    {
        base.Awake();
        enabled = false;
        // Works on the renderer's instanced material, so objects sharing the original material are
        // unaffected.
        m_matToChange = m_renderToChange.material;
    }

    public override void react()
    {
        if (!enabled)
        {
            enabled = true;
            m_bStop = false;
        }
        else
        {
            m_bStop = true;
        }
    }

    private void Update()
    {
        animate();
    }

    private void animate()
    {
        // The phase follows time since the level loaded, not since react, so a pulse may start
        // mid-cycle.
        float value = Mathf.Sin(Time.timeSinceLevelLoad * m_fSpeed);
        if (value > 0f)
        {
            m_matToChange.color = Color.Lerp(Color.gray, m_color, Mathf.Sin(Time.timeSinceLevelLoad * m_fSpeed));
        }
        else if (m_bStop)
        {
            enabled = false;
        }
    }
}
