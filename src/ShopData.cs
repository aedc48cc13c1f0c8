/*
 * Tracks shop ownership and selection for three item kinds told apart by id: foods from 1001 to
 * 1999, knives from 2001 to 2999, boards above 3000. Bought lists record purchases. Food and
 * knives also have trial lists, and an id in one counts as unlocked even when the player's
 * prestige is too low. Counting and random-pick methods combine these lists with the shop config
 * table and the prestige level read from PlayerInfoData. Locked lists are config ids of a kind
 * that are neither bought nor of TotalAD cost type, and ad-watch counts per item live in
 * videoDataList.
 */
using System.Collections.Generic;
using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// 商店数据
    /// </summary>
    public class ShopData : DataDirtyHandler
    {
        /// <summary>
        /// Count of ads watched toward one item, one entry per itemId, created on the first watch
        /// by OnWatchAdToBuy.
        /// </summary>
        [System.Serializable]
        public class VideoData
        {
            public int itemId;

            public int curAdCount;

            public VideoData()
            {

            }

            public VideoData(int itemId)
            {
                this.itemId = itemId;
                curAdCount = 0;
            }

        }
        
        public List<int> boughtFoodIdList = new List<int>(); // 已购买的食物列表

        public List<int> boughtKnifeIdList = new List<int>(); // 已购买的刀列表

        public List<int> boughtBoardIdList = new List<int>(); // 已购买的砧板列表

        public List<VideoData> videoDataList = new List<VideoData>(); // 用广告解锁的信息

        /// <summary>
        /// Default selections match the ids SetDefaultValue puts into the bought lists.
        /// </summary>
        public int curSelectedFoodId = 1001; // 当前选择的食物ID

        public int curSelectedKnifeId = 2001; // 当前选择的刀Id

        public int curSelectedBoardId = 3001; // 当前选择的板Id

        /// <summary>
        /// Ids unlocked by trial. They also go into the bought lists, and the separate record lets
        /// the unlock counts accept them regardless of prestige.
        /// </summary>
        public List<int> ontrialUnlockedFoodIdList = new List<int>(); // 已解锁的食物列表

        public List<int> ontrialUnlockedKnifeIdList = new List<int>(); // 已解锁的刀列表

        /// <summary>
        /// Set to false when a trial unlock forces a specific selection.
        /// </summary>
        public bool selectRandomFood;
        public bool selectRandomKnife;

        public void SetDefaultValue()
        {
            boughtFoodIdList.Add(1001);
            boughtKnifeIdList.Add(2001);
            boughtBoardIdList.Add(3001);

            SetDataDirty();
        }

        public void Init()
        {

        }

        /// <summary>
        /// Adds the id to the bought list once. With ontrialUnlock, the first trial unlock of an id
        /// also selects it, turns off random food, sends the change and selection events and opens
        /// the unlock panel. A repeated trial unlock of the same id does none of this and only
        /// marks the data dirty.
        /// </summary>
        public void OnFoodBought(int id, bool ontrialUnlock = false)
        {
            if (!boughtFoodIdList.Contains(id))
            {
                boughtFoodIdList.Add(id);
            }

            if (ontrialUnlock && !ontrialUnlockedFoodIdList.Contains(id))
            {
                curSelectedFoodId = id;
                ontrialUnlockedFoodIdList.Add(id);
                selectRandomFood = false;
                TSingleton<EventSystem>.S.Send(EventID.OnChangeFood, ShopItemType.Food);
                TSingleton<EventSystem>.S.Send(EventID.OnNewItemSelected, ShopItemType.Food);
                TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.EffectActivePanel,
                    null,
                    new ConfirmPanelData("", TDShopConfigTable.GetIconName(id)
                        , TDLanguageTable.Get("feedback_common_title")
                        , string.Format(TDLanguageTable.Get("UnlockFood_Detail"), TDShopConfigTable.GetItemName(id))
                        , "", null, null));
            }
            
            SetDataDirty();
        }

        public bool IsFoodBought(int id)
        {
            return boughtFoodIdList.Contains(id);
        }

        public bool IsFoodBoughtByOntrial(int id)
        {
            return ontrialUnlockedFoodIdList.Contains(id);
        }
        
        public void OnFoodSelected(int id)
        {
            curSelectedFoodId = id;
        }

        public bool IsFoodSelected(int id)
        {
            return curSelectedFoodId == id;
        }
        
        /// <summary>
        /// Same flow as OnFoodBought, except that the trial path swaps the knife model through
        /// WorldController instead of sending events.
        /// </summary>
        public void OnKnifeBought(int id, bool ontrialUnlock = false)
        {
            if (!boughtKnifeIdList.Contains(id))
            {
                boughtKnifeIdList.Add(id);
            }
            
            if (ontrialUnlock && !ontrialUnlockedKnifeIdList.Contains(id))
            {
                ontrialUnlockedKnifeIdList.Add(id);
                curSelectedKnifeId = id;
                selectRandomKnife = false;
                TSingleton<WorldController>.S.ChangeKnifeModel();
                TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.EffectActivePanel,
                    null,
                    new ConfirmPanelData("", TDShopConfigTable.GetIconName(id)
                        , TDLanguageTable.Get("feedback_common_title")
                        , string.Format(TDLanguageTable.Get("UnlockKnife_Detail"), TDShopConfigTable.GetItemName(id))
                        , "", null, null));
            }
            
            SetDataDirty();
        }
        
        public bool IsKnifeBought(int id)
        {
            return boughtKnifeIdList.Contains(id);
        }

        public bool IsKnifeBoughtByOnTrial(int id)
        {
            return ontrialUnlockedKnifeIdList.Contains(id);
        }
        
        public void OnKnifeSelected(int id)
        {
            curSelectedKnifeId = id;
        }

        public bool IsKnifeSelected(int id)
        {
            return curSelectedKnifeId == id;
        }
        
        /// <summary>
        /// Marks the data dirty only when the id is new.
        /// </summary>
        public void OnBoardBought(int id)
        {
            if (!boughtBoardIdList.Contains(id))
            {
                boughtBoardIdList.Add(id);
                SetDataDirty();
            }
        }

        public bool IsBoardBought(int id)
        {
            return boughtBoardIdList.Contains(id);
        }
        
        public void OnBoardSelected(int id)
        {
            curSelectedBoardId = id;
        }

        public bool IsBoardSelected(int id)
        {
            return curSelectedBoardId == id;
        }

        // 用广告购买物品
        public void OnWatchAdToBuy(int itemId)
        {
            // The first watch creates the entry with count 1; later watches add one.
            VideoData data = GetVideoData(itemId);

            if (data == null)
            {
                data = new VideoData(itemId);
                data.curAdCount = 1;
                videoDataList.Add(data);
            }
            else
            {
                data.curAdCount += 1;
            }

            SetDataDirty();
        }

        /// <summary>
        /// Linear search that returns the first entry for itemId, or null if there is none.
        /// </summary>
        private VideoData GetVideoData(int itemId)
        {
            foreach (var data in videoDataList)
            {
                if (data.itemId == itemId)
                {
                    return data;
                }
            }

            return null;
        }

        /// <summary>
        /// Items never watched report 0.
        /// </summary>
        public int GetCurADCount(int itemId)
        {
            VideoData data = GetVideoData(itemId);
            
            if (data == null)
            {
                return 0;
            }
            else
            {
                return data.curAdCount;
            }
        }

        // 获取已经解锁的食物数量
        public int GetUnlockedFoodCount()
        {
            // Counts bought foods the player may use: those whose unlock prestige is met, or that
            // were trial-unlocked. For example, with prestige 2, a food needing 3 is counted only
            // if its id is in the trial list.
            int unlockedCount = 0;
            foreach (var id in boughtFoodIdList)
            {
                int needPrestigeLevel = TDShopConfigTable.GetUnlockPrestige(id);
                bool bUnlocked = TSingleton<GameDataMgr>.S.GetPlayerInfoData().prestigeLevel >= needPrestigeLevel;
                bool bUnlockedByOnTrial = ontrialUnlockedFoodIdList.Contains(id);
                if (bUnlocked || bUnlockedByOnTrial)
                {
                    unlockedCount += 1;
                }
            }

            return unlockedCount;
        }
        
        // 获取已经解锁的刀数量
        public int GetUnlockedKnifeCount()
        {
            int unlockedCount = 0;
            foreach (var id in boughtKnifeIdList)
            {
                int needPrestigeLevel = TDShopConfigTable.GetUnlockPrestige(id);
                bool bUnlocked = TSingleton<GameDataMgr>.S.GetPlayerInfoData().prestigeLevel >= needPrestigeLevel;
                bool bUnlockedByOnTrial = ontrialUnlockedKnifeIdList.Contains(id);
                if (bUnlocked || bUnlockedByOnTrial)
                {
                    unlockedCount += 1;
                }
            }

            return unlockedCount;
        }
        
        // 获取已经解锁的砧板数量
        public int GetUnlockedTableCount()
        {
            // Boards have no trial list, so only prestige decides.
            int unlockedCount = 0;
            foreach (var id in boughtBoardIdList)
            {
                int needPrestigeLevel = TDShopConfigTable.GetUnlockPrestige(id);
                bool bUnlocked = TSingleton<GameDataMgr>.S.GetPlayerInfoData().prestigeLevel >= needPrestigeLevel;
                if (bUnlocked)
                {
                    unlockedCount += 1;
                }
            }

            return unlockedCount;
        }
        
        // 获取一个已经开启的食物ID
        public int GetRandomUnlockedFoodId()
        {
            // Same filter as GetUnlockedFoodCount. Random.Range with ints excludes the upper
            // bound, so index runs from 0 to Count-1. An empty list gives index 0 and the indexing
            // throws, so at least one qualifying food must exist.
            List<int> list = new List<int>();
            foreach (var id in boughtFoodIdList)
            {
                int needPrestigeLevel = TDShopConfigTable.GetUnlockPrestige(id);
                bool bUnlocked = TSingleton<GameDataMgr>.S.GetPlayerInfoData().prestigeLevel >= needPrestigeLevel;
                bool bUnlockedByOnTrial = ontrialUnlockedFoodIdList.Contains(id);
                if (bUnlocked || bUnlockedByOnTrial)
                {
                    list.Add(id);
                }
            }

            int index = UnityEngine.Random.Range(0, list.Count);
            return list[index];
        }
        
        // 获取一个已经开启的刀ID
        public int GetRandomUnlockedKnifeId()
        {
            // Same filter and same non-empty requirement as GetRandomUnlockedFoodId, using the
            // knife lists.
            List<int> list = new List<int>();
            foreach (var id in boughtKnifeIdList)
            {
                int needPrestigeLevel = TDShopConfigTable.GetUnlockPrestige(id);
                bool bUnlocked = TSingleton<GameDataMgr>.S.GetPlayerInfoData().prestigeLevel >= needPrestigeLevel;
                bool bUnlockedByOnTrial = ontrialUnlockedKnifeIdList.Contains(id);
                if (bUnlocked || bUnlockedByOnTrial)
                {
                    list.Add(id);
                }
            }

            int index = UnityEngine.Random.Range(0, list.Count);
            return list[index];
        }

        // 是否存在未开启的刀
        public bool HaveLockedKnife()
        {
            // Lets callers check before GetRandomLockedKnifeId, which needs a non-empty list.
            return GetLockedKnifeList().Count > 0;
        }

        // 是否存在未开启的食物
        public bool HaveLockedFood()
        {
            return GetLockedFoodList().Count > 0;
        }

        // 是否存在未解锁的砧板
        public bool HaveLockedTable()
        {
            return GetLockedTableList().Count > 0;
        }
        
        // 获取一个未开启的刀ID
        public int GetRandomLockedKnifeId()
        {
            // Picks any index with the upper bound excluded; with no locked knives, list[0]
            // throws.
            List<int> list = GetLockedKnifeList();
            int index = UnityEngine.Random.Range(0, list.Count);
            return list[index];
        }
        
        // 获取一个未开启的砧板ID
        public int GetRandomLockedTableId()
        {
            // Same pick as the knife version; HaveLockedTable tells whether the list has any
            // entries.
            List<int> list = GetLockedTableList();
            int index = UnityEngine.Random.Range(0, list.Count);
            return list[index];
        }

        /// <summary>
        /// Knife-range config ids that are not bought and not of TotalAD cost type, so items of
        /// that cost type never appear as locked here.
        /// </summary>
        private List<int> GetLockedKnifeList()
        {
            List<int> tempAllKnifeIdList = new List<int>();
            foreach (var data in TDShopConfigTable.dataList)
            {
                int id = data.id;
                if (id > 2000 && id < 3000)
                {
                    tempAllKnifeIdList.Add(id);
                }
            }

            List<int> tempLockedKnifeIdList = new List<int>();
            foreach (var id in tempAllKnifeIdList)
            {
                if (!boughtKnifeIdList.Contains(id) && TDShopConfigTable.GetCostType(id) != ShopItemCostType.TotalAD)
                {
                    tempLockedKnifeIdList.Add(id);
                }
            }

            return tempLockedKnifeIdList;
        }

        public List<int> GetLockedTableList()
        {
            List<int> tempAllTableIdList = new List<int>();
            foreach (var data in TDShopConfigTable.dataList)
            {
                int id = data.id;
                // Only a lower bound: every config id above 3000 counts as a board.
                if (id > 3000)
                {
                    tempAllTableIdList.Add(id);
                }
            }

            List<int> templockedTableIdList = new List<int>();
            foreach (var id in tempAllTableIdList)
            {
                if (!boughtBoardIdList.Contains(id) && TDShopConfigTable.GetCostType(id) != ShopItemCostType.TotalAD)
                {
                    templockedTableIdList.Add(id);
                }
            }

            return templockedTableIdList;
        }

        // 获取一个未开启的食物ID
        public int GetRandomLockedFoodId()
        {
            // Needs a non-empty locked list, which HaveLockedFood can confirm first.
            List<int> list = GetLockedFoodList();
            int index = UnityEngine.Random.Range(0, list.Count);
            return list[index];
        }

        /// <summary>
        /// Built the same way as the knife list, for ids between 1000 and 2000.
        /// </summary>
        private List<int> GetLockedFoodList()
        {
            List<int> tempAllFoodIdList = new List<int>();
            foreach (var data in TDShopConfigTable.dataList)
            {
                int id = data.id;
                if (id > 1000 && id < 2000)
                {
                    tempAllFoodIdList.Add(id);
                }
            }

            List<int> tempLockedFoodIdList = new List<int>();
            foreach (var id in tempAllFoodIdList)
            {
                if (!boughtFoodIdList.Contains(id) && TDShopConfigTable.GetCostType(id) != ShopItemCostType.TotalAD)
                {
                    tempLockedFoodIdList.Add(id);
                }
            }

            return tempLockedFoodIdList;
        }
    }
}
