/*
 * Singleton that builds and drives the cutting scene. Init registers for shop, trial and gold
 * events, loads the board, the knife and two foods (the one being cut and one waiting to the
 * side), and subscribes to touch input. Update and FixedUpdate forward to the KnifeController and
 * count down the auto-cut timer that each touch refills. On OnCutNextObj, ClearAllSpawnedObj
 * promotes the waiting food and slides it and the old pieces, then OnMoveEnd destroys the pieces
 * and loads a new waiting food. m_IsClearingCutObj marks that window.
 */
using System.Collections.Generic;
using UnityEngine;
using Ixberex;
using UnityEngine.SceneManagement;
using ShatterToolkit;
using DG.Tweening;

namespace SydaTia.Game
{
	public class WorldController : TSingleton<WorldController>, IEntityController, IInputObserver
	{
		private KnifeController m_KnifeController;
		/// <summary>
		/// m_CurCutObj is the food in front of the knife; m_NextCutObj waits at m_NextCutObjPos and
		/// becomes current in ClearAllSpawnedObj.
		/// </summary>
		private GameObject m_CurCutObj;
		private GameObject m_NextCutObj;

		private List<GameObject> m_CurSpawnedObjectList = new List<GameObject>();

		private GameObject m_CurBoardObj;

		private ResLoader m_ResLoader;
		/// <summary>
		/// Seconds of automatic cutting left, refilled on each touch and counted down in Update.
		/// </summary>
		private float m_AutoCutTime;

        /// <summary>
        /// Base slots before each prefab's InitPosOffset is added; the waiting food sits 6 units
        /// toward -x, or 9 along +z in the garage test.
        /// </summary>
        private Vector3 m_CurCutObjPos = new Vector3(0, 0.17f, 0);
        private Vector3 m_NextCutObjPos = new Vector3(-6f, 0.17f, 0);

        private float m_CutObjMoveTime = 1.5f;

        private Vector3 m_KnifeInitPos;

        private FoodType m_CurCutFoodType;

        private Color m_EffectColor;

		/// <summary>
		/// True from the swap in ClearAllSpawnedObj until OnMoveEnd; during that time m_NextCutObj
		/// still points at the object now being cut.
		/// </summary>
		private bool m_IsClearingCutObj = false;

		private Transform m_LastCutSpawnedObjRoot;

		/// <summary>
		/// Holds the pieces of the current cut; at each swap it becomes m_LastCutSpawnedObjRoot,
		/// slides away and is destroyed.
		/// </summary>
		private Transform m_CutSpawnedObjRoot;

		public Transform CurCutSpawnedObjRoot
		{
			get
			{
				// Created lazily under GameplayMgr, so assigning null makes the next access start
				// a fresh empty root.
				if (m_CutSpawnedObjRoot == null)
				{
					m_CutSpawnedObjRoot = new GameObject("CutSpawnedObjRoot").transform;
					m_CutSpawnedObjRoot.parent = TMonoSingleton<GameplayMgr>.S.transform;
				}

				return m_CutSpawnedObjRoot;
			}

			set
			{
				m_CutSpawnedObjRoot = value;
			}
		}

		public KnifeController KnifeController
		{
			get
			{
				return m_KnifeController;
			}

			set
			{
				m_KnifeController = value;
			}
		}

		/// <summary>
		/// The garage test slot must be set before LoadObjWhenInit places the first waiting food.
		/// </summary>
		public void Init()
		{
			if (AbTestActor.IsInGarageSystemTest())
			{
	            m_NextCutObjPos = new Vector3(0, 0.17f, 9);
			}
		
			RegisterEvents();

			LoadObjWhenInit();

			TSingleton<InputMgr>.S.AddTouchObserver(this);
		}

		public void Release()
		{
			UnregisterEvents();
		}

		public void Reset()
		{

		}

		public void Update()
		{
			if (m_KnifeController != null)
			{
				m_KnifeController.Update();
			}

			// Counts down only while positive, so it can end slightly below zero, e.g. 0.01 left
			// and a 0.016 frame gives -0.006.
			if (m_AutoCutTime > 0)
			{
				m_AutoCutTime -= Time.deltaTime;
			}

			// In the garage test, the S key spawns the kit after the current index.
			if (AbTestActor.IsInGarageSystemTest() && Input.GetKeyDown(KeyCode.S))
			{
				TMonoSingleton<GarageSpawnMgr>.S.SpawnGarageKit(TMonoSingleton<GarageSpawnMgr>.S.Index + 1);
			}

		}

		public void FixedUpdate()
		{
			if (m_KnifeController != null)
			{
				m_KnifeController.FixedUpdate();
			}
		}

