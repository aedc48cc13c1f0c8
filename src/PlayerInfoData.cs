/*
 * Holds the player's saved progress: coin balance per bank, diamonds, skill and garage-kit levels,
 * prestige and several counters. Coins are kept twice. They are stored as invariant-culture
 * strings in coinNumStrList, one per bank, and the current bank's balance, chosen by countryId, is
 * held as the double m_CoinNum. So either SetDefaultValue (new save) or a loaded list must come
 * before Init, which parses that entry. Most mutators add, clamp, send an EventSystem event so
 * listeners refresh, and call SetDataDirty. Prestige resets skills to 1 and kits to 0, and a kit
 * level of 0 reads as locked.
 */
using Ixberex;
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

namespace SydaTia.Game
{
    /// <summary>
    /// 玩家数据
    /// </summary>
    public class PlayerInfoData : DataDirtyHandler
    {
        /// <summary>
        /// Indexed by countryId - 1. Each entry is a double written with the invariant culture, so
        /// it parses the same under any locale.
        /// </summary>
        public List<string> coinNumStrList = new List<string>();           // 玩家获得的各种砖石银行数据

        /// <summary>
        /// 1-based: every read and write of coinNumStrList subtracts one, so the value must point
        /// at an existing entry for Init, SetCoinNum and AddCoinNum to index it.
        /// </summary>
        public int countryId; // 玩家当前在那个砖石银行
        public int diamondCount; // 点券数量
        public int level; // 等级
        /// <summary>
        /// Stored as a string holding an integer; SetLastPlayTime parses it with long.Parse, so it
        /// must stay numeric.
        /// </summary>
        public string lastPlayTime; // 上一次游玩的时间
        /// <summary>
        /// Kit levels: 0 means locked (the value prestige sets), and each AddGarageKitNLevel keeps
        /// its level between 1 and that kit table's count minus one.
        /// </summary>
        public int garageKit1Level; // cook kit
        public int garageKit2Level; // logistic kit
        public int garageKit3Level; // supply kit
        public int garageKit4Level; // workers kit
        public int garageKit5Level; // hp1 kit
        public int garageKit6Level; // hp2 kit
        public int garageKit7Level; // hp3 kit
        public int garageKit8Level; // hp4 kit

        /// <summary>
        /// Grows only by positive AddCoinNum deltas; spending and SetCoinNum leave it unchanged.
        /// </summary>
        public double totalGetCoinNum; // 玩家获得的总的砖石数

        /// <summary>
        /// Working copy of the current bank's coins; AddCoinNum and SetCoinNum write it back to
        /// coinNumStrList so it is saved.
        /// </summary>
        private double m_CoinNum; // 砖石数量
        private PlayerInfoTimeObserver m_TimeObserver;
        private float m_LastSendEventTime;
        /// <summary>
        /// Skill levels start at 1, and each Add method clamps its level to its own upper bound.
        /// </summary>
        public int offlineTimeLevel = 1; // 离线存储时间技能
        public int foodValuelLevel = 1; // 香料技能
        public int criticValueLevel = 1; // 爆伤技能
        public int knifeCriticLevel = 1; // 暴击技能
        public int knifeEnduranceLevel = 1; // 刀耐久度
        public int knifeSpeedLevel = 1; // 刀速度
        public int knifeCutWidthLevel = 1; // 刀宽度
        /// <summary>
        /// Grows only when a positive AddDiamondNum delta leaves the balance at or above zero.
        /// </summary>
        public int totalGetDiamond; // 点券总数
        public int clickRewardTime; // 刀可点击赚钱的次数
        public int totalWatchADCount; // 观看广告的次数

        public int prestigeLevel = 1; // 声望

        /// <summary>
        /// The eight kit levels in kit order, filled by Init; IsGarageKitUnlocked refreshes one
        /// slot before reading it, so it needs Init to have run.
        /// </summary>
        List<int> garageKitLevels = new List<int>();

