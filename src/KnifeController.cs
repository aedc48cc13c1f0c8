/*
 * Controls the cutting knife. It owns the knife view, a KnifeMoveParam with cached movement
 * values, and a KnifeStateMachine that starts in MoveForward and uses this controller as its state
 * handler. FixedUpdate advances the state machine while the shop panel is closed: continuously in
 * auto mode, or otherwise just to finish a chop already under way. When a chop reaches the board,
 * the MoveDown state calls CutObject, which raycasts for a cuttable object and splits it along the
 * blade plane. Upgrade, prestige, buff and boost-end events, and the end of a short boost, make
 * the move parameters recompute from player levels; Release removes the event registrations.
 */
using Ixberex;
using UnityEngine;
namespace SydaTia.Game
{
    public class KnifeController : IEntityController,IKnifeStateHandler
    {
        //刀视图
        private KnifeView m_KnifeView;
        //刀的状态机
        private KnifeStateMachine m_StateMachine;
        //刀的移动参数
        private KnifeMoveParam m_KnifeMoveParam;
        /// <summary>
        /// Set by StartBoostMove and cleared by Update once m_BoostMoveTime runs out. While true,
        /// KnifeMoveParam returns its fixed boost values.
        /// </summary>
        private bool m_IsBoostMoving = false;
        private float m_BoostMoveTime;
        public bool IsBoostMoving
        {
            get { return m_IsBoostMoving; }
            set { m_IsBoostMoving = value; }
        }
        /// <summary>
        /// Number of parallel rays CutObject casts, spaced 0.1 apart vertically.
        /// </summary>
        public int raycastCount = 5;
        /// <summary>
        /// Captured once, as the negative right axis of CutPos at construction. Later rotations of
        /// CutPos do not change the ray direction, but the split-plane normal is read from CutPos
        /// on every cut.
        /// </summary>
        public Vector3 m_CutDir;
        /// <summary>
        /// While true, FixedUpdate stops advancing the state machine, so the knife freezes in
        /// whatever state it is in.
        /// </summary>
        private bool m_IsShopPanelOpened;
        //初始化函数
        public KnifeController(KnifeView knifeView)
        {
            m_KnifeView = knifeView;
            // The view receives this controller before the move parameters and state machine
            // exist.
            m_KnifeView.Init(this);
            m_KnifeMoveParam = new KnifeMoveParam(this);
            m_StateMachine = new KnifeStateMachine(this);
            m_StateMachine.SetCurrentStateByID(KnifeStateID.MoveForward,false);
            m_CutDir = -m_KnifeView.CutPos.transform.right;
            RegisterEvents();
        }

        private void RegisterEvents()
        {
            TSingleton<EventSystem>.S.Register((int)EventID.OnUpgradeKinfeSpeedLevel, HandleEvent);
            TSingleton<EventSystem>.S.Register((int)EventID.OnBoostSpeedEnd, HandleEvent);
            TSingleton<EventSystem>.S.Register((int)EventID.OnUpgradePrestigeLevel, HandleEvent);
            TSingleton<EventSystem>.S.Register((int)EventID.OnShopPanelOpen, HandleEvent);
            TSingleton<EventSystem>.S.Register((int)EventID.OnShopPanelClose, HandleEvent);
            TSingleton<EventSystem>.S.Register((int)EventID.OnBuffActive, HandleEvent);
        }
        private void UnregisterEvents()
        {
            TSingleton<EventSystem>.S.UnRegister((int)EventID.OnUpgradeKinfeSpeedLevel, HandleEvent);
            TSingleton<EventSystem>.S.UnRegister((int)EventID.OnBoostSpeedEnd, HandleEvent);
            TSingleton<EventSystem>.S.UnRegister((int)EventID.OnUpgradePrestigeLevel, HandleEvent);
            TSingleton<EventSystem>.S.UnRegister((int)EventID.OnShopPanelOpen, HandleEvent);
            TSingleton<EventSystem>.S.UnRegister((int)EventID.OnShopPanelClose, HandleEvent);
            TSingleton<EventSystem>.S.UnRegister((int)EventID.OnBuffActive, HandleEvent);
        }

