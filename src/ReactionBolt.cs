/*
 * Asks the shared lightning object for a bolt from this object to a point at the same screen
 * position and a set depth, bending toward an off-screen corner. If the request fails, FixedUpdate
 * retries on every physics step until one succeeds.
 */
using UnityEngine;

public class ReactionBolt : Reaction
{
    public override void Awake()
    {
        base.Awake();
        // FixedUpdate stays off until a request fails.
        enabled = false;
    }

    public override void react()
    {
        createBolt();
    }

    private void createBolt()
    {
        Vector3 v3ScreenPos = ActivateCorrectMainCamera.cameraMain.WorldToScreenPoint(m_transThis.position);
        Vector3 v3BoltEndPos = ActivateCorrectMainCamera.cameraMain.ScreenToWorldPoint(new Vector3(v3ScreenPos.x , v3ScreenPos.y , -s_iDepthOfTerrain - 20f));
        // The corner lies 300 pixels outside the screen on the object's side: at x 1500 on a
        // 1920-wide screen its x becomes 2220, and otherwise it stays at -300.
        Vector3 v3ScreenRimPos = new Vector3(-300f , -300f , 10f);
        if (v3ScreenPos.x > Screen.width / 2)
        {
            v3ScreenRimPos.x = 300 + Screen.width;
        }
        if (v3ScreenPos.y > Screen.height / 2)
        {
            v3ScreenRimPos.y = 300 + Screen.height;
        }
        Vector3 v3WorldRimPos = ActivateCorrectMainCamera.cameraMain.ScreenToWorldPoint(v3ScreenRimPos);
        Vector3 v3Direction = (-1f * (v3BoltEndPos - m_transThis.position)).normalized;
        if (!ObjectManager.s_lightningX.createBolt(m_transThis.position , v3BoltEndPos , v3WorldRimPos , v3Direction))
        {
            enabled = true;
        }
        else if (enabled)
        {
            enabled = false;
        }
    }

    private void FixedUpdate()
    {
        createBolt();
    }
}
