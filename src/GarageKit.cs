/*
 * Runs a garage building that pays out coins on a timer and plays a Spine appear-then-idle
 * animation. Start reads the coin value and cooldown for the current skill level, caches the
 * building's on-screen position and registers for skill level-ups, which re-read those values.
 * Each time the accumulated time passes the current interval, Update adds coins to the player
 * data. It then sends an event with the amount and the cached UI position for display. OnDestroy
 * removes the event registration.
 */
using Ixberex;
using UnityEngine;
using Spine.Unity;
using Spine;
using System;
using System.Reflection;

namespace SydaTia.Game
{
    public class GarageKit : MonoBehaviour
    {
        [SerializeField]
        private SkeletonAnimation m_Spine;
        /// <summary>
        /// Selects both the skill whose level is read and the config table that is looked up.
        /// </summary>
        private int m_GarageIndex = 1;
        private float m_SpawnCoinInterval = 3;
        private float m_SpawnCoinTime;
        private float m_SpawnCoinInitInterval = 3;
        private double m_CoinNum = 100f;
        private string m_StartAnimName = "appear";
        private string m_IdleAnimName = "idle";
        private Vector3 m_PosInUI;
        /// <summary>
        /// Call this before Start, since Start reads the index. A later call takes effect only on
        /// the next skill level-up.
        /// </summary>
        public void SetGarageIndex(int index)
        {
            m_GarageIndex = index;
        }
        void Start()
        {
            RefreshInterval();
            // Computed only once, so moving the building later does not change where its coin
            // popup appears.
            m_PosInUI = PosTools.ConvertWorldToUIPos(transform.position, GameObject.FindObjectOfType<UIRoot>().rootCanvas);
            RefreshParam();
            RegisterEvents();
            PlayAnim(m_StartAnimName, false, ()=> {
                PlayAnim(m_IdleAnimName, true);
            });
        }

        private void RefreshInterval()
        {
            // Only the first payout gets this jitter. With the default of 3 it fires after 2 to 4
            // seconds, and Update then resets the interval to the plain cooldown.
            m_SpawnCoinInterval = m_SpawnCoinInitInterval + UnityEngine.Random.Range(-1f, 1f);
        }
        private void Update()
        {
            m_SpawnCoinTime += Time.deltaTime;
            if(m_SpawnCoinTime > m_SpawnCoinInterval)
            {
                // Reset before SpawnCoinEffect, so the payout is scaled by the configured cooldown
                // rather than the jittered first interval.
                m_SpawnCoinInterval = m_SpawnCoinInitInterval;
                m_SpawnCoinTime = 0;
                SpawnCoinEffect();
            }
        }
        private void OnDestroy()
        {
            UnRegisterEvents();
        }
        private void SpawnCoinEffect()
        {
            // Payout is the coin value times the interval; e.g. a coin value of 5 with a 3-second
            // cooldown pays 15.
            double coinNum = m_CoinNum * m_SpawnCoinInterval;
            TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddCoinNum(coinNum);
            TSingleton<EventSystem>.S.Send((int)EventID.OnShowGarageKitCoinNum, coinNum, m_PosInUI);
        }
       
        private void RegisterEvents()
        {
            TSingleton<EventSystem>.S.Register((int)EventID.OnSkillLevelUp, HandleEvent);
        }
        private void UnRegisterEvents()
        {
            TSingleton<EventSystem>.S.UnRegister((int)EventID.OnSkillLevelUp, HandleEvent);
        }
        private void HandleEvent(int id, params object[] param)
        {
            switch (id)
            {
                case (int)EventID.OnSkillLevelUp:
                    RefreshParam();
                    break;
                default:
                    return;
            }
        }
        private void RefreshParam()
        {
            // The cast applies before the addition, so garage index 1 maps to the skill with enum
            // value 7, index 2 to 8, and so on.
            SkillType skillType = (SkillType)m_GarageIndex + 6;
            int level = TSingleton<GameDataMgr>.S.GetPlayerInfoData().GetSkillLevel(skillType);
            string tableName = "TDGarageKit" + m_GarageIndex + "ConfigTable";
            // Found by name through reflection; e.g. index 1 gives
            // SydaTia.Game.TDGarageKit1ConfigTable. The class must expose static GetCoinValue and
            // GetCDTime methods that take the level, and their boxed results must be exactly
            // double and int.
            Type configType = System.Type.GetType("SydaTia.Game." + tableName);
            double coinValue = (double)configType.GetMethod("GetCoinValue").Invoke(null, new object[] { level });
            int cdTime = (int)configType.GetMethod("GetCDTime").Invoke(null, new object[] { level });
            m_CoinNum = coinValue;
            m_SpawnCoinInitInterval = cdTime;
        }

        private void PlayAnim(string name,bool loop, Action callback = null)
        {
           // Replaces whatever plays on track 0. The callback is attached only for non-looping
           // animations, which is how Start chains appear into a looping idle.
           TrackEntry entry =  m_Spine.AnimationState.SetAnimation(0, name, loop);
            if(!loop && callback != null)
            {
                entry.Complete +=  (TrackEntry trackEntry) => {
                    callback (); 
                };
            }
        }
    }
}
