/**********************************************
 * 刀的状态机相关状态类
 *********************************************/
using Ixberex;
using UnityEngine;
using SydaTia.Game;
using DG.Tweening;
namespace  SydaTia.Game
{
    /// <summary>
    /// 工厂类，引用状态，用以创建刀的状态
    /// </summary>
    public class KnifeStateFactory : FSMStateFactory<IKnifeStateHandler>
    {
        /// <summary>
        /// Passes alwaysCreate to FSMStateFactory unchanged, then registers the knife states.
        /// </summary>
        public KnifeStateFactory(bool alwaysCreate)
            : base(alwaysCreate)
        {
            InitStateCreator();
        }

        /// <summary>
        /// 绑定状态
        /// </summary>
        private void InitStateCreator()
        {
            // Registers one instance for each of the seven movement states. KnifeStateID.None has
            // no state and is what currentStateID reports when nothing is current.
            RegisterKnifeState(KnifeStateID.MoveDown, new KnifeStateMoveDown(KnifeStateID.MoveDown));
            RegisterKnifeState(KnifeStateID.MoveUp, new KnifeStateMoveUp(KnifeStateID.MoveUp));
            RegisterKnifeState(KnifeStateID.MoveForward, new KnifeStateMoveForward(KnifeStateID.MoveForward));
            RegisterKnifeState(KnifeStateID.MoveBack, new KnifeStateMoveBack(KnifeStateID.MoveBack));
            RegisterKnifeState(KnifeStateID.Delay, new KnifeStateDelay(KnifeStateID.Delay));
            RegisterKnifeState(KnifeStateID.MoveOut, new KnifeStateMoveOut(KnifeStateID.MoveOut));
            RegisterKnifeState(KnifeStateID.MoveIn, new KnifeStateMoveIn(KnifeStateID.MoveIn));
        }

        /// <summary>
        /// 创建游戏玩法状态
        /// </summary>
        private void RegisterKnifeState(KnifeStateID id, KnifeState state)
        {
            // Sets the ID again so it always matches the registration key.
            state.stateID = id;
            RegisterState(id, state);
        }
    }

    /// <summary>
    /// 游戏状态机
    /// </summary>
    public class KnifeStateMachine : FSMStateMachine<IKnifeStateHandler>
    {
        public KnifeStateMachine(IKnifeStateHandler mgr) : base(mgr)
        {
            // Each machine builds its own factory and passes false for alwaysCreate.
            InitStateFactory();
        }

        /// <summary>
        /// 当前的状态
        /// </summary>
        public KnifeState currentKnifeState
        {
            get { return currentState as KnifeState; }
        }

        /// <summary>
        /// 当前的状态ID
        /// </summary>
        public KnifeStateID currentStateID
        {
            get
            {
                KnifeState state = this.currentKnifeState;
                // Also returns None when the current state is not a KnifeState.
                return state == null ? KnifeStateID.None : state.stateID;
            }
        }


        /// <summary>
        /// 初始化工厂
        /// </summary>
        private void InitStateFactory()
        {
            this.stateFactory = new KnifeStateFactory(false);
        }
    }

    /// <summary>
    /// 游戏转台基类
    /// </summary>
    public class KnifeState : FSMState<IKnifeStateHandler>
    {
        /// <summary>
        /// 状态枚举
        /// </summary>
        public KnifeStateID stateID { get; set; }
        public KnifeState(KnifeStateID stateEnum)
        {
            stateID = stateEnum;
        }
        /// <summary>
        /// 进入该状态
        /// </summary>
        public override void Enter(IKnifeStateHandler handler)
        {
        }

        /// <summary>
        /// 离开该状态
        /// </summary>
        public override void Exit(IKnifeStateHandler handler)
        {
        }

        /// <summary>
        /// 状态执行
        /// </summary>
        public override void Execute(IKnifeStateHandler handler, float dt)
        {

        }
    }

