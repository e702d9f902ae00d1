/*
 * Keeps eight coordinates that trace the border of a 3x3 block. When a unit with a different flag
 * loads power sent by a power controller, every unit on that ring shifts one step and the sprite
 * turns 45 degrees. The preview performs the same shift through forced teleports on the enemy ship
 * controller and counts the steps in times. OnPreviewEnd undoes that many steps and the sprite
 * turn, then resets times. The range display covers opposite-ship units with slots and every other
 * unit on its own ship.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Skill_Rotate : ShipUnitSkill, IPowerLoadedAfter, IPreviewEnd, IRangeEffectSelfUnit, IRangeEffectUnit
{
    public List<Vector2Int> coors = new List<Vector2Int>();
    private int times;
    private SpriteRenderer sprite;

    public override void InitControllerAfter()
    {
        base.InitControllerAfter();
        // The ring runs (0,0), (0,1), (0,2), (1,2), (2,2), (2,1), (2,0), (1,0) around the edge and
        // leaves out the centre (1,1).
        coors.Add(new Vector2Int(0, 0));
        coors.Add(new Vector2Int(0, 1));
        coors.Add(new Vector2Int(0, 2));
        coors.Add(new Vector2Int(1, 2));
        coors.Add(new Vector2Int(2, 2));
        coors.Add(new Vector2Int(2, 1));
        coors.Add(new Vector2Int(2, 0));
        coors.Add(new Vector2Int(1, 0));
        sprite = FindModPartComponentByName<SpriteRenderer>("Sprite");
    }

    public void OnPowerLoadedAfter(PowerData powerData)
    {
        if (IsSameFlag(powerData.shipUnitController))
        {
            return;
        }

        if (powerData.from == null)
        {
            return;
        }

        if (powerData.from.powerController == null)
        {
            return;
        }

        // The rotation is done with swaps. Starting from A..H at indices 0..7, swapping 7 with 0
        // and then i with i-1 for i from 7 down to 2 gives H,A,B,C,D,E,F,G. Each unit moves one
        // place along the ring, and the last one wraps to the first.
        shipController.Exchange(coors[coors.Count - 1], coors[0]);
        for (int i = coors.Count - 1; i > 1; i--)
        {
            shipController.Exchange(coors[i], coors[i - 1]);
        }

        // The sprite turns -45 degrees around z on each real rotation.
        sprite.transform.localRotation = Quaternion.Euler(sprite.transform.eulerAngles - new Vector3(0, 0, 45));
    }

    public void OnPowerLoadedAfterPreview(PowerData powerData)
    {
        if (IsSameFlag(powerData.shipUnitController))
        {
            return;
        }

        if (powerData.from == null)
        {
            return;
        }

        if (powerData.from.powerController == null)
        {
            return;
        }

        // Counts preview rotations so that OnPreviewEnd knows how many to undo.
        times++;
        (shipController as EnemyShipController).StartTeleportForce(coors[coors.Count - 1], coors[0]);
        for (int i = coors.Count - 1; i > 1; i--)
        {
            (shipController as EnemyShipController).StartTeleportForce(coors[i], coors[i - 1]);
        }

        sprite.transform.localRotation = Quaternion.Euler(sprite.transform.eulerAngles - new Vector3(0, 0, 45 * times));
    }

    public void OnPreviewEnd()
    {
        // Each undo reverses one step. Starting from H,A,...,G, swapping 0 with 7 and then i with
        // i+1 for i from 0 up to 5 gives A..H again.
        for (int j = 0; j < times; j++)
        {
            (shipController as EnemyShipController).StartTeleportForce(coors[0], coors[coors.Count - 1]);
            for (int i = 0; i < coors.Count - 2; i++)
            {
                (shipController as EnemyShipController).StartTeleportForce(coors[i], coors[i + 1]);
            }
        }

        sprite.transform.localRotation = Quaternion.Euler(sprite.transform.eulerAngles + new Vector3(0, 0, 45 * times));
        // Reset so that the next preview starts counting from zero.
        times = 0;
    }

    /// <summary>
    /// 范围影响敌人
    /// </summary>
    /// <param name="action"></param>
    public void OnRangeEffectSelfUnit(System.Action<ShipUnitController> action)
    {
        // Highlighting only happens during a battle, and only for opposite-ship units that have
        // slots.
        if (!BattleManager.Instance().inBattle)
        {
            return;
        }

        foreach (ShipUnitController unit in GetOppositeShipUnits())
        {
            if (unit.unitSlots.Count > 0)
            {
                action(unit);
            }
        }
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        // Covers every unit of its own ship except this one.
        foreach (var unit in GetShipUnits())
        {
            if (unit != shipUnitController)
            {
                action(unit);
            }
        }
    }
}
