/*
 * Shows the achievement list and a top area that switches between one selected achievement's
 * details and overall completion. OnUIInit builds one item per achievement from AchievementMgr.
 * OnPanelOpen subscribes to completion events and syncs each item's unlock state. OnSelectedItem
 * stores the chosen id and refreshes the top area. The selected id is shared state: zero, the
 * default, shows the overall-progress view, and any larger id shows that achievement's icon,
 * description and progress. Closing plays the hide animation first, and the panel closes itself
 * once that animation completes.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Ixberex;
using DG.Tweening;

namespace SydaTia.Game
{
    public class AchievementPanel : AbstractAnimPanel
    {
        [SerializeField]
        private Button m_CloseBtn;

        [SerializeField]
        private Transform m_ItemContentRoot;
        [SerializeField]
        private Transform m_AllProgressRoot;

        [SerializeField]
        private Image m_Icon;
        [SerializeField]
        private Text m_TitleText;
        [SerializeField]
        private Text m_DescribeText;
        [SerializeField]
        private Text m_AllDescribeText;
        [SerializeField]
        private Text m_GlobalText;
        [SerializeField]
        private Image m_ProgressImg;
        [SerializeField]
        private Image m_AllProgressImg;
        [SerializeField]
        private Text m_ProgressText;
        [SerializeField]
        private Text m_AllProgressText;

        [SerializeField]
        private Transform m_ProgressRoot;

        [SerializeField]
        private Transform m_ItemRoot;
        [SerializeField]
        private GameObject m_ItemObj;


        /// <summary>
        /// Index of the selected achievement. It is never reset, so reopening the panel keeps the
        /// last selection, and 0 means the overall-progress view.
        /// </summary>
        private int m_CurrentItemId;
        private AchievementMgr.AchievementData m_CurrentData;
        /// <summary>
        /// Item controllers in creation order, so position i belongs to achievement index i;
        /// HandleEvent and OnPanelOpen rely on this.
        /// </summary>
        private List<AchievementItem> m_ItemCtrs;

        public int CurrentItemId { get => m_CurrentItemId; }

        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_TitleText.text = TDLanguageTable.Get("achievement_title");
            // The button only starts the hide animation; the actual close happens in
            // OnPanelHideComplete.
            m_CloseBtn.onClick.AddListener(() =>
            {
                HideSelfWithAnim();
            });

            m_ItemCtrs = new List<AchievementItem>();
            GameObject itemObj = null;
            AchievementMgr.AchievementData data;

            int count = TSingleton<AchievementMgr>.S.GetAchievementCount();
            Log.i("Achievement count is: " + count);
            for (int i = 0; i < count; i++)
            {
                // Each item is cloned from the template under m_ItemRoot and receives its index,
                // its current done state and this panel through Init.
                itemObj = Instantiate(m_ItemObj, m_ItemRoot);
                int index = i;
                data = TSingleton<AchievementMgr>.S.GetAchievementData(index);
                itemObj.GetComponent<AchievementItem>().Init(
                    index,
                    data.isDone,
                    this);
                m_ItemCtrs.Add(itemObj.GetComponent<AchievementItem>());
                Log.i("Achievement item is created: " + data.type.ToString());
            }
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
            // While the panel is open, done events flip the matching item to unlocked through
            // HandleEvent.
            RegisterEvent(EventID.OnAchievementDone, HandleEvent);
            RefreshTopContent();
            // Index 0 is skipped, matching RefreshTopContent, where 0 shows the overall view
            // rather than an item.
            if (m_CurrentItemId > 0)
            {
                m_ItemCtrs[m_CurrentItemId].CheckSelected();
            }
            // Done states are read again on every open because the event handler is registered
            // only while the panel is open.
            for (int i = 0; i < m_ItemCtrs.Count; i++)
            {
                m_ItemCtrs[i].CheckUnlock(TSingleton<AchievementMgr>.S.GetAchievementData(i).isDone);
            }
        }

        private void HandleEvent(int id, params object[] args)
        {
            if (id == (int)EventID.OnAchievementDone)
            {
                if (args != null)
                {
                    // The payload's id is used directly as the list index, so it must equal the
                    // achievement's creation index.
                    AchievementMgr.AchievementData data = (AchievementMgr.AchievementData)args[0];
                    m_ItemCtrs[data.id].CheckUnlock(true);
                }
            }
        }

        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();
            // Runs after the hide animation, so the close button's HideSelfWithAnim ends here.
            CloseSelfPanel();
        }

        public void OnSelectedItem(int id)
        {
            m_CurrentItemId = id;
            m_CurrentData = TSingleton<AchievementMgr>.S.GetAchievementData(m_CurrentItemId);
            // A missing record is only logged, and the refresh still runs.
            if (m_CurrentData == null)
            {
                Log.e("ach item data is null");
            }
            RefreshTopContent();
        }

        void RefreshTopContent()
        {
            // Visibility is switched by scaling the roots between zero and one rather than by
            // deactivating them.
            if (m_CurrentItemId > 0)
            {
                m_AllProgressRoot.localScale = Vector3.zero;
                m_ItemContentRoot.localScale = Vector3.one;
                RefreshItemContent();
            }
            else
            {
                m_AllProgressRoot.localScale = Vector3.one;
                m_ItemContentRoot.localScale = Vector3.zero;
                RefreshAllProgress();
            }

        }

        void RefreshItemContent()
        {
            // Sprite names follow the id; for example, id 3 loads "ach_item_3".
            m_Icon.sprite = TSingleton<SpriteLoader>.S.GetSpriteByName("ach_item_" + m_CurrentItemId);
            m_DescribeText.text = m_CurrentData.description;
            m_ProgressImg.fillAmount = m_CurrentData.CurProgressPercent;
            // A completed achievement hides the progress row and shows the global finish figure
            // through a localized format string. An unfinished one shows the row and clears that
            // text.
            if (m_CurrentData.isDone)
            {
                m_ProgressRoot.localScale = Vector3.zero;
                m_GlobalText.text = 
                    string.Format(TDLanguageTable.Get("achievement_finishdata"), m_CurrentData.globalFinish);
            }
            else
            {
                m_ProgressRoot.localScale = Vector3.one;
                m_GlobalText.text = "";
            }

            string totalValue = m_CurrentData.finishValue;
            string curValue = m_CurrentData.curValue.ToString();
            // Coin targets are stored as text and parsed with the invariant culture, so "1500.5"
            // reads the same under any device locale. Both values then go through MinifyFormat,
            // while other types show the raw strings.
            if (m_CurrentData.type == AchievementType.GetCoin)
            {
                totalValue = StringHelper.MinifyFormat(double.Parse(m_CurrentData.finishValue, CultureInfo.InvariantCulture));
                curValue = StringHelper.MinifyFormat(m_CurrentData.curValue);
            }
            m_ProgressText.text = curValue + "/" + totalValue;
        }

        void RefreshAllProgress()
        {
            m_AllDescribeText.text = TDLanguageTable.Get("AchieveAll_Detail");
            // The denominator is the config table's row count minus one; for example, 6 finished
            // with 13 rows gives fill 0.5 and the text "6/12". The float cast stops the division
            // from truncating to 0.
            m_AllProgressImg.fillAmount = (float)TSingleton<AchievementMgr>.S.GetFinishAchievementCount() / (TDAchievementConfigTable.count - 1);
            m_AllProgressText.text = TSingleton<AchievementMgr>.S.GetFinishAchievementCount() + "/" + (TDAchievementConfigTable.count - 1);
        }
    } 
}
