/*
 * Tracks achievement progress. Init loads every configured achievement, sorts it into one list per
 * AchievementType, and re-checks each list against the saved counters in StaticsData,
 * PlayerInfoData and ShopData. Gameplay code then calls the public On... methods, which bump a
 * counter where needed and re-run the matching check. Counter-based types go through
 * CheckAchievement, which compares one shared value with each entry's finish value. Per-target
 * types (one food, knife or skill) first look up the entry by targetId. Every newly finished entry
 * is marked isDone and announced with an OnAchievementDone event carrying the entry, and Init must
 * run before the On... methods, which read the data fields it sets.
 */
using System.Collections.Generic;
using System.Globalization;
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
	public class AchievementMgr : TSingleton<AchievementMgr>
	{
		/// <summary>
		/// One configured achievement with its live progress. finishValue is kept as text and
		/// parsed with the invariant culture wherever it is compared. targetId holds an integer
		/// food or knife id for the per-food and per-knife types, and a SkillType name for
		/// PropertyLevel.
		/// </summary>
		public class AchievementData
		{
			public int id;
			public AchievementType type;
			public string targetId;
			public string finishValue;			
			/// <summary>
			/// Last counter value written by a check. CheckAchievement stops updating it once
			/// isDone is set, while the cut-food and skill checks keep overwriting it.
			/// </summary>
			public double curValue;

			private float curProgressPercent;
			public float CurProgressPercent
			{
				// Recomputed on every read as curValue divided by the parsed finishValue, capped
				// at 1, so a value stored through the setter is never what a later read returns.
				// For example, curValue 30 against "120" gives 0.25, and 150 against "120" gives
				// 1.
				get
				{
					double finishValueFloat = double.Parse(finishValue, CultureInfo.InvariantCulture);
					curProgressPercent = (float)(curValue/finishValueFloat);
					curProgressPercent = Mathf.Min(curProgressPercent, 1.0f);
					return curProgressPercent;
				}

				set
				{
					curProgressPercent = value;
				}

			}
			public string description;
			public string globalFinish;
			public bool isDone;
		}

		private StaticsData m_StaticsData;
		private PlayerInfoData m_PlayerInfoData;
		private ShopData m_ShopData;
		/// <summary>
		/// Cut-food entry found by the last lookup, reused while cuts keep hitting the same food id
		/// so the linear search is skipped.
		/// </summary>
		private AchievementData m_CurCutFoodAchievementData;

		private List<AchievementData> m_AllAchievementList = new List<AchievementData>();

		#region 
		/// <summary>
		/// Per-type subsets filled by Init from m_AllAchievementList. They hold the same
		/// AchievementData objects, so progress written through one list is seen by
		/// GetAchievementData and GetFinishAchievementCount.
		/// </summary>
		private List<AchievementData> m_CutAllFoodAchievementList = new List<AchievementData>();
		private List<AchievementData> m_CutFoodAchievementList = new List<AchievementData>();
		private List<AchievementData> m_UnlockAllFoodAchievementList = new List<AchievementData>();
		private List<AchievementData> m_UnlockFoodAchievementList = new List<AchievementData>();
		private List<AchievementData> m_UnlockAllKnifeAchievementList = new List<AchievementData>();
		private List<AchievementData> m_UnlockKnifeAchievementList = new List<AchievementData>();
		private List<AchievementData> m_GetCoinAchievementList = new List<AchievementData>();
		private List<AchievementData> m_UnlockAllTableAchievementList = new List<AchievementData>();
		private List<AchievementData> m_UseSpeedBoostAchievementList = new List<AchievementData>();
		private List<AchievementData> m_UseGoldBoostAchievementList = new List<AchievementData>();
		private List<AchievementData> m_UseCriticBoostAchievementList = new List<AchievementData>();
		private List<AchievementData> m_ResetTimeAchievementList = new List<AchievementData>();
		private List<AchievementData> m_PropertyAchievementList = new List<AchievementData>();
		private List<AchievementData> m_CriticTimeAchievementList = new List<AchievementData>();
		private List<AchievementData> m_ClickTimeAchievementList = new List<AchievementData>();

		#endregion

		public void Init()
		{
			m_StaticsData = GameDataMgr.S.GetStaticsData();
			m_PlayerInfoData = GameDataMgr.S.GetPlayerInfoData();
			m_ShopData = GameDataMgr.S.GetShopData();
			m_AllAchievementList = TDAchievementConfigTable.GetAllAchievementList();

			// Maps each type that has its own list. A configured achievement whose type is not a
			// key stays only in m_AllAchievementList and is never checked by this class.
			var typeLists = new Dictionary<AchievementType, List<AchievementData>>
			{
				{ AchievementType.CutAllFood, m_CutAllFoodAchievementList },
				{ AchievementType.CutFood, m_CutFoodAchievementList },
				{ AchievementType.UnlockAllFood, m_UnlockAllFoodAchievementList },
				{ AchievementType.UnlockFood, m_UnlockFoodAchievementList },
				{ AchievementType.UnlockAllKnife, m_UnlockAllKnifeAchievementList },
				{ AchievementType.UnlockKnife, m_UnlockKnifeAchievementList },
				{ AchievementType.GetCoin, m_GetCoinAchievementList },
				{ AchievementType.UnlockAllTable, m_UnlockAllTableAchievementList },
				{ AchievementType.UseSpeedBoost, m_UseSpeedBoostAchievementList },
				{ AchievementType.UseGoldBoost, m_UseGoldBoostAchievementList },
				{ AchievementType.UseCriticBoost, m_UseCriticBoostAchievementList },
				{ AchievementType.ResetTime, m_ResetTimeAchievementList },
				{ AchievementType.PropertyLevel, m_PropertyAchievementList },
				{ AchievementType.CriticTime, m_CriticTimeAchievementList },
				{ AchievementType.ClickTime, m_ClickTimeAchievementList },
			};
			foreach (var data in m_AllAchievementList)
			{
				if (typeLists.ContainsKey(data.type))
				{
					typeLists[data.type].Add(data);
				}
			}

			// Nothing saves isDone: it is rebuilt here from the saved counts, before
			// AchievementToastMgr listens, so these checks show no toast.
			CheckCutAllFoodAchievement();
			foreach (var data in m_CutFoodAchievementList)
			{
				// Each cut-food entry's target food is checked, so those entries get curValue from
				// the saved per-food cut count.
				CheckCutFoodAchievement(int.Parse(data.targetId));
			}
			CheckUnlockAllFoodAchievement();
			foreach (var data in m_UnlockFoodAchievementList)
			{
				// Only bought foods are checked, because CheckUnlockFoodAchievement finishes its
				// entry without comparing any count.
				if (m_ShopData.IsFoodBought(int.Parse(data.targetId)))
				{
					CheckUnlockFoodAchievement(int.Parse(data.targetId));
				}
			}
			CheckUnlockAllKnifeAchievement();
			foreach (var data in m_UnlockKnifeAchievementList)
			{
				// Same rule as for foods: the knife must already be bought.
				if (m_ShopData.IsKnifeBought(int.Parse(data.targetId)))
				{
					CheckUnlockKnifeAchievement(int.Parse(data.targetId));
				}
			}
			CheckGetCoinAchievement();
			// Table unlocks have no check method of their own; the unlocked-table count goes
			// straight into CheckAchievement, and this is the only place this class checks it.
			CheckAchievement(m_UnlockAllTableAchievementList, m_ShopData.GetUnlockedTableCount());
			CheckUseSpeedBoostAchievement();
			CheckUseGoldBoostAchievement();
			CheckUseCriticBoostAchievement();
			CheckUpgrdePrestigeAchievement();
			foreach (var data in m_PropertyAchievementList)
			{
				// targetId must be a SkillType member name here; Enum.Parse throws on any other
				// text.
				OnUpgradeSkill((SkillType)System.Enum.Parse(typeof(SkillType), data.targetId));
			}
			CheckCriticAchievement();
			CheckClickAchievement();
		}

		public int GetAchievementCount()
		{
			return m_AllAchievementList.Count;
		}

		/// <summary>
		/// Linear search of the full list that returns the first entry with this id, or null when
		/// none has it.
		/// </summary>
		public AchievementData GetAchievementData(int achievementId)
		{
			foreach(var data in m_AllAchievementList)
			{
				if(data.id == achievementId)
				{
					return data;
				}
			}

			return null;
		}

		public int GetFinishAchievementCount()
		{
			int finishAchievementCount = 0;

			for(int i = 0; i < m_AllAchievementList.Count; i++)
			{
				if(m_AllAchievementList[i].isDone)
				{
					finishAchievementCount++;
				}
			}

			return finishAchievementCount;
		}

		/// <summary>
		/// Shared check for counter-based types: every unfinished entry takes the same curValue and
		/// finishes once it reaches its own finish value. One call can therefore finish several
		/// entries and send one event each. For example, finish values "100" and "500" with
		/// curValue 120 finish the first entry and leave the second at 0.24. doneCallback runs
		/// after the event for each finished entry.
		/// </summary>
		private void CheckAchievement(List<AchievementData> dataList, double curValue , System.Action<AchievementData> doneCallback = null)
		{
			foreach (var data in dataList)
			{
				if (!data.isDone)
				{
					data.curValue = curValue;
					double finishValue = double.Parse(data.finishValue, CultureInfo.InvariantCulture);
					if (data.curValue >= finishValue)
					{
						data.CurProgressPercent = 1.0f;
						data.isDone = true;
						EventSystem.S.Send(EventID.OnAchievementDone, data);
						if(doneCallback != null)
						{
							doneCallback(data);
						}
					}
				}
			}
		}

		/// <summary>
		/// The cut is recorded in StaticsData before the checks, so both counts already include it.
		/// </summary>
		public void OnFoodCutted()
		{
			// The food on the board: the trial food while a trial runs, else the selected one.
			int foodId = m_ShopData.curSelectedFoodId;
			if (TSingleton<OnTrialMgr>.S.IsFoodOnTrial())
			{
				foodId = TSingleton<OnTrialMgr>.S.GetOnTrialId();
			}
			m_StaticsData.OnFoodCutted(foodId);
			CheckCutAllFoodAchievement();
			CheckCutFoodAchievement(foodId);
		}

		private void CheckCutAllFoodAchievement()
		{
			CheckAchievement(m_CutAllFoodAchievementList, m_StaticsData.allFoodCutCount,null);
		}

		/// <summary>
		/// Per-food check with a one-entry cache. The cached entry is replaced when its targetId
		/// differs from foodId, and the method returns early when no cut-food entry targets that
		/// food. Unlike CheckAchievement, it writes curValue even to a finished entry and compares
		/// against finishValue parsed as float.
		/// </summary>
		private void CheckCutFoodAchievement(int foodId)
		{
			if(m_CurCutFoodAchievementData == null)
			{
				m_CurCutFoodAchievementData = GetCutFoodAchievementData(foodId);
			}

			if (m_CurCutFoodAchievementData == null)
			{
				return;
			}

			if (int.Parse(m_CurCutFoodAchievementData.targetId) != foodId)
			{
				m_CurCutFoodAchievementData = GetCutFoodAchievementData(foodId);
			}

			if (m_CurCutFoodAchievementData == null)
			{
				return;
			}

			m_CurCutFoodAchievementData.curValue = GetFoodCutCount(foodId);
			float finishValue = float.Parse(m_CurCutFoodAchievementData.finishValue, CultureInfo.InvariantCulture);
			
			if (!m_CurCutFoodAchievementData.isDone &&
				m_CurCutFoodAchievementData.curValue >= finishValue)
			{
				m_CurCutFoodAchievementData.CurProgressPercent = 1.0f;
				m_CurCutFoodAchievementData.isDone = true;

				EventSystem.S.Send(EventID.OnAchievementDone, m_CurCutFoodAchievementData);
			}

			Log.i("CheckCutFoodAchievement : " + m_CurCutFoodAchievementData.curValue 
				+ " finish value is: " + m_CurCutFoodAchievementData.finishValue);
			
		}

		/// <summary>
		/// Returns the first entry whose integer targetId equals foodId, or null; int.Parse throws
		/// on a non-numeric targetId.
		/// </summary>
		private AchievementData GetCutFoodAchievementData(int foodId)
		{
			foreach (var data in m_CutFoodAchievementList)
			{
				if (int.Parse(data.targetId) == foodId)
				{
					return data;
				}
			}

			return null;
		}

		/// <summary>
		/// A food with no cut record counts as 0 cuts, and a warning is logged.
		/// </summary>
		private int GetFoodCutCount(int foodId)
		{
			StaticsData.FoodCutData data = m_StaticsData.GetFoodCutData(foodId);

			if (data == null)
			{
				Log.w("Can't find this statics data : " + foodId);
				return 0;
			}

			return data.cutCount;
		}

		/// <summary>
		/// Re-checks the total unlocked-food count first, then the entry for this particular food.
		/// </summary>
		public void OnFoodUnlocked(int unlockedFoodId)
		{
			CheckUnlockAllFoodAchievement();
			CheckUnlockFoodAchievement(unlockedFoodId);
		}

		private void CheckUnlockAllFoodAchievement()
		{
			CheckAchievement(m_UnlockAllFoodAchievementList, m_ShopData.GetUnlockedFoodCount());
		}

		/// <summary>
		/// Unlocking the target food is the whole goal, so the entry finishes on the first call
		/// without a count check. curValue is left unchanged, and that is the value the log line
		/// prints.
		/// </summary>
		private void CheckUnlockFoodAchievement(int foodId)
		{
			AchievementData data = GetUnlockFoodAchievementData(foodId);

			if (data != null) 
			{
				if (!data.isDone)
				{
					data.CurProgressPercent = 1.0f;
					data.isDone = true;
					EventSystem.S.Send(EventID.OnAchievementDone, data);
				}

				Log.i("CheckUnlockFoodAchievement : " + data.curValue 
					+ " finish value is: " + data.finishValue);
			}
		}

		/// <summary>
		/// Same first-match lookup as GetCutFoodAchievementData, over the unlock-food list.
		/// </summary>
		private AchievementData GetUnlockFoodAchievementData(int foodId)
		{
			foreach (var data in m_UnlockFoodAchievementList)
			{
				if (int.Parse(data.targetId) == foodId)
				{
					return data;
				}
			}

			return null;
		}

		/// <summary>
		/// Mirrors OnFoodUnlocked for knives.
		/// </summary>
		public void OnKnifeUnlocked(int unlockedKnifeId)
		{
			CheckUnlockAllKnifeAchievement();
			CheckUnlockKnifeAchievement(unlockedKnifeId);
		}

		private void CheckUnlockAllKnifeAchievement()
		{
			CheckAchievement(m_UnlockAllKnifeAchievementList, m_ShopData.GetUnlockedKnifeCount());
		}


		/// <summary>
		/// Finishes the knife's entry on the first call, as CheckUnlockFoodAchievement does for
		/// foods.
		/// </summary>
		private void CheckUnlockKnifeAchievement(int knifeId)
		{
			AchievementData data = GetUnlockKnifeAchievementData(knifeId);

			if (data != null)
			{
				if (!data.isDone)
				{
					data.CurProgressPercent = 1.0f;
					data.isDone = true;
					EventSystem.S.Send(EventID.OnAchievementDone, data);

				}

				Log.i("CheckUnlockKnifeAchievement : " + data.curValue
					+ " finish value is: " + data.finishValue);
			}
		}

		private AchievementData GetUnlockKnifeAchievementData(int knifeId)
		{
			foreach (var data in m_UnlockKnifeAchievementList)
			{
				if (int.Parse(data.targetId) == knifeId)
				{
					return data;
				}
			}

			return null;
		}

		public void OnGetCoin()
		{
			CheckGetCoinAchievement();
		}

		/// <summary>
		/// Reloads m_PlayerInfoData when the field is null, then checks totalGetCoinNum against the
		/// coin list.
		/// </summary>
		private void CheckGetCoinAchievement()
		{
			if (m_PlayerInfoData == null)
				m_PlayerInfoData = GameDataMgr.S.GetPlayerInfoData();
			
			CheckAchievement(m_GetCoinAchievementList, m_PlayerInfoData.totalGetCoinNum);
		}

		/// <summary>
		/// This method and the other boost, click and critic handlers bump the StaticsData counter
		/// before checking, so the new use counts toward completion.
		/// </summary>
		public void OnUseSpeedBoost()
		{
			m_StaticsData.OnUseSpeedBoost();
			CheckUseSpeedBoostAchievement();
		}

		private void CheckUseSpeedBoostAchievement()
		{
			CheckAchievement(m_UseSpeedBoostAchievementList, m_StaticsData.useSpeedBoostTime);
		}

		public void OnUseGoldBoost()
		{
			m_StaticsData.OnUseGoldBoost();
			CheckUseGoldBoostAchievement();
		}

		private void CheckUseGoldBoostAchievement()
		{
			CheckAchievement(m_UseGoldBoostAchievementList, m_StaticsData.useGoldBoostTime);
		}

		public void OnUseCriticBoost()
		{
			m_StaticsData.OnUseCriticBoost();
			CheckUseCriticBoostAchievement();
		}

		private void CheckUseCriticBoostAchievement()
		{
			CheckAchievement(m_UseCriticBoostAchievementList, m_StaticsData.useCriticBoostTime);
		}

		public void OnUpgradePrestige()
		{
			CheckUpgrdePrestigeAchievement();
		}

		/// <summary>
		/// Prestige level is compared against the ResetTime list.
		/// </summary>
		private void CheckUpgrdePrestigeAchievement()
		{
			CheckAchievement(m_ResetTimeAchievementList, m_PlayerInfoData.prestigeLevel);
		}

		public void OnClick()
		{
			m_StaticsData.OnClick();
			CheckClickAchievement();
		}

		private void CheckClickAchievement()
		{
			CheckAchievement(m_ClickTimeAchievementList, m_StaticsData.clickTime);
		}

		public void OnCritic()
		{
			m_StaticsData.OnCritic();
			CheckCriticAchievement();
		}

		private void CheckCriticAchievement()
		{
			CheckAchievement(m_CriticTimeAchievementList, m_StaticsData.criticTime);
		}

		/// <summary>
		/// Passes a do-nothing callback, since CheckSkillAchievement invokes the callback without a
		/// null check.
		/// </summary>
		public void OnUpgradeSkill(SkillType skillType)
		{
			CheckSkillAchievement(skillType, data => { });
		}

		/// <summary>
		/// Copies the current level of skillType into the first PropertyLevel entry targeting it,
		/// and finishes that entry once the level reaches its finish value (level 10 against "10"
		/// finishes). The callback runs before the OnAchievementDone event, the reverse of
		/// CheckAchievement's order.
		/// </summary>
		private void CheckSkillAchievement(SkillType skillType, System.Action<AchievementData> callback)
		{
			AchievementData data = GetUpgradeSkillAchievementData(skillType);

			if (data != null)
			{
				data.curValue = m_PlayerInfoData.GetSkillLevel(skillType);
				Log.i("Skill type is: " + skillType.ToString() + " level is: " + data.curValue);
				double finishValue = double.Parse(data.finishValue, CultureInfo.InvariantCulture);

				if (!data.isDone && data.curValue >= finishValue)
				{
					data.CurProgressPercent = 1.0f;
					data.isDone = true;
					callback(data);

					EventSystem.S.Send(EventID.OnAchievementDone, data);

				}

				Log.i("CheckUnlockFoodAchievement : " + data.curValue
					+ " finish value is: " + data.finishValue);
			}

		}

		/// <summary>
		/// Compares targetId with the enum's ToString text, so spelling and letter case must match
		/// exactly.
		/// </summary>
		private AchievementData GetUpgradeSkillAchievementData(SkillType skillType)
		{
			foreach (var data in m_PropertyAchievementList)
			{
				if (data.targetId == skillType.ToString())
				{
					return data;
				}
			}

			return null;
		}
	}
}
