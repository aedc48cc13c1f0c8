/*
 * Offers the player a free jump of several levels in one skill in exchange for watching a rewarded
 * ad. Opening takes the skill type, logs an analytics event, works out the level gain with
 * GetSkillUpgradeCount, loads the matching icon and fills the description, while the decline
 * button only fades in after a delay. On a successful ad, OnAdComplete adds m_Count levels through
 * AddSkillLevel, reads the new level back, opens a feedback panel showing the old and new level
 * with the same icon, and hides. Close, decline and a rewarded ad each hide with animation, and
 * the panel closes itself when hiding completes.
 */
using DG.Tweening;
using Ixberex;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;



namespace SydaTia.Game
{
	public class PopSkillPanel : AbstractAnimPanel
	{
		[SerializeField]
		private Text m_TitleText;
		[SerializeField]
		private Text m_DescriptionText;
		[SerializeField]
		private Text m_AdBtnText;
		[SerializeField]
		private Text m_NoThanksText;
		[SerializeField]
		private Image m_SkillIcon;

		[SerializeField]
		private Button m_AdBtn;
		[SerializeField]
		private Button m_CloseBtn;
		[SerializeField]
		private Button m_NoThanksBtn;

		private SkillType m_SkillType;

		/// <summary>
		/// Sprite name chosen by LoadSkillIcon; reused in OnAdComplete so the feedback panel shows
		/// the same icon.
		/// </summary>
		private string m_ResName;

		/// <summary>
		/// Number of levels granted for the current skill, fixed when the panel opens and used both
		/// in the texts and in AddSkillLevel.
		/// </summary>
		private int m_Count;
		/// <summary>
		/// Written as a side effect by GetSkillUpgradeCount and GetCurrentSkillLevel; only the
		/// latter's return value is read.
		/// </summary>
		private int m_CurrentLevel;


		protected override void OnUIInit()
		{
			base.OnUIInit();
			Init();
		}

		private void Init()
		{
			m_AdBtn.onClick.AddListener(() =>
			{
				// If no ad is ready the click does nothing; the skill type is appended to the ad
				// label so each skill is reported under its own name.
				if (TSingleton<AdsMgrExtend>.S.AdsIsReadyByName())
				{
					TMonoSingleton<AudioMgr>.S.PlaySound("Sound_LevelUp");
					AdDisplayer.Builder()
						.SetForceShow(true)
						.SetOnAdShowResultCallback(OnAdComplete)
						.SetPlacementID("MainReward")
						.Show("PopSkill_" + m_SkillType.ToString());
				}
			});

			m_CloseBtn.onClick.AddListener(() =>
			{
				TMonoSingleton<AudioMgr>.S.PlaySound("Sound_LevelUp");
				HideSelfWithAnim();
			});

			// Declining hides the panel without sound and grants nothing, like the close button.
			m_NoThanksBtn.onClick.AddListener(() =>
			{
				HideSelfWithAnim();
			});

			// InitUI runs once at UI init, not on each opening; none of its texts depend on the
			// skill type.
			InitUI();
		}

		/// <summary>
		/// args[0] must be a SkillType; the analytics event name is FreeUpgrade followed by the
		/// type name.
		/// </summary>
		protected override void OnPanelOpen(params object[] args)
		{
			base.OnPanelOpen(args);

			OpenDependPanel<EngineUI>(EngineUI.MaskPanel);

			m_SkillType = (SkillType)args[0];

			TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("FreeUpgrade" + m_SkillType.ToString());

			// The decline label starts fully transparent and its button inactive, so for the first
			// two seconds only the ad or close button can be used; ShowNoThanksBtn then reveals
			// it.
			m_NoThanksText.color = new Color(183 / 255f, 92 / 255f, 45 / 255f, 0);
			m_NoThanksBtn.gameObject.SetActive(false);
			StartCoroutine(ShowNoThanksBtn());

			// Must run before the description is built, since m_Count fills its count placeholder.
			m_Count = GetSkillUpgradeCount();

			LoadSkillIcon();

			string showString = string.Format(TDLanguageTable.Get("freepropertyupgrade_content"), GetSkillName(), m_Count);
			// Under the garage system test every skill except FoodValue uses the garage kit
			// wording, which carries only the count and no skill name.
			if (AbTestActor.IsInGarageSystemTest() && m_SkillType != SkillType.FoodValue)
			{
				showString = string.Format(TDLanguageTable.Get("freegaragekit_content"), m_Count);
			}

			m_DescriptionText.text = showString;
		}

