/*
 * Registers its sibling SphericalWindVisualizerEx with the master singleton in Awake and forwards
 * material calls to it; SphericalWindVisualizerExMaster.instance must already be set when this
 * Awake runs.
 */
using UnityEngine;

public class SphericalWindVisualizerExController : MonoBehaviour {
    private SphericalWindVisualizerEx m_visualizer;

    // Use this for initialization
    void Awake()
    {
        m_visualizer = GetComponent<SphericalWindVisualizerEx>();
        SphericalWindVisualizerExMaster.instance.add(this);
    }

    public void overrideMaterial(Material _material)
    {
        m_visualizer.overrideMaterial(_material);
    }
    public void writeMaterialSettings(Vector4 _settings)
    {
        m_visualizer.writeMaterialSettings(_settings);
    }


}
