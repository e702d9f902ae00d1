/*
 * Pays args[0] coins for choosing a unit whose equip limit is at least args[1] or at most args[2].
 * Check reuses Select, so the option shows only if some player unit passes it.
 */
using System.Collections.Generic;
using Lean.Localization;

public class OC_SelectUnitByLoadLimitAddCoinCompare : OptionContent
{
    public override bool Check()
    {
        foreach (var item in UnitData.GetPlayerUnits())
        {
            if (Select(item) != null)
            {
                return true;
            }
        }
        return false;
    }
    public override void Do()
    {
        option.isHangUp = true;
        Singleton<UIManager>.Instance().ShowPanel<SelectUnitPanel>(FilePath.selectUnitPanel, UI_Layer.Middle, delegate (SelectUnitPanel panel)
        {
            panel.Init(Select, End, ToEventOver, ToEventCancel, option.des, 1,true);
        });
    }
    UnitData Select(UnitData unitData)
    {
        int k = unitData.GetEquiptLimit();
        // Either bound suffices on its own. With args {50, 5, 1}, limits 6 and 1 pass and 3
        // returns null.
        if (k >= args[1] || k <= args[2])
        {
            return unitData;
        }
        return null;
    }
    void End(List<UnitData> unitDatas)
    {
        Singleton<WantedManager>.Instance().wantedProcess.AddCoin(args[0]);
        AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText(unitDatas[0].GetData().Name), RareColor.GetColorByRare(unitDatas[0].GetData().Rare));
    }

}
