/*
 * Pays args[1] coins if the chosen unit has exactly args[0] slot rares. Check needs at least one
 * such unit, but the panel gets no filter, so any unit can be picked and End re-tests the pick.
 */
using Lean.Localization;
using UnityEngine;

public class OC_SelectUnitAddCoinByEqualSlotNum : OptionContent
{
    public override bool Check()
    {
        foreach (var item in UnitData.GetPlayerUnits())
        {
            if (UnitData.GetSlotsRares(item).Count == args[0])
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
            panel.Init(null, End, ToEventOver, ToEventCancel, option.des, 1,true);
        });
    }

    void End(System.Collections.Generic.List<UnitData> unitDatas)
    {
        // Both branches add the unit's name, colored by rare, to the next description. A mismatch
        // pays nothing and instead raises option.jumpID by one.
        if (UnitData.GetSlotsRares(unitDatas[0]).Count == args[0])
        {
            Singleton<WantedManager>.Instance().wantedProcess.AddCoin(args[1]);
            AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText(unitDatas[0].GetData().Name), RareColor.GetColorByRare(unitDatas[0].GetData().Rare));
        }
        else
        {
            AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText(unitDatas[0].GetData().Name), RareColor.GetColorByRare(unitDatas[0].GetData().Rare));
            option.jumpID++;

        }
    }
}
