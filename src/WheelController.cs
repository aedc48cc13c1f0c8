using System.Collections;
using System.Collections.Generic;
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// Runs the lucky wheel of a WheelPanelNew: one node per LuckyWheel row around the wheel; a
    /// rewarded ad spins it to the row TDLuckyWheelTable.CalcReward picks and pays that row.
    /// </summary>
    public class WheelController
    {
        private const float SpinTime = 4f;
        private const int SpinTurns = 5;

        private WheelView m_View;
        private WheelPanelNew m_Panel;
        private List<WheelNode> m_Nodes = new List<WheelNode>();

        public bool IsRotating { get; private set; }

        public int AdCount { get; set; }

        public void Init(WheelView view)
        {
            m_View = view;
            List<TDLuckyWheel> rows = TDLuckyWheelTable.dataList;
            for (int i = 0; i < rows.Count; i++)
            {
                WheelNode node = Object.Instantiate(view.NodePrefeb, view.WheelItemRoot);
                node.gameObject.SetActive(true);
                node.transform.localRotation = Quaternion.Euler(0, 0, -360f / rows.Count * i);
                node.Init(rows[i]);
                m_Nodes.Add(node);
            }
        }

        public void SetPanel(WheelPanelNew panel)
        {
            m_Panel = panel;
        }

        /// <summary>
        /// The wheel button can start a spin while an ad spin is left and the wheel stands still.
        /// </summary>
        public void RefreshUI()
        {
            m_View.AdWheelBtn.interactable = AdCount > 0 && !IsRotating;
        }

        public void OnAdComplete(bool isShowSuccess, bool isRewardSuccess, bool isClick, string rewardId)
        {
            if (isShowSuccess && isRewardSuccess)
            {
                TSingleton<DailyBuffMgr>.S.AddAdCount(1);
                TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddTotalWatchADCount(1);

                int rateSum = 0;
                foreach (TDLuckyWheel row in TDLuckyWheelTable.dataList)
                {
                    rateSum += row.rate;
                }
                IsRotating = true;
                m_Panel.StartCoroutine(Spin(TDLuckyWheelTable.CalcReward(Random.Range(0, rateSum))));
            }
            else
            {
                RefreshUI();
            }
        }

        /// <summary>
        /// Turns the wheel a few rounds, slowing down, until the won node stands at the top; then
        /// pays it, shows its effect and hides the panel once no ad spin is left.
        /// </summary>
        private IEnumerator Spin(int id)
        {
            int index = id - 1001;
            float endAngle = 360f * SpinTurns + 360f / m_Nodes.Count * index;
            for (float time = 0; time < SpinTime; time += Time.deltaTime)
            {
                float left = 1 - time / SpinTime;
                m_View.WheelItemRoot.localRotation = Quaternion.Euler(0, 0, endAngle * (1 - left * left));
                yield return null;
            }
            m_View.WheelItemRoot.localRotation = Quaternion.Euler(0, 0, endAngle);

            TDLuckyWheel data = TDLuckyWheelTable.GetData(id);
            data.GetReward();
            TMonoSingleton<EffectMgr>.S.ShowUIEffectInPanel(data.effectResName, m_Nodes[index].transform.position, 1, m_Panel.transform);

            IsRotating = false;
            AdCount--;
            RefreshUI();
            if (AdCount <= 0)
            {
                m_Panel.CallWithDelay(m_Panel.HideSelfWithAnim, 1f);
            }
        }
    }
}