        /// <summary>
        /// Prepares a new save: a single coin entry "0" for bank 1, so Init finds index 0.
        /// </summary>
        public void SetDefaultValue()
        {
            for (int i = 0; i < 1; i++)
            {
                coinNumStrList.Add(0.ToString());
            }

            m_CoinNum = 0;
            countryId = 1; // coin bank default
            diamondCount = 0;
            level = 1;
            lastPlayTime = "0";

            SetDataDirty();
        }

        public void Init()
        {
            // Needs coinNumStrList to hold an entry for countryId; with the defaults, countryId 1
            // reads entry 0.
            m_CoinNum = double.Parse(coinNumStrList[countryId - 1], CultureInfo.InvariantCulture);

            // Registers a new time observer with the TimeUpdateMgr singleton on each call.
            m_TimeObserver = new PlayerInfoTimeObserver();
            TSingleton<TimeUpdateMgr>.S.AddObserver(m_TimeObserver);
            
            // These three assignments run on every Init and replace whatever levels were loaded.
            offlineTimeLevel = 81; // 离线金币设定为81级
            criticValueLevel = 1; // 暴击爆伤设定为1级，跟多倍速
            knifeSpeedLevel = 1; // 刀速为1，跟速度爆伤牛角有关
            
            SetDataDirty();
            
            // Order matters: slot i holds kit i + 1, and IsGarageKitUnlocked relies on that.
            garageKitLevels.Add(garageKit1Level);
            garageKitLevels.Add(garageKit2Level);
            garageKitLevels.Add(garageKit3Level);
            garageKitLevels.Add(garageKit4Level);
            garageKitLevels.Add(garageKit5Level);
            garageKitLevels.Add(garageKit6Level);
            garageKitLevels.Add(garageKit7Level);
            garageKitLevels.Add(garageKit8Level);
        }

        // 重设金币数量
        public void SetCoinNum(double num)
        {
            // Replaces the balance outright; unlike AddCoinNum it neither adds to totalGetCoinNum
            // nor floors negatives.
            m_CoinNum = num;
            coinNumStrList[countryId - 1] = m_CoinNum.ToString(CultureInfo.InvariantCulture);
            TSingleton<EventSystem>.S.Send(EventID.OnAddCoinNum);
            SetDataDirty();
        }

        // 获取金币数量
        public double GetCoinNum()
        {
            return m_CoinNum;
        }

        // 获取点券数量
        public int GetDiamondNum()
        {
            return diamondCount;
        }

        // 添加金币数量
        public void AddCoinNum(double delta)
        {
            // A debit larger than the balance is logged and then floored at zero below. For
            // example, balance 50 and delta -80 logs "50/-80/", gives -30 and stores 0.
            if (m_CoinNum < -delta)
            {
                Log.e(m_CoinNum + "/" + delta + "/");
            }

            // Only income counts toward the lifetime total and the achievement check.
            if (delta > 0)
            {
                totalGetCoinNum += delta;
                TSingleton<AchievementMgr>.S.OnGetCoin();
            }

            m_CoinNum += delta;
            if (m_CoinNum < 0)
            {
                m_CoinNum = 0;
            }

            // Writes the new balance back into the current bank's string entry so it is saved.
            coinNumStrList[countryId - 1] = m_CoinNum.ToString(CultureInfo.InvariantCulture);
            m_LastSendEventTime = Time.time;
            TSingleton<EventSystem>.S.Send(EventID.OnAddCoinNum);
            SetDataDirty();
        }

        // 添加点券数量
        public void AddDiamondNum(int delta)
        {
            // Results below zero are set to 0, e.g. 10 with delta -20 gives 0. With 10 and delta 5
            // the count becomes 15 and totalGetDiamond grows by 5.
            diamondCount += delta;
            if (diamondCount < 0)
            {
                diamondCount = 0;
            }
            else if (delta > 0)
            {
                totalGetDiamond += delta;
            }

            TSingleton<EventSystem>.S.Send(EventID.OnAddDiamondNum);
            SetDataDirty();
        }

