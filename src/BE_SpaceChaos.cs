/*
 * Before each player turn, picks either the ship's cannons or its supports and moves them among
 * their own cells. Units and cells are shuffled separately, paired by index into temp, and each
 * pair is swapped through shipController.Exchange.
 */
using System.Collections.Generic;
using UnityEngine;
using Utils;

public class BE_SpaceChaos : BattleEventSkill, IPlayerTurnPre
{
    private Dictionary<Vector2Int, ShipUnitController> temp = new Dictionary<Vector2Int, ShipUnitController>();

    public void OnPlayerTurnPre()
    {
        temp.Clear();
        // A result of 0 selects cannons; any other value selects supports.
        var targetValue = UtilsClass.RandomRange(0, 2, "key_" + GetType().Name);
        List<ShipUnitController> units;
        if (targetValue == 0)
        {
            units = GetShipCannons();
        }
        else
        {
            units = GetShipSupports();
        }

        if (units.Count == 0)
        {
            return;
        }
        
        // The target cells are exactly the cells the chosen units already occupy, so the units
        // only trade places among themselves.
        List<ShipCell> emptyCells = new List<ShipCell>();
        foreach (var unit in units)
        {
            emptyCells.Add(unit.shipCell);
        }

        units.ShuffleList("key_" + GetType().Name);
        emptyCells.ShuffleList("key_" + GetType().Name);
        
        for (int i = 0; i < units.Count; i++)
        {
            if (!temp.ContainsValue(units[i]))
            {
                // A unit paired with its own cell has that cell pushed to the end of the list.
                // Example: units [A, B] on cells [a, b]; at i = 0, A matches a, so the cells
                // become [b, a], A maps to b and B maps to a.
                if (units[i].coor == emptyCells[i].coor)
                {
                    var ss = emptyCells[i];
                    emptyCells.RemoveAt(i);
                    emptyCells.Add(ss);
                }
                temp.Add(emptyCells[i].coor, units[i]);
            }
        }

        foreach (var s in temp)
        {
            shipController.Exchange(s.Key, s.Value.coor);
        }
    }
}
