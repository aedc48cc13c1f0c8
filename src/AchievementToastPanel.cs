/*
 * Shows a toast for one finished achievement with its description, global finish text and icon. A
 * little over a second after opening, it starts its hide animation. When that animation completes,
 * the panel closes itself. On close it tells AchievementToastMgr that the last toast panel has
 * closed.
 */
using SydaTia.Game;
using Proto;
using UnityEngine;
using UnityEngine.UI;
using HedgehogTeam.EasyTouch;
using Ixberex;

public class AchievementToastPanel : AbstractAnimPanel
{
    [SerializeField]
    private Text m_Content;
    [SerializeField]
    private Image m_IconImg;
    [SerializeField]
    private Text m_GlobalText;

    bool m_IsInit;
    float m_Time;

    protected override void OnUIInit()
    {
        base.OnUIInit();
        Init();
    }

    private void Init()
    {
        
    }

    protected override void OnPanelOpen(params object[] args)
    {
        base.OnPanelOpen(args);
        // args[0] must be an AchievementMgr.AchievementData.
        AchievementMgr.AchievementData data = (AchievementMgr.AchievementData)args[0];
        m_Content.text = data.description;
        // The localized string receives data.globalFinish as its first format argument.
        m_GlobalText.text = string.Format(TDLanguageTable.Get("achievement_finishdata"), data.globalFinish);
        m_IconImg.sprite = TSingleton<SpriteLoader>.S.GetSpriteByName("ach_item_" + data.id);
        m_IsInit = true;
        m_Time = 0;

    }

    private void Update()
    {

        if (m_IsInit)
        {
            m_Time += Time.deltaTime;
            // The flag is cleared before hiding so the hide animation is triggered only once per
            // opening.
            if (m_Time > 1f)
            {
                m_IsInit = false;
                HideSelfWithAnim();
            }
        }
    }

    protected override void OnClose()
    {
        base.OnClose();
        // Resetting the timer and flag here lets the next opening start counting from zero.
        m_IsInit = false;
        m_Time = 0;
        TSingleton<AchievementToastMgr>.S.OnLastAchievementToastPanelClosed();
    }

    protected override void OnPanelHideComplete()
    {
        base.OnPanelHideComplete();
        CloseSelfPanel();
    }

}