        public void AddTotalWatchADCount(int deltaNum = 1)
        {
            totalWatchADCount += deltaNum;
            TSingleton<EventSystem>.S.Send(EventID.OnWatchNewAD);
            SetDataDirty();
        }

        // 设置上一次游玩时间
        public void SetLastPlayTime(string time)
        {
            // Only moves forward: a time not greater than the stored one is ignored and nothing is
            // marked dirty. Both strings must parse as long, or long.Parse throws.
            if (long.Parse(time) > long.Parse(lastPlayTime))
            {
                lastPlayTime = time;
                SetDataDirty();
            }
        }

        // 离线存储时间前进一级
        public void AddOfflineLevel(int deltaLevel = 1)
        {
            offlineTimeLevel += deltaLevel;
            // Clamped to 1..2000 after adding, so a large negative delta leaves level 1.
            offlineTimeLevel = Mathf.Clamp(offlineTimeLevel, 1, 2000);
            TSingleton<EventSystem>.S.Send(EventID.OnSkillLevelUp, SkillType.OfflineTime);
            SetDataDirty();
        }

        public void SetClickRewardTime(int value)
        {
            this.clickRewardTime = value;
            SetDataDirty();
        }

        // 玩家可点击获得金币的次数增加
        public void AddClickRewardTime(int delta = 1)
        {
            // Floored at 0, so a negative delta cannot leave a negative count.
            clickRewardTime += delta;
            if (clickRewardTime < 0)
            {
                clickRewardTime = 0;
            }

            SetDataDirty();
        }

        // 香料技能前进一级
        public void AddFoodValueLevel(int deltaLevel = 1)
        {
            foodValuelLevel += deltaLevel;
            foodValuelLevel = Mathf.Clamp(foodValuelLevel, 1, 2500);
            TSingleton<EventSystem>.S.Send(EventID.OnSkillLevelUp, SkillType.FoodValue);
            SetDataDirty();
        }

        // 暴击爆伤技能前进一级
        public void AddCriticValueLevel(int deltaLevel = 1)
        {
            criticValueLevel += deltaLevel;
            criticValueLevel = Mathf.Clamp(criticValueLevel, 1, 1500);
            TSingleton<EventSystem>.S.Send(EventID.OnSkillLevelUp, SkillType.CriticValue);
            SetDataDirty();
        }

        // 暴击技能前进一级
        public void AddKnifeCriticLevel(int deltaLevel = 1)
        {
            knifeCriticLevel += deltaLevel;
            knifeCriticLevel = Mathf.Clamp(knifeCriticLevel, 1, 1500);
            TSingleton<EventSystem>.S.Send(EventID.OnSkillLevelUp, SkillType.CriticRate);
            SetDataDirty();
        }

        // 刀耐久度技能前进一级
        public void AddKnifeEnduranceLevel(int deltaLevel)
        {
            // Unlike the other skill methods, sends no OnSkillLevelUp event and has no default
            // delta.
            knifeEnduranceLevel += deltaLevel;
            knifeEnduranceLevel = Mathf.Clamp(knifeEnduranceLevel, 1, 2000);
            SetDataDirty();
        }

        // 刀速度技能前进一级
        public void AddKnifeSpeedLevel(int deltaLevel = 1)
        {
            knifeSpeedLevel += deltaLevel;
            // Capped at 50, well below the other skill caps.
            knifeSpeedLevel = Mathf.Clamp(knifeSpeedLevel, 1, 50);
            TSingleton<EventSystem>.S.Send(EventID.OnSkillLevelUp, SkillType.KnifeSpeed);
            SetDataDirty();
        }

        // 切口宽度技能前进一级
        public void AddCutWidthLevel(int deltaLevel = 1)
        {
            knifeCutWidthLevel += deltaLevel;
            knifeCutWidthLevel = Mathf.Clamp(knifeCutWidthLevel, 1, 200);
            TSingleton<EventSystem>.S.Send(EventID.OnSkillLevelUp, SkillType.CutWidth);
            SetDataDirty();
        }