		private IEnumerator ShowNoThanksBtn()
		{
			// After 2 seconds the label fades from alpha 0 to 1 over one second, and the button
			// becomes clickable as soon as the fade starts.
			yield return new WaitForSeconds(2.0f);
			m_NoThanksText.DOColor(new Color(183 / 255f, 92 / 255f, 45 / 255f, 1), 1.0f);
			m_NoThanksBtn.gameObject.SetActive(true);
		}

		private void InitUI()
		{
			m_TitleText.text = TDLanguageTable.Get("freepropertyupgrade_title");
			m_AdBtnText.text = TDLanguageTable.Get("freepropertyupgrade_adbtn");
			m_NoThanksText.text = TDLanguageTable.Get("common_noad");
			// Only Japanese and German override the ad label's font size; other languages keep the
			// size set on the component.
			if (TSingleton<I18Mgr>.S.language == SystemLanguage.Japanese)
			{
				m_AdBtnText.fontSize = 30;
			}
			else if (TSingleton<I18Mgr>.S.language == SystemLanguage.German)
			{
				m_AdBtnText.fontSize = 25;
			}
		}

		/// <summary>
		/// Garage kit types match no branch here and get an empty string.
		/// </summary>
		private string GetSkillName()
		{
			string name = string.Empty;
			if (m_SkillType == SkillType.CriticRate)
			{
				name = TDLanguageTable.Get("freeproperty2_name");
			}
			else if (m_SkillType == SkillType.CriticValue)
			{
				name = TDLanguageTable.Get("freeproperty3_name");
			}
			else if (m_SkillType == SkillType.FoodValue)
			{
				name = TDLanguageTable.Get("freeproperty1_name");
			}
			else if (m_SkillType == SkillType.OfflineTime)
			{
				name = TDLanguageTable.Get("freeproperty4_name");
			}
			else if (m_SkillType == SkillType.KnifeSpeed)
			{
				name = TDLanguageTable.Get("freeproperty5_name");
			}
			else if (m_SkillType == SkillType.CutWidth)
			{
				name = TDLanguageTable.Get("freeproperty7_name");
			}

			return name;
		}

		private void LoadSkillIcon()
		{
			if (m_SkillType == SkillType.CriticRate)
			{
				m_ResName = "effect_active_critic";
				m_SkillIcon.sprite = TSingleton<SpriteLoader>.S.GetSpriteByName(m_ResName);
			}
			else if (m_SkillType == SkillType.CriticValue)
			{
				m_ResName = "effect_active_critic_value";
				m_SkillIcon.sprite = TSingleton<SpriteLoader>.S.GetSpriteByName(m_ResName);
			}
			else if (m_SkillType == SkillType.KnifeSpeed)
			{
				m_ResName = "effect_active_knifespeed";
				m_SkillIcon.sprite = TSingleton<SpriteLoader>.S.GetSpriteByName(m_ResName);
			}
			else if (m_SkillType == SkillType.FoodValue)
			{
				m_ResName = "effect_active_foodvalue";
				m_SkillIcon.sprite = TSingleton<SpriteLoader>.S.GetSpriteByName(m_ResName);
			}
			else if (m_SkillType == SkillType.OfflineTime)
			{
				m_ResName = "effect_active_offline";
				m_SkillIcon.sprite = TSingleton<SpriteLoader>.S.GetSpriteByName(m_ResName);
			}
			else if (m_SkillType == SkillType.CutWidth)
			{
				m_ResName = "effect_active_cutwidth";
				m_SkillIcon.sprite = TSingleton<SpriteLoader>.S.GetSpriteByName(m_ResName);
			}
			else if (m_SkillType == SkillType.GarageKit1)
			{
				m_ResName = "effect_active_garage_kit_1";
				m_SkillIcon.sprite = TSingleton<SpriteLoader>.S.GetSpriteByName(m_ResName);
			}
			else if (m_SkillType == SkillType.GarageKit2)
			{
				m_ResName = "effect_active_garage_kit_2";
				m_SkillIcon.sprite = TSingleton<SpriteLoader>.S.GetSpriteByName(m_ResName);
			}
			else if (m_SkillType == SkillType.GarageKit3)
			{
				m_ResName = "effect_active_garage_kit_3";
				m_SkillIcon.sprite = TSingleton<SpriteLoader>.S.GetSpriteByName(m_ResName);
			}
			else if (m_SkillType == SkillType.GarageKit4)
			{
				m_ResName = "effect_active_garage_kit_4";
				m_SkillIcon.sprite = TSingleton<SpriteLoader>.S.GetSpriteByName(m_ResName);
			}
			else if (m_SkillType == SkillType.GarageKit5)
			{
				m_ResName = "effect_active_garage_kit_5";
				m_SkillIcon.sprite = TSingleton<SpriteLoader>.S.GetSpriteByName(m_ResName);
			}
			else if (m_SkillType == SkillType.GarageKit6)
			{
				m_ResName = "effect_active_garage_kit_6";
				m_SkillIcon.sprite = TSingleton<SpriteLoader>.S.GetSpriteByName(m_ResName);
			}
			else if (m_SkillType == SkillType.GarageKit7)
			{
				m_ResName = "effect_active_garage_kit_7";
				m_SkillIcon.sprite = TSingleton<SpriteLoader>.S.GetSpriteByName(m_ResName);
			}
			else if (m_SkillType == SkillType.GarageKit8)
			{
				m_ResName = "effect_active_garage_kit_8";
				m_SkillIcon.sprite = TSingleton<SpriteLoader>.S.GetSpriteByName(m_ResName);
			}
		}

