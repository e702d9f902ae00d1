/*
 * Removes a chosen player unit and, if the event ends without cancel, offers a choice of units one
 * rare higher. Do resets the cancel flag and opens the panel. End removes the pick and remembers
 * it in remove. ToEventOver then marks the bounty finished and builds a ChoiceProcess from units
 * of rare+1.
 */
using UnityEngine;
using Tool.Database;
using System.Collections.Generic;

public class OC_Select_ReplaceUnitByRare_Bounty : OptionContent
{
    /// <summary>
    /// Set by ToEventCancel and cleared at each Do.
    /// </summary>
    bool cancel;
    UnitData remove;

    public override bool Check()
    {
        if (UnitData.GetPlayerUnits().Count>0)
        {
            return true;   
        }
        return false;
    }
    public override void Do()
    {
        option.isHangUp = true;
        cancel = false;

        Singleton<UIManager>.Instance().ShowPanel<SelectUnitPanel>(FilePath.selectUnitPanel, UI_Layer.Middle, delegate (SelectUnitPanel panel)
        {
            panel.Init(Select, End, ToEventOver, ToEventCancel, option.des, 1, true);
        });
    }
    UnitData Select(UnitData unitData)
    {
        // A candidate passes only if a unit of the next rare can be drawn. This test uses the key
        // "nil" rather than the class key used for the real draw.
        if (RandomTypes.RandomByShipUnitByRandomType((RandomRareLimit)(unitData.GetData().Rare+1), RandomUnitLimit.Null,0,null,"nil")!=null)
        {
            return unitData;
        }
        return null;
    }
    void End(List<UnitData> unitDatas)
    {
        if (unitDatas[0] != null)
        {
            remove = unitDatas[0];
            UnitData.RemovePlayerUnit(unitDatas[0]);
        }
    }
	protected override void ToEventCancel()
	{
		base.ToEventCancel();
        cancel = true;
    }

    protected override void ToEventOver()
    {
        // A cancel, or no removed unit, ends the event plainly with no bounty and no choices.
        if (cancel||remove==null)
        {
            base.ToEventOver();
            return;
        }
        SetBountyFinished();
        base.ToEventOver();
        int num = Define.defineValue.unitChoiceNum;
        // For example, removing a rare 2 unit draws unitChoiceNum units with rare limit 3,
        // excluding the removed unit's id.
        int rare = remove.GetData().Rare+1;
        int type = 0;
        int useType = 0;
        List<int> limitShip_IDs = new List<int>();
        limitShip_IDs.Add(remove.id);

        List<UnitData> unitDatas = RandomTypes.RandomByChoicesByRandomType(num,(RandomRareLimit)rare,(RandomUnitLimit)type,useType, limitShip_IDs, "key_" + GetType().Name);
        // The process is registered with WantedManager before it is shown.
        ChoiceProcess choiceProcess = new ChoiceProcess(1, unitDatas);
        Singleton<WantedManager>.Instance().SignChoiceProcess(choiceProcess);
        Singleton<WantedManager>.Instance().ShowChiocesAndSave(choiceProcess,null,null,true);
    }
}