        public void AddGarageKit1Level(int deltaLevel)
        {
            garageKit1Level += deltaLevel;
            // Because of the lower bound of 1, any call leaves the kit unlocked. For example, from
            // 0 with delta 1 the level becomes 1 and the unlock event for kit 1 follows; with a
            // table count of 11 the level cannot pass 10.
            garageKit1Level = Mathf.Clamp(garageKit1Level, 1, TDGarageKit1ConfigTable.count - 1);
            TSingleton<EventSystem>.S.Send(EventID.OnSkillLevelUp, SkillType.GarageKit1);
            // Fires whenever the clamped level equals 1, so a call that leaves the level at 1
            // sends the unlock event again.
            if (garageKit1Level==1)
            {
                TSingleton<EventSystem>.S.Send(EventID.OnGarageKitUnlock, 1);
            }
            SetDataDirty();
        }
        /// <summary>
        /// Same steps as kit 1, using the kit 2 table, skill type and unlock index 2; kits 3 to 8
        /// below repeat this with their own numbers.
        /// </summary>
        public void AddGarageKit2Level(int deltaLevel)
        {
            garageKit2Level += deltaLevel;
            garageKit2Level = Mathf.Clamp(garageKit2Level, 1, TDGarageKit2ConfigTable.count - 1);
            TSingleton<EventSystem>.S.Send(EventID.OnSkillLevelUp, SkillType.GarageKit2);
            if (garageKit2Level==1)
            {
                TSingleton<EventSystem>.S.Send(EventID.OnGarageKitUnlock, 2);
            }
            SetDataDirty();
        }
        public void AddGarageKit3Level(int deltaLevel)
        {
            garageKit3Level += deltaLevel;
            garageKit3Level = Mathf.Clamp(garageKit3Level, 1, TDGarageKit3ConfigTable.count - 1);
            TSingleton<EventSystem>.S.Send(EventID.OnSkillLevelUp, SkillType.GarageKit3);
            if (garageKit3Level==1)
            {
                TSingleton<EventSystem>.S.Send(EventID.OnGarageKitUnlock, 3);
            }
            SetDataDirty();
        }
        public void AddGarageKit4Level(int deltaLevel)
        {
            garageKit4Level += deltaLevel;
            garageKit4Level = Mathf.Clamp(garageKit4Level, 1, TDGarageKit4ConfigTable.count - 1);
            TSingleton<EventSystem>.S.Send(EventID.OnSkillLevelUp, SkillType.GarageKit4);
            if (garageKit4Level==1)
            {
                TSingleton<EventSystem>.S.Send(EventID.OnGarageKitUnlock, 4);
            }
            SetDataDirty();
        }
        public void AddGarageKit5Level(int deltaLevel)
        {
            garageKit5Level += deltaLevel;
            garageKit5Level = Mathf.Clamp(garageKit5Level, 1, TDGarageKit5ConfigTable.count - 1);
            TSingleton<EventSystem>.S.Send(EventID.OnSkillLevelUp, SkillType.GarageKit5);
            if (garageKit5Level==1)
            {
                TSingleton<EventSystem>.S.Send(EventID.OnGarageKitUnlock, 5);
            }
            SetDataDirty();
        }
        public void AddGarageKit6Level(int deltaLevel)
        {
            garageKit6Level += deltaLevel;
            garageKit6Level = Mathf.Clamp(garageKit6Level, 1, TDGarageKit6ConfigTable.count - 1);
            TSingleton<EventSystem>.S.Send(EventID.OnSkillLevelUp, SkillType.GarageKit6);
            if (garageKit6Level==1)
            {
                TSingleton<EventSystem>.S.Send(EventID.OnGarageKitUnlock, 6);
            }
            SetDataDirty();
        }
        public void AddGarageKit7Level(int deltaLevel)
        {
            garageKit7Level += deltaLevel;
            garageKit7Level = Mathf.Clamp(garageKit7Level, 1, TDGarageKit7ConfigTable.count - 1);
            TSingleton<EventSystem>.S.Send(EventID.OnSkillLevelUp, SkillType.GarageKit7);
            if (garageKit7Level==1)
            {
                TSingleton<EventSystem>.S.Send(EventID.OnGarageKitUnlock, 7);
            }
            SetDataDirty();
        }
        public void AddGarageKit8Level(int deltaLevel)
        {
            garageKit8Level += deltaLevel;
            garageKit8Level = Mathf.Clamp(garageKit8Level, 1, TDGarageKit8ConfigTable.count - 1);
            TSingleton<EventSystem>.S.Send(EventID.OnSkillLevelUp, SkillType.GarageKit8);
            if (garageKit8Level==1)
            {
                TSingleton<EventSystem>.S.Send(EventID.OnGarageKitUnlock, 8);
            }
            SetDataDirty();
        }