		private void OnAdComplete(bool isShowSuccess, bool isRewardSuccess, bool isClick, string rewardId)
		{
			// Both flags must be true; a failed show, or a shown but unrewarded ad, leaves the
			// panel open and grants nothing.
			if (isShowSuccess & isRewardSuccess)
			{
				TSingleton<DailyBuffMgr>.S.AddAdCount(1);
				TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddTotalWatchADCount(1);

				// Levels are added first and read back afterwards, so the old level shown is
				// derived as new minus m_Count: for example CriticRate at level 10 gains 15, the
				// read returns 25 and the text shows 10 to 25.
				AddSkillLevel();
				int currentLevel = GetCurrentSkillLevel();

				string description = string.Format(TDLanguageTable.Get("skill_bigup_feedback"), GetSkillName(), currentLevel - m_Count, currentLevel);
				if (AbTestActor.IsInGarageSystemTest() && m_SkillType != SkillType.FoodValue)
				{
					description = string.Format(TDLanguageTable.Get("freegaragekit_feedback"), currentLevel - m_Count, currentLevel);
				}

				// The feedback panel reuses m_ResName as its icon; the first field is passed
				// empty.
				TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.EffectActivePanel, null, new ConfirmPanelData("", m_ResName, TDLanguageTable.Get("feedback_common_title"), description));

				HideSelfWithAnim();
			}
		}

