/*
 * On process init, grants args[0] treasures picked at random from five fixed ids. An id is kept
 * only if it is still in the treasure pool, unless pool removal is off.
 */
using System;
using System.Collections.Generic;
using Tool.Database;
using Utils;

public class TA_ShopMaster : TalentSkill, IProcessInited
{
	private List<int> treasures = new List<int>();

	public void OnProcessInited()
	{
		Add(3023);
		Add(3026);
		Add(3034);
		Add(3018);
		Add(914);
		foreach (int item in UtilsClass.RandomValues(treasures, args[0], "key_" + GetType().Name))
		{
			Singleton<ItemManager>.Instance().AddTreasure(item);
		}
		Blink();
	}

	private void Add(int id)
	{
		DataTreasure dataByID = DataTreasureManager.Instance().GetDataByID(id);
		// With removeFromUnitAndTreasurePool false, every id qualifies whether or not it is in the
		// pool.
		if (Singleton<WantedManager>.Instance().wantedProcess.treasurePool.Contains(dataByID) || !Define.defineValue.removeFromUnitAndTreasurePool)
		{
			treasures.Add(id);
		}
	}
}