        private void HandleEvent(int id, params object[] param)
        {
            switch(id)
            {
                case (int)EventID.OnUpgradeKinfeSpeedLevel:
                case (int)EventID.OnBoostSpeedEnd:
                case (int)EventID.OnUpgradePrestigeLevel:
                case (int)EventID.OnBuffActive:
                    // Each of these events can change the speed level, prestige or boost state, so
                    // every cached movement value is recomputed.
                    m_KnifeMoveParam.Refresh();
                    break;
                case (int)EventID.OnShopPanelOpen:
                    m_IsShopPanelOpened = true;
                    break;
                case (int)EventID.OnShopPanelClose:
                    m_IsShopPanelOpened = false;
                    break;
                default:
                    return;
            }
        }

        public void Init()
        {
           
        }

        public void Release()
        {
            UnregisterEvents();
        }

        public void Reset()
        {

        }

        public bool IsCutting()
        {
            // False for MoveBack, MoveIn and MoveOut, and when there is no current state.
            return m_StateMachine.currentStateID == KnifeStateID.MoveDown
                || m_StateMachine.currentStateID == KnifeStateID.MoveForward
                || m_StateMachine.currentStateID == KnifeStateID.MoveUp
                || m_StateMachine.currentStateID == KnifeStateID.Delay;
        }
        //循环调用刀的状态机
        public void FixedUpdate()
        {
            if (!m_IsShopPanelOpened)
            {
                // Without auto mode, only MoveDown and MoveUp advance. A chop started by
                // StartBoostMove therefore runs through its fall and rise, but the other states
                // wait for auto mode.
                if (TSingleton<WorldController>.S.IsInAuto() || m_StateMachine.currentStateID == KnifeStateID.MoveDown || m_StateMachine.currentStateID == KnifeStateID.MoveUp)
                {
                    m_StateMachine.UpdateState(Time.deltaTime);
                }
            }
        }

        public void Update()
        {
            if(m_IsBoostMoving)
            {
                m_BoostMoveTime -= Time.deltaTime;
                // The flag is cleared before Refresh, so Refresh writes level-based values over
                // the fixed boost values the getters cached. The boost values stay if
                // BoostSpeedMgr's speed scale is still above 1.
                if(m_BoostMoveTime <= 0)
                {
                    m_IsBoostMoving = false;
                    m_KnifeMoveParam.Refresh();
                }
            }
        }
        public void StartBoostMove()
        {
            m_IsBoostMoving = true;
            // From MoveUp or MoveForward the knife drops straight into MoveDown. In any other
            // state only the flag and the timer change.
            if(m_StateMachine.currentStateID == KnifeStateID.MoveUp ||  m_StateMachine.currentStateID == KnifeStateID.MoveForward)
            {
                if(m_StateMachine.currentStateID == KnifeStateID.MoveForward)
                {
                    float cutOffset = 0.05f;
                    // The 0.05 default is replaced by the cut-width table value for the player's
                    // level. It comes back only when AbTestActor.IsInGarageSystemTest() is true.
                    cutOffset = TDFoodSizeTable.GetCutWidth(TSingleton<GameDataMgr>.S.GetPlayerInfoData().knifeCutWidthLevel);
                    if (AbTestActor.IsInGarageSystemTest())
                    {
                        cutOffset = 0.05f;
                    }
                    // Shifts the whole view forward along z by one cut width before the chop.
                    m_KnifeView.transform.position += new Vector3(0, 0, cutOffset);
                }
                m_StateMachine.SetCurrentStateByID(KnifeStateID.MoveDown, false);
            }
            // Every call restarts the 0.15-second window, so repeated calls keep the boost going.
            m_BoostMoveTime = 0.15f;
        }

