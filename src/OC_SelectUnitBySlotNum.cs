/*
 * Names a randomly drawn treasure in the option text and checks whether the chosen unit has at
 * least args[0] slot rares. OnOptionInit must run first: it draws the treasure and hides the
 * option if none comes back. Check returns false while no treasure is held.
 */
using System.Collections.Generic;
using Tool.Database;
using Lean.Localization;

public class OC_SelectUnitBySlotNum : OptionContent
{
    DataTreasure dataTreasure;
    public override void OnOptionInit(ref string des)
    {
        // Only with exactly two args does args[1] limit the treasure's rare; otherwise there is no
        // limit.
        if (args.Length == 2)
        {
            dataTreasure = RandomTypes.RandomByTreasureByRandomType((RandomRareLimit)args[1], null, "key_" + GetType().Name);
        }
        else
        {
            dataTreasure = RandomTypes.RandomByTreasureByRandomType(RandomRareLimit.Null, null, "key_" + GetType().Name);
        }
        if (dataTreasure == null)
        {
            option.isHide = true;
            return;
        }
        // Item info is registered only when ReplayceOrder returns true.
        if (ReplayceOrder(ref des, LeanLocalization.GetTranslationText(dataTreasure.Name), RareColor.GetColorByRare(dataTreasure.Rare)))
        {
            SignItemInfo(new ItemTreasure(dataTreasure, ItemType.Treasure));
        }
    }
    public override bool Check()
    {
        if (dataTreasure == null)
        {
            return false;
        }
        foreach (var item in UnitData.GetPlayerUnits())
        {
            // The test is "at least", so with args[0]=3 a unit with 4 slot rares qualifies.
            if (UnitData.GetSlotsRares(item).Count >= args[0])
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
            // There is no filter, so any unit can be picked and End decides.
            panel.Init(null, End, ToEventOver, ToEventCancel, option.des, 1, true);
        });
    }

    void End(List<UnitData> unitDatas)
    {
        // A pick below the count still adds its name and also raises option.jumpID by one.
        if (UnitData.GetSlotsRares(unitDatas[0]).Count >= args[0])
        {
            AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText(unitDatas[0].GetData().Name), RareColor.GetColorByRare(unitDatas[0].GetData().Rare));
        }
        else
        {
            AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText(unitDatas[0].GetData().Name), RareColor.GetColorByRare(unitDatas[0].GetData().Rare));
            option.jumpID++;

        }
    }

}
