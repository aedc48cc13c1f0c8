/*
 * Binds one MainGameButtonView to one MainGameButtonData and keeps the button's texts, background
 * sprite, progress bar and milestone effect in step with the player's level and coins. The
 * constructor wires both clicks, registers for skill level-up and buff events, and draws the
 * button once. Release must later unregister the same handlers. Clicks are dropped once the level
 * reaches the data's maximum; otherwise they hide the main-button hand tip and invoke the callback
 * given by the owner.
 */
namespace SydaTia.Game
{
    using Ixberex;
    using UnityEngine;
    using UnityEngine.Events;
    using DG.Tweening;

    public class MainGameButtonController : IEntityController
    {
        private MainGameButtonData  m_Data;
        private MainGameButtonView m_View;
        private System.Action m_OnBtnClickCallback;

        private bool m_IsBadgeCtr; // 用于区分是否为badge的解锁逻辑
        
        public MainGameButtonController(MainGameButtonView view, MainGameButtonData data, System.Action callback)
        {
            m_View = view;
            m_Data = data;
            m_OnBtnClickCallback = callback;
            Init();
        }

        public void Init()
        {
            m_View.Button.GetComponent<ButtonClickStay>().clickAction = () =>
            {
                if(m_Data.GetLevel() >= m_Data.GetMaxLevel())
                    return;
                
                TSingleton<HandTipMgr>.S.DontShowMainBtnTip();
                
                m_OnBtnClickCallback();
            };
            
            // The background button uses the same guard and actions as the main button.
            m_View.BgButton.onClick.AddListener(() =>
            {
                if(m_Data.GetLevel() >= m_Data.GetMaxLevel())
                    return;
                
                TSingleton<HandTipMgr>.S.DontShowMainBtnTip();
                
                m_OnBtnClickCallback();
            });

            TSingleton<EventSystem>.S.Register(EventID.OnSkillLevelUp, HandleEvent);
            TSingleton<EventSystem>.S.Register(EventID.OnBuffActive, HandleEvent);

            Refresh();
            RefreshBtnBg(true);
            m_View.BigUpdateEffect.gameObject.SetActive(false);
        }

        private void HandleEvent(int key, params object[] args)
        {
            switch (key)
            {
                
                case (int) EventID.OnSkillLevelUp:
                    // Every level-up event refreshes m_Level, but the view is redrawn with the
                    // upgrade flag only when the event's first argument names this button's skill.
                    m_Data.SetLevel();
                    if(args != null && (SkillType) args[0] == m_Data.GetSkillEnum()) {
                        Refresh(true);
                    }
                    break;
                case (int) EventID.OnBuffActive:
                    ShowBuff();
                    break;
            }
        }

        private void ShowBuff()
        {
            Refresh();
        }

        /// <summary>
        /// Holds the last affordability state that was drawn, so RefreshBtnBg swaps the sprite and
        /// pulses only when that state changes; Init passes ignoreCheck to force the first draw.
        /// </summary>
        private bool m_CanUpgrade;
        
        public void RefreshBtnBg(bool ignoreCheck = false)
        {
            var canUpgrade = TSingleton<GameDataMgr>.S.GetPlayerInfoData().GetCoinNum() >= m_Data.GetUpgradeCost();

            if (ignoreCheck || canUpgrade != m_CanUpgrade)
            {
                m_CanUpgrade = canUpgrade;
                var spriteName = m_CanUpgrade ? "main_btn" : "main_unable_button";
                m_View.BtnImage.sprite = TSingleton<SpriteLoader>.S.GetSpriteByName(spriteName);

                if (m_CanUpgrade)
                {
                    ShowClickTip();
                }
            }

            // The hand tip is requested on every call while the upgrade is affordable, not only
            // when affordability changes.
            if (canUpgrade)
            {
                TSingleton<HandTipMgr>.S.WaitToStartMainBtnTip(this, m_View.GetComponent<RectTransform>());
            }
        }

        private void ShowClickTip()
        {
            // Each loop scales up to 1.1 and back over 0.4 seconds, so three loops make a
            // 1.2-second pulse.
            Sequence seq = DOTween.Sequence();
            seq.Append(m_View.transform.DOScale(1.1f, 0.2f));
            seq.Append(m_View.transform.DOScale(1f, 0.2f));

            seq.SetLoops(3);
        }
        
        public void Refresh(bool isUpgrade = false)
        {
            // SetLevel runs first so that cost, progress and unlock state use the current saved
            // level.
            m_Data.SetLevel();
            if (AbTestActor.IsInGarageSystemTest())
            {
                // Under the garage system test, the badge check uses GetComponent until a
                // MainGameButtonBadgeView is found; after that, the cached flag skips the lookup.
                // A badge counts as unlocked at level 1 or above.
                if (m_IsBadgeCtr)
                {
                    ((MainGameButtonBadgeView) m_View).RefreshUnlock(m_Data.GetLevel() >= 1);
                }
                else
                {
                    m_IsBadgeCtr = m_View.GetComponent<MainGameButtonBadgeView>() != null;
                    if (m_IsBadgeCtr)
                    {
                        ((MainGameButtonBadgeView) m_View).RefreshUnlock(m_Data.GetLevel() >= 1);
                    }
                }
            }

            m_View.LevelText.text = TDLanguageTable.Get("common_level") + ":" + m_Data.GetLevel().ToString();
            m_View.UpgradeCostText.text = StringHelper.MinifyFormat(m_Data.GetUpgradeCost());
            m_View.ValueText.text = m_Data.GetValueStr();

            if (AbTestActor.IsInGarageSystemTest())
            {
                // At maximum level the next-level text is cleared instead of being taken from the
                // data.
                m_View.NextValueText.text = m_Data.GetLevel() < m_Data.GetMaxLevel() ? m_Data.GetNextLevelValueUpStr() : "";
            }

            var progress = m_Data.GetBigUpgradeProgress();
            
            m_View.ProgressBar.fillAmount = progress;
            // The milestone effect plays only for a level-up that lands on a bigUpdate level
            // (progress 1), and it is hidden again after one second.
            if (isUpgrade && progress >= 1f)
            {
                m_View.BigUpdateEffect.gameObject.SetActive(true);
                m_View.BigUpdateEffect.AnimationState.SetAnimation(0, "animation", false);
                m_View.GetComponent<MonoBehaviour>().CallWithDelay(() =>
                {
                    m_View.BigUpdateEffect.gameObject.SetActive(false);
                }, 1f);
            }
        }

        public void Release()
        {
            TSingleton<EventSystem>.S.UnRegister(EventID.OnSkillLevelUp, HandleEvent);
            TSingleton<EventSystem>.S.UnRegister(EventID.OnBuffActive, HandleEvent);
        }

        public void Reset()
        {

        }

        public void Update()
        {

        }

        public double GetUpgradeCost()
        {
            return m_Data.GetUpgradeCost();
        }
    }
}
