using System;
using System.Collections;
using Ixberex;
using UnityEngine;
using DG.Tweening;

namespace SydaTia.Game
{
    public class GameplayMgr : TMonoSingleton<GameplayMgr>
    {
        [SerializeField]
        Transform m_EntityRoot;
        public Transform EntityRoot
        {
            get { return m_EntityRoot; }
            set { m_EntityRoot = value; }
        }

        //每分钟计时器
        int m_GameplayMinuteTimer = 0;
        //每秒钟计时器
        int m_GameplaySecTimer = -1;

        #region GAMEPLAY_LIFECYCLE
        /// <summary>
        /// 初始化
        /// </summary>
        public void InitGameplay(Action callback)
        {
            StartCoroutine(Init(callback));
        }

        private IEnumerator Init(Action callback)
        {
            TSingleton<GameDataMgr>.S.Init();

            TSingleton<EventSystem>.S.Send(EventID.OnUpdateLoadProgress, 0.2f);
            yield return null;

            TMonoSingleton<EffectMgr>.S.Init();
            TSingleton<EventSystem>.S.Send(EventID.OnUpdateLoadProgress, 0.2f);
            yield return null;

            TSingleton<EventSystem>.S.Send(EventID.OnUpdateLoadProgress, 0.2f);
            yield return null;

            TMonoSingleton<AudioMgr>.S.OnSingletonInit();

            TSingleton<EventSystem>.S.Register(EngineEventID.OnApplicationQuit, ApplicationQuit);
#if !UNITY_EDITOR
            TSingleton<EventSystem>.S.Register(EngineEventID.OnApplicationPauseChange, OnGamePauseChange);
            TSingleton<EventSystem>.S.Register(EngineEventID.OnApplicationFocusChange, OnGameFocusChange);
#endif

            #region 玩法相关
            GameMgr.S.StartGuide();

            TSingleton<GuideObjectMgr>.S.Init();

            TSingleton<LanuageHelper>.S.Init();

            TSingleton<OfflineTimeMgr>.S.Init();
            
            if (AbTestActor.IsInGarageSystemTest())
            {
                TMonoSingleton<UIMgr>.S.OpenPanel(UIID.GarageHomePanel);
            }
            else
            {
                TMonoSingleton<UIMgr>.S.OpenPanel(UIID.MainGamePanel);
            }

            TSingleton<CustomEventHelper>.S.Init();

            InstantiateCoinSpawnMgr();

            #endregion

            TSingleton<EventSystem>.S.Send(EventID.OnUpdateLoadProgress, 0.2f);
            yield return null;

            TMonoSingleton<UIMgr>.S.ClosePanelAsUIID(UIID.LogoPanel);

            TSingleton<TimeUpdateMgr>.S.Start();

            TSingleton<InputMgr>.S.Init();

            TSingleton<WorldController>.S.Init();

            //如果有重大事项需要之后才触发的放这里
            callback();

            TSingleton<MusicMgr>.S.PlayBgMusic();

            TSingleton<AchievementMgr>.S.Init();
            TSingleton<AchievementToastMgr>.S.Init();

            TSingleton<HandTipMgr>.S.Init();
        }

        private void InstantiateCoinSpawnMgr()
        {
            var prefab = ResLoader.Allocate("CoinSpawnMgr").LoadSync("CoinSpawnerMgr");
            var go = Instantiate(prefab, m_EntityRoot) as GameObject;
            var coinSpawnMgr = go.GetComponent<CoinSpawnMgr>();
            coinSpawnMgr.Init();
        }

        private void OnGamePauseChange(int key, params object[] args)
        {
            var isPaused = (bool)args[0];
            if (!isPaused)
            {
                TSingleton<TimeUpdateMgr>.S.Resume();
                return;
            }
            TSingleton<TimeUpdateMgr>.S.Pause();
        }

        private void OnGameFocusChange(int key, params object[] args)
        {
            var focus = (bool)args[0];
            if (!focus) {
                TSingleton<GameDataMgr>.S.Save();
            }
        }

        void ApplicationQuit(int key, params object[] args)
        {
        }
        #endregion

        #region TICKS
        private void Update()
        {
            TSingleton<WorldController>.S.Update();
            TSingleton<HandTipMgr>.S.Update();

#if UNITY_EDITOR
            if (Input.GetKeyDown(KeyCode.G))
            {
                TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddCoinNum(1e+100);
            }
#endif
        }

        private void FixedUpdate()
        {
            TSingleton<WorldController>.S.FixedUpdate();
        }
        #endregion      

    }
}
