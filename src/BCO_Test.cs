/*
 * OnOptionInit writes the name and rarity color of unit definition 11001 into text slot 0. Do logs
 * a message when args[0] is 1 and otherwise calls BattleChoiceGroup.BattleChoice with IDs 10001
 * and 10002. Check requires at least args[0] player units.
 */
using Lean.Localization;
using UnityEngine;
using Utils;

public class BCO_Test : BattleChoiceOption
{
    public override bool Check()
    {

        if (GetPlayerShipUnits().Count < args[0])
        {
            return false;
        }
        return true;
    }

    public override void OnOptionInit()
    {
        base.OnOptionInit();
        Tool.Database.DataShipUnit dataShipUnit = Tool.Database.DataShipUnitManager.Instance().GetDataByID(11001);
        if (ReplayceIndex(0, LeanLocalization.GetTranslationText(dataShipUnit.Name), RareColor.GetColorByRare(dataShipUnit.Rare)))
        {
            SignItemInfo(new ItemUnit(dataShipUnit, ItemType.ShipUnit));
        }
    }

    public override void Do()
    {
        // When args[0] is 1, Do only logs a message and returns, so BattleChoice is not called.
        if (args[0] == 1)
        {
            Debug.Log("GOOD");
            return;
        }
        BattleChoiceGroup.BattleChoice(new int[] { 10001, 10002 });
    }

}
