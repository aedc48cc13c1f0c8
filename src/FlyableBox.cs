/*
 * Implements a tappable reward box that drifts along a random zig-zag path and, if tapped in
 * flight, offers a rewarded ad that pays out coins or diamonds. Fly sets the box type, rolls the
 * reward and starts a 30-second path tween built from GetWayPoints. Start picks the Spine loop and
 * wires the button. A tap during flight runs OpenBox, which stops the tween, hides the box, and
 * then either shows an ad whose result reaches OnAdComplete or destroys the box at once.
 * FlyBoxTimerObserver is a separate one-second timer observer that counts ticks and runs a stored
 * action when the timer finishes.
 */
using Ixberex;
using System;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using DG.Tweening;

namespace SydaTia.Game
{
    public class FlyableBox : MonoBehaviour
    {
        /// <summary>
        /// Taps open the box only while m_IsFlying is true, and OpenBox disables the button so
        /// later taps are ignored.
        /// </summary>
        [SerializeField]
        Button m_Btn;
        [SerializeField]
        SkeletonGraphic m_Spine;

        Tweener m_MoveTween;

        bool m_IsFlying = false;
        /// <summary>
        /// Defaults to Coin, so a box that Fly never gave a type acts as a coin box.
        /// </summary>
        FlyBoxType m_FlyBoxType = FlyBoxType.Coin;

        string m_RewardId;
        /// <summary>
        /// Rolled in Fly. It is shown in the reward panel and credited by that panel's action in
        /// OnAdComplete.
        /// </summary>
        double m_RewardCount;

        void Start()
        {
            m_Btn.onClick.AddListener(()=> {
                if (m_IsFlying)
                {
                    OpenBox();
                }
            });

            // Start reads m_FlyBoxType, so the diamond animation plays only if Fly set the type
            // before Start ran.
            if (m_FlyBoxType == FlyBoxType.Coin)
            {
                m_Spine.AnimationState.SetAnimation(0, "animation", true);
            }
            else
            {
                m_Spine.AnimationState.SetAnimation(0, "animation2", true);
            }
        }

        void HandleEvent(int id, params object[] param) { }

        /// <summary>
        /// Hides the box at once. If an ad is ready, the inactive object is kept so that
        /// OnAdComplete can grant the reward and destroy it. Otherwise the box is destroyed here
        /// with no reward.
        /// </summary>
        void OpenBox()
        {
            // Killing the tween keeps its OnComplete from destroying the box while the ad is
            // playing.
            if (m_MoveTween !=null)
            {
                m_MoveTween.Kill();
            }

            m_Btn.enabled = false;

            gameObject.SetActive(false);

            string adName;
            if (m_FlyBoxType == FlyBoxType.Coin)
            {
                adName = "ADFlyBoxGold";
            }
            else
            {
                adName = "ADFlyBoxDiamond";
            }

            if (TSingleton<AdsMgrExtend>.S.AdsIsReadyByName())
            {
                TMonoSingleton<AudioMgr>.S.PlaySound("Sound_ButtonClick");
                AdDisplayer.Builder()
                    .SetForceShow(true)
                    .SetOnAdShowResultCallback(OnAdComplete)
                    .SetPlacementID("MainReward")
                    .Show(adName);
                return;
            }

            Destroy(gameObject);
        }

