/*
 * Counts units added to the ship up to args[0]. The unit whose addition reaches that number gains
 * the SubEquiptLimit refit type, and talent.trigger then stops further counting.
 */
using Tool.Database;
using Utils;

public class TA_UnitRefitLoadLimitByNum : TalentSkill, IAddAUnit
{
    public override void Init(ShipData shipData, Talent talent, DataTalent dataTalent)
    {
        base.Init(shipData, talent, dataTalent);
        count.Value = 0;
        countLimit.Value = args[0];
        SignProcessText();
    }

    public void OnAddAUnit(UnitData unitData)
    {
        if (talent.trigger)
        {
            return;
        }

        count.Value++;
        // Example: with args[0] = 3, the third added unit gets the refit. Each counted addition
        // blinks.
        if (count.Value >= args[0])
        {
            talent.trigger = true;
            unitData.slotRefitTypes.Add(SlotRefitType.SubEquiptLimit);
        }
        Blink();
    }
}
