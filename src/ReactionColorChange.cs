/*
 * Fades the material colour once, from its colour at Awake to m_colorTarget, over m_fTime seconds.
 */
using UnityEngine;

public class ReactionColorChange : Reaction
{
    public Renderer m_renderToChange;
    public Color m_colorTarget;
    private Material m_matToChange;
    private Color m_color;
    public float m_fTime = 1f;
    private float m_fCurrentTime;

    public override void Awake()
    {
        base.Awake();
        enabled = false;
        m_matToChange = m_renderToChange.material;
        m_color = m_matToChange.color;
    }

    public override void react()
    {
        // Triggers during a fade are ignored; a trigger after it finishes restarts from the
        // original colour.
        if (!enabled)
        {
            enabled = true;
            m_fCurrentTime = 0f;
        }
    }

    private void Update()
    {
        animate();
    }

    private void animate()
    {
        m_fCurrentTime += Time.deltaTime;
        // After 0.5 s with m_fTime 2 the colour is a quarter of the way there; Color.Lerp clamps
        // the overshoot of the final frame.
        float value = m_fCurrentTime / m_fTime;
        m_matToChange.color = Color.Lerp(m_color, m_colorTarget, value);
        if (value >= 1f)
        {
            enabled = false;
        }
    }
}
