/*
 * Spawns a burst of pooled 3D coins and diamonds around this object. Physics scatters them, and
 * then each one flies to a fixed world point and returns to the pool. Init must run first: it
 * registers the "Coin3d" and "Diamond3d" pools and takes the MonoBehaviour used for delayed
 * callbacks. Each start method resets the spawn counters and resolves the target points by
 * raycast. It then runs one coroutine per object type, and each coroutine spawns one object per
 * step until its counter reaches the cap.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    public class CoinSpawnMgr : TMonoSingleton<CoinSpawnMgr>
    {
        #region MEMBER FIELD
        /// <summary>
        /// Base number of coins per burst; the coin coroutine multiplies it by its scale argument.
        /// </summary>
        private int m_CoinMaxCount = 50;
        private int m_DiamondMaxCount = 20;
        
        private ResLoader m_ResLoader;
        /// <summary>
        /// Objects appear at random inside a disc of this radius on the XZ plane, centred on this
        /// transform.
        /// </summary>
        private float m_Radius = 3f;
        /// <summary>
        /// Target points for the fly-away tween. Vector3.zero means the point has not been found
        /// yet, so SetFinalPos keeps raycasting on later starts until a ray hits.
        /// </summary>
        private Vector3 m_CoinFinalPos = Vector3.zero;
        private Vector3 m_DiamondFinalPos = Vector3.zero;
        /// <summary>
        /// Counters live in fields rather than in the coroutines, and the start methods reset them
        /// to zero before each burst.
        /// </summary>
        private int m_SpawnCoinCount;
        private int m_SpawnDiamondCount;

        MonoBehaviour m_Mono;
        #endregion
                
        #region MEMBER METHOD
        public void Init()
        {
            m_ResLoader = ResLoader.Allocate("CoinPrefabLoader");
            TMonoSingleton<GameObjectPoolMgr>.S.AddPool("Coin3d", m_ResLoader.LoadSync("Coin3d") as GameObject, 100, 50);
            TMonoSingleton<GameObjectPoolMgr>.S.AddPool("Diamond3d", m_ResLoader.LoadSync("Diamond3d") as GameObject, 50, 20);

            m_Mono = GetComponent<MonoBehaviour>();
        }

        public void StartSpawnCoins(float scale)
        {
            m_SpawnCoinCount = 0;
            SetFinalPos();
            StartCoroutine(SpawnCoinCor(scale));
        }

        public void StartSpawnCoinsAndDiamonds()
        {
            m_SpawnCoinCount = 0;
            m_SpawnDiamondCount = 0;

            SetFinalPos();
            StartCoroutine(SpawnCoinCor(2f));
            StartCoroutine(SpawnDiamondCor());
        }
        
        private IEnumerator SpawnDiamondCor()
        {
            var max = m_DiamondMaxCount;
            while (m_SpawnDiamondCount < max)
            {
                m_SpawnDiamondCount++;
                SpawnOneDiamond();
                yield return new WaitForSeconds(0.01f);
            }
        }
        private IEnumerator SpawnCoinCor(float scale)
        {
            // Both the cap and the step follow scale. With scale 2, max is (int)(50 * 2) = 100
            // coins, spawned one every 0.005 s. A scale that makes max 0 spawns nothing.
            var max = (int)(m_CoinMaxCount * scale);
            while (m_SpawnCoinCount < max)
            {
                m_SpawnCoinCount++;
                SpawnOneCoin();
                yield return new WaitForSeconds(0.01f / scale);
            }
        }

        /// <summary>
        /// Follows the same sequence as SpawnOneCoin, but uses diamond sizes (0.4 shrinking to 0.2)
        /// and the diamond target point.
        /// </summary>
        private void SpawnOneDiamond()
        {
            var pos2d = UnityEngine.Random.insideUnitCircle * m_Radius;
            var pos = transform.position + new Vector3(pos2d.x, 0, pos2d.y);
            var go = TMonoSingleton<GameObjectPoolMgr>.S.Allocate("Diamond3d");
            go.transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);
            go.transform.position = pos;
            go.transform.parent = transform;
            go.transform.eulerAngles = new Vector3(UnityEngine.Random.Range(-90, 90), UnityEngine.Random.Range(-90, 90), 0);

            go.GetComponent<Rigidbody>().isKinematic = false;
            go.GetComponent<Collider>().enabled = true;
            go.GetComponent<Rigidbody>().AddForce(new Vector3(0, -500, 0));

            m_Mono.CallWithDelay(() =>
            {
                go.GetComponent<Collider>().enabled = false;
                go.GetComponent<Rigidbody>().isKinematic = true;
                go.transform.DOMove(m_DiamondFinalPos, 0.5f).OnComplete(() =>
                {
                    TMonoSingleton<GameObjectPoolMgr>.S.Recycle(go);
                });
                go.transform.DOScale(0.2f,0.3f);
            }, 2.2f);
        }
        private void SpawnOneCoin()
        {
            var pos2d = UnityEngine.Random.insideUnitCircle * m_Radius;
            var pos = transform.position + new Vector3(pos2d.x, 0, pos2d.y);
            var go = TMonoSingleton<GameObjectPoolMgr>.S.Allocate("Coin3d");
            go.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
            go.transform.position = pos;
            go.transform.parent = transform;
            go.transform.eulerAngles = new Vector3(UnityEngine.Random.Range(-90, 90), UnityEngine.Random.Range(-90, 90), 0);

            // Pooled objects come back kinematic with their collider off, because the delayed step
            // below leaves them that way, so physics must be switched on again for every spawn.
            go.GetComponent<Rigidbody>().isKinematic = false;
            go.GetComponent<Collider>().enabled = true;
            go.GetComponent<Rigidbody>().AddForce(new Vector3(0, -500, 0));

            // After 2.2 s the object leaves physics, moves to the coin target in 0.5 s and shrinks
            // from 0.75 to 0.6 in 0.3 s. Only the move's completion recycles it. The target field
            // is read when the delay fires, not at spawn time.
            m_Mono.CallWithDelay(() =>
            {
                go.GetComponent<Collider>().enabled = false;
                go.GetComponent<Rigidbody>().isKinematic = true;
                go.transform.DOMove(m_CoinFinalPos, 0.5f).OnComplete(() =>
                {
                    TMonoSingleton<GameObjectPoolMgr>.S.Recycle(go);
                });
                go.transform.DOScale(0.6f,0.3f);
            }, 2.2f);
        }

        private void SetFinalPos()
        {
            // Each target is the point hit by a ray from the main camera, within 100 units,
            // through a point 95% of the way up the screen. Coins use one third of the width and
            // diamonds two thirds. On a 1080 x 1920 screen, the coin ray passes through (360,
            // 1824) and the diamond ray through (720, 1824).
            if (m_CoinFinalPos == Vector3.zero)
            {
                RaycastHit hit;
                if (Physics.Raycast(Camera.main.ScreenPointToRay(new Vector3(Screen.width / 3, Screen.height * 19f / 20f, 0)), out hit, 100f))
                {
                    m_CoinFinalPos = hit.point;
                }
            }

            if (m_DiamondFinalPos == Vector3.zero)
            {
                RaycastHit hit;
                if (Physics.Raycast(Camera.main.ScreenPointToRay(new Vector3(Screen.width * 2 / 3, Screen.height * 19f / 20f, 0)), out hit, 100f))
                {
                    m_DiamondFinalPos = hit.point;
                }
            }
        }
        #endregion
    }
}
