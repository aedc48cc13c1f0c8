/*
 * Singleton that creates the credits local-info manager when it is initialised and offers two
 * actions. One registers each credits panel with the UI table, mapping its SDKUI id to a resource
 * path in the CreditsPanel folder. The other adds a fixed grant of tokens to the shared credits
 * data.
 */
using RSG;
using UnityEngine;
using DG.Tweening;

namespace Ixberex
{
    public class CreditsMgr:TMonoSingleton<CreditsMgr>
    {
        /// <summary>
        /// m_LocalInfo exists only after this init hook has run.
        /// </summary>
        public override void OnSingletonInit()
        {
            m_LocalInfo = new CreditsLocalInfoMgr();
        }
        
        private CreditsLocalInfoMgr m_LocalInfo;
        
        /// <summary>
        /// 注册各种闯关积分页面
        /// </summary>
        public void RegisterCreditsPanel()
        {
            // AB mode is set off before any panel is added.
            UIDataTable.SetABMode(false);

            // Each entry pairs an SDKUI id with a path under CreditsPanel, and the second argument
            // is null for all nine panels.
            UIDataTable.AddPanelData(
                SDKUI.CreditsTopEntryPanel,
                null,
                "CreditsPanel/CreditsTopEntryPanel");
            
            UIDataTable.AddPanelData(
                SDKUI.CreditsExchangePanel,
                null,
                "CreditsPanel/CreditsExchangePanel");
            
            UIDataTable.AddPanelData(
                SDKUI.CreditsMainPanel,
                null,
                "CreditsPanel/CreditsMainPanel");

            UIDataTable.AddPanelData(
                SDKUI.CreditsPopPrizePanel,
                null,
                "CreditsPanel/CreditsPopPrizePanel");

            UIDataTable.AddPanelData(
                SDKUI.CreditsPopRecordPanel,
                null,
                "CreditsPanel/CreditsPopRecordPanel");

            UIDataTable.AddPanelData(
                SDKUI.CreditsWheelPanel,
                null,
                "CreditsPanel/CreditsWheelPanel");

            UIDataTable.AddPanelData(
                SDKUI.CreditsJackpotPanel,
                null,
                "CreditsPanel/CreditsJackpotPanel");
            
            UIDataTable.AddPanelData(
                SDKUI.CreditsJackpotPopPanel,
                null,
                "CreditsPanel/CreditsJackpotPopPanel");
            
            UIDataTable.AddPanelData(
                SDKUI.CreditsWithdrawPanel,
                null,
                "CreditsPanel/CreditsWithdrawPanel");
            
        }


        public void AddCreditsToken()
        {
            // Always adds 1000 through the shared data instance. That instance clamps the balance
            // at zero, updates strToken and marks the data dirty.
            DataClassHandler<CrediteLocalData>.data.AddTokenCount(1000);
        }
    }
}
