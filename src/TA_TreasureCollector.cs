/// <summary>
/// Shows the number of held treasures as count, refreshed on init and on each added treasure. At
/// battle start it creates one power per full args[0] treasures.
/// </summary>
public class TA_TreasureCollector : TalentSkill, IBattleStart, IAdd
{
	public override void Init(ShipData shipData, Talent talent, Tool.Database.DataTalent dataTalent)
	{
		base.Init(shipData, talent, dataTalent);
		SignProcessText();
		Check();
	}

	protected override void ProcessText()
	{
		if (slotResult != null)
		{
			slotResult.processText.text = count.Value.ToString();
		}
	}

	private void Check()
	{
		count.Value = Singleton<ItemManager>.Instance().treasures.Count;
	}

	public void OnBattleStart()
	{
		int num = Singleton<ItemManager>.Instance().treasures.Count;
		// Integer division: 7 treasures with args[0] 3 create 2 powers, and fewer than args[0]
		// create none and skip the blink.
		num /= args[0];
		if (num > 0)
		{
			for (int i = 0; i < num; i++)
			{
				CreatePower();
			}
			Blink();
		}
	}

	public void OnAdd(ItemTreasure itemTreasure)
	{
		Check();
	}
}