		/// <summary>
		/// Reads the stored level for m_SkillType into m_CurrentLevel and returns it; a type with
		/// no branch returns whatever m_CurrentLevel already held.
		/// </summary>
		private int GetCurrentSkillLevel()
		{
			if (m_SkillType == SkillType.CriticRate)
			{
				m_CurrentLevel = TSingleton<GameDataMgr>.S.GetPlayerInfoData().knifeCriticLevel;
			}
			else if (m_SkillType == SkillType.CriticValue)
			{
				m_CurrentLevel = TSingleton<GameDataMgr>.S.GetPlayerInfoData().criticValueLevel;
				
			}
			else if (m_SkillType == SkillType.FoodValue)
			{
				m_CurrentLevel = TSingleton<GameDataMgr>.S.GetPlayerInfoData().foodValuelLevel;
			}
			else if (m_SkillType == SkillType.KnifeSpeed)
			{
				m_CurrentLevel = TSingleton<GameDataMgr>.S.GetPlayerInfoData().knifeSpeedLevel;
			}
			else if (m_SkillType == SkillType.OfflineTime)
			{
				m_CurrentLevel = TSingleton<GameDataMgr>.S.GetPlayerInfoData().offlineTimeLevel;
			}
			else if (m_SkillType == SkillType.CutWidth)
			{
				m_CurrentLevel = TSingleton<GameDataMgr>.S.GetPlayerInfoData().knifeCutWidthLevel;
			}
			else if (m_SkillType == SkillType.GarageKit1)
			{
				m_CurrentLevel = TSingleton<GameDataMgr>.S.GetPlayerInfoData().garageKit1Level;
			}
			else if (m_SkillType == SkillType.GarageKit2)
			{
				m_CurrentLevel = TSingleton<GameDataMgr>.S.GetPlayerInfoData().garageKit2Level;
			}
			else if (m_SkillType == SkillType.GarageKit3)
			{
				m_CurrentLevel = TSingleton<GameDataMgr>.S.GetPlayerInfoData().garageKit3Level;
			}
			else if (m_SkillType == SkillType.GarageKit4)
			{
				m_CurrentLevel = TSingleton<GameDataMgr>.S.GetPlayerInfoData().garageKit4Level;
			}
			else if (m_SkillType == SkillType.GarageKit5)
			{
				m_CurrentLevel = TSingleton<GameDataMgr>.S.GetPlayerInfoData().garageKit5Level;
			}
			else if (m_SkillType == SkillType.GarageKit6)
			{
				m_CurrentLevel = TSingleton<GameDataMgr>.S.GetPlayerInfoData().garageKit6Level;
			}
			else if (m_SkillType == SkillType.GarageKit7)
			{
				m_CurrentLevel = TSingleton<GameDataMgr>.S.GetPlayerInfoData().garageKit7Level;
			}
			else if (m_SkillType == SkillType.GarageKit8)
			{
				m_CurrentLevel = TSingleton<GameDataMgr>.S.GetPlayerInfoData().garageKit8Level;
			}

			return m_CurrentLevel;
		}

		/// <summary>
		/// Gives the levels granted per skill: 15 for CriticRate, 10 for CriticValue, 20 for
		/// FoodValue, 2 for KnifeSpeed, 5 for OfflineTime and CutWidth. It also stores the current
		/// level in m_CurrentLevel, though the count does not depend on it.
		/// </summary>
		private int GetSkillUpgradeCount()
		{
			int count = 0;
			if (m_SkillType == SkillType.CriticRate)
			{
				count = 15;
				m_CurrentLevel = TSingleton<GameDataMgr>.S.GetPlayerInfoData().knifeCriticLevel;
			}
			else if (m_SkillType == SkillType.CriticValue)
			{
				count = 10;
				m_CurrentLevel = TSingleton<GameDataMgr>.S.GetPlayerInfoData().criticValueLevel;
				
			}
			else if (m_SkillType == SkillType.FoodValue)
			{
				count = 20;
				m_CurrentLevel = TSingleton<GameDataMgr>.S.GetPlayerInfoData().foodValuelLevel;
			}
			else if (m_SkillType == SkillType.KnifeSpeed)
			{
				count = 2;
				m_CurrentLevel = TSingleton<GameDataMgr>.S.GetPlayerInfoData().knifeSpeedLevel;
			}
			else if (m_SkillType == SkillType.OfflineTime)
			{
				count = 5;
				m_CurrentLevel = TSingleton<GameDataMgr>.S.GetPlayerInfoData().offlineTimeLevel;
			}
			else if (m_SkillType == SkillType.CutWidth)
			{
				count = 5;
				m_CurrentLevel = TSingleton<GameDataMgr>.S.GetPlayerInfoData().knifeCutWidthLevel;
			}
			else if (m_SkillType == SkillType.GarageKit1)
			{
				count = 20;
				m_CurrentLevel = TSingleton<GameDataMgr>.S.GetPlayerInfoData().garageKit1Level;
			}
			else if (m_SkillType == SkillType.GarageKit2)
			{
				count = 20;
				m_CurrentLevel = TSingleton<GameDataMgr>.S.GetPlayerInfoData().garageKit2Level;
			}
			else if (m_SkillType == SkillType.GarageKit3)
			{
				count = 20;
				m_CurrentLevel = TSingleton<GameDataMgr>.S.GetPlayerInfoData().garageKit3Level;
			}
			else if (m_SkillType == SkillType.GarageKit4)
			{
				count = 20;
				m_CurrentLevel = TSingleton<GameDataMgr>.S.GetPlayerInfoData().garageKit4Level;
			}
			else if (m_SkillType == SkillType.GarageKit5)
			{
				count = 20;
				m_CurrentLevel = TSingleton<GameDataMgr>.S.GetPlayerInfoData().garageKit5Level;
			}
			else if (m_SkillType == SkillType.GarageKit6)
			{
				count = 20;
				m_CurrentLevel = TSingleton<GameDataMgr>.S.GetPlayerInfoData().garageKit6Level;
			}
			else if (m_SkillType == SkillType.GarageKit7)
			{
				count = 20;
				m_CurrentLevel = TSingleton<GameDataMgr>.S.GetPlayerInfoData().garageKit7Level;
			}
			else if (m_SkillType == SkillType.GarageKit8)
			{
				count = 20;
				m_CurrentLevel = TSingleton<GameDataMgr>.S.GetPlayerInfoData().garageKit8Level;
			}

			// Garage kits get 20 levels, set again here regardless of the branch above, but only
			// 10 when the enum's integer value equals the badge manager's unlocked index plus 6;
			// for example with an index of 2, the kit whose value is 8 gets 10.
			if (m_SkillType == SkillType.GarageKit1 || m_SkillType == SkillType.GarageKit2 || m_SkillType == SkillType.GarageKit3 || m_SkillType == SkillType.GarageKit4
				|| m_SkillType == SkillType.GarageKit5 || m_SkillType == SkillType.GarageKit6 || m_SkillType == SkillType.GarageKit7 || m_SkillType == SkillType.GarageKit8)
			{
				count = 20;
				if ((int)m_SkillType == TMonoSingleton<BadgeMgr>.S.CurUnlockedIndex + 6)
				{
					count = 10;
				}
			}

			return count;
		}

