/*
 * Keeps a list of wind visualizer controllers and applies material changes to all of them. The
 * first instance to wake becomes the static instance, and controllers register through add.
 * Entries for destroyed controllers are pruned before each broadcast.
 */
using UnityEngine;
using System.Collections.Generic;

public class SphericalWindVisualizerExMaster : MonoBehaviour
{
    private bool m_bVisible = false;
    public Material m_material;
    public Material m_materialWind;
    private List<SphericalWindVisualizerExController> m_lController = new List<SphericalWindVisualizerExController>();
    private bool m_bMaterialOverwritten = false;

    private string m_sLastPrintedString = string.Empty;

    private static SphericalWindVisualizerExMaster m_instance;
    public static SphericalWindVisualizerExMaster instance
    {
        get
        {
            return m_instance;
        }
    }

    // Use this for initialization
    void Awake()
    {
        // A later instance does not replace the first one.
        if (m_instance == null)
        {
            m_instance = this;
        }
    }

    public void add(SphericalWindVisualizerExController _controller)
    {
        m_lController.Add(_controller);

        // Controllers registered late get m_material while the override is toggled on.
        if (m_bMaterialOverwritten)
        {
            _controller.overrideMaterial(m_material);
        }
    }

    public void removeMissing()
    {
        // Unity's overloaded null comparison also matches controllers whose objects were
        // destroyed.
        m_lController.RemoveAll(x => x == null);
    }

    public void overrideMaterial()
    {
        // Each call flips all controllers between m_material and m_materialWind.
        m_bMaterialOverwritten = !m_bMaterialOverwritten;
        removeMissing();
        foreach (SphericalWindVisualizerExController v in m_lController)
        {
            v.overrideMaterial((m_bMaterialOverwritten) ? m_material : m_materialWind);
        }
    }
    public void createNewMaterial()
    {
        // One clone is shared by all controllers registered now; controllers added later do not
        // get it.
        Material _materialClone = new Material(m_materialWind);
        removeMissing();
        foreach (SphericalWindVisualizerExController v in m_lController)
        {
            v.overrideMaterial(_materialClone);
        }
    }
    public void writeMaterialSettings()
    {
        removeMissing();
        foreach (SphericalWindVisualizerExController v in m_lController)
        {
            v.writeMaterialSettings(Vector4.one);
        }
    }
    public void setMaterialToObject()
    {
        // Requires a scene object named floor that has a renderer.
        GameObject.Find("floor").renderer.sharedMaterial = m_materialWind;
    }
}
