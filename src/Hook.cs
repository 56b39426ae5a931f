/*
 * Drives a grappling chain that hangs from the player's basket. On use it opens a window of one
 * physics step in which connectHook calls are collected. It then picks either a forced target or
 * the candidate nearest in the horizontal plane, and lays out pooled chain segments to it. Items
 * are reeled in after a pick-up delay: each FixedUpdate shrinks the links until one drops below a
 * minimum, and the item is left COLLECTED, while eyelets become COLLECTED at once. Using the hook
 * again while COLLECTED releases the target, and for eyelets the empty chain is retracted before
 * the hook returns to FREE. The segments are created once in Awake, linked by ConfigurableJoints,
 * and after that are only moved, scaled and switched on or off.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

public class Hook : GameMonoBehaviour
{
    /// <summary>
    /// ITEM is pulled in after the pick-up delay, while EYELET and EYELETSTATIC are collected at
    /// once; only EYELET has its rigidbody made non-kinematic.
    /// </summary>
    public enum enumTargetType
    {
        ITEM,
        EYELET,
        EYELETSTATIC
    }

    /// <summary>
    /// FREE means no target; HOOKED means an item is attached, waiting or reeling; COLLECTED means
    /// the reel has finished or an eyelet is attached; SCALE means the chain is retracting after an
    /// eyelet was released.
    /// </summary>
    public enum enumState
    {
        FREE,
        HOOKED,
        COLLECTED,
        SCALE
    }

    public AudioSource m_audioSource;
    public AudioClip m_audioClipHooked;
    public AudioClip m_audioClipRelease;
    private MiAudioSource m_miAudioSource;
    public Transform m_transChainSegment;
    public Transform m_transChainSegmentHook;
    private Transform m_transChainStartPos;
    /// <summary>
    /// Total segment count including the hook, which is the last segment; createChain and
    /// scaleChain treat all the others as links.
    /// </summary>
    public int m_iChainSegements = 6;
    public float m_fChainScale = 0.4f;
    /// <summary>
    /// Subtracted from each link's y scale on every FixedUpdate while reeling, not multiplied.
    /// </summary>
    public float m_fChainScaleSpeed = 0.99f;
    /// <summary>
    /// Reeling ends once a link's y scale is found below this value.
    /// </summary>
    public float m_fChainMinScale = 0.25f;
    public float m_fPickUpDelay = 1f;
    /// <summary>
    /// Distance by which the links stop short of the target; Awake multiplies it by the hook
    /// prefab's y scale.
    /// </summary>
    public float m_fHookOffsetAnchor = 5.025842f;
    /// <summary>
    /// Uniform factor applied to the hook segment's scale on each FixedUpdate; 0.95 leaves about
    /// 60% of the size after ten steps.
    /// </summary>
    public float m_fHookScaleReduce = 0.95f;
    private ConfigurableJoint[] m_arrayConfigurableJoint;
    private Transform m_transTarget;
    private ConfigurableJoint m_jointTarget;
    private ReactOnHook m_reactOnHookTarget;
    /// <summary>
    /// Target passed to react; while it is set, connectHook ignores every other candidate.
    /// </summary>
    private ReactOnHook m_reactOnHookForcedTarget;
    /// <summary>
    /// Becomes true once the forced target has called connectHook in the current window.
    /// </summary>
    private bool m_bForcedConnection;
    /// <summary>
    /// Nearest horizontal distance seen in the current window; it is reset to MaxValue before each
    /// window so that the first candidate is always kept.
    /// </summary>
    private float m_fMinDistance = float.MaxValue;
    private ReactionHook m_reactionHook;
    private enumTargetType m_enumTargetType;
    private enumState m_enumState;
    /// <summary>
    /// Hook prefab's own scale, restored by createChain because scaleChain shrinks the hook.
    /// </summary>
    private Vector3 m_v3HookStartScal = Vector3.one;

    public override void Awake()
    {
        base.Awake();
        m_miAudioSource = MiAudioSource.miAudioSource(gameObject , m_audioSource);
        // Publishes this instance through ObjectManager.m_hook.
        ObjectManager.m_hook = this;
        m_transThis.gameObject.layer = (int)enumLayer.IgnoreAll;
        if (m_transChainSegment == null)
            Debug.Log("m_transChainSegment is not set (most likely the chainsegment prefab");
        // Without an assigned start, the chain hangs from the player's basket, whose rigidbody
        // anchors the first joint.
        if (m_transChainStartPos == null && s_Player != null)
            m_transChainStartPos = s_Player.m_transBasket;
        m_arrayConfigurableJoint = new ConfigurableJoint[m_iChainSegements];
        for (int i = 0; i < m_iChainSegements; i++)
        {
            Transform segment;
            // The last segment is built from the hook prefab; its scale is stored and also scales
            // the anchor offset, so a y scale of 2 turns the 5.03 default into about 10.05.
            if (i == m_iChainSegements - 1)
            {
                segment = (Transform)Instantiate(m_transChainSegmentHook, Vector3.zero, Quaternion.identity);
                m_v3HookStartScal = segment.localScale;
                m_fHookOffsetAnchor *= m_v3HookStartScal.y;
            }
            else
            {
                segment = (Transform)Instantiate(m_transChainSegment, Vector3.zero, Quaternion.identity);
            }
            segment.gameObject.name = "chain segment " + i;
            // Segments stay inactive until createChain places them.
            segment.gameObject.SetActive(false);
            ConfigurableJoint joint = segment.GetComponent<ConfigurableJoint>();
            if (joint != null)
            {
                // Segment 0 hangs from the start body, and each later segment hangs from the one
                // before it, forming a single chain.
                if (i == 0)
                {
                    joint.connectedBody = m_transChainStartPos.rigidbody;
                }
                else
                {
                    joint.connectedBody = m_arrayConfigurableJoint[i - 1].rigidbody;
                }
                m_arrayConfigurableJoint[i] = joint;
            }
            else
            {
                Debug.LogError(m_transChainSegment + " has no ConfigurableJoint");
            }
        }
    }

    /// <summary>
    /// Toggle entry point: true starts a search unless something is already collected, and false
    /// releases only a collected target. Every other combination does nothing, and react itself
    /// ignores HOOKED.
    /// </summary>
    public void useHook(bool _bOn)
    {
        if (_bOn)
        {
            if (m_enumState != enumState.COLLECTED)
                react(null);
        }
        else
        {
            if (m_enumState == enumState.COLLECTED)
                react(null);
        }
    }

    /// <summary>
    /// Dispatches on the current state and returns the state after the call. FREE and SCALE open a
    /// search window, with SCALE first stopping the retract and releasing. COLLECTED either
    /// retargets to a different forced target or releases. HOOKED has no case, so nothing
    /// interrupts a reel in progress.
    /// </summary>
    public enumState react(ReactOnHook _reactOnHook)
    {
        switch (m_enumState)
        {
            case enumState.FREE:
                if (_reactOnHook != null)
                {
                    m_reactOnHookForcedTarget = _reactOnHook;
                }
                // The hook sits on layer 19 for one physics step; waitForHits switches it back to
                // IgnoreAll.
                m_transThis.gameObject.layer = 19;
                m_fMinDistance = float.MaxValue;
                StartCoroutine(waitForHits());
                break;
            case enumState.SCALE:
                enabled = false;
                releaseItem();
                if (_reactOnHook != null)
                {
                    m_reactOnHookForcedTarget = _reactOnHook;
                }
                m_transThis.gameObject.layer = 19;
                m_fMinDistance = float.MaxValue;
                StartCoroutine(waitForHits());
                break;
            case enumState.COLLECTED:
                // A new forced target starts a search while the current target stays attached;
                // connectHook releases the current one only if the new target connects.
                if (_reactOnHook != null && m_reactOnHookTarget != _reactOnHook)
                {
                    m_reactOnHookForcedTarget = _reactOnHook;
                    m_transThis.gameObject.layer = 19;
                    m_fMinDistance = float.MaxValue;
                    m_bForcedConnection = false;
                    StartCoroutine(waitForHits());
                }
                else
                {
                    m_miAudioSource.PlayOneShot(m_audioClipRelease);
                    releaseItem();
                    // Eyelets retract the now-empty chain in SCALE through FixedUpdate, while
                    // items go straight to FREE with the chain hidden.
                    m_enumState = enumState.SCALE;
                    if (m_enumTargetType == enumTargetType.EYELET || m_enumTargetType == enumTargetType.EYELETSTATIC)
                    {
                        enabled = true;
                    }
                    else
                    {
                        m_enumState = enumState.FREE;
                    }
                    m_bForcedConnection = false;
                    m_reactOnHookForcedTarget = null;
                }
                break;
        }
        return m_enumState;
    }

    private void FixedUpdate()
    {
        scaleChain();
    }

    private IEnumerator waitForHits()
    {
        // Waits one physics step so that connectHook calls made during it are collected before the
        // layer is switched back.
        yield return new WaitForFixedUpdate();
        m_transThis.gameObject.layer = (int)enumLayer.IgnoreAll;
        // A forced search that never connected ends here without hooking anything, keeping
        // whatever was attached.
        if (m_reactOnHookForcedTarget != null && !m_bForcedConnection)
        {
            m_reactOnHookForcedTarget = null;
            yield break;
        }
        sendMessageHooked();
    }

    /// <summary>
    /// Offers one candidate for the open window. While a forced target is pending, only that target
    /// is taken: it replaces the current attachment, and later calls change nothing. Otherwise the
    /// candidate is kept if it is horizontally nearer than the best so far. Always returns true.
    /// </summary>
    public bool connectHook(Transform _transTarget , ConfigurableJoint _jointTarget , enumTargetType _enumTargetType , ReactOnHook _reactOnHook)
    {
        if (m_reactOnHookForcedTarget != null)
        {
            if (m_bForcedConnection)
                return true;

            if (m_reactOnHookForcedTarget == _reactOnHook)
            {
                releaseItem();
                m_reactOnHookTarget = _reactOnHook;
                m_transTarget = _transTarget;
                m_jointTarget = _jointTarget;
                m_enumTargetType = _enumTargetType;
                m_bForcedConnection = true;
                return true;
            }
            else
            {
                return true;
            }
        }

        // Height is ignored and only x and z count: a hook at (0,5,0) prefers a target at (1,0,1),
        // distance 1.41, over one at (3,0,4), distance 5.
        float dist = Vector2.Distance(new Vector2(m_transThis.position.x , m_transThis.position.z) , new Vector2(_transTarget.position.x , _transTarget.position.z));

        if (dist < m_fMinDistance)
        {
            m_fMinDistance = dist;
            m_reactOnHookTarget = _reactOnHook;
            m_transTarget = _transTarget;
            m_jointTarget = _jointTarget;
            m_enumTargetType = _enumTargetType;
        }
        return true;
    }

    private void sendMessageHooked()
    {
        // With no candidate the state is left unchanged, so a search started from SCALE stays in
        // SCALE with the component disabled.
        if (m_transTarget == null)
            return;
        // Items hang on the chain first and start reeling only after pickUpDelay, while eyelets
        // count as collected immediately.
        if (m_enumTargetType == enumTargetType.ITEM)
        {
            m_enumState = enumState.HOOKED;
            createChain(m_transTarget.position);
            StartCoroutine(pickUpDelay());
        }
        else if (m_enumTargetType == enumTargetType.EYELET || m_enumTargetType == enumTargetType.EYELETSTATIC)
        {
            m_enumState = enumState.COLLECTED;
            createChain(m_transTarget.position);
        }
        m_reactOnHookTarget.connectedToHook(this);
        m_miAudioSource.PlayOneShot(m_audioClipHooked);
    }

    private IEnumerator pickUpDelay()
    {
        yield return new WaitForSeconds(m_fPickUpDelay);
        // Hands the item to physics and enables FixedUpdate reeling.
        m_transTarget.rigidbody.isKinematic = false;
        enabled = true;
    }

    /// <summary>
    /// Lays the links evenly between the start and a point m_fHookOffsetAnchor short of the target,
    /// each rotated so its up axis points toward the start, then puts the hook on the target. Each
    /// link's localScale.y is half its length, the same convention scaleChain uses. For example, 6
    /// segments give 5 links; with 10 units from start to anchor, each half-length is 1 and the
    /// centres sit at fractions 0.1, 0.3, 0.5, 0.7 and 0.9, that is 1, 3, 5, 7 and 9 units from the
    /// start.
    /// </summary>
    private void createChain(Vector3 _v3TargetPos)
    {
        Vector3 anchorPos = _v3TargetPos;
        Vector3 direction = (m_transChainStartPos.position - anchorPos).normalized;
        Quaternion rotation = Quaternion.FromToRotation(Vector3.up , direction);
        anchorPos += direction * m_fHookOffsetAnchor;
        float linkCount = (float)(m_iChainSegements - 1);
        float halfLength = Vector3.Distance(anchorPos , m_transChainStartPos.position);
        halfLength /= linkCount * 2f;
        float halfStep = 0.5f / linkCount;
        Transform segment = m_arrayConfigurableJoint[0].transform;
        segment.gameObject.SetActive(false);
        Vector3 segmentPos = Vector3.Lerp(m_transChainStartPos.position , anchorPos , halfStep);
        segment.position = segmentPos;
        segment.rotation = rotation;
        segment.localScale = new Vector3(m_fChainScale , halfLength , m_fChainScale);
        segment.gameObject.SetActive(true);
        for (int i = 1; i < m_arrayConfigurableJoint.Length - 1; i++)
        {
            segment = m_arrayConfigurableJoint[i].transform;
            segment.gameObject.SetActive(false);
            segmentPos = Vector3.Lerp(m_transChainStartPos.position , anchorPos , (float)i / linkCount + halfStep);
            segment.position = segmentPos;
            segment.rotation = rotation;
            segment.localScale = new Vector3(m_fChainScale , halfLength , m_fChainScale);
            segment.gameObject.SetActive(true);
        }
        segment = m_arrayConfigurableJoint[m_arrayConfigurableJoint.Length - 1].transform;
        segment.gameObject.SetActive(false);
        segment.localScale = m_v3HookStartScal;
        segment.rotation = rotation;
        segment.position = _v3TargetPos;
        segment.gameObject.SetActive(true);
        // Only a movable eyelet is handed to physics here; items wait for pickUpDelay and static
        // eyelets stay kinematic.
        if (m_enumTargetType == enumTargetType.EYELET)
            m_transTarget.rigidbody.isKinematic = false;
        // The target's own joint is tied to the hook segment so the target follows the chain.
        if (m_jointTarget)
            m_jointTarget.connectedBody = segment.rigidbody;
    }

    /// <summary>
    /// One reel step, working from the start outward so each link is placed against a predecessor
    /// that has already moved. Each link shrinks by m_fChainScaleSpeed and is re-hung from the end
    /// of the previous one; the hook shrinks by a factor and hangs from the last link, and the
    /// target hangs below the hook.
    /// </summary>
    private void scaleChain()
    {
        Transform selectedSegment = null;
        for (int i = 0; i < m_arrayConfigurableJoint.Length - 1; i++)
        {
            selectedSegment = m_arrayConfigurableJoint[i].transform;
            // All links shrink alike, so the first link decides when the reel ends. For example, a
            // half-length of 1.2 with speed 0.99 becomes 0.21 after one step, and the next step
            // stops because 0.21 is below 0.25.
            if (selectedSegment.localScale.y < m_fChainMinScale)
            {
                // Items stay attached as COLLECTED, while an eyelet retract ends with everything
                // released and the hook FREE.
                if (m_enumTargetType == enumTargetType.ITEM)
                {
                    m_enumState = enumState.COLLECTED;
                }
                else
                {
                    m_enumState = enumState.FREE;
                    releaseItem();
                }
                enabled = false;
                return;
            }
            selectedSegment.gameObject.SetActive(false);
            selectedSegment.localScale = new Vector3(selectedSegment.localScale.x , selectedSegment.localScale.y - m_fChainScaleSpeed , selectedSegment.localScale.z);
            Rigidbody connectedBody = m_arrayConfigurableJoint[i].connectedBody;
            Transform connectedSegment = connectedBody.transform;
            Vector3 jointPos;
            // Link 0 hangs from the start body's position; every other link hangs from the lower
            // end of the previous link, which lies localScale.y below its centre along its up
            // axis.
            if (i == 0)
            {
                jointPos = connectedSegment.position;
            }
            else
            {
                jointPos = connectedSegment.position - connectedSegment.up * connectedSegment.localScale.y;
            }
            selectedSegment.position = jointPos - selectedSegment.up * selectedSegment.localScale.y;
            selectedSegment.gameObject.SetActive(true);
        }
        selectedSegment = m_arrayConfigurableJoint[m_arrayConfigurableJoint.Length - 1].transform;
        selectedSegment.gameObject.SetActive(false);
        selectedSegment.localScale = new Vector3(selectedSegment.localScale.x * m_fHookScaleReduce , selectedSegment.localScale.y * m_fHookScaleReduce , selectedSegment.localScale.z * m_fHookScaleReduce);
        Rigidbody hookConnectedBody = m_arrayConfigurableJoint[m_arrayConfigurableJoint.Length - 1].connectedBody;
        Transform hookConnectedSegment = hookConnectedBody.transform;
        Vector3 hookJointPos = hookConnectedSegment.position - hookConnectedSegment.up * hookConnectedSegment.localScale.y;
        selectedSegment.position = hookJointPos - selectedSegment.up * selectedSegment.localScale.y;
        selectedSegment.gameObject.SetActive(true);
        // m_jointTarget and m_transTarget are set and cleared together, so the target transform is
        // available here.
        if (m_jointTarget != null)
        {
            m_jointTarget.gameObject.SetActive(false);
            Vector3 hookEndPos = selectedSegment.position - selectedSegment.up * selectedSegment.localScale.y;
            m_transTarget.position = hookEndPos - m_transTarget.up * m_transTarget.transform.localScale.y;
            m_jointTarget.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Notifies and forgets the current target, hides every segment and clears the joint and
    /// transform. It keeps m_enumTargetType, which react's COLLECTED branch reads right after
    /// calling this.
    /// </summary>
    private void releaseItem()
    {
        if (m_reactOnHookTarget != null)
        {
            m_reactOnHookTarget.disconnectFromHook();
            m_reactOnHookTarget = null;
        }
        for (int i = 0; i < m_arrayConfigurableJoint.Length; i++)
        {
            m_arrayConfigurableJoint[i].gameObject.SetActive(false);
        }
        m_jointTarget = null;
        m_transTarget = null;
    }
}