    /// <summary>
    /// 刀的停顿状态
    /// </summary>
    public class KnifeStateDelay : KnifeState
    {
        //刀的移动参数
        private KnifeController.KnifeMoveParam m_MoveParam;
        /// <summary>
        /// The view, controller and move parameters are fetched in Enter and kept for the life of
        /// this state instance.
        /// </summary>
        private KnifeView m_View;
        private KnifeController m_Controller;
        private float m_DelayTime;
        public KnifeStateDelay(KnifeStateID stateEnum) : base(stateEnum) { }
        public override void Enter(IKnifeStateHandler handler)
        {
            // Each reference is fetched only while it is still null. A reused instance therefore
            // keeps the first handler's objects.
            if (m_MoveParam == null)
            {
                m_MoveParam = handler.GetMoveParam();
            }
            if (m_View == null)
            {
                m_View = handler.GetView();
            }
            if (m_Controller == null)
            {
                m_Controller = handler.GetController();
            }
            // The timer restarts on every entry, so each pause lasts the full delay.
            m_DelayTime = 0;
        }

        public override void Exit(IKnifeStateHandler handler)
        {

        }

        public override void Execute(IKnifeStateHandler handler, float dt)
        {
            // Accumulates Time.deltaTime, not the dt argument.
            m_DelayTime += Time.deltaTime;
            // The delay is re-read every step, so a boost that starts mid-pause cuts it to 0.01
            // seconds immediately.
            if(m_DelayTime > m_MoveParam.GetDelayTime())
            {
                handler.SetState(KnifeStateID.MoveUp);
                m_DelayTime = 0;
            }
        }

    }

    /// <summary>
    /// 后退状态
    /// </summary>
    public class KnifeStateMoveBack : KnifeState
    {
        //刀的移动参数
        private KnifeController.KnifeMoveParam m_MoveParam;
        private KnifeView m_View;
        //位移偏移
        private Vector3 m_MoveDeltaPos = Vector3.zero;
        private float m_DelayTime;
        /// <summary>
        /// How long the knife stays in place before snapping back.
        /// </summary>
        private float m_DelayMaxTime = 0.9f;

        public KnifeStateMoveBack(KnifeStateID stateEnum) : base(stateEnum) { }
        public override void Enter(IKnifeStateHandler handler)
        {
            m_DelayTime = 0;
            if (m_MoveParam == null)
            {
                m_MoveParam = handler.GetMoveParam();
            }
            if (m_View == null)
            {
                m_View = handler.GetView();
            }
            // Entering MoveBack ends an active gold cut and announces that the next object can be
            // cut.
            if (TSingleton<GoldBoxMgr>.S.IsCuttingGold)
            {
                TSingleton<GoldBoxMgr>.S.OnGoldCutFinish();
            }
            TSingleton<EventSystem>.S.Send((int)EventID.OnCutNextObj);
        }

        public override void Exit(IKnifeStateHandler handler)
        {

        }

        public override void Execute(IKnifeStateHandler handler, float dt)
        {
            m_DelayTime += Time.deltaTime;
            // The early return keeps the knife still until 0.9 seconds have passed.
            if(m_DelayTime < m_DelayMaxTime)
            {
                return;
            }
            // Only z changes, snapped to knifeMinForwardPos (-2.5 by default). The switch to
            // MoveIn in the same step means this runs once per entry.
            m_View.transform.position = new Vector3(m_View.transform.position.x, m_View.transform.position.y, m_MoveParam.knifeMinForwardPos);
            Resources.UnloadUnusedAssets();
            handler.SetState(KnifeStateID.MoveIn);
        }
    }

