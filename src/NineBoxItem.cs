/*
 * Runs one card of the panel. Init wires the button to OnClick, Reset returns the card to its
 * closed face, and SetBtn lets the panel lock or unlock cards that are still closed. A click spins
 * the card and marks it opened. It then asks the config table for a reward id using the panel's
 * index and noItem, bumps the panel's count, refreshes the panel, and grants and shows the reward
 * chosen by its content string. Panel state is shared through m_Panel, so Init must run before any
 * click.
 */
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
    public class NineBoxItem : MonoBehaviour
    {
        [SerializeField] private Button m_Btn;
        [SerializeField] private Image m_UnOpenImg;

        [SerializeField] private Image m_Icon;
        [SerializeField] private Text m_CountText;
        [SerializeField] private Image m_MoneyImg;
        [SerializeField] private Image m_BlinkImg;
        [SerializeField] private Transform m_MoneyRoot;
        [SerializeField] private Transform m_LockedRoot;

        /// <summary>
        /// Set by OnClick and cleared by Reset; while true, SetBtn leaves the button alone.
        /// </summary>
        public bool hasOpened = false;
        public int testId = 0;

        private NineBoxPanel m_Panel;

        /// <summary>
        /// Spin length in seconds, compared against the deltaTime that RotateCard adds up.
        /// </summary>
        private int timer = 1;

        public void Init(NineBoxPanel panel)
        {
            m_Panel = panel;
            // Each call adds another listener, so every extra Init makes one click run OnClick
            // once more.
            m_Btn.onClick.AddListener(() => { OnClick(); });
        }

        public void Reset()
        {
            transform.localRotation = Quaternion.identity;
            hasOpened = false;
            m_Btn.interactable = true;
            m_UnOpenImg.enabled = true;
            m_Icon.enabled = true;
            m_MoneyRoot.localScale = Vector3.zero;
            m_LockedRoot.localScale = Vector3.one;
            // Restores the font size that the FoodValue and CriticRate rewards shrink to 20. A
            // zero scale on MoneyRoot hides the reward readout, while a scale of one on LockedRoot
            // shows the closed cover.
            m_CountText.fontSize = 43;
            m_BlinkImg.enabled = false;
        }

        IEnumerator RotateCard()
        {
            float t = 0;
            float angle = 0;

            while (t < timer)
            {
                t += Time.deltaTime;

                // Moves 10% of the remaining gap each frame, giving 72, then 136.8, then about
                // 195.1 degrees. Spin speed therefore follows frame rate, and the angle only nears
                // 720 without reaching it.
                angle = Mathf.Lerp(angle, 720, 0.1f);
                this.transform.localRotation = Quaternion.AngleAxis(angle, Vector3.up);
                yield return null;

            }
            // 720 and 0 degrees face the same way, so once the angle is near 720 this snap ends
            // the spin without a visible jump.
            this.transform.localRotation = Quaternion.AngleAxis(0, Vector3.up);
        }

        public void SetBtn(bool canClick)
        {
            // An opened card stays non-interactable whatever the panel asks.
            if (!hasOpened)
            {
                m_Btn.interactable = canClick;
            }
        }

        private void OnClick()
        {
            StartCoroutine(RotateCard());

            EffectMgr.S.ShowUIEffectInPanel("blindbox_effect", transform.position, 1, m_Panel.transform);
            hasOpened = true;
            m_LockedRoot.localScale = Vector3.zero;
            m_Btn.interactable = false;

            // The lookup runs before count is incremented, so the reward depends on the panel
            // state from before this click.
            int rewardId = TDNineBoxConfigTable.GetItemByIndex(m_Panel.index, m_Panel.noItem);

            m_Panel.count++;
            m_Panel.RefreshData();

            TDNineBoxConfig rewardConfig = TDNineBoxConfigTable.GetData(rewardId);

            // A content string that matches no case still leaves the card opened with its cover
            // hidden, but it grants nothing and shows no readout.
            switch (rewardConfig.itemContent)
            {
                case "Gold":
                    double cutValue = TDFoodValueTable.GetCutValue(GameDataMgr.S.GetPlayerInfoData().foodValuelLevel);
                    int factor = TDPrestigeConfigTable.GetFactor(GameDataMgr.S.GetPlayerInfoData().prestigeLevel);
                    // For example, cutValue 300, factor 2 and a reward value of 5 give 300 / 1.5 *
                    // 2 * 5 = 2000 coins.
                    double rewardGold = cutValue / 1.5 * factor * rewardConfig.GetRewardValue;
                    GameDataMgr.S.GetPlayerInfoData().AddCoinNum(rewardGold);
                    m_MoneyRoot.localScale = Vector3.one;
					m_Icon.enabled = false;
                    m_MoneyImg.sprite = SpriteLoader.S.GetSpriteByName("effect_active_gold");
                    m_CountText.text = StringHelper.MinifyFormat(rewardGold);
					m_CountText.color = new Color(0.95f, 0.56f, 0.03f);
                    break;
                case "Diamond":
                    int diamond = rewardConfig.GetRewardValue;
                    GameDataMgr.S.GetPlayerInfoData().AddDiamondNum(diamond);
                    m_MoneyRoot.localScale = Vector3.one;
					m_Icon.enabled = false;
                    m_MoneyImg.sprite = SpriteLoader.S.GetSpriteByName("effect_active_diamond");
                    m_CountText.text = StringHelper.MinifyFormat(diamond);
					m_CountText.color = new Color(0.88f, 0.35f, 1f);
                    break;
                case "FoodValue":
                    int foodLevels = rewardConfig.GetRewardValue;
                    m_MoneyRoot.localScale = Vector3.one;
					m_Icon.enabled = false;
                    m_MoneyImg.sprite = SpriteLoader.S.GetSpriteByName("effect_active_foodvalue");
                    m_CountText.text = string.Format(TDLanguageTable.Get("lucky_property_text"), foodLevels);
                    m_CountText.color = new Color(0.95f, 0.56f, 0.03f);
                    // The smaller size fits the localized text; Reset puts it back to 43.
                    m_CountText.fontSize = 20;
                    GameDataMgr.S.GetPlayerInfoData().AddFoodValueLevel(foodLevels);
                    AchievementMgr.S.OnUpgradeSkill(SkillType.FoodValue);
                    break;
                case "CriticRate":
                    int criticLevels = rewardConfig.GetRewardValue;
                    m_MoneyRoot.localScale = Vector3.one;
					m_Icon.enabled = false;
                    m_MoneyImg.sprite = SpriteLoader.S.GetSpriteByName("effect_active_critic");
                    m_CountText.text = string.Format(TDLanguageTable.Get("lucky_property_text"), criticLevels);
					m_CountText.color = new Color(0.95f, 0.56f, 0.03f);
                    m_CountText.fontSize = 20;
                    GameDataMgr.S.GetPlayerInfoData().AddKnifeCriticLevel(criticLevels);
                    AchievementMgr.S.OnUpgradeSkill(SkillType.CriticRate);
                    break;
                case "Food":
                    // This changes the noItem that later GetItemByIndex calls on this panel
                    // receive; the Table branch leaves it as it is.
                    m_Panel.noItem = true;
                    m_BlinkImg.enabled = true;

                    int foodId = GameDataMgr.S.GetShopData().GetRandomLockedFoodId();
                    TDShopConfig foodConfig = TDShopConfigTable.GetData(foodId);
                    m_Icon.sprite = SpriteLoader.S.GetSpriteByName(foodConfig.iconName);

                    // The food is marked bought and then selected. Because MoneyRoot stays hidden
                    // and Reset left m_Icon enabled, the card shows the item sprite instead of a
                    // money readout.
                    GameDataMgr.S.GetShopData().OnFoodBought(foodId);
                    GameDataMgr.S.GetShopData().OnFoodSelected(foodId);
                    break;
                case "Knife":
                    m_Panel.noItem = true;
                    m_BlinkImg.enabled = true;

                    int knifeId = GameDataMgr.S.GetShopData().GetRandomLockedKnifeId();
                    TDShopConfig knifeConfig = TDShopConfigTable.GetData(knifeId);
                    
                    m_Icon.sprite = SpriteLoader.S.GetSpriteByName(knifeConfig.iconName);
                    GameDataMgr.S.GetShopData().OnKnifeBought(knifeId);
                    GameDataMgr.S.GetShopData().OnKnifeSelected(knifeId);
                    // Updates the knife model in the world after the selection changes, then sends
                    // the Knife type to listeners.
                    WorldController.S.ChangeKnifeModel();
                    EventSystem.S.Send(EventID.OnNewItemSelected, ShopItemType.Knife);
                    break;
                case "Table":
                    m_BlinkImg.enabled = true;
                    int boardId = GameDataMgr.S.GetShopData().GetRandomLockedTableId();
                    TDShopConfig boardConfig = TDShopConfigTable.GetData(boardId);
                    m_Icon.sprite = SpriteLoader.S.GetSpriteByName(boardConfig.iconName);

                    GameDataMgr.S.GetShopData().OnBoardBought(boardId);
                    GameDataMgr.S.GetShopData().OnBoardSelected(boardId);
                    // Reloads the board after the selection changes, then sends the Board type to
                    // listeners.
                    WorldController.S.LoadBoard();
                    EventSystem.S.Send(EventID.OnNewItemSelected, ShopItemType.Board);
                    break;
            }
        }

    }
}