		private void RegisterEvents()
		{
			TSingleton<EventSystem>.S.Register(EventID.OnCutNextObj, HandleEvent);
			TSingleton<EventSystem>.S.Register(EventID.OnChangeFood, HandleEvent);
			TSingleton<EventSystem>.S.Register(EventID.OnTrialStart, HandleEvent);
			TSingleton<EventSystem>.S.Register(EventID.OnTrialEnd, HandleEvent);
			TSingleton<EventSystem>.S.Register(EventID.OnGoldStateIn, HandleEvent);
		}
		
		private void UnregisterEvents()
		{
		    TSingleton<EventSystem>.S.UnRegister(EventID.OnCutNextObj, HandleEvent);
			TSingleton<EventSystem>.S.UnRegister(EventID.OnChangeFood, HandleEvent);
			TSingleton<EventSystem>.S.UnRegister(EventID.OnTrialStart, HandleEvent);
			TSingleton<EventSystem>.S.UnRegister(EventID.OnTrialEnd, HandleEvent);
			TSingleton<EventSystem>.S.UnRegister(EventID.OnGoldStateIn, HandleEvent);
		}

		/// <summary>
		/// One callback for all five registered events; OnChangeFood and OnTrialEnd read a
		/// ShopItemType at param[0], OnTrialStart also an int item id at param[1].
		/// </summary>
		private void HandleEvent(int id, params object[] param)
		{
			switch (id)
			{
				case (int) EventID.OnCutNextObj:
					// Once the gold object is taken for cutting, LoadNextCutObj loads through
					// m_ResLoader again instead of Resources.
					if (TSingleton<GoldBoxMgr>.S.GoldObjLoaded)
					{
						TSingleton<GoldBoxMgr>.S.IsCuttingGold = true;
					}
					// Swaps in the waiting food and starts the slide before any random knife is
					// picked; no random pick happens during a knife trial.
					ClearAllSpawnedObj();

					if (TSingleton<GameDataMgr>.S.GetShopData().selectRandomKnife && !TSingleton<OnTrialMgr>.S.IsKnifeOnTrial())
					{
						ChangeKnifeModel(TSingleton<GameDataMgr>.S.GetShopData().GetRandomUnlockedKnifeId()); 
					}
					break;

				case (int)EventID.OnChangeFood:
					{
						if ((ShopItemType)param[0] == ShopItemType.Food)
						{
							// Mid-swap, destroying m_NextCutObj would remove the food being cut;
							// OnMoveEnd loads a waiting food with the new selection instead.
							if (!m_IsClearingCutObj)
							{
								Object.Destroy(m_NextCutObj);
								LoadNextCutObj();
							}
						}
						break;
					}

				case (int)EventID.OnTrialStart:
				{
					var shopItemType = (ShopItemType) param[0];
					var itemId = (int) param[1];
					if (shopItemType == ShopItemType.Knife)
					{
						ChangeKnifeModel(itemId);					
					}
					else if (shopItemType == ShopItemType.Food)
					{
						if (!m_IsClearingCutObj)
						{
							Object.Destroy(m_NextCutObj);
							LoadNextCutObj();
						}
					}
				}
					break;

				case (int) EventID.OnTrialEnd:
				{
					if ((ShopItemType)param[0] == ShopItemType.Knife)
					{
						if (TSingleton<GameDataMgr>.S.GetShopData().selectRandomKnife)
						{
							ChangeKnifeModel(TSingleton<GameDataMgr>.S.GetShopData().GetRandomUnlockedKnifeId()); 
						}
						else
						{
							ChangeKnifeModel(TSingleton<GameDataMgr>.S.GetShopData().curSelectedKnifeId); 
						}
					}
				}
					break;

				case (int) EventID.OnGoldStateIn:
				{
					if (!m_IsClearingCutObj)
					{
						// DestroyImmediate removes the old waiting food at once rather than at the
						// end of the frame.
						Object.DestroyImmediate(m_NextCutObj);
						LoadNextCutObj();
					}
				}
					break;
			}
		}

		/// <summary>
		/// The loader is allocated first because every load below uses it.
		/// </summary>
		private void LoadObjWhenInit()
		{
			m_ResLoader = ResLoader.Allocate("WorldLoader");

			if (AbTestActor.IsInGarageSystemTest())
			{
				LoadGarageSpawnMgr();
			}
			
			LoadBoard();

			LoadKnife();

			LoadCurCutObj();

			LoadNextCutObj();
		}

