/*
 * On Start, builds one AchievementUI row per profile achievement under the grid, then lays out the
 * grid once.
 */
using UnityEngine;

public class AchievementMenuNGUI : MonoBehaviour {

    public UIGrid m_uigrid;

    public AchievementUI m_achievementuiPrefab;

    //--

    private void Start()
    {
        CreateUI();
    }

    private void CreateUI()
    {
        for (int i = 0; i < PlayerProfile.m_arrayAchievements.Length; ++i)
        {
            AchievementUI achievementui = Instantiate(m_achievementuiPrefab) as AchievementUI;
            achievementui.UpdateUI(PlayerProfile.m_arrayAchievements[i]);

            // Reparenting keeps the world scale, so the local scale is reset to one afterward.
            achievementui.transform.parent = m_uigrid.transform;
            achievementui.transform.localScale = Vector3.one;
        }
        m_uigrid.Reposition();
    }
}
