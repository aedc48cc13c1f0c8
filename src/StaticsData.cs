/*
 * Keeps play statistics: per-food cut counts for ids 1001 to 1024, a total cut count, and counters
 * for boosts, crits and clicks. Each recorder increments a field and calls SetDataDirty.
 * OnFoodCutted also caches the last entry it looked up and reports the running total to
 * DataAnalysisMgr.
 */
using System.Collections.Generic;
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// 统计数据
    /// </summary>
    public class StaticsData : DataDirtyHandler
    {
        [System.Serializable]
        public class FoodCutData
        {
            public int foodId;

            public int cutCount;

            public FoodCutData()
            {

            }

            public FoodCutData(int foodId)
            {
                this.foodId = foodId;
                cutCount = 0;
            }

        }
        
        public List<FoodCutData> foodCutDataList = new List<FoodCutData>(); // 切食物数据

        private FoodCutData m_FoodCutData; // 切食物数据

        public int allFoodCutCount; // 所有切食物数据

        public int useSpeedBoostTime; // 使用速度加成的次数

        public int useGoldBoostTime; // 使用金色加成的次数

        public int useCriticBoostTime; // 使用暴击的次数

        public int criticTime; // 暴击次数

        public int clickTime; // 点击次数

        public void SetDefaultValue()
        {
            InitFoodCutData();
            SetDataDirty();
        }

        public void Init()
        {
            // Fills the per-food list only when loaded data has none.
            if (foodCutDataList.Count <= 0)
            {
                InitFoodCutData();
            }
        }

        private void InitFoodCutData()
        {
            foodCutDataList.Clear();
            // The cached entry points into the old list, so it is cleared along with it.
            m_FoodCutData = null;
            int count = 24;
            for (int i = 0; i < count; i++)
            {
                var cutData = new FoodCutData(1001 + i);
                foodCutDataList.Add(cutData);
            }
        }

        // 食物被切掉的回调
        public void OnFoodCutted(int foodId)
        {
            // Looks up only when the food changes, so repeated cuts of the same food reuse the
            // cached entry.
            if (m_FoodCutData == null || m_FoodCutData.foodId != foodId)
            {
                m_FoodCutData = GetFoodCutData(foodId);
            }

            // An id with no entry, such as 1025, gets no per-food count but still adds to the
            // total below.
            if (m_FoodCutData != null)
            {
                m_FoodCutData.cutCount += 1;
            }

            allFoodCutCount++;
            TMonoSingleton<DataAnalysisMgr>.S.SatoriEvt_StageFinish(TSingleton<GameDataMgr>.S.GetStaticsData().allFoodCutCount.ToString(), "CutObject");

            SetDataDirty();
        }

        // 获取食物的切割数据
        public FoodCutData GetFoodCutData(int foodId)
        {
            foreach (var data in foodCutDataList)
            {
                if (data.foodId == foodId)
                {
                    return data;
                }
            }
            return null;
        }

        // 使用速度加成
        public void OnUseSpeedBoost()
        {
            useSpeedBoostTime += 1;
            SetDataDirty();
        }

        // 使用金币加成
        public void OnUseGoldBoost()
        {
            useGoldBoostTime += 1;
            SetDataDirty();
        }

        // 使用暴击增加
        public void OnUseCriticBoost()
        {
            useCriticBoostTime += 1;
            SetDataDirty();
        }

        //点击增加
        public void OnClick()
        {
            clickTime += 1;
            SetDataDirty();
        }

        public void OnCritic()
        {
            criticTime ++;
            SetDataDirty();
        }

    }
}
