/*
 * Manages the eight badge upgrade buttons on the main game screen. Init pairs each serialized view
 * with a controller built from its badge data class and a click handler. It shows the first view,
 * and each later view only when the badge before it has a level above zero. It then subscribes to
 * the unlock and prestige events. Each click handler spends coins on one upgrade level, logs every
 * tenth level and notifies listeners. HandleEvent reveals a view when a garage kit unlocks and
 * hides all but the first after a prestige reset. Init must run first, because the controller
 * array and the player data are filled only there.
 */
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    public class BadgeMgr : TMonoSingleton<BadgeMgr>
    {
        /// <summary>
        /// Set in the Inspector. Init reads indices 0 to 7, and HandleEvent casts each entry to
        /// MainGameButtonBadgeView, so the array needs at least eight entries of that subtype.
        /// </summary>
        [SerializeField] private MainGameButtonView[] m_BadgeViews;
        /// <summary>
        /// Holds one controller per view at the same index. Entries stay null until Init, which is
        /// why OnDestroy and both refresh methods skip null slots.
        /// </summary>
        private MainGameButtonController[] m_BadgeCtls = new MainGameButtonController[8];
        /// <summary>
        /// Cached in Init from GameDataMgr; the click handlers read coins and levels from it.
        /// </summary>
        PlayerInfoData m_PlayerInfoData;
        float m_LastShowPopSkillPanelTime = 0f;
        //当前解锁序号
        private int m_CurUnlockedIndex = 1;

        /// <summary>
        /// The public setter stores any value without checks; Init and the unlock event only ever
        /// raise it.
        /// </summary>
        public int CurUnlockedIndex
        {
            get
            {
                return m_CurUnlockedIndex;
            }
            set
            {
                m_CurUnlockedIndex = value;
            }
        }

        public void Init()
        {
            m_PlayerInfoData = TSingleton<GameDataMgr>.S.GetPlayerInfoData();

            // Raises the index to the highest kit number from 1 to 8 that is unlocked, and never
            // lowers it. With kits 1, 2 and 4 unlocked it ends at 4; with none unlocked it keeps
            // 1.
            for (int i = 1; i <= 8; i++)
            {
                if (TSingleton<GameDataMgr>.S.GetPlayerInfoData().IsGarageKitUnlocked(i) && i > m_CurUnlockedIndex)
                {
                    m_CurUnlockedIndex = i;
                }
            }

            //默认显示第一个
            m_BadgeViews[0].gameObject.SetActive(true);
            // If the views share a parent, each SetSiblingIndex(1) pushes the views moved before
            // it down. After Init, view 7 then sits at index 1 and view 0 at index 8.
            m_BadgeViews[0].transform.SetSiblingIndex(1);
            MainGameButtonData data = new MainGameButtonBadgeData1();
            m_BadgeCtls[0] = new MainGameButtonController(m_BadgeViews[0], data, OnBadgeBtn1Click);
            // The check runs before data is reassigned, so view i is shown only when badge i-1
            // reports a level above zero.
            m_BadgeViews[1].gameObject.SetActive(data.GetLevel() > 0);
            m_BadgeViews[1].transform.SetSiblingIndex(1);
            data = new MainGameButtonBadgeData2();
            m_BadgeCtls[1] = new MainGameButtonController(m_BadgeViews[1], data, OnBadgeBtn2Click);
            m_BadgeViews[2].gameObject.SetActive(data.GetLevel() > 0);
            m_BadgeViews[2].transform.SetSiblingIndex(1);
            data = new MainGameButtonBadgeData3();
            m_BadgeCtls[2] = new MainGameButtonController(m_BadgeViews[2], data, OnBadgeBtn3Click);
            m_BadgeViews[3].gameObject.SetActive(data.GetLevel() > 0);
            m_BadgeViews[3].transform.SetSiblingIndex(1);
            data = new MainGameButtonBadgeData4();
            m_BadgeCtls[3] = new MainGameButtonController(m_BadgeViews[3], data, OnBadgeBtn4Click);
            m_BadgeViews[4].gameObject.SetActive(data.GetLevel() > 0);
            m_BadgeViews[4].transform.SetSiblingIndex(1);
            data = new MainGameButtonBadgeData5();
            m_BadgeCtls[4] = new MainGameButtonController(m_BadgeViews[4], data, OnBadgeBtn5Click);
            m_BadgeViews[5].gameObject.SetActive(data.GetLevel() > 0);
            m_BadgeViews[5].transform.SetSiblingIndex(1);
            data = new MainGameButtonBadgeData6();
            m_BadgeCtls[5] = new MainGameButtonController(m_BadgeViews[5], data, OnBadgeBtn6Click);
            m_BadgeViews[6].gameObject.SetActive(data.GetLevel() > 0);
            m_BadgeViews[6].transform.SetSiblingIndex(1);
            data = new MainGameButtonBadgeData7();
            m_BadgeCtls[6] = new MainGameButtonController(m_BadgeViews[6], data, OnBadgeBtn7Click);
            m_BadgeViews[7].gameObject.SetActive(data.GetLevel() > 0);
            m_BadgeViews[7].transform.SetSiblingIndex(1);
            data = new MainGameButtonBadgeData8();
            m_BadgeCtls[7] = new MainGameButtonController(m_BadgeViews[7], data, OnBadgeBtn8Click);

            // Both events route to HandleEvent. Registering after all eight controllers exist
            // keeps HandleEvent from reaching null slots.
            TSingleton<EventSystem>.S.Register(EventID.OnGarageKitUnlock, HandleEvent);
            TSingleton<EventSystem>.S.Register(EventID.OnUpgradePrestigeLevel, HandleEvent);
        }

        void OnBadgeBtn1Click()
        {
            // Compares the coin count with the controller's current cost. On success it plays a
            // sound, subtracts that same cost, adds one level to kit 1 and reads the new level
            // back.
            if (m_PlayerInfoData.GetCoinNum() >= m_BadgeCtls[0].GetUpgradeCost())
            {
                TMonoSingleton<AudioMgr>.S.PlaySoundShoot("Sound_LevelUp");
                m_PlayerInfoData.AddCoinNum(-m_BadgeCtls[0].GetUpgradeCost());
                TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddGarageKit1Level(1);
                int level = m_PlayerInfoData.garageKit1Level;
                // Sends an analytics event only when the new level is a multiple of 10.
                DataLogPropertyLevel(10, level, "GarageKit1Level");
                // The clicked event is sent from level 2 upward, so the purchase that brings a kit
                // to level 1 raises no event.
                if (level > 1)
                {
                    TSingleton<EventSystem>.S.Send(EventID.OnGarageKitBtnClicked, SkillType.GarageKit1);
                }
            }
            else
            {
                // Without enough coins, the handler plays a close sound and shows a localized
                // toast; no coins or levels change.
                TMonoSingleton<AudioMgr>.S.PlaySoundShoot("Sound_Close");
                TMonoSingleton<UIMgr>.S.OpenPanel(UIID.ToastPanel, TDLanguageTable.Get("common_nogold"));
            }
        }
        /// <summary>
        /// Same flow as OnBadgeBtn1Click, using controller 1 and kit 2's level.
        /// </summary>
        void OnBadgeBtn2Click()
        {
            if (m_PlayerInfoData.GetCoinNum() >= m_BadgeCtls[1].GetUpgradeCost())
            {
                TMonoSingleton<AudioMgr>.S.PlaySoundShoot("Sound_LevelUp");
                m_PlayerInfoData.AddCoinNum(-m_BadgeCtls[1].GetUpgradeCost());
                TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddGarageKit2Level(1);
                int level = m_PlayerInfoData.garageKit2Level;
                DataLogPropertyLevel(10, level, "GarageKit2Level");
                if (level > 1)
                {
                    TSingleton<EventSystem>.S.Send(EventID.OnGarageKitBtnClicked, SkillType.GarageKit2);
                }
            }
            else
            {
                TMonoSingleton<AudioMgr>.S.PlaySoundShoot("Sound_Close");
                TMonoSingleton<UIMgr>.S.OpenPanel(UIID.ToastPanel, TDLanguageTable.Get("common_nogold"));
            }
        }
        /// <summary>
        /// Same flow, using controller 2 and kit 3's level.
        /// </summary>
        void OnBadgeBtn3Click()
        {
            if (m_PlayerInfoData.GetCoinNum() >= m_BadgeCtls[2].GetUpgradeCost())
            {
                TMonoSingleton<AudioMgr>.S.PlaySoundShoot("Sound_LevelUp");
                m_PlayerInfoData.AddCoinNum(-m_BadgeCtls[2].GetUpgradeCost());
                TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddGarageKit3Level(1);
                int level = m_PlayerInfoData.garageKit3Level;
                DataLogPropertyLevel(10, level, "GarageKit3Level");
                if (level > 1)
                {
                    TSingleton<EventSystem>.S.Send(EventID.OnGarageKitBtnClicked, SkillType.GarageKit3);
                }
            }
            else
            {
                TMonoSingleton<AudioMgr>.S.PlaySoundShoot("Sound_Close");
                TMonoSingleton<UIMgr>.S.OpenPanel(UIID.ToastPanel, TDLanguageTable.Get("common_nogold"));
            }
        }
        /// <summary>
        /// Same flow, using controller 3 and kit 4's level.
        /// </summary>
        void OnBadgeBtn4Click()
        {
            if (m_PlayerInfoData.GetCoinNum() >= m_BadgeCtls[3].GetUpgradeCost())
            {
                TMonoSingleton<AudioMgr>.S.PlaySoundShoot("Sound_LevelUp");
                m_PlayerInfoData.AddCoinNum(-m_BadgeCtls[3].GetUpgradeCost());
                TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddGarageKit4Level(1);
                int level = m_PlayerInfoData.garageKit4Level;
                DataLogPropertyLevel(10, level, "GarageKit4Level");
                if (level > 1)
                {
                    TSingleton<EventSystem>.S.Send(EventID.OnGarageKitBtnClicked, SkillType.GarageKit4);
                }
            }
            else
            {
                TMonoSingleton<AudioMgr>.S.PlaySoundShoot("Sound_Close");
                TMonoSingleton<UIMgr>.S.OpenPanel(UIID.ToastPanel, TDLanguageTable.Get("common_nogold"));
            }
        }
        /// <summary>
        /// Same flow, using controller 4 and kit 5's level.
        /// </summary>
        void OnBadgeBtn5Click()
        {
            if (m_PlayerInfoData.GetCoinNum() >= m_BadgeCtls[4].GetUpgradeCost())
            {
                TMonoSingleton<AudioMgr>.S.PlaySoundShoot("Sound_LevelUp");
                m_PlayerInfoData.AddCoinNum(-m_BadgeCtls[4].GetUpgradeCost());
                TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddGarageKit5Level(1);
                int level = m_PlayerInfoData.garageKit5Level;
                DataLogPropertyLevel(10, level, "GarageKit5Level");
                if (level > 1)
                {
                    TSingleton<EventSystem>.S.Send(EventID.OnGarageKitBtnClicked, SkillType.GarageKit5);
                }
            }
            else
            {
                TMonoSingleton<AudioMgr>.S.PlaySoundShoot("Sound_Close");
                TMonoSingleton<UIMgr>.S.OpenPanel(UIID.ToastPanel, TDLanguageTable.Get("common_nogold"));
            }
        }
        /// <summary>
        /// Same flow, using controller 5 and kit 6's level.
        /// </summary>
        void OnBadgeBtn6Click()
        {
            if (m_PlayerInfoData.GetCoinNum() >= m_BadgeCtls[5].GetUpgradeCost())
            {
                TMonoSingleton<AudioMgr>.S.PlaySoundShoot("Sound_LevelUp");
                m_PlayerInfoData.AddCoinNum(-m_BadgeCtls[5].GetUpgradeCost());
                TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddGarageKit6Level(1);
                int level = m_PlayerInfoData.garageKit6Level;
                DataLogPropertyLevel(10, level, "GarageKit6Level");
                if (level > 1)
                {
                    TSingleton<EventSystem>.S.Send(EventID.OnGarageKitBtnClicked, SkillType.GarageKit6);
                }
            }
            else
            {
                TMonoSingleton<AudioMgr>.S.PlaySoundShoot("Sound_Close");
                TMonoSingleton<UIMgr>.S.OpenPanel(UIID.ToastPanel, TDLanguageTable.Get("common_nogold"));
            }
        }
        /// <summary>
        /// Same flow, using controller 6 and kit 7's level.
        /// </summary>
        void OnBadgeBtn7Click()
        {
            if (m_PlayerInfoData.GetCoinNum() >= m_BadgeCtls[6].GetUpgradeCost())
            {
                TMonoSingleton<AudioMgr>.S.PlaySoundShoot("Sound_LevelUp");
                m_PlayerInfoData.AddCoinNum(-m_BadgeCtls[6].GetUpgradeCost());
                TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddGarageKit7Level(1);
                int level = m_PlayerInfoData.garageKit7Level;
                DataLogPropertyLevel(10, level, "GarageKit7Level");
                if (level > 1)
                {
                    TSingleton<EventSystem>.S.Send(EventID.OnGarageKitBtnClicked, SkillType.GarageKit7);
                }
            }
            else
            {
                TMonoSingleton<AudioMgr>.S.PlaySoundShoot("Sound_Close");
                TMonoSingleton<UIMgr>.S.OpenPanel(UIID.ToastPanel, TDLanguageTable.Get("common_nogold"));
            }
        }
        /// <summary>
        /// Same flow, using controller 7 and kit 8's level.
        /// </summary>
        void OnBadgeBtn8Click()
        {
            if (m_PlayerInfoData.GetCoinNum() >= m_BadgeCtls[7].GetUpgradeCost())
            {
                TMonoSingleton<AudioMgr>.S.PlaySoundShoot("Sound_LevelUp");
                m_PlayerInfoData.AddCoinNum(-m_BadgeCtls[7].GetUpgradeCost());
                TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddGarageKit8Level(1);
                int level = m_PlayerInfoData.garageKit8Level;
                DataLogPropertyLevel(10, level, "GarageKit8Level");
                if (level > 1)
                {
                    TSingleton<EventSystem>.S.Send(EventID.OnGarageKitBtnClicked, SkillType.GarageKit8);
                }
            }
            else
            {
                TMonoSingleton<AudioMgr>.S.PlaySoundShoot("Sound_Close");
                TMonoSingleton<UIMgr>.S.OpenPanel(UIID.ToastPanel, TDLanguageTable.Get("common_nogold"));
            }
        }

        /// <summary>
        /// 数数埋点
        /// </summary>
        /// <param name="delta">等级间隔</param>
        /// <param name="level">商店等级</param>
        /// <param name="name">属性名</param>
        void DataLogPropertyLevel(int delta, int level, string name)
        {
            // Only levels divisible by delta are logged, and delta must be nonzero because integer
            // modulo by zero throws. With delta 10, levels 10, 20 and 30 pass; 11 does not.
            if (level % delta == 0)
            {
                // The event value joins "p", the prestige level, a dash and the level: prestige 2
                // at level 30 gives "p2-30".
                TMonoSingleton<DataAnalysisMgr>.S.CustomEvent(name, "p" + m_PlayerInfoData.prestigeLevel.ToString() + "-" + level.ToString());
            }
        }

        /// <summary>
        /// Unregisters both handlers, then releases only the controllers that Init created.
        /// </summary>
        private void OnDestroy()
        {
            TSingleton<EventSystem>.S.UnRegister(EventID.OnGarageKitUnlock, HandleEvent);
            TSingleton<EventSystem>.S.UnRegister(EventID.OnUpgradePrestigeLevel, HandleEvent);
            for (int i = 0; i < m_BadgeCtls.Length; i++)
            {
                if (m_BadgeCtls[i] != null) m_BadgeCtls[i].Release();
            }
        }

        /// <summary>
        /// Skips slots Init has not filled; each controller is refreshed with true.
        /// </summary>
        public void RefreshAll()
        {
            for (int i = 0; i < m_BadgeCtls.Length; i++)
            {
                if (m_BadgeCtls[i] != null) m_BadgeCtls[i].Refresh(true);
            }
        }

        /// <summary>
        /// Same loop as RefreshAll, but it calls RefreshBtnBg with false.
        /// </summary>
        public void RefreshAllBtnBg()
        {
            for (int i = 0; i < m_BadgeCtls.Length; i++)
            {
                if (m_BadgeCtls[i] != null) m_BadgeCtls[i].RefreshBtnBg(false);
            }
        }

        /// <summary>
        /// For OnGarageKitUnlock, param[0] must be a boxed int, or the unboxing cast throws.
        /// </summary>
        void HandleEvent(int key, params object[] param)
        {
            var e = (EventID)key;
            switch (e)
            {
                //声望重置
                case EventID.OnUpgradePrestigeLevel:
                    // This loop has no null check. It runs only after Init has registered the
                    // handler, and by then every slot is filled.
                    for (int i = 0; i < m_BadgeCtls.Length; i++)
                    {
                        m_BadgeCtls[i].Refresh(true);
                        ((MainGameButtonBadgeView)m_BadgeViews[i]).ResetUnlock();
                        // View 0 stays visible, matching Init's default.
                        if (i > 0)
                        {
                            m_BadgeViews[i].gameObject.SetActive(false);
                        }
                    }
                    break;
                case EventID.OnGarageKitUnlock:
                    int index = (int)param[0];
                    // Stores index plus one only when that is larger: index 3 raises the value to
                    // 4 unless it is already higher.
                    if (index + 1 > m_CurUnlockedIndex)
                    {
                        m_CurUnlockedIndex = index + 1;
                    }
                    // Indices above 7 still raise the unlock index, but there is no view to show
                    // for them.
                    if (index > 7)
                    {
                        break;
                    }
                    m_BadgeViews[index].gameObject.SetActive(true);
                    // Moved to sibling index 1, as in Init.
                    m_BadgeViews[index].transform.SetSiblingIndex(1);
                    break;
                default:
                    break;
            }
        }
    }
}
