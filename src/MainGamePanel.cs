using Ixberex;
using UnityEngine;
using UnityEngine.UI;
using SydaTia.Game;
using TMPro;
using DG.Tweening;
using WeSdk.Api;
using Spine.Unity;

public class MainGamePanel : AbstractPanel,IInputObserver
{
    #region UIComponent
    [SerializeField]
    ScrollRect m_ScrollView;

    [SerializeField]
    RectTransform m_TopObj;

    [SerializeField]
    Button m_SettingBtn;

    [SerializeField]
    Button m_WheelBtn;
    [SerializeField]
    Button m_AchievementBtn;
    [SerializeField]
    Button m_ShopBtn;

    [SerializeField]
    Button m_UpgradePrestigeBtn;

    [SerializeField]
    Button m_VideoBoostSpeedBtn;
    [SerializeField]
    Text m_VideoBoostSpeedText;

    [SerializeField]
    Text m_VideoBoostValueText;
    [SerializeField]
    Button m_VideoBoostValueBtn;

    [SerializeField]
    Button m_VideoBoostCriticBtn;
    [SerializeField]
    Text m_VideoBoostCriticText;

    [SerializeField]
    GameObject m_BoostSpeedTimeObj;
    [SerializeField]
    GameObject m_BoostValueTimeObj;
    [SerializeField]
    GameObject m_BoostCriticTimeObj;
    [SerializeField]
    GameObject m_OnTrialTimeObj;
    [SerializeField]
    Image m_OnTrialIcon;

    [SerializeField]
    KnifeActiveTip m_KnifeActiveTip;

    [SerializeField]
    GameObject m_ClickProgressObj1;
    [SerializeField]
    GameObject m_ClickProgressObj2;
    [SerializeField]
    Image m_ClickProgressBar;
    [SerializeField]
    Image m_ClickProgressBar2;
    [SerializeField]
    Image m_CarrotImage1;
    [SerializeField]
    Image m_CarrotIamge2;

    [SerializeField]
    SkeletonGraphic m_BoxSkeletonGraphic;
    [SerializeField]
    SkeletonGraphic m_BoxSkeletonGraphic2;
    [SerializeField]
    SkeletonGraphic m_MoneySkeletonGraphic;
    [SerializeField]
    GameObject m_AddClickCoinTipObj;
    [SerializeField]
    GameObject m_AddClickDiamondTipObj;

    [SerializeField]
    Image m_BuffImg;
    [SerializeField]
    Image m_BuffMaskImg;
    [SerializeField]
    Text m_BuffTipText;
    [SerializeField]
    Transform m_BuffObj;
    [SerializeField]
    Transform m_BuffTestPos;
    [SerializeField]
    Button m_BuffBtn;

    Text m_OnTrialTimeText;
    Text m_BoostSpeedText;
    Text m_BoostValueText;
    Text m_BoostCriticText;
    Text m_PrestigeLevelText;

    [SerializeField]
    Text m_CoinNumText;
    [SerializeField]
    Text m_CoinRatioText;
    [SerializeField]
    Text m_DiamondNumText;
    [SerializeField]
    Text m_AchievementText;
    [SerializeField]
    Text m_OnTrialText;

    [SerializeField]
    MainGameButtonView m_FoodValueBtn;
    [SerializeField]
    MainGameButtonView m_KnifeSpeedBtn;
    [SerializeField]
    MainGameButtonView m_OfflineTimeBtn;
    [SerializeField]
    MainGameButtonView m_KnifeCriticBtn;
    [SerializeField]
    MainGameButtonView m_KnifeCriticValueBtn;

    [SerializeField]
    BadgeMgr m_BadgeMgr;

    MainGameButtonController m_FoodValueController;
    MainGameButtonController m_KnifeSpeedController;
    MainGameButtonController m_OfflineTimeController;
    MainGameButtonController m_KnifeCriticController;
    MainGameButtonController m_KnifeCriticValueController;
    MainGameButtonController m_KnifeCutWidthController;


    #endregion UIComponent

    #region private Member

    Vector3 m_CoinPos = new Vector3(0, 200, 0);
    int m_MaxClickCount = 10;
    PlayerInfoData m_PlayerInfoData;
    BoostSpeedTimerObserver m_BoostSpeedTimeObserver;
    BoostValueTimerObserver m_BoostValueTimeObserver;
    BoostCriticTimerObserver m_BoostCriticTimeObserver;
    FlyBoxTimerObserver m_FlyBoxTimerObserver;
    MonoBehaviour m_Mono;
    Canvas m_Canvas;
    #endregion private Member

    #region LifeCycle

    protected override void OnUIInit()
    {
        base.OnUIInit();

        InitUI();

        m_Mono = GetComponent<MonoBehaviour>();
        m_Canvas = GameObject.FindObjectOfType<UIRoot>().rootCanvas;
        m_PlayerInfoData = TSingleton<GameDataMgr>.S.GetPlayerInfoData();
        m_FoodValueController = new MainGameButtonController(m_FoodValueBtn, new MainGameButtonFoodValueData(), OnFoodValueBtnClicked);
        m_KnifeSpeedController = new MainGameButtonController(m_KnifeSpeedBtn, new MainGameButtonKnifeSpeedData(), OnKnifeSpeedBtnClicked);
        m_KnifeCriticController = new MainGameButtonController(m_KnifeCriticBtn, new MainGameButtonKnifeCriticData(), OnKnifeCriticBtnClicked);
        m_OfflineTimeController = new MainGameButtonController(m_OfflineTimeBtn, new MainGameButtonOfflineTimeData(), OnOfflineBtnClicked);
        m_KnifeCriticValueController = new MainGameButtonController(m_KnifeCriticValueBtn, new MainGameButtonKnifeCutWidthData(), OnCutWidthBtnClicked);

        if (AbTestActor.IsInGarageSystemTest())
        {
            GetComponent<BadgeMgr>().Init();
        }

        RegisterEvents();
        SetBoostSpeedTimer();
        SetBoostValueTimer();
        SetBoostCriticTimer();
        SetFlyBoxTimer();

       TSingleton<BoostSpeedMgr>.S.Init();
       TSingleton<BoostValueMgr>.S.Init();
       TSingleton<BoostCriticMgr>.S.Init();
       TSingleton<InputMgr>.S.AddTouchObserver(this);



        SetClickMaxCount();

        RefreshProgressObj();
    }

    private void OnDestroy()
    {
        UnregisterEvents();
        TSingleton<InputMgr>.S.RemoveTouchObserver(this);
        m_FoodValueController.Release();
        m_KnifeSpeedController.Release();
        m_KnifeCriticController.Release();
        m_OfflineTimeController.Release();
        m_KnifeCriticValueController.Release();
    }

    private void RefreshProgressObj()
    {
        if (AbTestActor.IsInBoxSegmentTest())
        {
            if (m_ClickProgressObj1.activeSelf)
            {
                m_ClickProgressObj1.gameObject.SetActive(false);
            }

            if (!m_ClickProgressObj2.activeSelf)
            {
                m_ClickProgressObj2.gameObject.SetActive(true);
            }

            TMonoSingleton<Timer>.S.Post2Really(
          (int count) =>
          {
              PlayClickBoxAnim(m_BoxSkeletonGraphic2, "idle_2", "idle_1");
          }, 15.0f);
        }
        else
        {
            if (!m_ClickProgressObj1.activeSelf)
            {
                m_ClickProgressObj1.gameObject.SetActive(true);
            }

            if (m_ClickProgressObj2.activeSelf)
            {
                m_ClickProgressObj2.gameObject.SetActive(false);
            }
        }
    }

    void AdjustPanelInIphoneX()
    {
    }

