/*
 * Names a randomly drawn ship unit in the option text and checks whether the player's chosen unit
 * has rare args[0]. OnOptionInit draws the unit and fills the description, hiding the option when
 * nothing is drawn. Check needs a player unit of that rare. Do opens an unfiltered panel, and End
 * tests the pick.
 */
using System.Collections.Generic;
using Tool.Database;
using Lean.Localization;

public class OC_SelectUnitByRare : OptionContent
{
    /// <summary>
    /// Set by OnOptionInit and read there for the description and item info.
    /// </summary>
    UnitData unitData;
    public override bool Check()
    {
        foreach (var item in UnitData.GetPlayerUnits())
        {
            if (item.GetData().Rare == args[0])
            {
                return true;
            }
        }
        return false;
    }
    public override void OnOptionInit(ref string des)
    {
        // args[1] to args[3] are optional draw limits chosen by count. With 4 args all three are
        // passed; with 3 args the third uses 0; with 2 args the unit limit is Null. Any other
        // length draws with no limits.
        if (args.Length == 4)
        {
            unitData = RandomTypes.RandomByShipUnitByRandomType((RandomRareLimit)args[1], (RandomUnitLimit)args[2], args[3],null, "key_" + GetType().Name);
        }
        else if (args.Length == 3)
        {
            unitData = RandomTypes.RandomByShipUnitByRandomType((RandomRareLimit)args[1], (RandomUnitLimit)args[2], 0, null, "key_" + GetType().Name);
        }
        else if (args.Length == 2)
        {
            unitData = RandomTypes.RandomByShipUnitByRandomType((RandomRareLimit)args[1], RandomUnitLimit.Null, 0, null, "key_" + GetType().Name);
        }
        else
        {
            unitData = RandomTypes.RandomByShipUnitByRandomType( RandomRareLimit.Null, RandomUnitLimit.Null, 0, null, "key_" + GetType().Name);
        }
        if (unitData==null)
        {
            option.isHide = true;
            return;
        }
        // Item info is registered only when ReplayceOrder reports true.
        if (ReplayceOrder(ref des, LeanLocalization.GetTranslationText(unitData.GetData().Name), RareColor.GetColorByRare(unitData.GetData().Rare)))
        {
            SignItemInfo(new ItemUnit(unitData, ItemType.ShipUnit));
        }
    }
    public override void Do()
    {
        option.isHangUp = true;
        Singleton<UIManager>.Instance().ShowPanel<SelectUnitPanel>(FilePath.selectUnitPanel, UI_Layer.Middle, delegate (SelectUnitPanel panel) 
        {
            panel.Init(null, End, ToEventOver, ToEventCancel, option.des,1, true);
        });
    }

    void End(List<UnitData> unitDatas)
    {
        // Both branches add the name; a wrong rare also raises option.jumpID by one.
        if (unitDatas[0].GetData().Rare == args[0])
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