		/// <summary>
		/// Wraps the knife prefab's KnifeView in a new KnifeController, remembers the start
		/// position used by GetKnifeDeltaPosZ, then applies a random unlocked knife model or the
		/// selected one.
		/// </summary>
		private void LoadKnife()
		{
			GameObject knifeModel = Object.Instantiate(m_ResLoader.LoadSync("Knife")) as GameObject;
			knifeModel.transform.parent = TMonoSingleton<GameplayMgr>.S.EntityRoot;
			KnifeView knife = knifeModel.GetComponent<KnifeView>();
			if (knife != null)
			{
				m_KnifeController = new KnifeController(knife);
				m_KnifeController.Init();
			}

			m_KnifeInitPos = knife.transform.position;

			if (TSingleton<GameDataMgr>.S.GetShopData().selectRandomKnife)
			{
				ChangeKnifeModel(TSingleton<GameDataMgr>.S.GetShopData().GetRandomUnlockedKnifeId()); 
			}
			else
			{
				ChangeKnifeModel(TSingleton<GameDataMgr>.S.GetShopData().curSelectedKnifeId); 
			}
		}

		private void LoadGarageSpawnMgr()
		{
			GameObject garageSpawnMgrGo =	Object.Instantiate(m_ResLoader.LoadSync("GarageSpawnMgr")) as GameObject;
			garageSpawnMgrGo.transform.parent = TMonoSingleton<GameplayMgr>.S.EntityRoot;
			TMonoSingleton<GarageSpawnMgr>.S.Init();
		}

		/// <summary>
		/// Replaces any existing board with the prefab named in the shop config for the selected
		/// board id, loaded from the Resources Table folder.
		/// </summary>
		public void LoadBoard()
		{
			if (m_CurBoardObj != null)
			{
				Object.Destroy(m_CurBoardObj);
			}

			string boardName = TDShopConfigTable.GetPrefabName(TSingleton<GameDataMgr>.S.GetShopData().curSelectedBoardId);
			Object board = Resources.Load("Table/" + boardName);
			m_CurBoardObj = Object.Instantiate(board) as GameObject;
			m_CurBoardObj.transform.parent = TMonoSingleton<GameplayMgr>.S.EntityRoot;
		}

		public void ChangeKnifeModel()
		{
			ChangeKnifeModel(TSingleton<GameDataMgr>.S.GetShopData().curSelectedKnifeId);
		}

		/// <summary>
		/// Instantiates the knife prefab named for this id through m_ResLoader and hands it to the
		/// controller's ChangeModel.
		/// </summary>
		private void ChangeKnifeModel(int id)
		{
			string knifeModelName = GetKnifeModelName(id);
			GameObject knifeModelGo = Object.Instantiate(m_ResLoader.LoadSync(knifeModelName)) as GameObject;
			m_KnifeController.ChangeModel(knifeModelGo);
		}

		/// <summary>
		/// Loads the current cut object.
		/// </summary>
		private void LoadCurCutObj()
		{
			string cutObjName = GetCutObjName();
	        Object curCutObj = m_ResLoader.LoadSync(cutObjName);
	        m_CurCutObj = Object.Instantiate(curCutObj) as GameObject;

	        CutObjConfig cutObjConfig = m_CurCutObj.GetComponent<CutObjConfig>();

	        m_CurCutObj.transform.parent = TMonoSingleton<GameplayMgr>.S.EntityRoot;
	        // Position is the slot plus the prefab's offset, e.g. an offset of (0, 0.1, 0) gives
	        // (0, 0.27, 0).
	        m_CurCutObj.transform.position = m_CurCutObjPos + cutObjConfig.InitPosOffset;

	        // GetCutFoodType and GetEffectColor read these cached fields, not the object.
	        m_CurCutFoodType = m_CurCutObj.GetComponent<CutObjConfig>().FoodType;
	        m_EffectColor = m_CurCutObj.GetComponent<CutObjConfig>().GetEffectColor;
		}

