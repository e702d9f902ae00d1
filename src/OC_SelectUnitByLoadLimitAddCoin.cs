/*
 * Pays args[0] coins for choosing a unit whose equip limit matches one of the values from args[1]
 * onward. Check reuses Select, so the option shows only if some player unit would pass the panel's
 * filter.
 */
using System.Collections.Generic;
using Lean.Localization;

public class OC_SelectUnitByLoadLimitAddCoin : OptionContent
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
        // Starts at 1 because args[0] is the payout. With args {50, 2, 4}, a limit of 4 passes and
        // a limit of 3 returns null.
        for (int i = 1; i < args.Length; i++)
        {
            if (args[i] == k)
            {
                return unitData;
            }
        }
        return null;
    }
    void End(List<UnitData> unitDatas)
    {
        Singleton<WantedManager>.Instance().wantedProcess.AddCoin(args[0]);
        AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText(unitDatas[0].GetData().Name), RareColor.GetColorByRare(unitDatas[0].GetData().Rare));
    }

}
