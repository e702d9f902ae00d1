/*
 * When its treasure is added, it draws one random pilot talent, keyed by this class name, and adds
 * its ID to the current pilot; an empty draw adds nothing.
 */
using Tool.Database;
public class TS_RandomPilotTalent : TreasureSkill, IAdd
{
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (itemTreasure == this.itemTreasure)
        {
            var datalist = RandomTypes.RandomPilotTalent(1, null, "key_" + GetType().Name);
            if (datalist.Count > 0)
            {
                ShipDatasManager.Instance().currentPilotData.AddTalent(datalist[0].ID);
            }
        }
    }
}