		/// <summary>
		/// Loads the next cut object.
		/// </summary>
		private void LoadNextCutObj()
		{
			string cutObjName = GetCutObjName();
			Object nextCutObj;
			// While a gold object is chosen but not yet taken for cutting, the prefab is loaded
			// directly from Resources.
			if (TSingleton<GoldBoxMgr>.S.GoldObjLoaded && TSingleton<GoldBoxMgr>.S.IsCuttingGold != true)
			{
				nextCutObj = Resources.Load(cutObjName);
			}
			else
			{
				nextCutObj = m_ResLoader.LoadSync(cutObjName);				
			}
			// An unresolved name is logged and replaced by a fixed carrot prefab name.
			if (nextCutObj == null)
			{
				Log.e("obj is null " + cutObjName);
				cutObjName = "CutObj1_CarrotYellow";
				nextCutObj = m_ResLoader.LoadSync(cutObjName);
			}
	        m_NextCutObj = Object.Instantiate(nextCutObj) as GameObject;

	        CutObjConfig cutObjConfig = m_NextCutObj.GetComponent<CutObjConfig>();

	        m_NextCutObj.transform.parent = TMonoSingleton<GameplayMgr>.S.EntityRoot;
	        m_NextCutObj.transform.position = m_NextCutObjPos + cutObjConfig.InitPosOffset;

			// Shattering is off while the food waits: on the root if it has a ShatterTool,
			// otherwise on each child that has one; ClearAllSpawnedObj turns it on again the same
			// way.
			if (m_NextCutObj.GetComponent<ShatterTool>() != null)
			{
				m_NextCutObj.GetComponent<ShatterTool>().enabled = false;
			}
			else
			{
				var shatterTools = m_NextCutObj.GetComponentsInChildren<ShatterTool>();
				foreach (var shatterTool in shatterTools)
				{
					shatterTool.enabled = false;
				}
			}
	    }

        public FoodType GetCutFoodType()
        {
            return m_CurCutFoodType;
        }

        public Color GetEffectColor()
        {
            return m_EffectColor;
        }

		/// <summary>
		/// The selected food id is overridden by a random unlocked id when random food is on, then
		/// by the trial id during a food trial. If gold is enabled and no gold object is chosen
		/// yet, OnGold or OnBox replaces the name with a gold prefab and sets GoldObjLoaded, so
		/// later calls skip this while that flag stays set.
		/// </summary>
		private string GetCutObjName()
		{
			int curSelectedFoodId = TSingleton<GameDataMgr>.S.GetShopData().curSelectedFoodId;
			if (TSingleton<GameDataMgr>.S.GetShopData().selectRandomFood)
			{
				curSelectedFoodId = TSingleton<GameDataMgr>.S.GetShopData().GetRandomUnlockedFoodId();
			}

			if (TSingleton<OnTrialMgr>.S.IsFoodOnTrial())
			{
				curSelectedFoodId = TSingleton<OnTrialMgr>.S.GetOnTrialId();
			}

			string cutObjName = TDShopConfigTable.GetPrefabName(curSelectedFoodId);

			if (!TSingleton<GoldBoxMgr>.S.GoldObjLoaded && TSingleton<GoldBoxMgr>.S.Enable)
			{
				if (TSingleton<GoldBoxMgr>.S.OnGold)
				{
					cutObjName = "CutObj0_CarrotGold";
					TSingleton<GoldBoxMgr>.S.GoldObjLoaded = true;
				}
				else if (TSingleton<GoldBoxMgr>.S.OnBox)
				{
					cutObjName = "CutObj0_GoldBrick1";
					TSingleton<GoldBoxMgr>.S.GoldObjLoaded = true;
				}
			}

			return cutObjName;
		}

		private string GetBoardName()
		{
			return TDShopConfigTable.GetPrefabName(TSingleton<GameDataMgr>.S.GetShopData().curSelectedBoardId);
		}

		private string GetKnifeModelName(int id)
		{
			return TDShopConfigTable.GetPrefabName(id);
		}

		public float GetKnifePosZ()
		{
			return m_KnifeController.GetKnifePosZ();
		}

		/// <summary>
		/// Pieces parented here slide away and are destroyed with this root at the next swap.
		/// </summary>
		public void AddSpawnedObj(GameObject go)
		{
			go.transform.parent = CurCutSpawnedObjRoot;
		}