    /// <summary>
    /// 下砍状态
    /// </summary>
    public class KnifeStateMoveDown : KnifeState
    {
        //刀的移动参数
        private KnifeController.KnifeMoveParam m_MoveParam;
        private KnifeView m_View;
        private KnifeController m_Controller;
        //位移偏移
        private Vector3 m_MoveDeltaPos = Vector3.zero;
        /// <summary>
        /// Reused buffer for the bottom position: x and z are kept, and only y is pinned to the
        /// board.
        /// </summary>
        private Vector3 m_MoveBottomPos = Vector3.zero;
        private double m_CutMoney;
        public KnifeStateMoveDown(KnifeStateID stateEnum) : base(stateEnum) { }
        //准备开始下大
        public override void Enter(IKnifeStateHandler handler)
        {
            if (m_MoveParam == null)
            {
                m_MoveParam = handler.GetMoveParam();
            }
            if (m_View == null)
            {
                m_View = handler.GetView();
            }
            if (m_Controller == null)
            {
                m_Controller = handler.GetController();
            }
        }

        public override void Exit(IKnifeStateHandler handler)
        {

        }

        public override void Execute(IKnifeStateHandler handler, float dt)
        {
            //计算刀与砧板的距离，以判断是否需要停止下移
            m_MoveDeltaPos.y = -m_MoveParam.GetMoveDownSpeed() * Time.fixedDeltaTime;
            // The knife moves only while the next step stays above the board; the step that would
            // reach or pass it snaps to knifeModelMinHeightPos instead. E.g. at boost speed 50
            // with a 0.02-second fixed step it moves 1 unit per step, so from 1.3 it reaches 0.3
            // and then snaps to -0.2.
            if (m_View.KinfeModel.position.y + m_MoveDeltaPos.y > m_MoveParam.knifeModelMinHeightPos)
            {
                m_View.KinfeModel.transform.position += m_MoveDeltaPos;
            }
            else
            {
                m_MoveBottomPos.x = m_View.KinfeModel.position.x;
                m_MoveBottomPos.y = m_MoveParam.knifeModelMinHeightPos;
                m_MoveBottomPos.z = m_View.KinfeModel.position.z;

                m_View.KinfeModel.transform.position = m_MoveBottomPos;
                TMonoSingleton<AudioMgr>.S.PlaySound("Sound_CutTable");
                m_Controller.CutObject();
                // SetState only changes the current state. The rest of this Execute still runs, so
                // the coin award below is computed in this same step.
                handler.SetState(KnifeStateID.Delay);

                //刷新金额
                m_CutMoney = TDFoodValueTable.GetCutValue(TSingleton<GameDataMgr>.S.GetPlayerInfoData().foodValuelLevel);

                //是否暴击
                float percent = TDKnifeCriticTable.GetCriticRate(TSingleton<GameDataMgr>.S.GetPlayerInfoData().knifeCriticLevel);
                if (AbTestActor.IsInGarageSystemTest())
                {
                    percent = 15;
                }
                // Random.Range(0, 100) with ints returns 0 to 99, so a percent of 15 crits on
                // rolls 0 to 14, a 15-in-100 chance. An active critical boost forces a crit
                // regardless.
                bool isCritic = UnityEngine.Random.Range(0, 100) < percent || TSingleton<BoostCriticMgr>.S.IsBoosting;
                if (isCritic)
                {
                    float scale = TDCriticValueTable.GetCriticValue(TSingleton<GameDataMgr>.S.GetPlayerInfoData().criticValueLevel);

                    if (AbTestActor.IsInGarageSystemTest())
                    {
                        scale = 2;
                    }
                    // The crit multiplier comes from the table, or is fixed at 2 when
                    // AbTestActor.IsInGarageSystemTest() is true.
                    m_CutMoney *= scale;
                    TSingleton<AchievementMgr>.S.OnCritic();
                }

                float prestigeScale = TDPrestigeConfigTable.GetFactor(TSingleton<GameDataMgr>.S.GetPlayerInfoData().prestigeLevel);
                // E.g. a base of 10 with a crit of 2, a prestige factor of 1.5 and a value scale
                // of 1 gives 30.
                m_CutMoney *= prestigeScale * TSingleton<BoostValueMgr>.S.valueScale;
                TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddCoinNum(m_CutMoney);
                // The amount and the crit flag are sent for display after the coins have been
                // added.
                TSingleton<EventSystem>.S.Send((int)EventID.OnShowCoinNum, m_CutMoney, isCritic);
            }
        }
    }
}
