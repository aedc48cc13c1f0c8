/*
 * Spawns particle, Spine and UI reward effects by taking GameObjects from GameObjectPoolMgr pools,
 * placing them and handing them back later. OnSingletonInit allocates a resource loader and
 * registers the pools through it, and the spawn methods rely on that setup. Most effects go back
 * through a timed CallWithDelay, a DOTween completion or a coroutine, while gold cut effects are
 * instantiated and destroyed instead. UI effects go under a caller-given root or the
 * UIParticalPanel, with all their renderers set to one sorting order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Ixberex;
using DG.Tweening;

namespace SydaTia.Game
{
    [TMonoSingletonAttribute("[Game]/EffectMgr")]
    public class EffectMgr : Ixberex.TMonoSingleton<EffectMgr>
    {
        #region Public API

        public Vector3 diamondPos = new Vector3(1001.6F, 1006.16F, 0);
        public Vector3 moneyPos = new Vector3(999.3F, 1006.2F, 0);
        public Vector3 expPos = new Vector3(997.1F, 1006.17F, 0);

        private List<GameObject> CreatGameObjectsPool =
            new List<GameObject>();

        public void Init()
        {
            RegisterEvents();
        }
        #endregion

        #region Private API

        private void RegisterEvents()
        {
        }

        private void UnregisterEvents()
        {
        }

        private void HandleEvent(int id, params System.Object[] param)
        {
        }

        #endregion

        #region Override
        private ResLoader m_ResLoader;
        private Transform m_EffectRoot;
        private GameObject m_TipHandObj;

        /// <summary>
        /// Order matters: the loader is allocated before InitPool, which loads each prefab through
        /// it.
        /// </summary>
        public override void OnSingletonInit()
        {
            base.OnSingletonInit();
            m_ResLoader = ResLoader.Allocate("ParticalMgr");
            m_EffectRoot = transform.Find("GameplayRoot/EffectRoot");

            InitPool();
        }

        private Coroutine m_Cor = null;

        /// <summary>
        /// Pool arguments follow AddPool(name, prefab, max, init), e.g. ClickEffect gets max 3 and
        /// init 1. CoinRewardEffect is added directly, without the loaded-prefab check that
        /// AddParticalPool applies.
        /// </summary>
        private void InitPool()
        {
            TMonoSingleton<GameObjectPoolMgr>.S.AddPool("CoinRewardEffect", m_ResLoader.LoadSync("CoinRewardEffect") as GameObject, 5, 3);
            AddParticalPool("DiamondEffect", 1, 1);
            AddParticalPool("MoneyEffect", 1, 1);
            AddParticalPool("ClickEffect", 3, 1);
            AddParticalPool("RabishBlock", 3, 1);
            AddParticalPool("CutFruitEffect", 3, 1);
            AddParticalPool("blindbox_effect", 3, 1);
            AddParticalPool("top_effect", 1, 1);
        }

        /// <summary>
        /// Spawns the coin reward.
        /// </summary>
        /// <returns>The coin reward.</returns>
        /// <param name="isCritic">If set to <c>true</c> is critic.</param>
        public GameObject SpawnCoinReward(bool isCritic)
        {
            // Null is logged but still returned, so callers must check the result before use.
            var go = TMonoSingleton<GameObjectPoolMgr>.S.Allocate("CoinRewardEffect");
            if (go == null)
            {
                Log.e("SpawnCoinReward, coin effect is null");
            }

            return go;
        }

        public void ShowCutEffect(Vector3 pos, Transform parent)
        {
            GameObject effect;
            // 两个GameObjectPool分别保存两种不同特效的Pool （依靠命名进行判定）
            bool isFruit = TSingleton<WorldController>.S.GetCutFoodType() == FoodType.Fruit;
            // Fruit cuts use the CutFruitEffect pool and every other food type uses RabishBlock.
            string name = isFruit ? "CutFruitEffect" : "RabishBlock";
            // Gold cuts skip the pool: the prefab is loaded from Resources and instantiated, so it
            // must be destroyed later rather than recycled.
            if (TSingleton<GoldBoxMgr>.S.IsCuttingGold)
            {
                name = "CutGoldEffect";
                var goldEffect = Resources.Load<GameObject>("CutGoldEffect");
                effect = Instantiate(goldEffect);
            }
            else
            {
                effect = TMonoSingleton<GameObjectPoolMgr>.S.Allocate(name);
            }

            if (isFruit)
            {
                // Accessing Renderer.material gives each renderer its own material instance, so
                // the tint from WorldController does not change the shared asset.
                for (int i = 0; i < effect.GetComponentsInChildren<Renderer>().Length; i++)
                {
                    effect.GetComponentsInChildren<Renderer>()[i].material.SetColor("_TintColor",
                        TSingleton<WorldController>.S.GetEffectColor());
                }
            }
            
            // Set to parent
            effect.transform.parent = parent;
            effect.transform.position = pos;

            // Delay recycle
            if (TSingleton<GoldBoxMgr>.S.IsCuttingGold)
            {
                // The same gold flag, read when the effect is shown, chooses Destroy here so an
                // instantiated copy never enters the pool.
                this.CallWithDelay(delegate { Destroy(effect); }, 1);
            }
            else
            {
                this.CallWithDelay(delegate { TMonoSingleton<GameObjectPoolMgr>.S.Recycle(effect); }, 1);
            }
        }

        /// <summary>
        /// A missing root sends the effect to the shared particle panel, and sortOrder is then
        /// replaced by that panel's maxSortingOrder.
        /// </summary>
        public void ShowUIEffectInPanel(string name, Vector3 worldPos, float lifeTime, Transform root, int sortOrder = 0, System.Action callback = null)
        {
            if (root)
            {
                DoShowUIEffect(name, root, sortOrder, worldPos, lifeTime, callback);
            }
            else
            {
                ShowUIEffect(name, worldPos, lifeTime, callback);
            }
        }

        void ShowUIEffect(string name, Vector3 worldPos, float lifeTime, System.Action callback)
        {
            // If the panel is not open yet, it is opened and the effect is shown from the open
            // callback, so it appears only once the panel exists.
            var panel = TMonoSingleton<UIMgr>.S.FindPanel(UIID.UIParticalPanel) as UIParticalPanel;
            if (panel == null)
            {
                TMonoSingleton<UIMgr>.S.OpenPanel(UIID.UIParticalPanel, (p) =>
                {
                    panel = p as UIParticalPanel;
                    DoShowUIEffect(name, panel.transform, panel.maxSortingOrder, worldPos, lifeTime, callback);
                });
            }
            else
            {
                DoShowUIEffect(name, panel.transform, panel.maxSortingOrder, worldPos, lifeTime, callback);
            }
        }

        public void ShowRewardTrailEffect(string name, Vector3 startPos, Vector3 endPos, System.Action callback)
        {
            // The trail starts from the open callback, so it is parented under the top particle
            // panel.
            TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.UIParticalPanel, (o) =>
            {
                DoRewardTrailEffect(name, o.transform, startPos, endPos, callback);
            });
        }

        /// <summary>
        /// Looping animations are never recycled or called back here, so the caller owns them.
        /// One-shot animations run callback first, then recycle after track.AnimationEnd seconds.
        /// </summary>
        public void ShowSpineEffect(string spineObjName, string animName, Vector3 targetPos, Transform root, System.Action callback, bool loop=false)
        {
            var go = TMonoSingleton<GameObjectPoolMgr>.S.Allocate(spineObjName);
            Spine.Unity.SkeletonGraphic sg = go.GetComponent<Spine.Unity.SkeletonGraphic>();
            if (sg == null)
            {
                Log.e(spineObjName + "has no spine graphic");
                return;
            }
            sg.transform.SetParent(root);
            sg.transform.position = targetPos;

            Spine.TrackEntry track = sg.AnimationState.SetAnimation(0, animName, loop);
            if (!loop)
            {
                this.CallWithDelay(() => 
                {
                    // The callback is skipped when the skeleton component has been destroyed
                    // during the delay.
                    if (callback != null && sg != null)
                    {
                        callback();
                    }
                    TMonoSingleton<GameObjectPoolMgr>.S.Recycle(sg.gameObject);
                }, track.AnimationEnd);
            }
        }
        #endregion

        private void AddParticalPool(string name, int max, int init)
        {
            GameObject effect = null;
            // A prefab that fails to load is skipped, and no pool is registered under that name.
            effect = m_ResLoader.LoadSync(name) as GameObject;
            if (effect)
            {
                TMonoSingleton<GameObjectPoolMgr>.S.AddPool(name, effect, max, init);
            }
        }

        private void DoShowUIEffect(string name, Transform root, int sortOrder, Vector3 worldPos, float lifeTime, System.Action callback)
        {
            var effect = TMonoSingleton<GameObjectPoolMgr>.S.Allocate(name);
            effect.transform.SetParent(root);
            // Layer 5 is Unity's built-in UI layer.
            effect.SetAllLayer(5);
            SetParticalRender(effect, sortOrder);
            effect.transform.position = worldPos;
            // World position is set first, then local z is zeroed so the effect sits in the root's
            // plane while keeping its x and y.
            effect.transform.localPosition = new Vector3(effect.transform.localPosition.x, effect.transform.localPosition.y, 0);

            // A negative lifeTime leaves the effect live with no recycle or callback, so the
            // caller owns it; zero still schedules cleanup.
            if (lifeTime < 0)
            {
                return;
            }
            this.CallWithDelay(() =>
                {
                    // Skips everything, the callback included, if the effect was destroyed before
                    // the delay ran out.
                    if (effect == null)
                    {
                        return;
                    }
                    // Particles are stopped, children included, before recycling so a reused
                    // effect does not keep emitting from its last use.
                    ResetPartical(effect);
                    TMonoSingleton<GameObjectPoolMgr>.S.Recycle(effect);
                    if (callback != null)
                    {
                        callback();
                    }
                }, lifeTime);
        }

        private void DoShowUIEffectTrail(string name, Transform root, int sortOrder, Vector3 fromPos, Vector3 toPos, float lifeTime, System.Action callback)
        {
            // Same setup as DoShowUIEffect, but the effect travels from fromPos to toPos over
            // lifeTime and is recycled when the move completes.
            var effect = TMonoSingleton<GameObjectPoolMgr>.S.Allocate(name);
            effect.transform.SetParent(root);
            effect.SetAllLayer(5);
            SetParticalRender(effect, sortOrder);
            effect.transform.position = fromPos;
            // A negative lifeTime leaves the effect parked at fromPos with no move, recycle or
            // callback.
            if (lifeTime < 0)
            {
                return;
            }
            effect.transform.DOMove(toPos, lifeTime).OnComplete(delegate()
                {
                    if (effect == null)
                    {
                        return;
                    }
                    ResetPartical(effect);
                    TMonoSingleton<GameObjectPoolMgr>.S.Recycle(effect);
                    if (callback != null)
                    {
                        callback();
                    }
                });
        }

        private void SetParticalRender(GameObject effect, int order)
        {
            var rens = effect.GetComponentsInChildren<Renderer>();
            for (int i = 0; i < rens.Length; i++)
            {
                rens[i].sortingOrder = order;
            }
        }

        private void ResetPartical(GameObject effect)
        {
            var ps = effect.GetComponentsInChildren<ParticleSystem>();
            for (int i = 0; i < ps.Length; i++)
            {
                ps[i].Stop(true);
            }
        }

        private void DoRewardTrailEffect(string name, Transform root, Vector3 startPos, Vector3 endPos, System.Action callback)
        {
            var effect = TMonoSingleton<GameObjectPoolMgr>.S.Allocate(name);
            effect.transform.SetParent(root);
            effect.transform.position = startPos;
            // Each child is reset because the object comes from a pool: scale back to 1, position
            // to the centre, and any leftover tween killed.
            for (int i = 0; i < effect.transform.childCount; i++)
            {
                effect.transform.GetChild(i).localScale = Vector3.one;
                effect.transform.GetChild(i).localPosition = Vector3.zero;
                effect.transform.GetChild(i).DOKill();
                // Children fan out on a circle of radius 60 in the xy plane; the step is integer
                // degrees, e.g. 6 children get 0, 60, 120 and so on, while 7 get steps of 51.
                Vector3 movePos = Vector3.zero + Quaternion.AngleAxis(360 / effect.transform.childCount * i, Vector3.forward) * new Vector3(0, 60, 0);
                effect.transform.GetChild(i).DOLocalMove(movePos, 0.5f);
            }
            // Only exceptions raised while the coroutine is being started reach this catch; DoFly
            // yields before doing any work.
            try
            {
                // The 0.5 delay matches the fan-out tween above, so flying starts once the
                // children have spread.
                StartCoroutine(DoFly(0.5f, effect.transform, endPos, callback));
            }
            catch (System.Exception e)
            {
                Log.e("Error in EffectMgr DoFly:" + e.ToString() + e.StackTrace);
            }
        }

        /// <summary>
        /// Launches the children toward endPos one every 0.1 seconds, each moving for 0.6 seconds
        /// while scaling toward half size; after the last one lands the whole effect is recycled
        /// and callback runs once. With 5 children the last starts 0.4 seconds in and lands at
        /// about 1.0.
        /// </summary>
        IEnumerator DoFly(float delay, Transform obj, Vector3 endPos, System.Action callback)
        {
            yield return new WaitForSeconds(delay);
            int index = 0;
            int count = obj.childCount;
            for (int i = 0; i < count; i++)
            {
                // If the effect is destroyed mid-launch, callback still runs and the routine
                // stops.
                if (obj == null)
                {
                    if (callback != null)
                    {
                        callback();
                    }
                    yield break;
                }

                obj.GetChild(i).DOMove(endPos, 0.6f).OnComplete(delegate()
                {
                    // All flights last 0.6 seconds and start in order, so they finish in order and
                    // index names the child that just landed, which is hidden by zero scale.
                    obj.GetChild(index).localScale = Vector3.zero;
                    index++;
                    if (index >= obj.childCount)
                    {
                        TMonoSingleton<GameObjectPoolMgr>.S.Recycle(obj.gameObject);
                        if (callback != null)
                        {
                            callback();
                        }
                    }
                }).OnPlay(delegate {
                    obj.GetChild(i).DOScale(new Vector3(0.5f, 0.5f, 0.5f), 0.6f);
                });
                yield return new WaitForSeconds(0.1f);
            }
        }
    }
}
