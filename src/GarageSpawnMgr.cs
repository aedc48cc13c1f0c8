/*
 * Places a prefab for each unlocked garage kit at a serialized spawn point under this object, and
 * keeps the spawned set in step with game events. Init registers the event handlers and spawns
 * every unlocked kit from 1 to 8 in order. An unlock event spawns the kit after those already
 * placed. A prestige upgrade destroys all spawned kits and restarts the count.
 */
using System.Collections.Generic;
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    public class GarageSpawnMgr : TMonoSingleton<GarageSpawnMgr>
    {
        #region MEMBER FIELD
        [SerializeField]
        private List<Transform> m_SpawnPos = new List<Transform>();

        private List<GameObject> m_SpawnedGarageKitList = new List<GameObject>();

        private ResLoader m_ResLoader;

        /// <summary>
        /// Number of kits spawned since the last clear. SpawnGarageKit increments it, and the
        /// unlock handler uses it to pick the next 1-based kit index.
        /// </summary>
        private int m_Index;
        #endregion

        #region PROPERTY
        public int Index
        {
	        get { return m_Index; }
	        set { m_Index = value; }
        }
        #endregion
        
        #region MEMBER METHOD
        public void Init()
        {
	        RegisterEvents();
	        m_ResLoader = ResLoader.Allocate("GarageSpawnPrefabLoader");
	        for (var i = 1; i <= 8; i++)
	        {
		        if (TSingleton<GameDataMgr>.S.GetPlayerInfoData().IsGarageKitUnlocked(i))
		        {
			        SpawnGarageKit(i);
		        }
	        }
        }

        private void RegisterEvents()
        {
	        TSingleton<EventSystem>.S.Register(EventID.OnUpgradePrestigeLevel, HandleEvent);
	        TSingleton<EventSystem>.S.Register(EventID.OnGarageKitUnlock, HandleEvent);
        }
        private void HandleEvent(int key, params object[] param)
        {
	        var id = (EventID)key;
            switch (id)
            {
	            case EventID.OnUpgradePrestigeLevel:
		            // Resetting the count makes the next unlock event spawn kit 1 again.
		            m_Index = 0;
		            ClearAllGarageKit();
		            break;
	            case EventID.OnGarageKitUnlock:
		            SpawnGarageKit(m_Index + 1);
		            break;
            }
        }
        private void ClearAllGarageKit()
        {
	        foreach (var item in m_SpawnedGarageKitList)
	        {
		        Object.Destroy(item);
	        }
	        m_SpawnedGarageKitList.Clear();
        }

        /// <summary>
        /// Index is 1-based: kit n uses spawn point n - 1 and the resource "GarageKit/GarageKit"
        /// followed by n. An index past the number of spawn points returns without spawning or
        /// counting.
        /// </summary>
        public void SpawnGarageKit(int index)
        {
	        if (index > m_SpawnPos.Count)
	        {
		        return;
	        }
	        var pos = m_SpawnPos[index - 1].position;
	        var go = Instantiate(Resources.Load("GarageKit/GarageKit" + index)) as GameObject;
	        go.transform.position = pos;
	        go.transform.parent = transform;
	        var kit = go.GetComponent<GarageKit>();
	        if (kit != null)
	        {
		        kit.SetGarageIndex(index);
	        }
	        m_SpawnedGarageKitList.Add(go);
	        m_Index++;
        }
        #endregion
    }
}
