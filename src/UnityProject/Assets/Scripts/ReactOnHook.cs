/*
 * Lets an object attach to a Hook. Entering a layer-19 trigger asks the Hook to connect this
 * object's joint. connectedToHook then locks the joint and runs the connect reactions, while
 * disconnectFromHook frees it and runs the disconnect reactions. check() reports the connection
 * state, so the inherited Update also runs the main reactions according to the execute mode.
 */
using UnityEngine;

public class ReactOnHook : ReactOn
{
    public Reaction[] m_arrayReactionsOnDisconnect;
    public Reaction[] m_arrayReactionsOnConnect;
    private bool m_bConnectedToHook;
    public ConfigurableJoint m_JointConnect;
    public Hook.enumTargetType m_enumType;
    private Rigidbody m_rigiThis;

    public override void Awake()
    {
        base.Awake();

        // A missing joint or rigidbody is only logged here.
        if (m_JointConnect == null)
        {
            Debug.LogError(m_transThis.gameObject.name + " m_JointConnect not set");
        }

        m_rigiThis = rigidbody;
        if(m_rigiThis == null)
        {
            Debug.LogError(m_transThis.gameObject.name + " has no rigidbody");
        }
    }

    void OnTriggerEnter(Collider _colliderEnter)
    {
        if (_colliderEnter.gameObject.layer == 19)
        {
            Hook hookSet = _colliderEnter.GetComponent<Hook>();

            // Unity's object-to-bool conversion is false for a missing component, so colliders
            // without a Hook are ignored.
            if (hookSet)
            {
                // Passes this component so the Hook can refer back to it; the returned success
                // value is not used.
                if (hookSet.connectHook(m_transThis, m_JointConnect, m_enumType, this))
                {
                }
            }
        }
    }

    public void connectedToHook(Hook _hook)
    {
        // Locking all three linear axes fixes the object's position relative to whatever body the
        // joint is connected to.
        m_JointConnect.xMotion = ConfigurableJointMotion.Locked;
        m_JointConnect.yMotion = ConfigurableJointMotion.Locked;
        m_JointConnect.zMotion = ConfigurableJointMotion.Locked;
        m_bConnectedToHook = true;
        executeReactionsOnConnect();
    }

    public void disconnectFromHook()
    {
        // Clears the connected body before freeing the axes, which releases the object from the
        // hook.
        m_JointConnect.connectedBody = null;
        m_JointConnect.xMotion = ConfigurableJointMotion.Free;
        m_JointConnect.yMotion = ConfigurableJointMotion.Free;
        m_JointConnect.zMotion = ConfigurableJointMotion.Free;
        m_bConnectedToHook = false;
        executeReactions();
    }

    private void executeReactions()
    {
        for (int l_iCounter = 0; l_iCounter < m_arrayReactionsOnDisconnect.Length; ++l_iCounter)
        {
            m_arrayReactionsOnDisconnect[l_iCounter].react();
        }
    }

    private void executeReactionsOnConnect()
    {
        for (int l_iCounter = 0; l_iCounter < m_arrayReactionsOnConnect.Length; ++l_iCounter)
        {
            m_arrayReactionsOnConnect[l_iCounter].react();
        }
    }

    protected override bool check()
    {
        // Feeds the base Update. For example, with ExecuteOnChangeToTrue and m_bIsValue true, the
        // main reactions run after the delay once a connection is made.
        return m_bConnectedToHook;
    }
}
