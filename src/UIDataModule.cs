/*
 * Registers UI panel IDs with prefab paths in UIDataTable. RegisterStaticPanel is static: it sets
 * the path prefixes, turns AB mode off and adds only the logo panel. OnComAwake sets the same
 * prefixes and then registers the full panel set with AB mode on. In both paths the prefixes are
 * set before any panel is added.
 */
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
    public class UIDataModule : AbstractModule
    {
        /// <summary>
        /// Calls InitUIPath itself, so the prefixes are in place even when no module instance has
        /// woken yet.
        /// </summary>
        public static void RegisterStaticPanel()
        {
            InitUIPath();

            // The mode is set before the panel is added; RegisterAllPanel later sets it to true
            // before its own additions.
            UIDataTable.SetABMode(false);
            UIDataTable.AddPanelData(UIID.LogoPanel, null, "LogoPanel/LogoPanel", true, 0);
        }

        protected override void OnComAwake ()
		{
			// InitUIPath must run before RegisterAllPanel so that the prefixes are set when the
			// panels are added.
			InitUIPath();
			RegisterAllPanel();
		}

		private static void InitUIPath()
        {
            // Static settings that each InitUIPath call overwrites; both entry points write the
            // same pattern, with {0} as the slot for a panel's relative path.
            PanelData.PREFIX_PATH = "Resources/UI/Panels/{0}";
            PageData.PREFIX_PATH = "Resources/UI/Panels/{0}";
        }

		private void RegisterAllPanel()
		{
			// engine common panels
			UIDataTable.SetABMode(true);
			// Lines with fewer arguments rely on AddPanelData's default values for the bool and
			// int parameters.
			UIDataTable.AddPanelData (EngineUI.FloatMessagePanel, null, "Common/FloatMessagePanel");  // float msg
			UIDataTable.AddPanelData (EngineUI.MsgBoxPanel, null, "Common/MsgBoxPanel");                // msg box
			UIDataTable.AddPanelData (EngineUI.HighlightMaskPanel, null, "Guide/HighlightMaskPanel", true, 0);        // highlight mask
            UIDataTable.AddPanelData (EngineUI.GuideHandPanel, null, "Guide/GuideHandPanel", true, 0);                // guide hand
            UIDataTable.AddPanelData(EngineUI.MaskPanel, null, "Common/MaskPanel");                    // mask
            UIDataTable.AddPanelData(EngineUI.ColorFadeTransition, null, "Common/ColorFadeTransition");    // transition
            // SDK common panels
            UIDataTable.AddPanelData (SDKUI.AdDisplayer, null, "Common/AdDisplayer", false);            // ad displayer
            // This path has no folder part, unlike the other entries here.
            UIDataTable.AddPanelData (SDKUI.OfficialVersionAdPanel, null, "OfficialVersionAdPanel", true, 0);
            UIDataTable.AddPanelData(EngineUI.RatePanel, null, "Common/RatePanel", true, 0);
            UIDataTable.AddPanelData(UIID.GuideWordsPanel, null, "GuidePanels/GuideWordsPanel", true, 0);        // guide words
            UIDataTable.AddPanelData(UIID.UIClipPanel, null, "GuidePanels/UIClipPanel", true, 0);                // ui clip panel
            UIDataTable.AddPanelData(UIID.SkipGuidePanel, null, "GuidePanels/SkipGuidePanel", true, 0);                // skip guide panel
            UIDataTable.AddPanelData(UIID.UIParticalPanel, null, "Common/UIParticalPanel", true, 0);
            // The ID and the prefab differ in name: OfflinePanel loads
            // GamePanels/OfflineRewardPanel.
            UIDataTable.AddPanelData(UIID.OfflinePanel, null, "GamePanels/OfflineRewardPanel", true, 0);
            UIDataTable.AddPanelData(UIID.ShopPanel, null, "GamePanels/ShopPanel");
            UIDataTable.AddPanelData(UIID.SettingPanle, null, "GamePanels/SettingPanel", true, 0);
            // MainGamePanel to MainGamePanel3 use the short form, while MainGamePanel4 and
            // MainGamePanel5 pass true and 0.
            UIDataTable.AddPanelData(UIID.MainGamePanel, null, "GamePanels/MainGamePanel");
            UIDataTable.AddPanelData(UIID.GarageHomePanel, null, "GamePanels/GarageHomePanel");
            UIDataTable.AddPanelData(UIID.MainGamePanel2, null, "GamePanels/MainGamePanel2");
            UIDataTable.AddPanelData(UIID.MainGamePanel3, null, "GamePanels/MainGamePanel3");
            UIDataTable.AddPanelData(UIID.MainGamePanel4, null, "GamePanels/MainGamePanel4", true, 0);
            UIDataTable.AddPanelData(UIID.MainGamePanel5, null, "GamePanels/MainGamePanel5", true, 0);
            UIDataTable.AddPanelData(UIID.ConfirmOneBtnPanel, null, "GamePanels/ConfirmOneBtnPanel");
            // The only entry in this method that passes 1 as the int argument, paired with false.
            UIDataTable.AddPanelData(UIID.EffectActivePanel, null, "GamePanels/EffectActivePanel", false, 1);
            UIDataTable.AddPanelData(UIID.FlyBoxRewardPanel, null, "GamePanels/FlyBoxRewardPanel", true, 0);
            UIDataTable.AddPanelData(UIID.ToastPanel, null, "GamePanels/ToastPanel");
            UIDataTable.AddPanelData(UIID.UpgradePrestigePanel, null, "GamePanels/UpgradePrestigePanel", true, 0);
            UIDataTable.AddPanelData(UIID.BoxWheelPanel, null, "GamePanels/BoxWheelPanel");
            UIDataTable.AddPanelData(UIID.AchievementToastPanel, null, "GamePanels/AchievementToastPanel", true, 0);
            UIDataTable.AddPanelData(UIID.AchievementPanel, null, "GamePanels/AchievementPanel");
            UIDataTable.AddPanelData(UIID.PopSkillPanel, null, "GamePanels/PopSkillPanel", true, 0);
            UIDataTable.AddPanelData(UIID.BoxRewardMoneyPanel, null, "GamePanels/BoxRewardMoneyPanel", true, 0);
            UIDataTable.AddPanelData(UIID.BoxTryNewPanel, null, "GamePanels/BoxTryNewPanel", true, 0);
            UIDataTable.AddPanelData(UIID.TryNewFinishPanel, null, "GamePanels/TryNewFinishPanel", true, 0);
            UIDataTable.AddPanelData(UIID.PrivacyPanel, null, "GamePanels/PrivacyPanel", true, 0);
            UIDataTable.AddPanelData(UIID.DailyBuffPanel, null, "GamePanels/DailyBuffPanel", true, 0);
            // The New variants have their own IDs and prefabs and are registered alongside the
            // earlier BoxRewardMoneyPanel, BoxWheelPanel, BoxTryNewPanel and TryNewFinishPanel, so
            // both sets stay available.
            UIDataTable.AddPanelData(UIID.BoxRewardMoneyPanelNew, null, "GamePanels/BoxRewardMoneyPanelNew", true, 0);
            UIDataTable.AddPanelData(UIID.BoxWheelPanelNew, null, "GamePanels/BoxWheelPanelNew", true, 0);
            UIDataTable.AddPanelData(UIID.BoxTryNewPanelNew, null, "GamePanels/BoxTryNewPanelNew", true, 0);
            UIDataTable.AddPanelData(UIID.TryNewFinishPanelNew, null, "GamePanels/TryNewFinishPanelNew", true, 0);
            UIDataTable.AddPanelData(UIID.NineBoxPanel, null, "GamePanels/NineBoxPanel", true, 0);
            UIDataTable.AddPanelData(UIID.BigBoxPanel, null, "GamePanels/BigBoxPanel", true, 0);
        }
    }
}