		/// <summary>
		/// Adds m_Count levels to the stat matching m_SkillType through the player data's own add
		/// method; a type with no branch changes nothing.
		/// </summary>
		private void AddSkillLevel()
		{
			if (m_SkillType == SkillType.CriticRate)
			{
				TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddKnifeCriticLevel(m_Count);
			}
			else if (m_SkillType == SkillType.CriticValue)
			{
				TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddCriticValueLevel(m_Count);
				
			}
			else if (m_SkillType == SkillType.FoodValue)
			{
				TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddFoodValueLevel(m_Count);
			}
			else if (m_SkillType == SkillType.KnifeSpeed)
			{
				TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddKnifeSpeedLevel(m_Count);
			}
			else if (m_SkillType == SkillType.OfflineTime)
			{
				TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddOfflineLevel(m_Count);
			}
			else if (m_SkillType == SkillType.CutWidth)
			{
				TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddCutWidthLevel(m_Count);
			}
			else if (m_SkillType == SkillType.GarageKit1)
			{
				TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddGarageKit1Level(m_Count);
			}
			else if (m_SkillType == SkillType.GarageKit2)
			{
				TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddGarageKit2Level(m_Count);
			}
			else if (m_SkillType == SkillType.GarageKit3)
			{
				TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddGarageKit3Level(m_Count);
			}
			else if (m_SkillType == SkillType.GarageKit4)
			{
				TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddGarageKit4Level(m_Count);
			}
			else if (m_SkillType == SkillType.GarageKit5)
			{
				TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddGarageKit5Level(m_Count);
			}
			else if (m_SkillType == SkillType.GarageKit6)
			{
				TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddGarageKit6Level(m_Count);
			}
			else if (m_SkillType == SkillType.GarageKit7)
			{
				TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddGarageKit7Level(m_Count);
			}
			else if (m_SkillType == SkillType.GarageKit8)
			{
				TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddGarageKit8Level(m_Count);
			}
		}

		/// <summary>
		/// Only defers to the base; the reward is already granted in OnAdComplete before hiding
		/// starts.
		/// </summary>
		protected override void OnPanelHideBegin()
		{
			base.OnPanelHideBegin();
		}

		/// <summary>
		/// Closing only after the hide animation ends lets the animation finish before the panel is
		/// removed.
		/// </summary>
		protected override void OnPanelHideComplete()
		{
			base.OnPanelHideComplete();
			CloseSelfPanel();
		}
	}
}
