/*
 * Before the player turn ends, this ship's units and equippable cells are shuffled with the same
 * key and paired by index. Each unit is then exchanged with its paired cell's coordinates.
 */
using System.Collections.Generic;
using UnityEngine;

public class Skill_DisorderSelfUnitPos : ShipUnitSkill, IPlayerTurnEndBefore
{
    Dictionary<Vector2Int, ShipUnitController> temp = new Dictionary<Vector2Int, ShipUnitController>();
    public void OnPlayerTurnEndBefore()
    {
        temp.Clear();
        var shipUnits = GetShipUnits();
        var shipcells = GetShipCellsEquiptable();
        Utils.UtilsClass.ShuffleList(shipUnits, "key_"+this.GetType().Name);
        Utils.UtilsClass.ShuffleList(shipcells,"key_" + this.GetType().Name);
        // shipcells must hold at least as many entries as shipUnits, because both lists are read
        // with the same index.
        for (int i = 0; i < shipUnits.Count; i++)
        {
            if (!temp.ContainsValue(shipUnits[i]))
            {
                temp.Add(shipcells[i].coor, shipUnits[i]);

            }
        }
        foreach (var item in temp)
        {
            // Each unit's coor is read at exchange time, so an earlier swap in this loop may
            // already have moved it.
            shipController.Exchange(item.Key, item.Value.coor);
        }
        this.SkillTextFlowSpecial();

    }

}
