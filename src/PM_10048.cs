/*
 * Gives one pilot fixed opening and idle lines. It also implements IAdd and IAddAUnit, so it can
 * react to specific treasures and units. Each reaction is a fixed ID list checked against the
 * added item.
 */
using UnityEngine;
using DG.Tweening;
using DG;

public class PM_10048 : PilotMono, IAddAUnit, IAdd
{
    protected override void OnInitSay()
    {
        Say("PilotMono/10048/Init_1", "PilotMono/10048/Init_2");
    }
    protected override void WaitNoInput()
    {
        Say("PilotMono/10048/Idle_1", "PilotMono/10048/Idle_2","PilotMono/10048/Idle_3");
    }

    public void OnAdd(ItemTreasure itemTreasure)
    {
        // Only treasure IDs 810, 5055 and 910 match.
        if (itemTreasure.treasureID == 810 || itemTreasure.treasureID == 5055 || itemTreasure.treasureID == 910)
        {
            Say("PilotMono/10048/GetTreasure_1", "PilotMono/10048/GetTreasure_2");
        }
    }

    public void OnAddAUnit(UnitData unitData)
    {
        // Speaks for any of twelve listed unit IDs. Any other unit is silent.
        if(unitData.id == 12008 || unitData.id == 12010 || unitData.id == 13802 || unitData.id == 21010 || unitData.id == 21815 || unitData.id == 22010 || unitData.id == 22018 || unitData.id == 22803 || unitData.id ==23808 || unitData.id == 31033 || unitData.id == 32003 || unitData.id == 34809)
        {
            Say("PilotMono/10048/GetUnit_1","PilotMono/10048/GetUnit_2");
        }
    }
}
