/*
 * At process start, gives the player one treasure tied to the current pilot's talent, then adjusts
 * max HP by its rarity. Among the treasures limited to that talent, it picks the first whose Pros
 * contains the current ship's save ID. If the list is empty or nothing matches, it falls back to
 * treasure 5000.
 */
using System.Linq;
using Tool.Database;

public class TA_DreamStart : TalentSkill, IProcessInited
{
    public void OnProcessInited()
    {
        var pilot = Singleton<ShipDatasManager>.Instance().currentPilotData.dataPilot;
        if (pilot == null)
        {
            return;
        }
        var dt = DataTalentManager.Instance().GetDataByID(pilot.Talent);
        if (dt == null)
        {
            return;
        }
        DataTreasure realData = null;
        var dts = DataTreasureManager.Instance().GetDataListByOnlyTalent(dt.ID);
        if (dts.Count == 0)
        {
            realData = DataTreasureManager.Instance().GetDataByID(5000);
        }
        else
        {
            foreach (var item in dts)
            {
                if (item.Pros.Contains(Singleton<ShipDatasManager>.Instance().currentPlayerShipData.saveDataID))
                {
                    realData = item;
                    break;
                }
            }
        }
        // Covers a non-empty list in which no treasure lists this ship.
        if (realData == null)
        {
            realData = DataTreasureManager.Instance().GetDataByID(5000);
        }
        if (realData != null)
        {
            Singleton<ItemManager>.Instance().AddTreasure(realData, 1);
            // Rare 1 passes -args[1] and rare 2 passes -args[2] to SetMaxHP_Normal, e.g. args[1]=5
            // gives -5. Any other rarity leaves max HP untouched.
            if (realData.Rare == 1)
            {
                Singleton<ShipDatasManager>.Instance().currentPlayerShipData.SetMaxHP_Normal(-args[1]);
            }
            else if (realData.Rare == 2)
            {
                Singleton<ShipDatasManager>.Instance().currentPlayerShipData.SetMaxHP_Normal(-args[2]);
            }
        }
    }
}
