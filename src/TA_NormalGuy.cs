/// <summary>
/// Counts added units whose data Rare is 0. For every three counted, it takes three off the count
/// and adds one random treasure limited to OnlyRare_1. The process text shows the count out of 3.
/// </summary>
public class TA_NormalGuy : TalentSkill, IAddAUnit
{
	public override void Init(ShipData shipData, Talent talent, Tool.Database.DataTalent dataTalent)
	{
		base.Init(shipData, talent, dataTalent);
		SignProcessText();
	}

	protected override void ProcessText()
	{
		if (slotResult != null)
		{
			slotResult.processText.text = string.Format($"{count.GetPrivateValue()}/{3}");
		}
	}

	public void OnAddAUnit(UnitData unitData)
	{
		if (unitData.GetData().Rare != 0)
		{
			return;
		}
		count.Value++;
		Check();
		Blink();
	}

	private void Check()
	{
		if (count.Value >= 3)
		{
			count.Value -= 3;
			Tool.Database.DataTreasure dataTreasure = RandomTypes.RandomByTreasureByRandomType(RandomRareLimit.OnlyRare_1, null, "key_" + GetType().Name);
			if (dataTreasure != null)
			{
				Singleton<ItemManager>.Instance().AddTreasure(dataTreasure, 1);
				// Re-checks while the count may still be at least 3; from exactly 3 it drops to 0,
				// so the nested call stops at once.
				Check();
			}
		}
	}
}
