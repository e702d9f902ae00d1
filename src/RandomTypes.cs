/*
 * Draws random ship units, treasures, talents and encounter events for the current run, with
 * rarity odds set by the wanted phase. Public entry points turn a rarity limit, a unit-type limit
 * and an upgrade mode into three rarity weights and an upgrade chance via GetRareInfo. They then
 * call the RandomDataShipUnitByRare or RandomDataTreasureByRare families. Those functions filter a
 * cached per-save pool and zero the weight of any rarity tier with no eligible entry. They
 * broadcast the weights on EventCenter, pick a tier with GetDataByRareList, then a weighted item
 * with UtilsClass.CaculateWeight, re-rolling until Postcheck accepts it. Multi-draw helpers add
 * each pick to a private exclusion list so one batch holds no repeats.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Tool.Database;
using System.Linq;
using Utils;

public static class RandomTypes
{
	/// <summary>
	/// Scratch holders for the three rarity weights, shared by every unit and treasure draw; each
	/// draw resets all three to 0 before filling them, so nothing carries over from an earlier
	/// draw.
	/// </summary>
	private static DynamicValue<int> rare_0_Value = new DynamicValue<int>();

	private static DynamicValue<int> rare_1_Value = new DynamicValue<int>();

	private static DynamicValue<int> rare_2_Value = new DynamicValue<int>();

	/// <summary>
	/// Pools keyed by "pro: " plus the current save data ID, built on first request and reused
	/// afterwards; nothing in this class clears them, so later changes to the source data lists are
	/// not seen for an ID already cached.
	/// </summary>
	private static Dictionary<string, List<DataShipUnit>> cached_default_unit_pool = new Dictionary<string, List<DataShipUnit>>();

	private static Dictionary<string, List<DataTreasure>> cached_default_treasure_pool = new Dictionary<string, List<DataTreasure>>();

	private static Dictionary<string, List<DataShipUnit>> cached_other_unit_pool = new Dictionary<string, List<DataShipUnit>>();

	private static Dictionary<string, List<DataTreasure>> cached_other_treasure_pool = new Dictionary<string, List<DataTreasure>>();

	private static Dictionary<string, List<DataEncounterEvents>> cached_default_events_pool = new Dictionary<string, List<DataEncounterEvents>>();

	/// <summary>
	/// Fills the three rarity weights from a four-step phase index; each row sums to 100, e.g.
	/// index 2 gives 40/53/7, so the highest tier has a 7 in 100 chance before tier-availability
	/// zeroing.
	/// </summary>
	public static void GetRareByPhase(ref int rare1, ref int rare2, ref int rare3)
	{
		// use wanted phase
		int serialOrder4 = Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.GetCurrentNumOrderByTotalDivideByNum(4);

		Debug.Log($"rare index : {serialOrder4}");

		if (serialOrder4 == 3) // 3 ~ 3.9
		{
			rare1 = 28;
			rare2 = 60;
			rare3 = 12;
		}
		else
		if (serialOrder4 == 2) // 2 ~ 2.9
		{
			rare1 = 40;
			rare2 = 53;
			rare3 = 7;
		}
		else
		if (serialOrder4 == 1) // 1 ~ 1.9
		{
			rare1 = 57;
			rare2 = 40;
			rare3 = 3;
		}
		else // 0 ~ 0.9
		{
			// Any index other than 1, 2 or 3, including negative or larger values, lands here, so
			// the top tier is out of reach.
			rare1 = 80;
			rare2 = 20;
			rare3 = 0;
		}
	}

	/// <summary>
	/// Maps the same phase index to the chance that a drawn unit comes at level 2: 0, 0.1, 0.2 or
	/// 0.4, with unknown indexes treated as 0.
	/// </summary>
	static void GetUpgradeRate(ref float upgradeRate)
	{
		// use wanted phase
		int serialOrder4 = Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.GetCurrentNumOrderByTotalDivideByNum(4);

		if (serialOrder4 == 3) // 3 ~ 3.9
		{
			upgradeRate = 0.4f;
		}
		else
		if (serialOrder4 == 2) // 2 ~ 2.9
		{
			upgradeRate = 0.2f;
		}
		else
		if (serialOrder4 == 1) // 1 ~ 1.9
		{
			upgradeRate = 0.1f;
		}
		else // 0 ~ 0.9
		{
			upgradeRate = 0;
		}
	}

	/// <summary>
	/// Treasure variant: only rarity limits apply; with a limit the non-zeroed weight keeps
	/// whatever the caller passed in, not a phase value.
	/// </summary>
	static void GetRareInfo(ref int rare1, ref int rare2, ref int rare3, RandomRareLimit randomRareLimit = RandomRareLimit.Null)
	{
		switch (randomRareLimit)
		{
			case RandomRareLimit.Null:
				GetRareByPhase(ref rare1, ref rare2, ref rare3);
				break;
			// With callers' starting values of 100 this yields 100/0/0, so only rarity 0 can be
			// drawn.
			case RandomRareLimit.OnlyRare_1:
				rare2 = 0;
				rare3 = 0;
				break;
			case RandomRareLimit.OnlyRare_2:
				rare1 = 0;
				rare3 = 0;
				break;
			case RandomRareLimit.OnlyRare_3:
				rare1 = 0;
				rare2 = 0;
				break;
		}
	}


	/// <summary>
	/// Resolves a draw request into rarity weights, a unit tag and an upgrade chance; the caller's
	/// starting values survive wherever a case does not overwrite them.
	/// </summary>
	static void GetRareInfo(ref int rare1, ref int rare2, ref int rare3, ref float upgradeRate, ref ShipUnitTag shipUnitTag, RandomRareLimit randomRareLimit = RandomRareLimit.Null, RandomUnitLimit randomUnitLimit = RandomUnitLimit.Null, int upgraded = 0)
	{
		switch (randomRareLimit)
		{
			case RandomRareLimit.Null:
				GetRareByPhase(ref rare1, ref rare2, ref rare3);
				break;
			case RandomRareLimit.OnlyRare_1:
				rare2 = 0;
				rare3 = 0;
				break;
			case RandomRareLimit.OnlyRare_2:
				rare1 = 0;
				rare3 = 0;
				break;
			case RandomRareLimit.OnlyRare_3:
				rare1 = 0;
				rare2 = 0;
				break;
		}

		// Other unit limits leave the caller's tag untouched, which every caller here sets to
		// NoLimit.
		switch (randomUnitLimit)
		{
			case RandomUnitLimit.Cannon:
				shipUnitTag = ShipUnitTag.Cannon;
				break;
			case RandomUnitLimit.Support:
				shipUnitTag = ShipUnitTag.Support;
				break;
		}

		// upgraded selects the upgrade mode: 0 uses the phase-based rate, 1 forces rate 1, 2
		// forces rate 0; any other value keeps the caller's rate, 0 in every caller shown.
		if (upgraded == 0)
		{
			GetUpgradeRate(ref upgradeRate);
		}
		else if (upgraded == 1)
		{
			upgradeRate = 1;
		}
		else if (upgraded == 2)
		{
			upgradeRate = 0;
		}
	}


	/// <summary>
	/// Builds num units, alternating by loop counter; i starts at 1, so odd counts end with one
	/// extra rarity-2 draw, e.g. num 3 gives rarity 2, rarity 1, rarity 2.
	/// </summary>
	public static List<UnitData> RandomByShipUnitsRare2PlusAndRare3(int num, List<int> except = null, string key = null)
	{
		List<UnitData> list = new List<UnitData>();
		// A private copy of the exclusions, so picks can be added without altering the caller's
		// list.
		List<int> list2 = new List<int>();
		if (except != null)
		{
			foreach (int item in except)
			{
				list2.Add(item);
			}
		}

		for (int i = 1; i <= num; i++)
		{
			// 交替出 3 & 2+
			if (i % 2 == 0)
			{
				// Even turns allow only rarity 1 with upgrade rate 1, and use a key suffixed
				// "(A)"; the fallback below uses phase odds and the bare key.
				UnitData dataShipUnitByRare = RandomDataShipUnitByRare(0, 100, 0, 1f, ShipUnitTag.NoLimit, list2, null, key == null ? null : (key + "(A)"));
				if (dataShipUnitByRare == null)
				{
					// 保险，随机出一件
					dataShipUnitByRare = RandomByShipUnitByRandomType(RandomRareLimit.Null, RandomUnitLimit.Null, 0, list2, key);
				}

				if (dataShipUnitByRare != null)
				{
					list.Add(dataShipUnitByRare);
					list2.Add(dataShipUnitByRare.id);
				}
			}
			else
			{
				// Odd turns allow only rarity 2 with upgrade rate 0 and a "(B)" suffix; a miss in
				// both the tier draw and the fallback skips the turn, so fewer than num units can
				// return.
				UnitData dataShipUnitByRare2 = RandomDataShipUnitByRare(0, 0, 100, 0f, ShipUnitTag.NoLimit, list2, null, key == null ? null : (key + "(B)"));
				if (dataShipUnitByRare2 == null)
				{
					// 保险，随机出一件
					dataShipUnitByRare2 = RandomByShipUnitByRandomType(RandomRareLimit.Null, RandomUnitLimit.Null, 0, list2, key);
				}
				if (dataShipUnitByRare2 != null)
				{
					list.Add(dataShipUnitByRare2);
					list2.Add(dataShipUnitByRare2.id);
				}
			}
		}
		return list;
	}


	/// <summary>
	/// Resolves limits through GetRareInfo, then draws num distinct units from the default pool.
	/// </summary>
	public static List<UnitData> RandomByShipUnitsByRandomType(int num, RandomRareLimit randomRareLimit = RandomRareLimit.Null, RandomUnitLimit randomUnitLimit = RandomUnitLimit.Null, int upgraded = 0, List<int> except = null, string key = null)
	{
		// Starting weights of 100 matter only when a rarity limit is set, since the Null limit
		// overwrites all three from the phase table.
		int rare_ = 100;
		int rare_2 = 100;
		int rare_3 = 100;
		float upgradeRate = 0f;
		ShipUnitTag shipUnitTag = ShipUnitTag.NoLimit;
		GetRareInfo(ref rare_, ref rare_2, ref rare_3, ref upgradeRate, ref shipUnitTag, randomRareLimit, randomUnitLimit, upgraded);
		return RandomDataShipUnitsByRare(num, rare_, rare_2, rare_3, upgradeRate, shipUnitTag, except, null, key);
    }

	/// <summary>
	/// Same as a single draw but keeps only units whose Genera array contains the given value; this
	/// check replaces the GainType 0 default, so GainType 1 units in the pool can also be drawn.
	/// </summary>
	public static UnitData RandomByShipUnitByRandomTypeByGenera(int genera, RandomRareLimit randomRareLimit = RandomRareLimit.Null, RandomUnitLimit randomUnitLimit = RandomUnitLimit.Null, int upgraded = 0, List<int> except = null, string key = null)
	{
		int rare_ = 100;
		int rare_2 = 100;
		int rare_3 = 100;
		float upgradeRate = 0f;
		ShipUnitTag shipUnitTag = ShipUnitTag.NoLimit;
		GetRareInfo(ref rare_, ref rare_2, ref rare_3, ref upgradeRate, ref shipUnitTag, randomRareLimit, randomUnitLimit, upgraded);

		return RandomDataShipUnitByRare(rare_, rare_2, rare_3, upgradeRate, shipUnitTag, except, new Func<DataShipUnit, bool>((DataShipUnit data) =>
		{
			if (data.Genera.Contains(genera))
			{
				return true;
			}
			return false;
		}), key);
    }

	/// <summary>
	/// Filters units by comparing their EquiptLimit to the given value with the chosen operator; a
	/// compareTag not handled in the switch rejects every unit.
	/// </summary>
	public static UnitData RandomByShipUnitByRandomTypeByEquiptLimit(int EquiptLimit, CompareTag compareTag, RandomRareLimit randomRareLimit = RandomRareLimit.Null, RandomUnitLimit randomUnitLimit = RandomUnitLimit.Null, int upgraded = 0, List<int> except = null, string key = null)
	{
		int rare_ = 100;
		int rare_2 = 100;
		int rare_3 = 100;
		float upgradeRate = 0f;
		ShipUnitTag shipUnitTag = ShipUnitTag.NoLimit;
		GetRareInfo(ref rare_, ref rare_2, ref rare_3, ref upgradeRate, ref shipUnitTag, randomRareLimit, randomUnitLimit, upgraded);

		return RandomDataShipUnitByRare(rare_, rare_2, rare_3, upgradeRate, shipUnitTag, except, new Func<DataShipUnit, bool>((DataShipUnit data) =>
		{
			switch (compareTag)
			{
				case CompareTag.Equal:
					if (data.EquiptLimit == EquiptLimit)
					{
						return true;
					}
					break;
				case CompareTag.Greater:
					if (data.EquiptLimit > EquiptLimit)
					{
						return true;
					}
					break;
				case CompareTag.Less:
					if (data.EquiptLimit < EquiptLimit)
					{
						return true;
					}
					break;
				case CompareTag.GreaterEqual:
					if (data.EquiptLimit >= EquiptLimit)
					{
						return true;
					}
					break;
				case CompareTag.LessEqual:
					if (data.EquiptLimit <= EquiptLimit)
					{
						return true;
					}
					break;
				case CompareTag.NotEqual:
					if (data.EquiptLimit != EquiptLimit)
					{
						return true;
					}
					break;
			}
			return false;
		}), key);
    }

	/// <summary>
	/// Plain single draw using the default GainType 0 check.
	/// </summary>
	public static UnitData RandomByShipUnitByRandomType(RandomRareLimit randomRareLimit = RandomRareLimit.Null, RandomUnitLimit randomUnitLimit = RandomUnitLimit.Null, int upgraded = 0, List<int> except = null, string key = null)
	{
		int rare_ = 100;
		int rare_2 = 100;
		int rare_3 = 100;
		float upgradeRate = 0f;
		ShipUnitTag shipUnitTag = ShipUnitTag.NoLimit;
		GetRareInfo(ref rare_, ref rare_2, ref rare_3, ref upgradeRate, ref shipUnitTag, randomRareLimit, randomUnitLimit, upgraded);

        return RandomDataShipUnitByRare(rare_, rare_2, rare_3, upgradeRate, shipUnitTag, except, null, key);
	}

	/// <summary>
	/// Single draw with a caller-supplied check that replaces the GainType 0 default when non-null.
	/// </summary>
	public static UnitData RandomByShipUnitByRandomTypeFunc(RandomRareLimit randomRareLimit, RandomUnitLimit randomUnitLimit, int upgraded, List<int> except, Func<DataShipUnit, bool> check, string key = null)
	{
		int rare_ = 100;
		int rare_2 = 100;
		int rare_3 = 100;
		float upgradeRate = 0f;
		ShipUnitTag shipUnitTag = ShipUnitTag.NoLimit;
		GetRareInfo(ref rare_, ref rare_2, ref rare_3, ref upgradeRate, ref shipUnitTag, randomRareLimit, randomUnitLimit, upgraded);

        return RandomDataShipUnitByRare(rare_, rare_2, rare_3, upgradeRate, shipUnitTag, except, check, key);
	}

	/// <summary>
	/// Same path as RandomByShipUnitsByRandomType: num distinct units from the default pool.
	/// </summary>
	public static List<UnitData> RandomByChoicesByRandomType(int num, RandomRareLimit randomRareLimit = RandomRareLimit.Null, RandomUnitLimit randomUnitLimit = RandomUnitLimit.Null, int upgraded = 0, List<int> except = null, string key = null)
	{
		int rare_ = 100;
		int rare_2 = 100;
		int rare_3 = 100;
		float upgradeRate = 0f;
		ShipUnitTag shipUnitTag = ShipUnitTag.NoLimit;
		GetRareInfo(ref rare_, ref rare_2, ref rare_3, ref upgradeRate, ref shipUnitTag, randomRareLimit, randomUnitLimit, upgraded);

        return RandomDataShipUnitsByRare(num, rare_, rare_2, rare_3, upgradeRate, shipUnitTag, except, null, key);
	}

	/// <summary>
	/// Single draw that skips the randomTypesRares broadcast, so listeners cannot adjust the
	/// weights for this draw.
	/// </summary>
	public static UnitData RandomByShipUnitByRandomTypeWithOutEventTrigger(RandomRareLimit randomRareLimit = RandomRareLimit.Null, RandomUnitLimit randomUnitLimit = RandomUnitLimit.Null, int upgraded = 0, List<int> except = null, string key = null)
	{
		int rare_ = 100;
		int rare_2 = 100;
		int rare_3 = 100;
		float upgradeRate = 0f;
		ShipUnitTag shipUnitTag = ShipUnitTag.NoLimit;
		GetRareInfo(ref rare_, ref rare_2, ref rare_3, ref upgradeRate, ref shipUnitTag, randomRareLimit, randomUnitLimit, upgraded);

        return RandomDataShipUnitByRareWithOutEventTrigger(rare_, rare_2, rare_3, upgradeRate, shipUnitTag, except, null, key);
	}

	/// <summary>
	/// Units available to the current save ID, computed once per ID.
	/// </summary>
	public static List<DataShipUnit> GetDefaultUnitPool()
	{
		int saveDataID = Singleton<ShipDatasManager>.Instance().currentPlayerShipData.GetSaveDataID();
		var key = $"pro: {saveDataID}";

		if (!cached_default_unit_pool.ContainsKey(key)) {
			// Keeps in-game, level 1 units whose Pros list the current save ID and whose GainType
			// is 0 or 1.
			cached_default_unit_pool[key] = DataShipUnitManager.Instance().GetDataList().Where(d => d.InGame && d.Lv == 1 && d.Pros.Contains(saveDataID) && (d.GainType == 0 || d.GainType == 1)).ToList();
		}

		return cached_default_unit_pool[key];
    }

	/// <summary>
	/// Treasure counterpart of the default unit pool, with no level filter.
	/// </summary>
	public static List<DataTreasure> GetDefaultTreasurePool()
	{
        int saveDataID = Singleton<ShipDatasManager>.Instance().currentPlayerShipData.GetSaveDataID();
        var key = $"pro: {saveDataID}";

		if (!cached_default_treasure_pool.ContainsKey(key)) {
			cached_default_treasure_pool[key] = DataTreasureManager.Instance().GetDataList().Where(d => d.InGame && d.Pros.Contains(saveDataID) && (d.GainType == 0 || d.GainType == 1)).ToList();
		}

		return cached_default_treasure_pool[key];
    }

	/// <summary>
	/// Units belonging to other save IDs: those whose Pros omit the current ID, with the filters
	/// below.
	/// </summary>
	public static List<DataShipUnit> GetOtherUnitPool()
	{
        int saveDataID = Singleton<ShipDatasManager>.Instance().currentPlayerShipData.GetSaveDataID();
        var key = $"pro: {saveDataID}";

		if (!cached_other_unit_pool.ContainsKey(key)) {
			// Besides InGame, level 1 and GainType 0 or 1, excludes Genera containing 0, and when
			// the save ID is 77 also Genera containing -1.
			cached_other_unit_pool[key] = DataShipUnitManager.Instance().GetDataList().Where(d => d.InGame && d.Lv == 1 && (saveDataID == 77 && !d.Genera.Contains(-1) || saveDataID != 77) && !d.Pros.Contains(saveDataID) && !d.Genera.Contains(0) && (d.GainType == 0 || d.GainType == 1)).ToList();
		}

		return cached_other_unit_pool[key];
    }

	/// <summary>
	/// Treasure counterpart of GetOtherUnitPool with the same Genera and GainType rules and no
	/// level filter.
	/// </summary>
	public static List<DataTreasure> GetOtherTreasurePool()
	{
        int saveDataID = Singleton<ShipDatasManager>.Instance().currentPlayerShipData.GetSaveDataID();
        var key = $"pro: {saveDataID}";

		if (!cached_other_treasure_pool.ContainsKey(key)) {
			cached_other_treasure_pool[key] = DataTreasureManager.Instance().GetDataList().Where(d => d.InGame && (saveDataID == 77 && !d.Genera.Contains(-1) || saveDataID != 77) && !d.Pros.Contains(saveDataID) && !d.Genera.Contains(0) && (d.GainType == 0 || d.GainType == 1)).ToList();
		}

		return cached_other_treasure_pool[key];
    }

	/// <summary>
	/// Final eligibility test for a default-pool unit, applied per candidate both when deciding
	/// which rarity tiers exist and when accepting a pick.
	/// </summary>
	public static bool Postcheck(DataShipUnit data, List<int> excepts)
	{
		if (data == null)
		{
			return false;
		}

        // Tutorial
        if (!Singleton<TutorialManager>.Instance().IsTutorialOver(FilePath.tutorial_Battle_03) && data.Genera != null && data.Genera.Length != 0 && data.Genera.Contains(3))
		{
			// Before the tutorial_Battle_03 tutorial is over, units whose Genera contain 3 are
			// held back.
			return false;
		}

		// Exclusions match on ID, covering caller bans and picks made earlier in the same batch.
		if (excepts != null && excepts.Contains(data.ID))
		{
			return false;
		}

		// With removeFromUnitAndTreasurePool set, a unit must still be in the run's shipUnitPool.
		if (Define.defineValue.removeFromUnitAndTreasurePool && !Singleton<WantedManager>.Instance().wantedProcess.shipUnitPool.Contains(data))
        {
			return false;
        }

		//相应船队的船队等级比单位等级还低
		if (data.UnlockLV > Singleton<SaveManager>.Instance().GetCurrentSaveShipData().lv)
		{
			// Unlock level is compared with the current save's ship level.
			return false;
		}

		return true;
	}

	/// <summary>
	/// Unit test for the other-save pool; unlike Postcheck it skips the shipUnitPool check and
	/// reads the level of the save the unit belongs to.
	/// </summary>
	public static bool PostcheckOther(DataShipUnit data, List<int> excepts)
	{
		if (data == null)
		{
			return false;
		}

        // Tutorial
        if (!Singleton<TutorialManager>.Instance().IsTutorialOver(FilePath.tutorial_Battle_03) && data.Genera != null && data.Genera.Length != 0 && data.Genera.Contains(3))
		{
			return false;
		}

		if (excepts != null && excepts.Contains(data.ID))
		{
			return false;
		}

		// The first Pros entry picks the save whose level gates the unit; a unit with no save data
		// for that entry is rejected.
		SaveDataShip saveDataShip = Singleton<SaveManager>.Instance().GetProSaveShipData(data.Pros[0]);
		if (saveDataShip == null)
		{
			return false;
		}
		//相应船队的船队等级比单位等级还低
		if (data.UnlockLV > saveDataShip.lv)
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Eligibility test for a default-pool treasure; the tutorial, exclusion and unlock-level
	/// checks match the unit version, with treasure-specific rules between them.
	/// </summary>
	public static bool Postcheck(DataTreasure data, List<int> excepts)
	{
		if (data == null)
		{
			return false;
		}

        // Tutorial
        if (!Singleton<TutorialManager>.Instance().IsTutorialOver(FilePath.tutorial_Battle_03) && data.Genera != null && data.Genera.Length != 0 && data.Genera.Contains(3))
		{
			return false;
		}

		if (excepts != null && excepts.Contains(data.ID))
		{
			return false;
		}

		// Treasure 3036 is accepted only while advance_finalhideboss is set and fewer than
		// Define.clueLimit clues are collected.
		if (data.ID == 3036 && (!Singleton<WantedManager>.Instance().wantedProcess.processAdvance.advance_finalhideboss || Singleton<WantedManager>.Instance().wantedProcess.clues.Count >= Define.clueLimit))
		{
			return false;
		}

		// With removeFromUnitAndTreasurePool set, membership in treasurePool is the only run-state
		// check; otherwise the talent and phase rules below apply.
		if (Define.defineValue.removeFromUnitAndTreasurePool)
        {
			if (!Singleton<WantedManager>.Instance().wantedProcess.treasurePool.Contains(data))
			{
				return false;
			}
        }
		else
        {
			// OnlyTalent
			if (data.OnlyTalent != 0)
			{
				// A treasure tied to a talent is offered only when the current pilot has a talent
				// with that ID.
				bool flag = false;
				List<Talent> talents = Singleton<ShipDatasManager>.Instance().currentPilotData.talents;
				for (int j = 0; j < talents.Count; j++)
				{
					if (talents[j].id == data.OnlyTalent)
					{
						flag = true;
						break;
					}
				}

				if (!flag)
				{
					return false;
				}
			}

			// Detection by Phase
			int addIn = data.AddIn;
			int num13 = data.RemoveOut;
			int currentBigPhase = Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.currentBigPhase;
			// RemoveOut of 0 means no upper bound: AddIn 2 and RemoveOut 0 give an open window
			// from phase 2 up to 998.
			if (num13 == 0)
			{
				num13 = 999;
			}

			// The window includes AddIn and excludes RemoveOut, e.g. AddIn 1 and RemoveOut 3 allow
			// phases 1 and 2.
			if (currentBigPhase < addIn || currentBigPhase >= num13)
			{
				return false;
			}
        }

		//相应船队的船队等级比物件等级还低
		if (data.UnlockLV > Singleton<SaveManager>.Instance().GetSaveShipDataTotalLV())
		{
			// Treasures compare against the total level of all saved ships, not one ship's level.
			return false;
		}

		return true;
	}

	/// <summary>
	/// Other-pool treasure test; it always applies the talent and phase rules and never checks
	/// treasurePool.
	/// </summary>
	public static bool PostcheckOther(DataTreasure data, List<int> excepts)
	{
		if (data == null)
		{
			return false;
		}

        // Tutorial
        if (!Singleton<TutorialManager>.Instance().IsTutorialOver(FilePath.tutorial_Battle_03) && data.Genera != null && data.Genera.Length != 0 && data.Genera.Contains(3))
		{
			return false;
		}

		if (excepts != null && excepts.Contains(data.ID))
		{
			return false;
		}

		if (data.ID == 3036 && (!Singleton<WantedManager>.Instance().wantedProcess.processAdvance.advance_finalhideboss || Singleton<WantedManager>.Instance().wantedProcess.clues.Count >= Define.clueLimit))
		{
			return false;
		}

		// OnlyTalent
		if (data.OnlyTalent != 0)
		{
			bool flag = false;
			List<Talent> talents = Singleton<ShipDatasManager>.Instance().currentPilotData.talents;
			for (int j = 0; j < talents.Count; j++)
			{
				if (talents[j].id == data.OnlyTalent)
				{
					flag = true;
					break;
				}
			}

			if (!flag)
			{
				return false;
			}
		}

		// Detection by Phase
		int addIn = data.AddIn;
		int num13 = data.RemoveOut;
		int currentBigPhase = Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.currentBigPhase;
		if (num13 == 0)
		{
			num13 = 999;
		}

		if (currentBigPhase < addIn || currentBigPhase >= num13)
		{
			return false;
		}

		//相应船队的船队等级比物件等级还低
		if (data.UnlockLV > Singleton<SaveManager>.Instance().GetSaveShipDataTotalLV())
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Draws one unit from the default pool; it returns null with a warning when no tier is
	/// available or re-rolling finds nothing eligible.
	/// </summary>
	public static UnitData RandomDataShipUnitByRare(int rare_0, int rare_1, int rare_2, float upgradeRate = 0f, ShipUnitTag shipUnitTag = ShipUnitTag.NoLimit, List<int> excepts = null, Func<DataShipUnit, bool> check = null,string key = null)
	{
		// The default check admits only GainType 0, narrowing a pool that also holds GainType 1.
		if (check == null)
		{
			check = CheckShipUnitDefault;
		}

		// Each unit's Type is read as a ShipUnitTag flag and must be included in the requested
		// tag, then the check is applied.
		var units = GetDefaultUnitPool().Where(d => shipUnitTag.HasFlag(((ShipUnitTag)d.Type)) && check(d)).ToList();

		// Each tier's weight stays 0 unless at least one eligible unit of that rarity exists, so
		// the tier draw cannot land on an empty tier.
		rare_0_Value.Value = 0;
		rare_1_Value.Value = 0;
		rare_2_Value.Value = 0;
		// Scans eligible units and copies in a caller weight the first time its rarity is seen; a
		// requested weight of 0 leaves its tier at 0.
		foreach (var du in units)
		{
			if (Postcheck(du, excepts))
			{
				if (rare_0_Value.Value == 0 && du.Rare == 0)
				{
					rare_0_Value.Value = rare_0;
				}
				else if (rare_1_Value.Value == 0 && du.Rare == 1)
				{
					rare_1_Value.Value = rare_1;
				}
				else if (rare_2_Value.Value == 0 && du.Rare == 2)
				{
					rare_2_Value.Value = rare_2;
				}

				// Stops early once all three weights are non-zero; if any requested weight is 0
				// the scan runs over the whole list.
				if (rare_0_Value.Value != 0 && rare_1_Value.Value != 0 && rare_2_Value.Value != 0)
				{
					break;
				}
			}
		}
		// Listeners receive the holders themselves, and the draw reads their values afterwards, so
		// a listener's change to a weight takes effect here.
		Singleton<EventCenter>.Instance().EventTrigger(EventName.randomTypesRares, rare_0_Value, rare_1_Value, rare_2_Value);

		// The tier is chosen by weight, then a unit inside it by per-item weight; the pool still
		// holds ineligible units, so the pick may fail Postcheck.
		DataShipUnit data = GetDataByRareList(units, rare_0_Value.Value, rare_1_Value.Value, rare_2_Value.Value, null, GetDataShipUnitByRare, key);

		if (data != null)
		{
			// Up to 100 re-rolls within the first pick's rarity, each with its own key derived
			// from the caller's key, until the pick passes Postcheck.
			for (int re_roll = 1; re_roll <= 100 && !Postcheck(data, excepts); re_roll++)
			{
				// At the 80th attempt the list is narrowed to eligible units so the remaining
				// tries cannot land on rejected ones.
				if (re_roll == 80) {
					units = units.Where(d => Postcheck(d, excepts)).ToList();
				}

				data = GetDataShipUnitByRare(units, data.Rare, key: key == null ? null : $"{key}_reroll{re_roll}");
			}
			// The pick is checked once more because the loop also ends after 100 failed attempts.
			if (!Postcheck(data, excepts))
			{
				Debug.LogWarning("run out of units pool");
				return null;
			}
			// A uniform roll below upgradeRate gives level 2, e.g. rate 0.2 and roll 0.15
			// upgrades; otherwise level 1.
			if (UtilsClass.RandomRange(0f, 1f, key == null ? null : "poll_upgrade_" + key) < upgradeRate)
			{
				return new UnitData(data.ID, 2);
			}
			return new UnitData(data.ID, 1);
		}
		Debug.LogWarning("run out of units pool");
		return null;
	}

	/// <summary>
	/// Same algorithm as RandomDataShipUnitByRare, run over the other-saves pool with
	/// PostcheckOther.
	/// </summary>
	public static UnitData RandomOtherDataShipUnitByRare(int rare_0, int rare_1, int rare_2, float upgradeRate = 0f, ShipUnitTag shipUnitTag = ShipUnitTag.NoLimit, List<int> excepts = null, Func<DataShipUnit, bool> check = null,string key = null)
	{
		if (check == null)
		{
			check = CheckShipUnitDefault;
		}

		var units = GetOtherUnitPool().Where(d => shipUnitTag.HasFlag(((ShipUnitTag)d.Type)) && check(d)).ToList();

		rare_0_Value.Value = 0;
		rare_1_Value.Value = 0;
		rare_2_Value.Value = 0;
		foreach (var du in units)
		{
			if (PostcheckOther(du, excepts))
			{
				if (rare_0_Value.Value == 0 && du.Rare == 0)
				{
					rare_0_Value.Value = rare_0;
				}
				else if (rare_1_Value.Value == 0 && du.Rare == 1)
				{
					rare_1_Value.Value = rare_1;
				}
				else if (rare_2_Value.Value == 0 && du.Rare == 2)
				{
					rare_2_Value.Value = rare_2;
				}

				if (rare_0_Value.Value != 0 && rare_1_Value.Value != 0 && rare_2_Value.Value != 0)
				{
					break;
				}
			}
		}
		Singleton<EventCenter>.Instance().EventTrigger(EventName.randomTypesRares, rare_0_Value, rare_1_Value, rare_2_Value);

		DataShipUnit data = GetDataByRareList(units, rare_0_Value.Value, rare_1_Value.Value, rare_2_Value.Value, null, GetDataShipUnitByRare, key);

		if (data != null)
		{
			for (int re_roll = 1; re_roll <= 100 && !PostcheckOther(data, excepts); re_roll++)
			{
				if (re_roll == 80) {
					units = units.Where(d => PostcheckOther(d, excepts)).ToList();
				}

				data = GetDataShipUnitByRare(units, data.Rare, key: key == null ? null : $"{key}_reroll{re_roll}");
			}
			if (!PostcheckOther(data, excepts))
			{
				Debug.LogWarning("run out of units pool");
				return null;
			}
			if (UtilsClass.RandomRange(0f, 1f, key == null ? null : "poll_upgrade_" + key) < upgradeRate)
			{
				return new UnitData(data.ID, 2);
			}
			return new UnitData(data.ID, 1);
		}
		Debug.LogWarning("run out of units pool");
		return null;
	}

	/// <summary>
	/// Same algorithm as RandomDataShipUnitByRare without the randomTypesRares broadcast.
	/// </summary>
	public static UnitData RandomDataShipUnitByRareWithOutEventTrigger(int rare_0, int rare_1, int rare_2, float upgradeRate = 0f, ShipUnitTag shipUnitTag = ShipUnitTag.NoLimit, List<int> excepts = null, Func<DataShipUnit, bool> check = null,string key = null)
	{
		if (check == null)
		{
			check = CheckShipUnitDefault;
		}

		var units = GetDefaultUnitPool().Where(d => shipUnitTag.HasFlag(((ShipUnitTag)d.Type)) && check(d)).ToList();

		rare_0_Value.Value = 0;
		rare_1_Value.Value = 0;
		rare_2_Value.Value = 0;
		foreach (var du in units)
		{
			if (Postcheck(du, excepts))
			{
				if (rare_0_Value.Value == 0 && du.Rare == 0)
				{
					rare_0_Value.Value = rare_0;
				}
				else if (rare_1_Value.Value == 0 && du.Rare == 1)
				{
					rare_1_Value.Value = rare_1;
				}
				else if (rare_2_Value.Value == 0 && du.Rare == 2)
				{
					rare_2_Value.Value = rare_2;
				}

				if (rare_0_Value.Value != 0 && rare_1_Value.Value != 0 && rare_2_Value.Value != 0)
				{
					break;
				}
			}
		}

		DataShipUnit data = GetDataByRareList(units, rare_0_Value.Value, rare_1_Value.Value, rare_2_Value.Value, null,GetDataShipUnitByRare, key);

		if (data != null)
		{
			for (int re_roll = 1; re_roll <= 100 && !Postcheck(data, excepts); re_roll++)
			{
				if (re_roll == 80) {
					units = units.Where(d => Postcheck(d, excepts)).ToList();
				}

				data = GetDataShipUnitByRare(units, data.Rare, key: key == null ? null : $"{key}_reroll{re_roll}");
			}
			if (!Postcheck(data, excepts))
			{
				Debug.LogWarning("run out of units pool");
				return null;
			}
			if (UtilsClass.RandomRange(0f, 1f, key == null ? null : "poll_upgrade_" + key) < upgradeRate)
			{
				return new UnitData(data.ID, 2);
			}
			return new UnitData(data.ID, 1);
		}
		// Unlike the other unit draws, a failed tier draw returns null here without logging a
		// warning.
		return null;
	}

	/// <summary>
	/// Draws up to num distinct default-pool units; failed draws are skipped, so the list can be
	/// shorter than num.
	/// </summary>
	public static List<UnitData> RandomDataShipUnitsByRare(int num, int rare_0, int rare_1, int rare_2, float upgradeRate, ShipUnitTag shipUnitTag = ShipUnitTag.NoLimit, List<int> excepts = null, Func<DataShipUnit, bool> check = null, string key = null)
	{
		List<UnitData> list = new List<UnitData>();
		List<int> list2 = new List<int>();
		if (excepts != null)
		{
			list2.AddRange(excepts);
		}

		for (int i = 0; i < num; i++)
		{
			UnitData dataShipUnitByRare = RandomDataShipUnitByRare(rare_0, rare_1, rare_2, upgradeRate, shipUnitTag, list2, check, key);
			if (dataShipUnitByRare != null)
			{
				list.Add(dataShipUnitByRare);
				list2.Add(dataShipUnitByRare.id);
			}
		}
		return list;
    }

	/// <summary>
	/// Multi-draw over the other-saves pool, with the same exclusion growth and skipping as
	/// RandomDataShipUnitsByRare.
	/// </summary>
	public static List<UnitData> RandomOtherDataShipUnitsByRare(int num, int rare_0, int rare_1, int rare_2, float upgradeRate, ShipUnitTag shipUnitTag = ShipUnitTag.NoLimit, List<int> excepts = null, Func<DataShipUnit, bool> check = null, string key = null)
	{
		List<UnitData> list = new List<UnitData>();
		List<int> list2 = new List<int>();
		if (excepts != null)
		{
			list2.AddRange(excepts);
		}

		for (int i = 0; i < num; i++)
		{
			UnitData dataShipUnitByRare = RandomOtherDataShipUnitByRare(rare_0, rare_1, rare_2, upgradeRate, shipUnitTag, list2, check, key);
			if (dataShipUnitByRare != null)
			{
				list.Add(dataShipUnitByRare);
				list2.Add(dataShipUnitByRare.id);
			}
		}
		return list;
	}

	/// <summary>
	/// Weighted pick among units of one rarity; each gets weight 100 plus WeightOffset, e.g. an
	/// offset of -30 gives 70, and the choice is left to UtilsClass.CaculateWeight.
	/// </summary>
	public static DataShipUnit GetDataShipUnitByRare(List<DataShipUnit> pool, int rare, List<int> except = null,string key = null)
	{
		Dictionary<DataShipUnit, int> dictionary = new Dictionary<DataShipUnit, int>();
		foreach (DataShipUnit cpu in pool)
		{
			if (cpu.Rare == rare)
			{
				if (except == null || (!except.Contains(cpu.ID) && !dictionary.ContainsKey(cpu)))
				{
					dictionary.Add(cpu, 100 + cpu.WeightOffset);// 般若经：单位权重偏移
				}
			}
		}
		return UtilsClass.CaculateWeight(dictionary, key);
    }

    /// <summary>
    /// Draws one treasure from the default pool, with rarity odds from the phase table or a rarity
    /// limit.
    /// </summary>
    public static DataTreasure RandomByTreasureByRandomType(RandomRareLimit randomRareLimit = RandomRareLimit.Null, List<int> except = null, string key = null)
	{
        int rare_ = 100;
		int rare_2 = 100;
		int rare_3 = 100;
		GetRareInfo(ref rare_, ref rare_2, ref rare_3, randomRareLimit);

        return RandomDataTreasureByRare(rare_, rare_2, rare_3, except, null, key);
    }

	/// <summary>
	/// Treasure draw limited to entries whose Genera contain the given value; this replaces the
	/// GainType 0 default check.
	/// </summary>
	public static DataTreasure RandomByTreasureByRandomTypeByGenera(int genera, RandomRareLimit randomRareLimit = RandomRareLimit.Null, List<int> except = null, string key = null)
	{
        int rare_ = 100;
		int rare_2 = 100;
		int rare_3 = 100;
		GetRareInfo(ref rare_, ref rare_2, ref rare_3, randomRareLimit);

        return RandomDataTreasureByRare(rare_, rare_2, rare_3, except, new Func<DataTreasure, bool>((DataTreasure data) =>
		{
			if (data.Genera.Contains(genera))
			{
				return true;
			}
			return false;
		}), key);
    }

	/// <summary>
	/// Draws up to num distinct treasures from the default pool.
	/// </summary>
	public static List<DataTreasure> RandomByTreasureChoicesByRandomType(int num, RandomRareLimit randomRareLimit = RandomRareLimit.Null, List<int> except = null, string key = null)
	{
        int rare_ = 100;
		int rare_2 = 100;
		int rare_3 = 100;
		GetRareInfo(ref rare_, ref rare_2, ref rare_3, randomRareLimit);

        return RandomDataTreasuresByRare(num, rare_, rare_2, rare_3, except, null, key);
    }

	/// <summary>
	/// Default unit filter: only GainType 0 passes.
	/// </summary>
	public static bool CheckShipUnitDefault(DataShipUnit dataShipUnit)
	{
		if (dataShipUnit.GainType == 0)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Default treasure filter: only GainType 0 passes.
	/// </summary>
	public static bool CheckTreasureDefault(DataTreasure dataTreasure)
	{
		if (dataTreasure.GainType == 0)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Treasure draw with the same tier discovery, broadcast and re-roll scheme as the unit draw,
	/// but with no upgrade step.
	/// </summary>
	public static DataTreasure RandomDataTreasureByRare(int rare_0, int rare_1, int rare_2, List<int> excepts = null, Func<DataTreasure, bool> check = null, string key = null)
	{
		if (check == null)
		{
			check = CheckTreasureDefault;
		}

		var units = GetDefaultTreasurePool().Where(d => check(d)).ToList();

		rare_0_Value.Value = 0;
		rare_1_Value.Value = 0;
		rare_2_Value.Value = 0;
		foreach (var du in units)
		{
			if (Postcheck(du, excepts))
			{
				if (rare_0_Value.Value == 0 && du.Rare == 0)
				{
					rare_0_Value.Value = rare_0;
				}
				else if (rare_1_Value.Value == 0 && du.Rare == 1)
				{
					rare_1_Value.Value = rare_1;
				}
				else if (rare_2_Value.Value == 0 && du.Rare == 2)
				{
					rare_2_Value.Value = rare_2;
				}

				if (rare_0_Value.Value != 0 && rare_1_Value.Value != 0 && rare_2_Value.Value != 0)
				{
					break;
				}
			}
		}
		Singleton<EventCenter>.Instance().EventTrigger(EventName.randomTypesRares, rare_0_Value, rare_1_Value, rare_2_Value);

		DataTreasure data = GetDataByRareList(units, rare_0_Value.Value, rare_1_Value.Value, rare_2_Value.Value, null, GetDataTreasureByRare, key);

		if (data != null)
		{
			for (int re_roll = 1; re_roll <= 100 && !Postcheck(data, excepts); re_roll++)
			{
				if (re_roll == 80)
				{
					units = units.Where(d => Postcheck(d, excepts)).ToList();
				}
				
				data = GetDataTreasureByRare(units, data.Rare, key: key == null ? null : $"{key}_reroll{re_roll}");
			}
			if (!Postcheck(data, excepts))
			{
				Debug.LogWarning("run out of treasure pool.");
				return null;
			}
			// The definition itself is returned, not a wrapper with a level.
			return data;
		}
		Debug.LogWarning("run out of treasure pool.");
		return null;
	}

	/// <summary>
	/// Same treasure algorithm run over the other-saves pool with PostcheckOther.
	/// </summary>
	public static DataTreasure RandomOtherDataTreasureByRare(int rare_0, int rare_1, int rare_2, List<int> excepts = null, Func<DataTreasure, bool> check = null, string key = null)
	{
		if (check == null)
		{
			check = CheckTreasureDefault;
		}

		var units = GetOtherTreasurePool().Where(d => check(d)).ToList();

		rare_0_Value.Value = 0;
		rare_1_Value.Value = 0;
		rare_2_Value.Value = 0;
		foreach (var du in units)
		{
			if (PostcheckOther(du, excepts))
			{
				if (rare_0_Value.Value == 0 && du.Rare == 0)
				{
					rare_0_Value.Value = rare_0;
				}
				else if (rare_1_Value.Value == 0 && du.Rare == 1)
				{
					rare_1_Value.Value = rare_1;
				}
				else if (rare_2_Value.Value == 0 && du.Rare == 2)
				{
					rare_2_Value.Value = rare_2;
				}

				if (rare_0_Value.Value != 0 && rare_1_Value.Value != 0 && rare_2_Value.Value != 0)
				{
					break;
				}
			}
		}
		Singleton<EventCenter>.Instance().EventTrigger(EventName.randomTypesRares, rare_0_Value, rare_1_Value, rare_2_Value);

		DataTreasure data = GetDataByRareList(units, rare_0_Value.Value, rare_1_Value.Value, rare_2_Value.Value, null, GetDataTreasureByRare, key);

		if (data != null)
		{
			for (int re_roll = 1; re_roll <= 100 && !PostcheckOther(data, excepts); re_roll++)
			{
				if (re_roll == 80) {
					units = units.Where(d => PostcheckOther(d, excepts)).ToList();
				}
				
				data = GetDataTreasureByRare(units, data.Rare, key: key == null ? null : $"{key}_reroll{re_roll}");
			}
			if (!PostcheckOther(data, excepts))
			{
				Debug.LogWarning("run out of treasure pool.");
				return null;
			}
			return data;
		}
		Debug.LogWarning("run out of treasure pool.");
		return null;
	}

	/// <summary>
	/// 统计指定稀有度的常规宝物数量
	/// </summary>
	/// <param name="rare"></param>
	/// <returns></returns>
	public static int GetGainTypeNormalDataTreasureCountByRare(params int[] rare)
	{
		int count = 0;
		foreach (DataTreasure current in GetDefaultTreasurePool())
		{
			// Counts default-pool treasures whose rarity passes ContainsIn against the given
			// values, with GainType 0, passing Postcheck without exclusions.
			if (current.Rare.ContainsIn(rare)
				&& (current.GainType == 0)
				&& Postcheck(current, null))
			{
				count++;
			}
		}
		
		return count;
	}

	/// <summary>
	/// 统计指定种族的常规单位数量
	/// </summary>
	/// <param name="genera"></param>
	/// <returns></returns>
	public static int GetGainTypeNormalDataShipUnitCountByGenera(int genera)
	{
		int count = 0;
		foreach (DataShipUnit current in GetDefaultUnitPool())
		{
			// Counts default-pool GainType 0 units with the given value in Genera that pass
			// Postcheck without exclusions.
			if (current.Genera.Contains(genera)
				&& (current.GainType == 0)
				&& Postcheck(current, null))
			{
				count++;
			}
		}
		
		return count;
	}

	/// <summary>
	/// Draws up to num distinct treasures, adding each pick's ID to a private copy of the
	/// exclusions.
	/// </summary>
	public static List<DataTreasure> RandomDataTreasuresByRare(int num, int rare_0, int rare_1, int rare_2, List<int> excepts = null, Func<DataTreasure, bool> check = null, string key = null)
	{
		List<DataTreasure> list = new List<DataTreasure>();
		List<int> list2 = new List<int>();
		if (excepts != null)
		{
			list2.AddRange(excepts);
		}

		for (int j = 0; j < num; j++)
		{
			DataTreasure dataTreasureByRare = RandomDataTreasureByRare(rare_0, rare_1, rare_2, list2, check, key);
			if (dataTreasureByRare != null)
			{
				list.Add(dataTreasureByRare);
				list2.Add(dataTreasureByRare.ID);
			}
		}
		return list;
	}

	/// <summary>
	/// Multi-draw over the other-saves treasure pool, skipping failed draws.
	/// </summary>
	public static List<DataTreasure> RandomOtherDataTreasuresByRare(int num, int rare_0, int rare_1, int rare_2, List<int> excepts = null, Func<DataTreasure, bool> check = null, string key = null)
	{
		List<DataTreasure> list = new List<DataTreasure>();
		List<int> list2 = new List<int>();
		if (excepts != null)
		{
			list2.AddRange(excepts);
		}

		for (int j = 0; j < num; j++)
		{
			DataTreasure dataTreasureByRare = RandomOtherDataTreasureByRare(rare_0, rare_1, rare_2, list2, check, key);
			if (dataTreasureByRare != null)
			{
				list.Add(dataTreasureByRare);
				list2.Add(dataTreasureByRare.ID);
			}
		}
		return list;
	}

	/// <summary>
	/// Treasure counterpart of GetDataShipUnitByRare, weighting each matching entry at 100 plus
	/// WeightOffset.
	/// </summary>
	public static DataTreasure GetDataTreasureByRare(List<DataTreasure> pool, int rare, List<int> except = null, string key = null)
	{
		Dictionary<DataTreasure, int> dictionary = new Dictionary<DataTreasure, int>();
		foreach (DataTreasure cpu in pool)
		{
			if (cpu.Rare == rare)
			{
				if (except == null || (!except.Contains(cpu.ID)))
				{
					dictionary.Add(cpu, 100 + cpu.WeightOffset);// 般若经：单位权重偏移
				}
			}
		}
		return UtilsClass.CaculateWeight(dictionary, key);
    }

	/// <summary>
	/// Picks a rarity tier in proportion to the three weights, then asks func for an item of that
	/// rarity; the except list is passed through to func.
	/// </summary>
	public static T GetDataByRareList<T>(List<T> pool, int rare_0, int rare_1, int rare_2, List<int> except, Func<List<T>, int, List<int>, string, T> func, string key = null)
	{
		var data = default(T);
		int num = rare_0 + rare_1 + rare_2;
		// All three weights zero means no tier has an eligible entry, so the default value returns
		// without a random draw.
		if (num == 0)
		{
			return data;
		}
		// With weights 80, 20, 0 the sum is 100; a draw of 85 exceeds 80 but not 100, so rarity 1
		// is used.
		float rand = UtilsClass.RandomRange(0f, num, key == null ? null : "poll_rare_" + key);
		if (rand <= rare_0)
		{
			data = func(pool, 0, except, key);
		}
		else if (rand <= rare_0 + rare_1)
		{
			data = func(pool, 1, except, key);
		}
		else
		{
			data = func(pool, 2, except, key);
		}

		// The item function can return null when the pool holds nothing of the chosen rarity.
		if (data == null) {
			UnityEngine.Debug.LogError($"null Item {rare_0}  {rare_1}  {rare_2}, rand: {rand}");
		}

		return data;
	}

	/// <summary>
	/// Talent draw for type 1.
	/// </summary>
	public static List<DataTalent> RandomRandomTalent(int num, List<int> except = null, string key = null)
	{
		return RandomTalent(num, 1, except, key);
	}

	/// <summary>
	/// Talent draw for type 2.
	/// </summary>
	public static List<DataTalent> RandomPilotTalent(int num, List<int> except = null, string key = null)
	{
		return RandomTalent(num, 2, except, key);
	}

	/// <summary>
	/// Draws up to num talents of one type from the run's talent pool, avoiding excluded talents,
	/// talents the pilot holds and any that conflict through ban lists.
	/// </summary>
	private static List<DataTalent> RandomTalent(int num, int type, List<int> except = null, string key = null)
	{
		List<DataTalent> datas = new List<DataTalent>();
		// The talent pool is initialised before it is read below.
		Singleton<WantedManager>.Instance().wantedProcess.InitTalentPool();
		PlayerPilotData pilotData = Singleton<ShipDatasManager>.Instance().currentPilotData;
		List<DataTalent> exceptList = new List<DataTalent>();
		if (except != null)
		{
			foreach (int id in except)
			{
				DataTalent dataByID = DataTalentManager.Instance().GetDataByID(id);
				if (dataByID != null)
				{
					exceptList.Add(dataByID);
				}
			}
		}
		// Talents the pilot already holds join the exclusion set, except ID 10045, which stays
		// drawable and does not ban others.
		foreach (var current in pilotData.talentSkills)
		{
			//金之星
			if (current.dataTalent != null && current.dataTalent.ID != 10045)
			{
				exceptList.Add(current.dataTalent);
			}
		}
		// Candidates match the type, are not excluded by ID, and have no ban in either direction
		// with any excluded talent.
		Dictionary<DataTalent, int> dictionary = new Dictionary<DataTalent, int>();
		foreach (DataTalent cpu in Singleton<WantedManager>.Instance().wantedProcess.talentPool)
		{
			if (except == null || !except.Contains(cpu.ID))
			{
				if (cpu.Type == type)
				{
					bool flag3 = true;
					
					foreach (DataTalent current3 in exceptList)
					{
						// Bans are checked both ways, so a ban listed on only one of the two
						// talents still blocks the pair.
						if (current3.ID == cpu.ID || current3.TalentBanList.Contains(cpu.ID) || cpu.TalentBanList.Contains(current3.ID))
						{
							flag3 = false;
						}
					}
					if (flag3)
					{
						dictionary.Add(cpu, 100 + cpu.WeightOffset);// 般若经：天赋权重偏移
					}
				}
			}
		}
		// The drawn set may still contain talents that ban each other; the loop below clears such
		// pairs.
		bool vindicator = true;
		int attempts = 0;

		do
		{
			vindicator = true;
			// Fills datas with up to num weighted picks from the current candidates.
			UtilsClass.CaculateWeight(dictionary, datas, num, key);

			for (int i = 0; i < datas.Count; i++)
			{
				for (int j = i + 1; j < datas.Count; j++)
				{
					// On a conflict the later talent of the pair is removed from both the result
					// and the candidates, and the draw runs again.
					if (datas[i].TalentBanList.Contains(datas[j].ID) || datas[j].TalentBanList.Contains(datas[i].ID))
					{
						dictionary.Remove(datas[j]);
						datas.Remove(datas[j]);
						vindicator = false;
						break;
					}
				}

				if (!vindicator)
				{
					break;
				}
			}

			// Capped at 5000 rounds; if conflicts persist the last set is returned as it stands.
			attempts++;
		} while (attempts < 5000 && !vindicator);

		return datas;
	}

	/// <summary>
	/// Encounter events listing the current save ID, cached once per ID.
	/// </summary>
	public static List<DataEncounterEvents> GetDefaultEventPool()
	{
		int saveDataID = Singleton<ShipDatasManager>.Instance().currentPlayerShipData.GetSaveDataID();
		var key = $"pro: {saveDataID}";
		
		if (!cached_default_events_pool.ContainsKey(key)) {
			cached_default_events_pool[key] = DataEncounterEventsManager.Instance().GetDataList().Where(d => d.InGame && d.Pros.Contains(saveDataID)).ToList();
		}

		return cached_default_events_pool[key];
    }

	/// <summary>
	/// Event eligibility: not excluded, not tagged 9 or 6 before the tutorial ends, present in the
	/// run's eventPool and unlocked by the total ship level.
	/// </summary>
	public static bool Postcheck(DataEncounterEvents data, List<int> excepts)
	{
		if (data == null)
		{
			return false;
		}

		if (excepts != null && excepts.Contains(data.ID))
		{
			return false;
		}

        // Tutorial
        if (!Singleton<TutorialManager>.Instance().IsTutorialOver(FilePath.tutorial_Battle_03) && data.Tags != null && data.Tags.Length != 0)
		{
			// Events with no tags skip this tutorial rule.
			if (data.Tags.Contains(9) || data.Tags.Contains(6))
			{
				return false;
			}
		}

		// Events match the run's eventPool by ID.
		if (!Singleton<WantedManager>.Instance().wantedProcess.eventPool.Contains(data.ID))
		{
			return false;
		}

		//相应船队的船队等级比事件等级还低
		if (data.UnlockLV > Singleton<SaveManager>.Instance().GetSaveShipDataTotalLV())
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Appends one event to result for each entry of the group's EventDays, drawing from events
	/// whose Days equals that entry.
	/// </summary>
	public static void RandomDataEncounterEvent(DataEventGroup dataEventGroup, EventGroup result, string key = null)
	{
		// Starts from the group's ban list plus events already in result, so none is drawn twice.
		List<int> excepts = dataEventGroup.BanList.Concat(result.events.Select(d => d.id)).ToList();

		for (int i = 0; i < dataEventGroup.EventDays.Length; i++)
		{
			// Candidates are weighted at 100 plus WeightOffset, e.g. an offset of 50 gives 150.
			var Current = GetDefaultEventPool().Where(d => d != null && dataEventGroup.EventDays[i] == d.Days).ToDictionary(d => d, d => 100 + d.WeightOffset);
			var value2 = UtilsClass.CaculateWeight(Current, key);

			// Re-rolls up to 100 times until Postcheck passes, narrowing to eligible events at the
			// 80th attempt.
			for (int re_roll = 1; re_roll <= 100 && !Postcheck(value2, excepts); re_roll++)
			{
				if (re_roll == 80) {
					Current = Current.Where(d => Postcheck(d.Key, excepts)).ToDictionary(d => d.Key, d => d.Value);
				}
				
				value2 = UtilsClass.CaculateWeight(Current, key == null ? null : $"{key}_reroll{re_roll}");
			}

			// A day with no eligible event is logged and skipped, so result can gain fewer events
			// than EventDays has entries.
			if (!Postcheck(value2, excepts))
			{
				Debug.LogWarning("run out of event pool, days:" + dataEventGroup.EventDays[i]);
			}
			else
			{
				result.events.Add(new EventGroupItem(value2.EventGroup, value2.Days, false, 0));
				// The accepted ID joins the exclusions so later days cannot draw it again.
				excepts.Add(value2.ID);
			}
		}
	}
}
