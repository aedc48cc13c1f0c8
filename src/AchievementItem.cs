/*
 * Shows one achievement entry: an icon that is grayed out while locked, an optional level badge
 * with a Roman numeral, and a toggle that reports selection to the owning AchievementPanel. Init
 * must run before CheckSelected or the toggle is used, because it sets the id and the panel they
 * read.
 */
using SydaTia.Game;
using Proto;
using UnityEngine;
using UnityEngine.UI;
using HedgehogTeam.EasyTouch;
using Ixberex;

public class AchievementItem : MonoBehaviour
{
    [SerializeField]
    private Toggle m_SelectedToggle;
    [SerializeField]
    private Image m_UnlockedImg;
    [SerializeField]
    private Image m_LevelImg;
    [SerializeField]
    private Text m_LevelText;

    int m_ItemId;
    AchievementPanel m_Panel;
    Material m_Mat;

    public void Init(int id, bool unlocked, AchievementPanel panel)
    {
        m_ItemId = id;
        m_Panel = panel;
        m_UnlockedImg.sprite = TSingleton<SpriteLoader>.S.GetSpriteByName("ach_item_" + id);
        m_UnlockedImg.SetNativeSize();
        var lev = TDAchievementConfigTable.GetData(id).level;
        if (lev > 0)
        {
            m_LevelImg.transform.localScale = Vector3.one;
            m_LevelImg.sprite = TSingleton<SpriteLoader>.S.GetSpriteByName("ach_level_" + TDAchievementConfigTable.GetData(id).level);
            m_LevelText.text = StringHelper.GetRomaNum(lev);
        }
        else
        {
            // A level of zero or below hides the badge by scaling it to zero rather than
            // deactivating it.
            m_LevelImg.transform.localScale = Vector3.zero;
        }
        

        // Init can run again on the same item, so the previous material is destroyed first rather
        // than left behind.
        if (m_Mat != null) Destroy(m_Mat);
        // Both images share this one material, so one gray setting affects both.
        m_Mat = new Material(Shader.Find("Custom/UIToGray"));
        m_UnlockedImg.material = m_Mat;
        m_LevelImg.material = m_Mat;
        CheckUnlock(unlocked);

        m_SelectedToggle.onValueChanged.AddListener((bool a) =>
        {
            if (m_SelectedToggle.isOn)
            {
                m_Panel.OnSelectedItem(m_ItemId);
            }
        });
    }

    void OnDestroy()
    {
        if (m_Mat != null) Destroy(m_Mat);
    }

    public void CheckSelected()
    {
        if (m_Panel.CurrentItemId == m_ItemId)
        {
            m_SelectedToggle.isOn = true;
        }
    }

    public void CheckUnlock(bool unlocked)
    {
        // The shader flag _UseGray is set to 1 for a locked item and 0 for an unlocked one.
        m_UnlockedImg.materialForRendering.SetFloat("_UseGray", unlocked ? 0 : 1);
    }
}