    private void InitUI()
    {
        m_SettingBtn.onClick.AddListener(() =>
        {
            TMonoSingleton<UIMgr>.S.OpenPanel(UIID.SettingPanle);
            TMonoSingleton<AudioMgr>.S.PlaySound("Sound_ButtonClick");
        });

        m_ShopBtn.onClick.AddListener(() =>
        {
            TMonoSingleton<UIMgr>.S.OpenPanel(UIID.ShopPanel);
            TMonoSingleton<AudioMgr>.S.PlaySound("Sound_ButtonClick");
            TMonoSingleton<DataAnalysisMgr>.S.SatoriEvt_PageItemClick(UIID.MainGamePanel.ToString(), "open_shop_panel");
        });

        m_AchievementBtn.onClick.AddListener(()=>
        {
            TMonoSingleton<UIMgr>.S.OpenPanel(UIID.AchievementPanel);
            TMonoSingleton<AudioMgr>.S.PlaySound("Sound_ButtonClick");
        });

        m_UpgradePrestigeBtn.onClick.AddListener(() =>
        {

            TSingleton<HandTipMgr>.S.DontShowPrestigeBtnTip();
            TMonoSingleton<UIMgr>.S.OpenPanel(UIID.UpgradePrestigePanel);
            TMonoSingleton<AudioMgr>.S.PlaySound("Sound_ButtonClick");
        });

        m_VideoBoostSpeedBtn.onClick.AddListener(() => {
            if (TSingleton<AdsMgrExtend>.S.AdsIsReadyByName())
            {
                m_VideoBoostSpeedBtn.gameObject.SetActive(false);
                StartBoostSpeed();
            }
           
        });

        m_VideoBoostValueBtn.onClick.AddListener(() => {
            if (TSingleton<AdsMgrExtend>.S.AdsIsReadyByName())
            {
                m_VideoBoostValueBtn.gameObject.SetActive(false);
                StartBoostValue();
            }
        });

        m_VideoBoostCriticBtn.onClick.AddListener(() => {
            if (TSingleton<AdsMgrExtend>.S.AdsIsReadyByName())
            {
                m_VideoBoostCriticBtn.gameObject.SetActive(false);
                StartBoostCritic();
            }
        });

        m_BuffBtn.onClick.AddListener(() =>
        {
            TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.DailyBuffPanel);
        });



        #region Localization

        m_OnTrialText.text = TDLanguageTable.Get("trytime_text");
        m_OnTrialTimeText = m_OnTrialTimeObj.GetComponentInChildren<Text>();
        m_BoostSpeedText = m_BoostSpeedTimeObj.GetComponentInChildren<Text>();
        m_BoostValueText = m_BoostValueTimeObj.GetComponentInChildren<Text>();
        m_BoostCriticText = m_BoostCriticTimeObj.GetComponentInChildren<Text>();
        m_PrestigeLevelText = m_UpgradePrestigeBtn.GetComponentInChildren<Text>();

        m_AchievementText.text = TDLanguageTable.Get("achievement_title");
        m_VideoBoostSpeedBtn.gameObject.SetActive(false);
        m_VideoBoostSpeedBtn.transform.DOScale(Vector3.one * 1.1f, 0.3f).SetLoops(-1, LoopType.Yoyo);
        m_VideoBoostSpeedText.text = TDLanguageTable.Get("maingame_knifeboost");

        m_VideoBoostValueBtn.gameObject.SetActive(false);
        m_VideoBoostValueBtn.transform.DOScale(Vector3.one * 1.1f, 0.3f).SetLoops(-1, LoopType.Yoyo);
        m_VideoBoostValueText.text = TDLanguageTable.Get("maingame_valueboost");

        m_VideoBoostCriticBtn.gameObject.SetActive(false);
        m_VideoBoostCriticBtn.transform.DOScale(Vector3.one * 1.1f, 0.3f).SetLoops(-1, LoopType.Yoyo);
        m_VideoBoostCriticText.text = TDLanguageTable.Get("maingame_criticboost");

        #endregion

        m_AchievementText.text = TDLanguageTable.Get("achievement_title");
        m_BoostSpeedTimeObj.SetActive(false);
        m_BoostValueTimeObj.SetActive(false);
        m_BoostCriticTimeObj.SetActive(false);
        m_OnTrialTimeObj.SetActive(false);
        m_KnifeActiveTip.Init();

        m_ClickProgressBar.fillAmount = 0f;
        m_ClickProgressBar2.fillAmount = 0f;

        m_AddClickCoinTipObj.SetActive(false);
        m_AddClickDiamondTipObj.SetActive(false);
        m_MoneySkeletonGraphic.gameObject.SetActive(false);