        public void CutObject()
        {
            for(int i = 0; i < raycastCount; i++)
            {
                // Each ray starts at CutPos, shifted vertically by (i - count/2) * 0.1. With 5
                // rays the offsets are -0.25, -0.15, -0.05, 0.05 and 0.15.
                Ray ray = new Ray(m_KnifeView.CutPos.transform.position + new Vector3(0f, (i - raycastCount / 2f) * 0.1f, 0), m_CutDir);
                RaycastHit hit;
                // Each ray is 10 units long and hits only colliders on the "CutObj" layer.
                if (Physics.Raycast(ray, out hit, 10f, 1 << LayerMask.NameToLayer("CutObj")))
                {
                    // A hit without a ShatterTool component is skipped and the next ray is tried.
                    if (hit.transform.GetComponent<ShatterToolkit.ShatterTool>() != null)
                    {
                        Vector3 splitPlaneNorm = Vector3.Normalize(m_KnifeView.CutPos.transform.forward);
                        // The split plane passes through the hit point, with the CutPos forward
                        // axis as its normal.
                        Plane splitPlane = new Plane(splitPlaneNorm, hit.point);
                        // With DontRequireReceiver, an object that has no Split handler is ignored
                        // instead of raising an error.
                        hit.collider.SendMessage("Split", new Plane[] { splitPlane }, SendMessageOptions.DontRequireReceiver);
                        // The extra effect appears only at high speed: a speed scale above 1, a
                        // knife speed level above 40, or the WorldController's knife in a boost.
                        if (TSingleton<BoostSpeedMgr>.S.speedScale > 1 || TSingleton<GameDataMgr>.S.GetPlayerInfoData().knifeSpeedLevel > 40 || TSingleton<WorldController>.S.KnifeController.IsBoostMoving)
                        {
                            // Uses the hit object's x and y but the ray hit's z.
                            TMonoSingleton<EffectMgr>.S.ShowCutEffect(new Vector3(hit.transform.position.x, hit.transform.position.y, hit.point.z), TMonoSingleton<GameplayMgr>.S.EntityRoot);
                        }

                        TSingleton<EventSystem>.S.Send((int)EventID.OnCutObj);
                        // Stops after the first split, so one call cuts at most one object and
                        // sends at most one OnCutObj.
                        break;
                    }
                }
            }
        }
        public KnifeMoveParam GetMoveParam()
        {
            return m_KnifeMoveParam;
        }
        public KnifeView GetView()
        {
            return m_KnifeView;
        }
        public void SetState(KnifeStateID stateId)
        {
            m_StateMachine.SetCurrentStateByID(stateId, false);
        }
        public KnifeController GetController()
        {
            return this;
        }
        public float GetKnifePosZ()
        {
            return m_KnifeView.CutPos.position.z;
        }
        public void ChangeModel(GameObject model)
        {
            // The new model takes the old model's local position under the view. The old model is
            // then destroyed, and the view's reference is switched to the new one.
            model.transform.parent = m_KnifeView.transform;
            model.transform.localPosition = m_KnifeView.KinfeModel.localPosition;
            GameObject.Destroy(m_KnifeView.KinfeModel.gameObject);
            m_KnifeView.KinfeModel = model.transform;
        }

        /// <summary>
        /// 刀的移动参数
        /// </summary>
        public class KnifeMoveParam
        {
            private KnifeController m_KnifeController;
            //刀的最大下移距离
            private  float m_InitKnifeModelMaxHeightPos = 1.5f;
            /// <summary>
            /// -1 marks "not computed yet"; knifeMoveZDelta, moveSpeed and delayTime use the same
            /// sentinel. Each getter fills its value on first use.
            /// </summary>
            private  float m_KnifeModelMaxHeightPos = -1;
            /// <summary>
            /// Board height: MoveDown stops and cuts when the knife model reaches this y.
            /// </summary>
            public float knifeModelMinHeightPos = -0.2f;
            public float knifeMaxForwardPos = 2.2f;
            /// <summary>
            /// MoveBack snaps the view's z back to this value.
            /// </summary>
            public float knifeMinForwardPos = -2.5f;
            public float moveForwardSpeed = 1.0f;
            public float moveBackSpeed = 4.0f;
            public float moveOutMaxX = 8;
            public float moveOutSpeed = 10;
            public float moveInMinX = 2.5f;
            public float moveInSpeed = 10;
            private float knifeMoveZDelta = -1;
            private float moveSpeed = -1f;
            private float delayTime = -1f;
            private float m_InitDeltaForwardValue = 0.500f;
            public KnifeMoveParam(KnifeController controller)
            {
                m_KnifeController = controller;
            }