		/// <summary>
		/// Promotes the waiting food, re-enables its shattering and caches its type and colour,
		/// then slides it and the old root by moveDistance over 1.5 s. Only the old root's tween
		/// ends in OnMoveEnd.
		/// </summary>
		public void ClearAllSpawnedObj()
		{
			try
			{
				m_IsClearingCutObj = true;
				// With the default positions moveDistance is 6; in the garage test it is -9 along z. The
				// waiting food and the old pieces slide by this amount.
				float moveDistance = -m_NextCutObjPos.x;
				if (AbTestActor.IsInGarageSystemTest())
				{
					moveDistance = -m_NextCutObjPos.z;
				}

				float moveTime = m_CutObjMoveTime;

				// The old food joins its pieces so it slides away and is destroyed with them.
				m_CurCutObj.transform.parent = CurCutSpawnedObjRoot;
				m_CurCutObj = m_NextCutObj;
				m_CurCutFoodType = m_CurCutObj.GetComponent<CutObjConfig>().FoodType;
				m_EffectColor = m_CurCutObj.GetComponent<CutObjConfig>().GetEffectColor;

				if (m_CurCutObj.GetComponent<ShatterTool>() != null)
				{
					m_CurCutObj.GetComponent<ShatterTool>().enabled = true;
				}
				else
				{
					var shatterTools = m_CurCutObj.GetComponentsInChildren<ShatterTool>();
					foreach (var shatterTool in shatterTools)
					{
						shatterTool.enabled = true;
					}
				}

				if (AbTestActor.IsInGarageSystemTest())
				{
					// SetRelative moves by moveDistance rather than to it: the waiting food at x
					// -6 reaches the cutting slot at x 0.
					m_CurCutObj.transform.DOMoveZ(moveDistance, moveTime).SetRelative();
				}
				else
				{
					m_CurCutObj.transform.DOMoveX(moveDistance, moveTime).SetRelative();
				}

				// Nulling the property lets the next access create a new root, so pieces of the
				// new cut do not slide away with the old ones.
				m_LastCutSpawnedObjRoot = CurCutSpawnedObjRoot;
				CurCutSpawnedObjRoot = null;

				// 延迟到当前动画结束后再销毁隔壁缓存的物体
				if (m_LastCutSpawnedObjRoot != null)
				{
					if (AbTestActor.IsInGarageSystemTest())
					{
						m_LastCutSpawnedObjRoot.DOMoveZ(moveDistance, moveTime).SetRelative().OnComplete(()=>
						{
							OnMoveEnd();
						});
					}
					else
					{
						m_LastCutSpawnedObjRoot.DOMoveX(moveDistance, moveTime).SetRelative().OnComplete(()=>
						{
							OnMoveEnd();
						});
					}
				}
			}
			catch (System.Exception e)
			{
				Log.e("Error when clear spawn object : " + e.StackTrace);
			}
		}

		/// <summary>
		/// Loading the next food before clearing the flag keeps food-change events away from
		/// m_NextCutObj until the replacement exists.
		/// </summary>
		private void OnMoveEnd()
		{
			Object.Destroy(m_LastCutSpawnedObjRoot.gameObject);
			m_LastCutSpawnedObjRoot = null;
			LoadNextCutObj();
			m_IsClearingCutObj = false;
		}

		public bool IsInAuto()
		{
			return true;
		}

		public float GetKnifeAutoCutTime()
		{
			return m_AutoCutTime;
		}

		/// <summary>
		/// E.g. 1.5 s left of a 3 s endurance auto time gives 0.5; the maximum is read for the
		/// current endurance level on each call.
		/// </summary>
		public float GetKnifeAutoCutTimePercent()
		{
			float maxAutoTime = TDKnifeEnduranceTable.GetAutoTime(TSingleton<GameDataMgr>.S.GetPlayerInfoData().knifeEnduranceLevel);
			return m_AutoCutTime / maxAutoTime;
		}

		/// <summary>
		/// Distance the knife has moved along z since LoadKnife.
		/// </summary>
		public float GetKnifeDeltaPosZ()
		{
			return m_KnifeController.GetView().transform.position.z - m_KnifeInitPos.z;
		}

		/// <summary>
		/// A touch outside UI refills the auto-cut timer and starts the knife's boost; a click is
		/// counted for achievements only while the knife is cutting.
		/// </summary>
		public void On_TouchStart(HedgehogTeam.EasyTouch.Gesture gesture)
		{
			// 对于贴在屏幕上的UI，屏蔽点击
			if (gesture.IsOverUIElement())
			{
				return;
			}
			float knifeAutoTime = TDKnifeEnduranceTable.GetAutoTime(
				TSingleton<GameDataMgr>.S.GetPlayerInfoData().knifeEnduranceLevel);
			m_AutoCutTime = knifeAutoTime;

			m_KnifeController.StartBoostMove();

			if (m_KnifeController.IsCutting())
			{
				TSingleton<AchievementMgr>.S.OnClick();
			}
		}

		public void On_TouchDown(HedgehogTeam.EasyTouch.Gesture gesture)
		{
		}

		public void On_TouchUp(HedgehogTeam.EasyTouch.Gesture gesture)
		{
		}

		public void On_Swipe(HedgehogTeam.EasyTouch.Gesture gesture)
		{
		}

		public void On_Drag(HedgehogTeam.EasyTouch.Gesture gesture, bool isTouchStartFromUI)
		{
		}

		public void On_LongTap(HedgehogTeam.EasyTouch.Gesture gesture)
		{
		}
	}
}
