/// <summary>
/// While in battle, turns each positive heal on this talent's own ship into the same number of
/// coins and keeps a running total in count for the process text. On process init it removes
/// treasure 3005 from the pool.
/// </summary>
public class TA_Recover_Addcoin : TalentSkill, IHealDamage_Normal, IProcessInited
{
	public override void Init(ShipData shipData, Talent talent, Tool.Database.DataTalent dataTalent)
	{
		base.Init(shipData, talent, dataTalent);
		SignProcessText();
	}

	public override void InitBattleSkill()
	{
		base.InitBattleSkill();
		Singleton<EventCenter>.Instance().AddEventListener<ShipData, int>(EventName.hpHealed, OnHealDamage_Normal);
	}

	protected override void RemoveBattleSkill()
	{
		base.RemoveBattleSkill();
		Singleton<EventCenter>.Instance().RemoveEventListener<ShipData, int>(EventName.hpHealed, OnHealDamage_Normal);
	}

	protected override void ProcessText()
	{
		if (slotResult != null)
		{
			slotResult.processText.text = count.Value.ToString();
		}
	}

	public void OnHealDamage_Normal(ShipData shipData, int heal)
	{
		// hpHealed fires for every ship, so heals on any other ship are ignored by this reference
		// check.
		if (this.shipData != shipData)
		{
			return;
		}
		// A heal of 7 adds 7 coins and 7 to count; zero or negative heals change nothing.
		if (Singleton<WantedManager>.Instance().wantedProcess != null && heal > 0)
		{
			Singleton<WantedManager>.Instance().wantedProcess.AddCoin(heal);
			count.Value += heal;
			Blink();
		}
	}

	public void OnProcessInited()
	{
		Singleton<WantedManager>.Instance().wantedProcess.RemoveTreasurePool(Tool.Database.DataTreasureManager.Instance().GetDataByID(3005));
	}
}