        /// <summary>
        /// Grants nothing unless the ad both showed and rewarded. On success it raises the daily
        /// and lifetime ad counters, then opens a top panel. The currency is added inside the
        /// action passed to that panel, not directly here. The box is destroyed whatever the
        /// result.
        /// </summary>
        void OnAdComplete(bool isShowSuccess, bool isRewardSuccess, bool isClick, string rewardId)
        {
            if (isShowSuccess && isRewardSuccess)
            {
                TSingleton<DailyBuffMgr>.S.AddAdCount(1);
                //记录广告次数
                TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddTotalWatchADCount(1);
                
                if (m_FlyBoxType == FlyBoxType.Diamond)
                {
                    TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.EffectActivePanel,null, new ConfirmPanelData(
                        "", "effect_active_diamond", TDLanguageTable.Get("effect_active_diamond_title"),
                        string.Format(TDLanguageTable.Get("effect_active_diamond_detail"), m_RewardCount),
                        "",
                        () =>
                        {
                            // The diamond roll is a whole number from Random.Range(5, 10), so the
                            // int cast loses nothing; for example 7.0 becomes 7.
                            TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddDiamondNum((int)m_RewardCount);
                        },null
                        ));
                }
                else
                {
                    TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.EffectActivePanel, null, new ConfirmPanelData(
                        "", "effect_active_gold", TDLanguageTable.Get("effect_active_gold_title"),
                        string.Format(TDLanguageTable.Get("effect_active_gold_detail"), StringHelper.MinifyFormat(m_RewardCount)),
                        "",
                        () =>
                        {
                            TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddCoinNum(m_RewardCount);
                        },null
                        ));
                }
            }
            Destroy(gameObject);

        }

        /// <summary>
        /// The tween completion, the no-ad path of OpenBox and OnAdComplete all end in Destroy, so
        /// listeners learn here that the box is gone.
        /// </summary>
        void OnDestroy()
        {
            TSingleton<EventSystem>.S.Send(EventID.OnFlyBoxDestroyed);
        }

        /// <summary>
        /// Diamond boxes roll an int from 5 to 9. Coin boxes multiply four values: the food-value
        /// cut value, the prestige factor, an int roll from 120 to 209, and 10. For example, cut
        /// value 2, factor 3 and roll 150 give 2 × 3 × 150 × 10 = 9000 coins.
        /// </summary>
        public void Fly(string id,FlyBoxType type)
        {
            m_FlyBoxType = type;
            if (m_FlyBoxType == FlyBoxType.Diamond)
            {
                m_RewardCount = UnityEngine.Random.Range(5, 10);
                TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("FlyableDiamond");
            }
            else
            {
                double cutValue = TDFoodValueTable.GetCutValue(TSingleton<GameDataMgr>.S.GetPlayerInfoData().foodValuelLevel);
                int factor = TDPrestigeConfigTable.GetFactor(TSingleton<GameDataMgr>.S.GetPlayerInfoData().prestigeLevel);
                m_RewardCount = cutValue * factor * UnityEngine.Random.Range(120, 210) * 10d;
                TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("FlyableGold");
            }
            m_IsFlying = true;
            m_RewardId = id;

            Vector3[] path = GetWayPoints();
            // Moves in local space through the waypoints over 30 seconds, at constant speed, on a
            // Catmull-Rom curve. If the path ends without a tap, the flag is cleared and the box
            // is destroyed unclaimed.
            m_MoveTween = GetComponent<RectTransform>().DOLocalPath(path, 30f, PathType.CatmullRom).
                SetEase(Ease.Linear).OnComplete(()=> {
                    m_IsFlying = false;
                    m_MoveTween = null;
                    Destroy(gameObject);
                });
        }
        private int m_WayPointCount = 8;

        /// <summary>
        /// Points alternate sides: even indices take x between -Screen.width/2 and -Screen.width/3,
        /// and odd indices use the positive bounds. The first half of the points descends from the
        /// top edge and the rest climb back. With 8 points and a height of 1920, the y values are
        /// 960, 480, 0, -480, -960, 0, 480, 960.
        /// </summary>
        Vector3[] GetWayPoints()
        {
            Vector3[] result = new Vector3[m_WayPointCount];
            for (int i = 0; i < m_WayPointCount;++i) {
                Vector3 vec;

                float x = 0 ;

                if (i % 2 == 0)
                {
                    x = UnityEngine.Random.Range(-Screen.width / 2, -Screen.width / 3);
                }
                else
                {
                    x = UnityEngine.Random.Range(Screen.width / 2, Screen.width / 3);
                }
                

                if (i <= m_WayPointCount/2)
                {
                    vec = new Vector3(x, Screen.height / 2 - i * (float)Screen.height / (m_WayPointCount / 2f), 0);
                }
                else
                {
                    // The extra quarter height makes the climb start at the middle of the screen
                    // instead of repeating the bottom point.
                    vec = new Vector3(x, -Screen.height / 2 + (i- m_WayPointCount/2) * (float)Screen.height / (m_WayPointCount / 2f) + Screen.height/4, 0);
                }
                result[i] = vec;
            }
            return result;
        }

        public enum FlyBoxType
        {
            Coin =0,
            Diamond
        }

    }

    /// <summary>
    /// Tracks a timer with a one-second interval, counting its ticks and firing the action given to
    /// SetOnFinishAction when the timer finishes.
    /// </summary>
    public class FlyBoxTimerObserver : ITimeObserver
    {
        int m_TickCount = 0;
        int m_TotalSecs;
        Action m_OnTimeReach;

        public FlyBoxTimerObserver(int total)
        {
            m_TotalSecs = total;
        }

        public int GetTickCount()
        {
            return m_TickCount;
        }

        public int GetTickInterval()
        {
            return 1;
        }

        public int GetTotalSeconds()
        {
            return m_TotalSecs;
        }

        /// <summary>
        /// The count is reset before the action runs, so an action that restarts the timer begins
        /// from zero.
        /// </summary>
        public void OnFinished()
        {
            m_TickCount = 0;
            if (m_OnTimeReach != null)
            {
                m_OnTimeReach();
            }
        }

        public void OnPause()
        {
            
        }

        public void OnResume()
        {
            
        }

        public void OnStart()
        {
            
        }

        /// <summary>
        /// The count argument is ignored; each call adds one.
        /// </summary>
        public void OnTick(int count)
        {
            m_TickCount++;
        }

        public bool ShouldRemoveWhenAreaChanged()
        {
            return true;
        }

        public void SetOnFinishAction(Action ac)
        {
            m_OnTimeReach = ac;
        }

        public void SetTotalSec(int total)
        {
            m_TotalSecs = total;
        }
    }
}