        public bool IsGarageKitUnlocked(int index)
        {
            // Indices outside 1..8 are clamped rather than rejected. The skill type is reached by
            // offset from GarageKit1, which needs the eight kit values to be consecutive in
            // SkillType.
            index = Mathf.Clamp(index, 1, 8);
            // A level above 0 means unlocked, since prestige resets kits to 0. The copy taken in
            // Init is brought up to the kit's current level first.
            garageKitLevels[index - 1] = GetSkillLevel(SkillType.GarageKit1 + index - 1);
            return garageKitLevels[index - 1] > 0;
        }

        public void OnUpgradePrestigeLevel(int deltaLevel)
        {
            // Coins, diamonds and lifetime totals are left as they are; only skills, kits and
            // click rewards reset.
            prestigeLevel += deltaLevel;

            // 升级到1级
            offlineTimeLevel = 1;
            foodValuelLevel = 1;
            criticValueLevel = 1;
            knifeCriticLevel = 1;
            knifeEnduranceLevel = 1;
            knifeSpeedLevel = 1;
            knifeCutWidthLevel = 1;

            // Kits go to 0, below the 1 that AddGarageKitNLevel allows, which is how
            // IsGarageKitUnlocked reads them as locked.
            garageKit1Level = 0;
            garageKit2Level = 0;
            garageKit3Level = 0;
            garageKit4Level = 0;
            garageKit5Level = 0;
            garageKit6Level = 0;
            garageKit7Level = 0;
            garageKit8Level = 0;

            clickRewardTime = 0;

            SetDataDirty();

            // Sent after the reset, so listeners read the new levels.
            TSingleton<EventSystem>.S.Send(EventID.OnUpgradePrestigeLevel);
        }

        public int GetSkillLevel(SkillType skillType)
        {
            // Any skill type not listed in the switch yields 1.
            int level = 1;
            switch (skillType)
            {
                case SkillType.CriticRate:
                    level = knifeCriticLevel;
                    break;
                case SkillType.CriticValue:
                    level = criticValueLevel;
                    break;
                case SkillType.FoodValue:
                    level = foodValuelLevel;
                    break;
                case SkillType.KnifeSpeed:
                    level = knifeSpeedLevel;
                    break;
                case SkillType.OfflineTime:
                    level = offlineTimeLevel;
                    break;
                case SkillType.CutWidth:
                    level = knifeCutWidthLevel;
                    break;
                case SkillType.GarageKit1:
                    level = garageKit1Level;
                    break;
                case SkillType.GarageKit2:
                    level = garageKit2Level;
                    break;
                case SkillType.GarageKit3:
                    level = garageKit3Level;
                    break;
                case SkillType.GarageKit4:
                    level = garageKit4Level;
                    break;
                case SkillType.GarageKit5:
                    level = garageKit5Level;
                    break;
                case SkillType.GarageKit6:
                    level = garageKit6Level;
                    break;
                case SkillType.GarageKit7:
                    level = garageKit7Level;
                    break;
                case SkillType.GarageKit8:
                    level = garageKit8Level;
                    break;
            }

            return level;
        }

    }
}