            bool IsBoosting()
            {
                // Counts as boosting when either the global speed scale is above 1 or this knife's
                // own short boost is active.
                return TSingleton<BoostSpeedMgr>.S.speedScale > 1 || m_KnifeController.m_IsBoostMoving;
            }
            public float GetMaxHeightPos()
            {
                if(IsBoosting())
                {
                    // Overwrites the cached field, which keeps the boost value after the boost
                    // ends until Refresh recomputes it.
                    m_KnifeModelMaxHeightPos = 1.3f;
                }
                if (m_KnifeModelMaxHeightPos < 0)
                {
                    RefreshMaxHeightPos();
                    return m_KnifeModelMaxHeightPos;
                }
                return m_KnifeModelMaxHeightPos;
            }
            public float GetMoveDownSpeed()
            {
                if(IsBoosting())
                {
                    moveSpeed = 50f;
                }
                if (moveSpeed > 0)
                {
                    return moveSpeed;
                }
                else
                {
                    RefreshMoveSpeed();
                    return moveSpeed;
                }
            }
            private void RefreshMaxHeightPos()
            {
                // Rest height drops 0.0072 per speed level from 1.5 and is clamped to 0.6..1.5.
                // Level 50 gives 1.14; level 125 or more gives 0.6.
                m_KnifeModelMaxHeightPos = m_InitKnifeModelMaxHeightPos - TSingleton<GameDataMgr>.S.GetPlayerInfoData().knifeSpeedLevel * 0.0072f;
                m_KnifeModelMaxHeightPos = Mathf.Clamp(m_KnifeModelMaxHeightPos, 0.6f, m_InitKnifeModelMaxHeightPos);
            }
            private void RefreshMoveSpeed()
            {
                 // Speed is the drop distance divided by the table's fall time, so a full drop
                 // lasts about that long at any height; e.g. from 1.14 the knife falls 1.34 units
                 // to -0.2. During a boost GetMaxHeightPos returns 1.3, so that height is used
                 // instead.
                 moveSpeed = (GetMaxHeightPos() - knifeModelMinHeightPos) / TDKnifeSpeedTable.GetFallTime(TSingleton<GameDataMgr>.S.GetPlayerInfoData().knifeSpeedLevel);
            }
            public float GetDelayTime()
            {
                if(IsBoosting())
                {
                    delayTime = 0.01f;
                }
                if (delayTime > 0)
                {
                    return delayTime;
                }
                else
                {
                    RefreshDelayTime();
                    return delayTime;
                }
            }
            public float GetMoveDeltaZ()
            {
                if (IsBoosting())
                {
                    knifeMoveZDelta = 0.05f;
                }
                if (knifeMoveZDelta > 0)
                {
                    return knifeMoveZDelta;
                }
                else
                {
                    RefreshMoveZDelta();
                    return knifeMoveZDelta;
                }
            }
            private void RefreshMoveZDelta()
            {
                // Forward step shrinks by 0.009 per speed level from 0.5 and is clamped to
                // 0.005..0.5. Level 20 gives 0.32; level 55 or more gives 0.005.
                float forwardValue = m_InitDeltaForwardValue - TSingleton<GameDataMgr>.S.GetPlayerInfoData().knifeSpeedLevel * 0.0090f;
                forwardValue = Mathf.Clamp(forwardValue, 0.005f, m_InitDeltaForwardValue);
                knifeMoveZDelta = forwardValue;
            }
            private void RefreshDelayTime()
            {
                delayTime = TDKnifeSpeedTable.GetDelayTime(TSingleton<GameDataMgr>.S.GetPlayerInfoData().knifeSpeedLevel);
            }
            public void Refresh()
            {
                RefreshMoveZDelta();
                // Height is refreshed before speed, because RefreshMoveSpeed reads the height
                // through GetMaxHeightPos.
                RefreshMaxHeightPos();
                RefreshMoveSpeed();
                RefreshDelayTime();
            }
        }
    }
}
