/*
 * Shows the coins earned while the player was away and pays them out with a multiplier chosen by
 * the button that ends the panel: 1 for close, 2 after a rewarded ad, 3 for 20 diamonds. Each
 * choice sets m_Rate and then starts the hide animation. Payment happens only when hiding begins,
 * inside the callback of a coin trail effect, so m_Rate must be set before HideSelfWithAnim. The
 * panel closes itself once hiding completes.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.UI;



namespace SydaTia.Game
{
	public class OfflineRewardPanel : AbstractAnimPanel
	{
		[SerializeField]
		private Text m_TitleText;
		[SerializeField]
		private Text m_TimeText;
		[SerializeField]
		private Text m_DescribeText;
		[SerializeField]
		private Text m_MoneyText;
		[SerializeField]
		private Text m_AdBtnText;
		[SerializeField]
		private Text m_DiamondBtnText;
		[SerializeField]
		private Text m_DiamondTipText;
		[SerializeField]
		private Button m_AdRateBtn;
		[SerializeField]
		private Button m_DiamondRateBtn;
		[SerializeField]
		private Button m_CloseBtn;

		private double m_OffLineReward;
		private double m_OfflineSecs;

		private int m_Rate = 1;

		protected override void OnUIInit()
		{
			base.OnUIInit();
			Init();
		}

		private void Init()
		{
			m_AdRateBtn.onClick.AddListener(() =>
			{
				// When no ad is ready the click does nothing; m_Rate changes only later in
				// OnAdComplete, and only if the ad was both shown and rewarded.
				if (TSingleton<AdsMgrExtend>.S.AdsIsReadyByName())
				{
					TMonoSingleton<AudioMgr>.S.PlaySound("Sound_LevelUp");
					AdDisplayer.Builder()
						.SetForceShow(true)
						.SetOnAdShowResultCallback(OnAdComplete)
						.SetPlacementID("MainReward")
						.Show("OfflineBonus");

				}
			});


			m_DiamondRateBtn.onClick.AddListener(() =>
			{
				PlayerInfoData playerInfoData = TSingleton<GameDataMgr>.S.GetPlayerInfoData();
				// The diamond option costs 20 and triples the payout; with fewer than 20 diamonds
				// nothing is spent, a toast is shown and the panel stays open.
				if (playerInfoData.GetDiamondNum() >= 20)
				{
					playerInfoData.AddDiamondNum(-20);
					m_Rate = 3;
					TMonoSingleton<AudioMgr>.S.PlaySound("Sound_LevelUp");
					HideSelfWithAnim();
				}
				else
				{
					TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.ToastPanel, null, TDLanguageTable.Get("common_nodiamond"));
				}
			});

			m_CloseBtn.onClick.AddListener(() =>
			{
				m_Rate = 1;
				TMonoSingleton<AudioMgr>.S.PlaySound("Sound_LevelUp");
				HideSelfWithAnim();
			});
		}

		protected override void OnPanelOpen(params object[] args)
		{
			base.OnPanelOpen(args);

			OpenDependPanel<EngineUI>(EngineUI.MaskPanel);

			m_OffLineReward = (double)args[0];

			// A null second argument leaves m_OfflineSecs at whatever value it already held.
			if (args[1] != null)
			{
				m_OfflineSecs = (double)args[1];
			}

			InitUI();
		}

		private void InitUI()
		{
			m_TitleText.text = TDLanguageTable.Get("offline_title");

			m_TimeText.text = DateFormatHelper.FormatRemainTime((long)m_OfflineSecs);
			m_DescribeText.text = TDLanguageTable.Get("offline_tip");
			m_MoneyText.text = StringHelper.MinifyFormat(m_OffLineReward);
			// Appends the multiplier digit to the localized label, so the ad button reads as the
			// label followed by 2 and the diamond tip as the label followed by 3.
			m_AdBtnText.text = TDLanguageTable.Get("offline_button") + 2;
			m_DiamondBtnText.text = string.Format(TDLanguageTable.Get("offline_diamondbutton"), 20);
			m_DiamondTipText.text = TDLanguageTable.Get("offline_button") + 3;
		}

		private void OnAdComplete(bool isShowSuccess, bool isRewardSuccess, bool isClick, string rewardId)
		{
			if (isShowSuccess & isRewardSuccess)
			{
				TSingleton<DailyBuffMgr>.S.AddAdCount(1);
				TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddTotalWatchADCount(1);

				m_Rate = 2;
				HideSelfWithAnim();
			}
		}

		protected override void OnPanelHideBegin()
		{
			base.OnPanelHideBegin();
			TMonoSingleton<EffectMgr>.S.ShowRewardTrailEffect("MoneyEffect", transform.position, TMonoSingleton<EffectMgr>.S.moneyPos, () =>
			{
				// Runs when the trail reaches the money position; for example a reward of 1500
				// paid with the ad option adds 3000 coins.
				TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddCoinNum(m_OffLineReward * m_Rate);

				TMonoSingleton<EffectMgr>.S.ShowUIEffectInPanel("top_effect", TMonoSingleton<EffectMgr>.S.moneyPos,
					0.5f, transform, m_SortingOrder + 1);
			});	
		}

		protected override void OnPanelHideComplete()
		{
			base.OnPanelHideComplete();
			CloseSelfPanel();
		}
	}
}
