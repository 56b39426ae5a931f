using UnityEngine;

public class ReactionBolt : Reaction
{
    public override void Awake()
    {
        base.Awake();
        enabled = false;
    }

    public override void react()
    {
        createBolt();
    }

    private void createBolt()
    {
        Vector3 vector = ActivateCorrectMainCamera.cameraMain.WorldToScreenPoint(m_transThis.position);
        Vector3 vector2 = ActivateCorrectMainCamera.cameraMain.ScreenToWorldPoint(new Vector3(vector.x , vector.y , (float)(-(float)s_iDepthOfTerrain - 20f)));
        Vector3 vector3 = new Vector3(-300f , -300f , 10f);
        if (vector.x > Screen.width / 2)
        {
            vector3.x = 300 + Screen.width;
        }
        if (vector.y > Screen.height / 2)
        {
            vector3.y = 300 + Screen.height;
        }
        Vector3 vector4 = ActivateCorrectMainCamera.cameraMain.ScreenToWorldPoint(vector3);
        Vector3 normalized = (-1f * (vector2 - m_transThis.position)).normalized;
        if (!ObjectManager.s_lightningX.createBolt(m_transThis.position , vector2 , vector4 , normalized))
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
