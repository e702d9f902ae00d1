/// <summary>
/// Keeps the number of player units in count, shown as the skill's process text. Whenever a unit is
/// added or removed, it recounts the units and grants args[0] coins through the wanted process if
/// the total lands on a positive multiple of 10.
/// </summary>
public class TA_UnitCoin : TalentSkill, IRemoveAUnit
{
    public override void InitNormalSkill()
    {
        base.InitNormalSkill();
        Singleton<EventCenter>.Instance().AddEventListener<UnitData>(EventName.addItemPre, OnAddAUnitPre);
    }

    public override void RemoveNormalSkill()
    {
        base.RemoveNormalSkill();
        Singleton<EventCenter>.Instance().RemoveEventListener<UnitData>(EventName.addItemPre, OnAddAUnitPre);
    }

    public override void Init(ShipData shipData, Talent talent, Tool.Database.DataTalent dataTalent)
    {
        base.Init(shipData, talent, dataTalent);
        SignProcessText();
        // The starting count is read directly from the current unit list, not from stored
        // progress.
        count.Value = UnitData.GetPlayerUnits().Count;
    }

    protected override void ProcessText()
    {
        if (slotResult != null)
        {
            slotResult.processText.text = count.Value.ToString();
        }
    }

    public void OnAddAUnitPre(UnitData unitData)
    {
        count.Value = UnitData.GetPlayerUnits().Count;
        // The >= 10 test excludes 0. For example, a recount of 20 pays out, while 19 or 21 does
        // not.
        if (count.Value % 10 == 0 && count.Value >= 10)
        {
            Singleton<WantedManager>.Instance().wantedProcess.AddCoin(args[0]);
        }
    }

    public void OnRemoveAUnit(UnitData unitData)
    {
        count.Value = UnitData.GetPlayerUnits().Count;
        if (count.Value % 10 == 0 && count.Value >= 10)
        {
            Singleton<WantedManager>.Instance().wantedProcess.AddCoin(args[0]);
        }
    }
}
