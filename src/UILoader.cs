/*
 * Loads the coin-reward effect prefab and registers a pool for it under the "CoinRewardEffect"
 * key. Init must run before SpawnCoinReward or RecycleObj.
 */
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    public class UILoader : TSingleton<UILoader>
    {
        private ResLoader m_UIResLoader;

        public void Init()
        {
            m_UIResLoader = ResLoader.Allocate("UIResLoader");
            InitGameObjectPools();
        }

        void InitGameObjectPools()
        {
            var coinPrefab = m_UIResLoader.LoadSync("CoinRewardEffect") as GameObject;
            TMonoSingleton<GameObjectPoolMgr>.S.AddPool("CoinRewardEffect", coinPrefab, 100, 20);
        }
        
        public GameObject SpawnCoinReward()
        {
            // When the pool yields nothing, this logs and returns null, so callers must check the
            // result.
            GameObject ret = TMonoSingleton<GameObjectPoolMgr>.S.Allocate("CoinRewardEffect");
            if (ret == null)
            {
                Log.e("SpawnCoinReward, coin effect is null");
                return null;
            }
            else
            {
                return ret;
            }
        }


        public void RecycleObj(GameObject go)
        {
            // Called by CoinReward once its jump tween completes.
            TMonoSingleton<GameObjectPoolMgr>.S.Recycle(go);
        }
    }
}