        RefrshBuffUI();
    }

    protected override void OnPanelOpen(params object[] args)
    {
        base.OnPanelOpen(args);

        SetCoinNumText();
        SetDiamondNumText();

        RefreshPrestigeLevel();
        RefreshCoinRatioText();
    }
    #endregion LifeCycle

    #region Public Method
    public UnityEngine.UI.Text CoinNumText
    {
        get { return m_CoinNumText; }
        set { m_CoinNumText = value; }
    }

    #endregion Public Method

    #region EventHandler

    private void RegisterEvents()
    {
        TSingleton<EventSystem>.S.Register(EventID.OnAddCoinNum, HandleEvent);
        TSingleton<EventSystem>.S.Register(EventID.OnAddDiamondNum, HandleEvent);
        TSingleton<EventSystem>.S.Register(EventID.OnShowCoinNum, HandleEvent);
        TSingleton<EventSystem>.S.Register(EventID.OnShowGarageKitCoinNum, HandleEvent);
        TSingleton<EventSystem>.S.Register(EventID.OnBoostSpeedStart, HandleEvent);
        TSingleton<EventSystem>.S.Register(EventID.OnBoostSpeedEnd, HandleEvent);
        TSingleton<EventSystem>.S.Register(EventID.OnBoostValueStart, HandleEvent);
        TSingleton<EventSystem>.S.Register(EventID.OnBoostValueEnd, HandleEvent);
        TSingleton<EventSystem>.S.Register(EventID.OnBoostCriticStart, HandleEvent);
        TSingleton<EventSystem>.S.Register(EventID.OnBoostCriticEnd, HandleEvent);
        TSingleton<EventSystem>.S.Register(EventID.OnUpgradePrestigeLevel, HandleEvent);
        TSingleton<EventSystem>.S.Register(EventID.OnMainGameBtnPointDown, HandleEvent);
        TSingleton<EventSystem>.S.Register(EventID.OnMainGameBtnPointUp, HandleEvent);
        TSingleton<EventSystem>.S.Register(EventID.OnFlyBoxDestroyed, HandleEvent);
        TSingleton<EventSystem>.S.Register(EventID.OnCutObj, HandleEvent);
        TSingleton<EventSystem>.S.Register(EventID.OnTrialStart, HandleEvent);
        TSingleton<EventSystem>.S.Register(EventID.OnTrialEnd, HandleEvent);
        TSingleton<EventSystem>.S.Register(EventID.OnGetBoxMoney, HandleEvent);
        TSingleton<EventSystem>.S.Register(EventID.OnWatchedAd, HandleEvent);
        TSingleton<EventSystem>.S.Register(EventID.OnNoThxBtnClicked, HandleEvent);
        TSingleton<EventSystem>.S.Register(EventID.OnDailyBuffMgrInited, HandleEvent);
        TSingleton<EventSystem>.S.Register(EventID.OnGetBigBoxMoneyAndDiamond, HandleEvent);
        TSingleton<EventSystem>.S.Register(EventID.OnCutNextObj, HandleEvent);
        TSingleton<EventSystem>.S.Register(EventID.OnGarageKitBtnClicked, HandleEvent);
    }

    private void UnregisterEvents()
    {
        TSingleton<EventSystem>.S.UnRegister(EventID.OnAddCoinNum, HandleEvent);
        TSingleton<EventSystem>.S.UnRegister(EventID.OnAddDiamondNum, HandleEvent);
        TSingleton<EventSystem>.S.UnRegister(EventID.OnShowCoinNum, HandleEvent);
        TSingleton<EventSystem>.S.UnRegister(EventID.OnShowGarageKitCoinNum, HandleEvent);
        TSingleton<EventSystem>.S.UnRegister(EventID.OnBoostSpeedStart, HandleEvent);
        TSingleton<EventSystem>.S.UnRegister(EventID.OnBoostSpeedEnd, HandleEvent);
        TSingleton<EventSystem>.S.UnRegister(EventID.OnBoostValueStart, HandleEvent);
        TSingleton<EventSystem>.S.UnRegister(EventID.OnBoostValueEnd, HandleEvent);
        TSingleton<EventSystem>.S.UnRegister(EventID.OnBoostCriticStart, HandleEvent);
        TSingleton<EventSystem>.S.UnRegister(EventID.OnBoostCriticEnd, HandleEvent);
        TSingleton<EventSystem>.S.UnRegister(EventID.OnUpgradePrestigeLevel, HandleEvent);
        TSingleton<EventSystem>.S.UnRegister(EventID.OnMainGameBtnPointDown, HandleEvent);
        TSingleton<EventSystem>.S.UnRegister(EventID.OnMainGameBtnPointUp, HandleEvent);
        TSingleton<EventSystem>.S.UnRegister(EventID.OnFlyBoxDestroyed, HandleEvent);
        TSingleton<EventSystem>.S.UnRegister(EventID.OnCutObj, HandleEvent);
        TSingleton<EventSystem>.S.UnRegister(EventID.OnTrialStart, HandleEvent);
        TSingleton<EventSystem>.S.UnRegister(EventID.OnTrialEnd, HandleEvent);
        TSingleton<EventSystem>.S.UnRegister(EventID.OnGetBoxMoney, HandleEvent);
        TSingleton<EventSystem>.S.UnRegister(EventID.OnWatchedAd, HandleEvent);
        TSingleton<EventSystem>.S.UnRegister(EventID.OnNoThxBtnClicked, HandleEvent);
        TSingleton<EventSystem>.S.UnRegister(EventID.OnDailyBuffMgrInited, HandleEvent);
        TSingleton<EventSystem>.S.UnRegister(EventID.OnGetBigBoxMoneyAndDiamond, HandleEvent);
        TSingleton<EventSystem>.S.UnRegister(EventID.OnCutNextObj, HandleEvent);
        TSingleton<EventSystem>.S.UnRegister(EventID.OnGarageKitBtnClicked, HandleEvent);
    }

    void HandleEvent(int key, params object[] args)
    {
        if (MonoSingleton.isApplicationQuit)
            return;
        switch (key)
        {
            case (int)EventID.OnAddCoinNum:
                SetCoinNumText();
                m_FoodValueController.RefreshBtnBg(false);
                m_KnifeCriticController.RefreshBtnBg(false);
                m_KnifeCriticValueController.RefreshBtnBg(false);
                m_KnifeSpeedController.RefreshBtnBg(false);
                m_OfflineTimeController.RefreshBtnBg(false);
                ShowUpgradePrestigeTip();
                if(AbTestActor.IsInGarageSystemTest())
                {
                    m_BadgeMgr.RefreshAllBtnBg();
                }
                break;
            case (int)EventID.OnAddDiamondNum:
                SetDiamondNumText();
                break;
            case (int)EventID.OnShowCoinNum:
                
                double rewardCoinNum = (double)args[0];
                bool isCritic = (bool)args[1];

                float scale = 1.0f;
                if (isCritic)
                {
                    scale = 1.5f;
                }

                float deltaPosZ = TSingleton<WorldController>.S.GetKnifeDeltaPosZ();
                PlayCoinRewardEffect(rewardCoinNum, GetComponent<RectTransform>().anchoredPosition3D + new Vector3(0, -100 + deltaPosZ * 100, 0), scale, isCritic);
                break;
            case (int)EventID.OnShowGarageKitCoinNum:
                double garageKitCoinNum=(double)args[0];
                var pos=(Vector3)args[1]-new Vector3(20,-50,0);
                PlayCoinRewardEffect(garageKitCoinNum, pos, 0.7f, false,1f);
                break;
            case (int)EventID.OnBoostSpeedStart:
                m_BoostSpeedTimeObj.SetActive(true);
                break;
            case (int)EventID.OnBoostSpeedEnd:
                m_BoostSpeedTimeObj.SetActive(false);
                break;
            case (int)EventID.OnBoostValueStart:
                m_BoostValueTimeObj.SetActive(true);
                break;
            case (int)EventID.OnBoostValueEnd:
                m_BoostValueTimeObj.SetActive(false);
                break;
            case (int)EventID.OnBoostCriticStart:
                m_BoostCriticTimeObj.SetActive(true);
                break;
            case (int)EventID.OnBoostCriticEnd:
                m_BoostCriticTimeObj.SetActive(false);
                break;
            case (int)EventID.OnUpgradePrestigeLevel:
                RefreshPrestigeLevel();
                m_FoodValueController.Refresh();
                m_KnifeCriticController.Refresh();
                m_KnifeCriticValueController.Refresh();
                m_KnifeSpeedController.Refresh();
                m_OfflineTimeController.Refresh();
                RefreshCoinRatioText();

                if (AbTestActor.IsInGarageSystemTest())
                {
                    m_BadgeMgr.RefreshAll();
                }
                break;

            case (int)EventID.OnMainGameBtnPointDown:
                m_ScrollView.enabled = false;
                break;
            case (int)EventID.OnMainGameBtnPointUp:
                m_ScrollView.enabled = true;
                break;
            case (int)EventID.OnFlyBoxDestroyed:
                SetFlyBoxTimer();
                break;
            case (int)EventID.OnCutObj:
                RefreshClick();
                break;
            case (int)EventID.OnTrialStart:
                m_OnTrialTimeObj.SetActive(true);
                var onTrialType = (int)args[1];
                m_OnTrialIcon.sprite= TSingleton<SpriteLoader>.S.GetSpriteByName(TDShopConfigTable.GetIconName(onTrialType));
                break;
            case (int)EventID.OnTrialEnd:
                m_OnTrialTimeObj.SetActive(false);
                break;
            case (int)EventID.OnGetBoxMoney:
                double reward = 0;
                int rate = 1;
                if (args != null)
                {
                    reward = (double)args[0];
                    rate = (int)args[1];
                    reward =  reward * rate;
                }
                GetClickReward(rate, reward);
                break;

            case (int)EventID.OnWatchedAd:
            case (int)EventID.OnDailyBuffMgrInited:
                RefrshBuffUI();
                break;
            case (int)EventID.OnNoThxBtnClicked:
                OnNoThxBtnClicked();
                break;
            case (int)EventID.OnGetBigBoxMoneyAndDiamond:
                double rewardMoney = (double)args[0];
                int rewardDiamond = (int)args[1];
                GetBigBoxReward(rewardMoney, rewardDiamond);
                break;
            case (int)EventID.OnGarageKitBtnClicked:
                var skill = (SkillType)(int) args[0];
                ShowPopSkillPanel(skill);
                break;
        }
    }

    void OnNoThxBtnClicked()
    {
    }

    int m_NoThxBtnClickedTime = 0;

    void OnInterAdComplete(bool isShowSuccess, bool isRewardSuccess, bool isClickAd, string rewardID)
    {
        m_NoThxBtnClickedTime = 0;
    }

    private void Update()
    {
        RefreshBoostLeftTimeText();

#if UNITY_EDITOR
        if (Input.GetKeyDown(KeyCode.A))
        {
           TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddDiamondNum(100);
        }
#endif

        if (Input.GetKeyDown(KeyCode.M))
        {
            TMonoSingleton<UIMgr>.S.OpenPanel(UIID.AssemblyMgrPanel);
            TMonoSingleton<UIMgr>.S.OpenPanel(UIID.AssemblyCollectPanel);
            TMonoSingleton<UIMgr>.S.OpenPanel(UIID.AssemblyUpComingPanel);
        }
    }
    /// <summary>
    /// set coin ratio of current prestige level
    /// </summary>
    void RefreshCoinRatioText()
    {
        var info = TSingleton<GameDataMgr>.S.GetPlayerInfoData();
        m_CoinRatioText.text = "x" + TDPrestigeConfigTable.GetFactor(info.prestigeLevel).ToString();
    }

    bool m_IsBoostSpeedTextSetEmpty = false;
    bool m_IsBoostValueTextSetEmpty = false;
    bool m_IsBoostCriticTextSetEmpty = false;
    bool m_IsOnTrialTextSetEmpty = false;
    float m_RefreshBoostSpeedTextTime = 0f;
    float m_RefreshBoostValueTextTime = 0f;
    float m_RefreshBoostCriticTextTime=0f;
    float m_RefreshOnTrialTextTime=0;

    void RefreshBoostLeftTimeText()
    {
        if (TSingleton<BoostSpeedMgr>.S.GetLeftTime() > 0)
        {
            m_RefreshBoostSpeedTextTime += Time.deltaTime;
            if (m_RefreshBoostSpeedTextTime > 0.9f)
            {
                m_BoostSpeedText.text = DateFormatHelper.FormatTime(TSingleton<BoostSpeedMgr>.S.GetLeftTime());
                m_RefreshBoostSpeedTextTime = 0f;
            }
            if(m_IsBoostSpeedTextSetEmpty)
            {
                m_IsBoostSpeedTextSetEmpty = false;
            }
        }
        else if(!m_IsBoostSpeedTextSetEmpty)
        {
            m_BoostSpeedText.text = "";
            m_IsBoostSpeedTextSetEmpty = true;
        }

        if (TSingleton<BoostValueMgr>.S.GetLeftTime() > 0)
        {
            m_RefreshBoostValueTextTime += Time.deltaTime;
            if (m_RefreshBoostValueTextTime > 0.9f)
            {
                m_BoostValueText.text = DateFormatHelper.FormatTime(TSingleton<BoostValueMgr>.S.GetLeftTime());
                m_RefreshBoostValueTextTime = 0f;
            }
            if (m_IsBoostValueTextSetEmpty)
            {
                m_IsBoostValueTextSetEmpty = false;
            }
        }
        else if(!m_IsBoostValueTextSetEmpty)
        {
            m_BoostValueText.text = "";
            m_IsBoostValueTextSetEmpty = true;
        }

        if (TSingleton<BoostCriticMgr>.S.GetLeftTime() > 0)
        {
            m_RefreshBoostCriticTextTime += Time.deltaTime;
            if (m_RefreshBoostCriticTextTime > 0.9f)
            {
                m_BoostCriticText.text = DateFormatHelper.FormatTime(TSingleton<BoostCriticMgr>.S.GetLeftTime());
                m_RefreshBoostCriticTextTime = 0f;
            }
            if (m_IsBoostCriticTextSetEmpty)
            {
                m_IsBoostCriticTextSetEmpty = false;
            }
        }
        else if (!m_IsBoostCriticTextSetEmpty)
        {
            m_BoostCriticText.text = "";
            m_IsBoostCriticTextSetEmpty = true;
        }
        if (TSingleton<OnTrialMgr>.S.GetLeftTime() > 0)
        {
            m_RefreshOnTrialTextTime += Time.deltaTime;
            if (m_RefreshOnTrialTextTime > 0.9f)
            {
                m_OnTrialTimeText.text = DateFormatHelper.FormatTime(TSingleton<OnTrialMgr>.S.GetLeftTime());
                m_RefreshOnTrialTextTime = 0f;
            }
            if (m_IsOnTrialTextSetEmpty)
            {
                m_IsOnTrialTextSetEmpty = false;
            }
        }
        else if (!m_IsOnTrialTextSetEmpty)
        {
            m_OnTrialTimeText.text = "";
            m_IsOnTrialTextSetEmpty = true;
        }
    }

    void RefreshPrestigeLevel()
    {
        m_PrestigeLevelText.text = TSingleton<GameDataMgr>.S.GetPlayerInfoData().prestigeLevel.ToString();
    }

    void SetFlyBoxTimer()
    {
        float maxTime = 1.2f;
        int maxSecond =(int)(maxTime * 60);

        if (m_FlyBoxTimerObserver == null)
        {
            m_FlyBoxTimerObserver = new FlyBoxTimerObserver(Mathf.CeilToInt(maxSecond/2));
            m_FlyBoxTimerObserver.SetOnFinishAction(OnFlyBoxTimerReach);
        }
        else
        {
            m_FlyBoxTimerObserver.SetTotalSec(maxSecond);
            TSingleton<TimeUpdateMgr>.S.RemoveObserver(m_FlyBoxTimerObserver);
        }

        m_Mono.CallWithDelay(() => { TSingleton<TimeUpdateMgr>.S.AddObserver(m_FlyBoxTimerObserver); }, -1);
    }

    void OnFlyBoxTimerReach()
    {
        if (TSingleton<AdsMgrExtend>.S.CheckAdsIsReady())
        {
            SpawnFlyableBox();
        }
        else
        {
            Log.w("Want to show flyBox, but ad is not ready : " + Time.time);
            SetFlyBoxTimer();
        }
    }

    void SpawnFlyableBox()
    {
        Transform flyableBox = (GameObject.Instantiate(ResLoader.Allocate("FlyableBox").LoadSync("FlyableBox"), transform, false) as GameObject).GetComponent<RectTransform>();
        flyableBox.SetParent(transform);
        flyableBox.localPosition = new Vector3(UnityEngine.Random.Range(-Screen.width / 2, Screen.width / 2), Screen.height/2, 0);
        flyableBox.localEulerAngles = Vector3.zero;
        flyableBox.localScale = Vector3.one;

        var item = GetFlyBoxItem();
        FlyableBox.FlyBoxType type = UnityEngine.Random.Range(0, 100) > 50 ? FlyableBox.FlyBoxType.Coin : FlyableBox.FlyBoxType.Diamond;

        flyableBox.GetComponent<FlyableBox>().Fly(item, type);
    }

    public string GetFlyBoxItem()
    {
        return "";
    }

    /// <summary>
    /// Timer for BoostSpeed
    /// </summary>
    void SetBoostSpeedTimer()
    {
        if (m_BoostSpeedTimeObserver == null)
        {
            m_BoostSpeedTimeObserver = new BoostSpeedTimerObserver(Mathf.CeilToInt(40));
            m_BoostSpeedTimeObserver.SetOnFinishAction(OnBoostSpeedTimerReach);
        }
        else
        {
            m_BoostSpeedTimeObserver.SetTotalSec(120);
        }

        m_Mono.CallWithDelay(() => { TSingleton<TimeUpdateMgr>.S.AddObserver(m_BoostSpeedTimeObserver); }, -1);
    }

    void OnBoostSpeedTimerReach()
    {
        if (TSingleton<AdsMgrExtend>.S.CheckAdsIsReady())
        {
            TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("BoostSpeedBtnShow");
            m_VideoBoostSpeedBtn.gameObject.SetActive(true);
            m_Mono.CallWithDelay(() =>
            {
                if (m_VideoBoostSpeedBtn.gameObject.activeSelf)
                {
                    m_VideoBoostSpeedBtn.gameObject.SetActive(false);
                }
            }, 20);
        }
        else
        {
            Ixberex.Log.w("Want to show boost speed btn, but ad is not ready : " + Time.time);
        }
        SetBoostSpeedTimer();
    }

    void SetBoostValueTimer()
    {
        if (m_BoostValueTimeObserver == null)
        {
            m_BoostValueTimeObserver = new BoostValueTimerObserver(Mathf.CeilToInt(80));
            m_BoostValueTimeObserver.SetOnFinishAction(OnBoostValueTimerReach);
        }
        else
        {
            m_BoostValueTimeObserver.SetTotalSec(240);
        }

        m_Mono.CallWithDelay(() => { TSingleton<TimeUpdateMgr>.S.AddObserver(m_BoostValueTimeObserver); }, -1);
    }

    void OnBoostValueTimerReach()
    {
        if (TSingleton<AdsMgrExtend>.S.CheckAdsIsReady())
        {
            TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("BoostValueBtnShow");
            m_VideoBoostValueBtn.gameObject.SetActive(true);
            m_Mono.CallWithDelay(() =>
            {
                if (m_VideoBoostValueBtn.gameObject.activeSelf)
                {
                    m_VideoBoostValueBtn.gameObject.SetActive(false);
                }
            }, 20);
        }
        else
        {
            Ixberex.Log.w("Want to show boost value btn, but ad is not ready : " + Time.time);
        }
        SetBoostValueTimer();
    }

    void SetBoostCriticTimer()
    {
        if (m_BoostCriticTimeObserver == null)
        {
            m_BoostCriticTimeObserver = new BoostCriticTimerObserver(Mathf.CeilToInt(Define.BOOST_CRITIC_INTERVAL/3));
            m_BoostCriticTimeObserver.SetOnFinishAction(OnBoostCriticTimerReach);
        }
        else
        {
            m_BoostCriticTimeObserver.SetTotalSec(Define.BOOST_CRITIC_INTERVAL);
        }

        m_Mono.CallWithDelay(() => { TSingleton<TimeUpdateMgr>.S.AddObserver(m_BoostCriticTimeObserver); }, -1);
    }

    void OnBoostCriticTimerReach()
    {
        if (TSingleton<AdsMgrExtend>.S.CheckAdsIsReady())
        {
            TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("BoostCriticBtnShow");
            m_VideoBoostCriticBtn.gameObject.SetActive(true);
            m_Mono.CallWithDelay(() =>
            {
                if (m_VideoBoostCriticBtn.gameObject.activeSelf)
                {
                    m_VideoBoostCriticBtn.gameObject.SetActive(false);
                }
            }, 20);
        }
        else
        {
            Ixberex.Log.w("Want to show boost critic btn, but ad is not ready : " + Time.time);
        }
        SetBoostCriticTimer();
    }

    void StartBoostSpeed()
    {
        PlayBoostSpeedVideo();
    }
    /// <summary>
    /// video reward to player
    /// </summary>
    void PlayBoostSpeedVideo()
    {
        if (TSingleton<AdsMgrExtend>.S.AdsIsReadyByName())
        {
            TMonoSingleton<AudioMgr>.S.PlaySound("Sound_ButtonClick");
            AdDisplayer.Builder().SetForceShow(true).SetOnAdShowResultCallback(OnAdBoostSpeedDone).SetPlacementID("MainReward").Show("ADBoostSpeed");
        }
    }

    /// <summary>
    /// video reward finish listener
    /// </summary>
    void OnAdBoostSpeedDone(bool isShowSuccess, bool isRewardSuccess, bool isClick, string rewardId)
    {
        if (isShowSuccess && isRewardSuccess)
        {
            TSingleton<DailyBuffMgr>.S.AddAdCount();
            TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddTotalWatchADCount();

            TSingleton<BoostSpeedMgr>.S.InitBoost();
            int effectTime = AbTestActor.GeBoostSpeedTestValue();
            TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.EffectActivePanel, null, new ConfirmPanelData("", "effect_active_knifespeed", TDLanguageTable.Get("effect_active_knifespeed_title"), string.Format(TDLanguageTable.Get("effect_active_knifespeed_detail"), effectTime), "", () => { TSingleton<AchievementMgr>.S.OnUseSpeedBoost(); }, null));
        }
    }
   
    void StartBoostValue()
    {
        PlayBoostValueVideo();
    }

    /// <summary>
    /// video reward to player
    /// </summary>
    void PlayBoostValueVideo()
    {
        if (TSingleton<AdsMgrExtend>.S.AdsIsReadyByName())
        {
            TMonoSingleton<AudioMgr>.S.PlaySound("Sound_ButtonClick");
            AdDisplayer.Builder().SetForceShow(true).SetOnAdShowResultCallback(OnAdBoostValueDone).SetPlacementID("MainReward").Show("ADBoostValue");
        }
    }

    /// <summary>
    /// video reward finish listener
    /// </summary>
    void OnAdBoostValueDone(bool isShowSuccess, bool isRewardSuccess, bool isClick, string rewardId)
    {
        if (isShowSuccess && isRewardSuccess)
        {
            TSingleton<DailyBuffMgr>.S.AddAdCount();
            TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddTotalWatchADCount();

            TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.EffectActivePanel, null, new ConfirmPanelData("", "effect_active_foodvalue", TDLanguageTable.Get("effect_active_foodvalue_title"), string.Format(TDLanguageTable.Get("effect_active_foodvalue_detail"), 120), "", () => { TSingleton<AchievementMgr>.S.OnUseGoldBoost(); }, null));
            TSingleton<BoostValueMgr>.S.InitBoost();
        }
    }

    void StartBoostCritic()
    {
        PlayCriticValueVideo();
    }

    /// <summary>
    /// video reward to player
    /// </summary>
    void PlayCriticValueVideo()
    {
        if (TSingleton<AdsMgrExtend>.S.AdsIsReadyByName())
        {
            TMonoSingleton<AudioMgr>.S.PlaySound("Sound_ButtonClick");
            AdDisplayer.Builder().SetForceShow(true).SetOnAdShowResultCallback(OnAdBoostCriticDone).SetPlacementID("MainReward").Show("ADBoostCritic");
        }
    }

    /// <summary>
    /// video reward finish listener
    /// </summary>
    void OnAdBoostCriticDone(bool isShowSuccess, bool isRewardSuccess, bool isClick, string rewardId)
    {
        if (isShowSuccess && isRewardSuccess)
        {
            TSingleton<DailyBuffMgr>.S.AddAdCount();
            TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddTotalWatchADCount();

            TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.EffectActivePanel, null, new ConfirmPanelData("", "effect_active_critic", TDLanguageTable.Get("effect_active_critic_title"), string.Format(TDLanguageTable.Get("effect_active_critic_detail"), 90), "", () => { TSingleton<AchievementMgr>.S.OnUseCriticBoost(); }, null));
            TSingleton<BoostCriticMgr>.S.InitBoost();
        }
    }

    void SetCoinNumText()
    {
        if(m_PlayerInfoData == null)
        {
            m_PlayerInfoData = TSingleton<GameDataMgr>.S.GetPlayerInfoData();
        }
        m_CoinNumText.text = StringHelper.MinifyFormat(m_PlayerInfoData.GetCoinNum());
    }
    void SetDiamondNumText()
    {
        m_DiamondNumText.text = m_PlayerInfoData.GetDiamondNum().ToString();
    }

    string IS_RATE_PANEL_SHOWED = "is_rate_panel_showed";

    void ShowRatePanel()
    {
            if(PlayerPrefs.GetInt(IS_RATE_PANEL_SHOWED,0)==1)
        {
            return;
        }
            PlayerPrefs.SetInt(IS_RATE_PANEL_SHOWED, 1);
            Ixberex.TMonoSingleton<RateMgr>.S.RequestReview();
    }

    void OnFoodValueBtnClicked()
    {
        if (m_PlayerInfoData.GetCoinNum() >= m_FoodValueController.GetUpgradeCost())
        {
                TMonoSingleton<AudioMgr>.S.PlaySoundShoot("Sound_LevelUp");
            m_PlayerInfoData.AddCoinNum(-m_FoodValueController.GetUpgradeCost());
            TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddFoodValueLevel();
            int level = m_PlayerInfoData.foodValuelLevel;

            TSingleton<AchievementMgr>.S.OnUpgradeSkill(SkillType.FoodValue);

            ShowPopSkillPanel(SkillType.FoodValue);

            DataLogPropertyLevel(10, level, "FoodValueLevel");
        }
        else
        {
            TMonoSingleton<AudioMgr>.S.PlaySoundShoot("Sound_Close");
            ShowNotEnoughCoinTip();
        }
    }

    void OnOfflineBtnClicked()
    {
        if (m_PlayerInfoData.GetCoinNum() >= m_OfflineTimeController.GetUpgradeCost())
        {
                TMonoSingleton<AudioMgr>.S.PlaySoundShoot("Sound_LevelUp");
            m_PlayerInfoData.AddCoinNum(-m_OfflineTimeController.GetUpgradeCost());
            TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddOfflineLevel();

            TSingleton<AchievementMgr>.S.OnUpgradeSkill(SkillType.OfflineTime);

            ShowPopSkillPanel(SkillType.OfflineTime);

            int level = m_PlayerInfoData.offlineTimeLevel;
            DataLogPropertyLevel(5, level, "OfflineLevel");
        }
        else
        {
            TMonoSingleton<AudioMgr>.S.PlaySoundShoot("Sound_Close");
            ShowNotEnoughCoinTip();
        }
    }

    void OnKnifeEnduraceBtnClicked()
    {

    }

    void OnKnifeSpeedBtnClicked()
    {
        if (m_PlayerInfoData.GetCoinNum() >= m_KnifeSpeedController.GetUpgradeCost())
        {
                TMonoSingleton<AudioMgr>.S.PlaySoundShoot("Sound_LevelUp");
            m_PlayerInfoData.AddCoinNum(-m_KnifeSpeedController.GetUpgradeCost());
            TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddKnifeSpeedLevel();
            TSingleton<EventSystem>.S.Send(EventID.OnUpgradeKinfeSpeedLevel);
            TSingleton<AchievementMgr>.S.OnUpgradeSkill(SkillType.KnifeSpeed);
            ShowPopSkillPanel(SkillType.KnifeSpeed);
            DataLogPropertyLevel(1, m_PlayerInfoData.knifeSpeedLevel, "KnifeSpeedLevel");
        }
        else
        {
            TMonoSingleton<AudioMgr>.S.PlaySoundShoot("Sound_Close");
            ShowNotEnoughCoinTip();
        }
    }

    void OnKnifeCriticBtnClicked()
    {
        if (m_PlayerInfoData.GetCoinNum() >= m_KnifeCriticController.GetUpgradeCost())
        {
                TMonoSingleton<AudioMgr>.S.PlaySoundShoot("Sound_LevelUp");
            m_PlayerInfoData.AddCoinNum(-m_KnifeCriticController.GetUpgradeCost());
            TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddKnifeCriticLevel();
            if (WeSdkConfigUtil.GetChannel() == "xiaomi"&&m_PlayerInfoData.knifeCriticLevel>=80)
            {
                ShowRatePanel();
            }
            TSingleton<AchievementMgr>.S.OnUpgradeSkill(SkillType.CriticRate);
            ShowPopSkillPanel(SkillType.CriticRate);
            DataLogPropertyLevel(10, m_PlayerInfoData.knifeCriticLevel, "KnifeCriticLevel");
        }
        else
        {
            TMonoSingleton<AudioMgr>.S.PlaySoundShoot("Sound_Close");
            ShowNotEnoughCoinTip();
        }
    }

    void OnCutWidthBtnClicked()
    {
        if (m_PlayerInfoData.GetCoinNum() >= m_KnifeCriticValueController.GetUpgradeCost())
        {
                TMonoSingleton<AudioMgr>.S.PlaySoundShoot("Sound_LevelUp");
            m_PlayerInfoData.AddCoinNum(-m_KnifeCriticValueController.GetUpgradeCost());
            TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddCutWidthLevel();

            TSingleton<AchievementMgr>.S.OnUpgradeSkill(SkillType.CutWidth);
            ShowPopSkillPanel(SkillType.CutWidth);
            DataLogPropertyLevel(10, m_PlayerInfoData.knifeCutWidthLevel, "FoodSizeLevel");
        }
        else
        {
            TMonoSingleton<AudioMgr>.S.PlaySoundShoot("Sound_Close");
            ShowNotEnoughCoinTip();
        }
    }

    void OnCriticValueBtnClicked()
    {
        if (m_PlayerInfoData.GetCoinNum() >= m_KnifeCriticValueController.GetUpgradeCost())
        {
                TMonoSingleton<AudioMgr>.S.PlaySoundShoot("Sound_LevelUp");
            m_PlayerInfoData.AddCoinNum(-m_KnifeCriticValueController.GetUpgradeCost());
            TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddCriticValueLevel();

            TSingleton<AchievementMgr>.S.OnUpgradeSkill(SkillType.CriticValue);
            ShowPopSkillPanel(SkillType.CriticValue);
            DataLogPropertyLevel(10, m_PlayerInfoData.criticValueLevel, "CriticValueLevel");
        }
        else
        {
            TMonoSingleton<AudioMgr>.S.PlaySoundShoot("Sound_Close");
            ShowNotEnoughCoinTip();
        }
    }

    float m_LastShowPopSkillPanelTime = 0f;
    void ShowPopSkillPanel(SkillType skill)
    {
        if (NeedToShowPopSkillPanel(skill))
        {
            m_LastShowPopSkillPanelTime = Time.time;
            TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.PopSkillPanel, args : skill);
        }
    }

    bool NeedToShowPopSkillPanel(SkillType skill)
    {
        bool isTimeLargerThanCD = Time.time - m_LastShowPopSkillPanelTime > 50;
        
        bool isMoneyEnough = IsUpgradeLevelsMoneyEnough(skill);

        return isTimeLargerThanCD && !isMoneyEnough;
    }

    int GetSkillUpgradeCount(SkillType skillType)
    {
        int needLevelCount = 0;
        if (skillType == SkillType.CriticRate)
        {
            needLevelCount = 15;
        }
        else if (skillType == SkillType.CriticValue)
        {
            needLevelCount = 10;
        }
        else if (skillType == SkillType.FoodValue)
        {
            needLevelCount = 20;
        }
        else if (skillType == SkillType.KnifeSpeed)
        {
            needLevelCount = 2;
        }
        else if (skillType == SkillType.OfflineTime)
        {
            needLevelCount = 5;
        }
        else if (skillType == SkillType.GarageKit1 || skillType == SkillType.GarageKit2 || skillType == SkillType.GarageKit3
            || skillType == SkillType.GarageKit4 || skillType == SkillType.GarageKit5 || skillType == SkillType.GarageKit6
            || skillType == SkillType.GarageKit7 || skillType == SkillType.GarageKit8 )
        {
            needLevelCount = 20;
            if ((int)skillType == TMonoSingleton<BadgeMgr>.S.CurUnlockedIndex + 6)
            {
                needLevelCount = 10;
            }
        }

        return needLevelCount;
    }

    bool IsUpgradeLevelsMoneyEnough(SkillType skill)
    {
        double needMoney = 0;
        int needLevelCount = GetSkillUpgradeCount(skill);

        if (skill == SkillType.CriticRate)
        {
            int curCriticLevel = TSingleton<GameDataMgr>.S.GetPlayerInfoData().knifeCriticLevel;
            needMoney = TDKnifeCriticTable.GetUpgradeLevelsCost(curCriticLevel, curCriticLevel + needLevelCount);
        }
        else if (skill == SkillType.CriticValue)
        {
            int curCriticValueLevel = TSingleton<GameDataMgr>.S.GetPlayerInfoData().criticValueLevel;
            needMoney = TDCriticValueTable.GetUpgradeLevelsCost(curCriticValueLevel, curCriticValueLevel + needLevelCount);
        }
        else if (skill == SkillType.KnifeSpeed)
        {
            int curSpeedLevel = TSingleton<GameDataMgr>.S.GetPlayerInfoData().knifeSpeedLevel;
            needMoney = TDKnifeSpeedTable.GetUpgradeLevelsCost(curSpeedLevel, curSpeedLevel + needLevelCount);
        }
        else if (skill == SkillType.FoodValue)
        {
            int curValueLevel = TSingleton<GameDataMgr>.S.GetPlayerInfoData().foodValuelLevel;
            needMoney = TDFoodValueTable.GetUpgradeLevelsCost(curValueLevel, curValueLevel + needLevelCount);
        }
        else if (skill == SkillType.OfflineTime)
        {
            int currTimeLevel = TSingleton<GameDataMgr>.S.GetPlayerInfoData().offlineTimeLevel;
            needMoney = TDOfflineTimeTable.GetUpgradeLevelsCost(currTimeLevel, currTimeLevel + needLevelCount);
        }
        else if (skill == SkillType.GarageKit1)
        {
            int curKitLevel = TSingleton<GameDataMgr>.S.GetPlayerInfoData().garageKit1Level;
            needMoney = TDGarageKit1ConfigTable.GetUpgradeLevelsCost(curKitLevel, curKitLevel + needLevelCount);
        }
        else if (skill == SkillType.GarageKit2)
        {
            int curKitLevel = TSingleton<GameDataMgr>.S.GetPlayerInfoData().garageKit2Level;
            needMoney = TDGarageKit2ConfigTable.GetUpgradeLevelsCost(curKitLevel, curKitLevel + needLevelCount);
        }
        else if (skill == SkillType.GarageKit3)
        {
            int curKitLevel = TSingleton<GameDataMgr>.S.GetPlayerInfoData().garageKit3Level;
            needMoney = TDGarageKit3ConfigTable.GetUpgradeLevelsCost(curKitLevel, curKitLevel + needLevelCount);
        }
        else if (skill == SkillType.GarageKit4)
        {
            int curKitLevel = TSingleton<GameDataMgr>.S.GetPlayerInfoData().garageKit4Level;
            needMoney = TDGarageKit4ConfigTable.GetUpgradeLevelsCost(curKitLevel, curKitLevel + needLevelCount);
        }
        else if (skill == SkillType.GarageKit5)
        {
            int curKitLevel = TSingleton<GameDataMgr>.S.GetPlayerInfoData().garageKit5Level;
            needMoney = TDGarageKit5ConfigTable.GetUpgradeLevelsCost(curKitLevel, curKitLevel + needLevelCount);
        }
        else if (skill == SkillType.GarageKit6)
        {
            int curKitLevel = TSingleton<GameDataMgr>.S.GetPlayerInfoData().garageKit6Level;
            needMoney = TDGarageKit6ConfigTable.GetUpgradeLevelsCost(curKitLevel, curKitLevel + needLevelCount);
        }
        else if (skill == SkillType.GarageKit7)
        {
            int curKitLevel = TSingleton<GameDataMgr>.S.GetPlayerInfoData().garageKit7Level;
            needMoney = TDGarageKit7ConfigTable.GetUpgradeLevelsCost(curKitLevel, curKitLevel + needLevelCount);
        }
        else if (skill == SkillType.GarageKit8)
        {
            int curKitLevel = TSingleton<GameDataMgr>.S.GetPlayerInfoData().garageKit8Level;
            needMoney = TDGarageKit8ConfigTable.GetUpgradeLevelsCost(curKitLevel, curKitLevel + needLevelCount);
        }

        return TSingleton<GameDataMgr>.S.GetPlayerInfoData().GetCoinNum() >= needMoney;
    }

    void ShowNotEnoughCoinTip()
    {
        TMonoSingleton<UIMgr>.S.OpenPanel(UIID.ToastPanel, TDLanguageTable.Get("common_nogold"));
    }

    void PlayCoinRewardEffect(double coinNum, Vector3 pos, float scale = 1.0f, bool iscritic = false,float changeTime=0f)
    {
        GameObject effObj = TMonoSingleton<EffectMgr>.S.SpawnCoinReward(iscritic);
        effObj.transform.SetParent(transform.parent);
        CoinReward effect = effObj.GetComponent<CoinReward>();
        if (changeTime == 0)
        {
            effect.ShowCoinRewardEffect(pos, coinNum, scale, iscritic);
        }
        else
        {
            effect.ShowCoinRewardEffect(pos, coinNum,0.55f,iscritic,changeTime,0.55f);
        }
    }

    Sequence m_UpgradePrestigeTipTween;

    void ShowUpgradePrestigeTip()
    {
        int prestigeLevel = TSingleton<GameDataMgr>.S.GetPlayerInfoData().prestigeLevel;

        bool isShow;
        if (prestigeLevel >= 13)
        {
            isShow = false;
        }
        else
        {
            double curMoney = TSingleton<GameDataMgr>.S.GetPlayerInfoData().GetCoinNum();
            double requriedMoney = TDPrestigeConfigTable.GetUpgradeCost(prestigeLevel+1);
            if (curMoney < requriedMoney)
            {
                isShow = false;
            }
            else
            {
                isShow = true;
            }
        }

        if (m_UpgradePrestigeTipTween == null)
        {
            m_UpgradePrestigeTipTween = DOTween.Sequence();
            m_UpgradePrestigeTipTween.Append(m_UpgradePrestigeBtn.transform.DOScale(1.2f, 0.2f));
            m_UpgradePrestigeTipTween.Append(m_UpgradePrestigeBtn.transform.DOScale(1f, 0.2f));
            m_UpgradePrestigeTipTween.SetLoops(-1);
        }

        if (isShow)
        {
            if (!m_UpgradePrestigeTipTween.IsPlaying())
            {
                m_UpgradePrestigeTipTween.Restart();
            }
            TSingleton<HandTipMgr>.S.WaitToStartPrestigeBtnTip(m_UpgradePrestigeBtn.GetComponent<RectTransform>());
        }
        else
        {
            m_UpgradePrestigeBtn.transform.localScale = Vector3.one;
            if (m_UpgradePrestigeTipTween.IsPlaying())
            {
                m_UpgradePrestigeTipTween.Pause();
            }
        }
    }
    
    #endregion EventHandler

    /// <summary>
    /// current clicked count
    /// 当前点击的计数
    /// </summary>
    int m_CurClickCount = 0;

    // 计算点击上限数量
    void SetClickMaxCount()
    {
        int curPrestigeLevel = TSingleton<GameDataMgr>.S.GetPlayerInfoData().prestigeLevel;
        int clickRewardTime = m_PlayerInfoData.clickRewardTime;

        int valueFromX = 150 + clickRewardTime * 30;
        int valueFromP = 300 + (curPrestigeLevel - 1) * 100;

        m_MaxClickCount = Mathf.Min(valueFromX, valueFromP);
        float deriveValue = 0.8f;
        m_MaxClickCount = (int)(m_MaxClickCount * deriveValue);

        if (AbTestActor.IsInBoxSegmentTest())
        {
            m_MaxClickCount = 3*m_MaxClickCount;
        }
    }

    void RefreshClick()
    {
        m_CurClickCount++;

        m_ClickProgressBar.fillAmount = m_CurClickCount / (float)m_MaxClickCount;
        m_ClickProgressBar2.fillAmount = m_CurClickCount / (float)m_MaxClickCount;

        if (m_CurClickCount == m_MaxClickCount / 3 || m_CurClickCount == m_MaxClickCount * 2 / 3)
        {
            if (m_CurClickCount == m_MaxClickCount / 3)
            {
                m_CarrotImage1.gameObject.SetActive(false);
            }

            if (m_CurClickCount == m_MaxClickCount * 2 / 3)
            {
                m_CarrotIamge2.gameObject.SetActive(false);
            }

            ShowRandomRewardPanel();
        }
        else if (m_CurClickCount >= m_MaxClickCount)
        {
            m_CurClickCount = 0;
            TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.NineBoxPanel);
            m_CarrotImage1.gameObject.SetActive(true);
            m_CarrotIamge2.gameObject.SetActive(true);
            m_PlayerInfoData.AddClickRewardTime();

            SetClickMaxCount();
        }
    }

    public static void ShowRandomRewardPanel()
    {
        int rand = UnityEngine.Random.Range(0, 100);
        if (rand < 40)
        {
            if (AbTestActor.IsMoneyBoxChange())
            {
                TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.BoxRewardMoneyPanelNew);
            }
            else
            {
                TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.BoxRewardMoneyPanel);
            }
        }
        else if (rand < 70)
        {
                if (AbTestActor.IsWheelChange())
                {
                    TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.BoxWheelPanelNew);
                }
                else
                {
                    TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.BoxWheelPanel);
                }
        }
        else
        {
            bool noLockedItem = !TSingleton<GameDataMgr>.S.GetShopData().HaveLockedFood() && !TSingleton<GameDataMgr>.S.GetShopData().HaveLockedKnife();
            if (TSingleton<OnTrialMgr>.S.IsFoodOnTrial() || TSingleton<OnTrialMgr>.S.IsKnifeOnTrial() || noLockedItem)
            {
                if (AbTestActor.IsMoneyBoxChange())
                {
                    TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.BoxRewardMoneyPanelNew);
                }
                else
                {
                    TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.BoxRewardMoneyPanel);
                }
            }
            else
            {
                if (AbTestActor.IsTrialChange())
                {
                    TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.BoxTryNewPanelNew);
                }
                else
                {
                    TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.BoxTryNewPanel);
                }
            }
        }
    }

    void PlayClickBoxAnim(SkeletonGraphic skeleton, string animName, string endName)
    {
        var trackEntry = skeleton.AnimationState.SetAnimation(0, animName, false);
        trackEntry.Complete += (entry) =>
        {
            skeleton.AnimationState.SetAnimation(0, endName, false);
        };
    }
    void PlayMoneyBgAnim()
    {
        m_MoneySkeletonGraphic.gameObject.SetActive(true);
        m_MoneySkeletonGraphic.AnimationState.SetAnimation(0, "cool",false);
    }

    void GetClickReward(int rate,double reward)
    {
        if(rate==3)
        {
            rate = 2;
        }
        TMonoSingleton<CoinSpawnMgr>.S.StartSpawnCoins(rate);
        m_Mono.CallWithDelay(()=> {
            PlayMoneyBgAnim();
            TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddCoinNum(reward);
            ShowClickCoinNumTip(reward);
        }, 2f);
    }

    void GetBigBoxReward(double money,int diamond)
    {
        TMonoSingleton<CoinSpawnMgr>.S.StartSpawnCoinsAndDiamonds();
        m_Mono.CallWithDelay(() => {
            PlayMoneyBgAnim();
            TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddCoinNum(money);
            TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddDiamondNum(diamond);
            ShowClickCoinNumTip(money,diamond);
        }, 2f);
    }

    TextMeshProUGUI m_ClickRewardCoinNumText;
    TextMeshProUGUI m_ClickRewardDiamondNumText;
    void ShowClickCoinNumTip(double reward,int diamond=0)
    {
        m_AddClickCoinTipObj.SetActive(true);

        if(m_ClickRewardCoinNumText==null)
        {
             m_ClickRewardCoinNumText = m_AddClickCoinTipObj.GetComponentInChildren<TextMeshProUGUI>();
        }
        
        m_ClickRewardCoinNumText.text = "+" + StringHelper.MinifyFormat(reward);

        if(diamond>0)
        {
            m_AddClickDiamondTipObj.SetActive(true);
            if(m_ClickRewardDiamondNumText==null)
            {
                m_ClickRewardDiamondNumText = m_AddClickDiamondTipObj.GetComponentInChildren<TextMeshProUGUI>();
            }
            m_ClickRewardDiamondNumText.text = "+"+diamond;
        }

        m_Mono.CallWithDelay(() =>
        {
            m_AddClickCoinTipObj.SetActive(false);
            m_AddClickDiamondTipObj.SetActive(false);
            m_MoneySkeletonGraphic.gameObject.SetActive(false);
        }, 1.5f);
    }
    void DataLogPropertyLevel(int delta, int level, string name)
    {
        if (level % delta == 0)
        {
            TMonoSingleton<DataAnalysisMgr>.S.CustomEvent(name, "p" + m_PlayerInfoData.prestigeLevel + "-" + level);
        }
    }

    void RefrshBuffUI()
    {
        m_BuffMaskImg.fillAmount = 1f - TSingleton<DailyBuffMgr>.S.GetBuffProgress;
        if (TSingleton<DailyBuffMgr>.S.GetBuffProgress < 1f)
        {
            m_BuffTipText.text = string.Format(TDLanguageTable.Get("dailybuff_lefttip"), TSingleton<DailyBuffMgr>.S.GetLeftAdCount);
        }
        else
        {
            m_BuffTipText.text = TSingleton<DailyBuffMgr>.S.GetBuffContent;
        }
    }

    public void On_TouchStart(HedgehogTeam.EasyTouch.Gesture gesture)
    {
        TMonoSingleton<EffectMgr>.S.ShowUIEffectInPanel("ClickEffect"
                , m_Canvas.worldCamera.ScreenToWorldPoint(gesture.startPosition), 0.5f, this.transform);
    }

    public void On_TouchDown(HedgehogTeam.EasyTouch.Gesture gesture)
    {
    }

    public void On_TouchUp(HedgehogTeam.EasyTouch.Gesture gesture)
    {
    }

    public void On_Swipe(HedgehogTeam.EasyTouch.Gesture gesture)
    {
    }

    public void On_Drag(HedgehogTeam.EasyTouch.Gesture gesture, bool isTouchStartFromUI)
    {
    }

    public void On_LongTap(HedgehogTeam.EasyTouch.Gesture gesture)
    {
    }
}
