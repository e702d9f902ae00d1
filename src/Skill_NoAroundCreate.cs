/*
 * At each player turn start, creates a block of colour args[0] if at least one cell around this
 * unit is empty. On every update it recounts the empty neighbours and, only when the count
 * changes, switches between the normal and active sprites loaded at init.
 */
using System;
using UnityEngine;

/// <summary>
/// 搭载三
/// 当周围有空格子时，玩家回合开始时在基地区创造X随机
/// </summary>
public class Skill_NoAroundCreate : ShipUnitSkill, IPlayerTurn, IUpdater, IRangeEffectSelfCell
{
    Sprite normalSprite;
    Sprite activeSprite;
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        normalSprite = Singleton<ResourcesManager>.Instance().Load<Sprite>("Sprites/Units/device_forbidden_zone");
        activeSprite = Singleton<ResourcesManager>.Instance().Load<Sprite>("Sprites/Units/device_forbidden_zone_active");
    }

    /// <summary>
    /// The last seen count of empty neighbours. Starting at -1 makes the first update always set a
    /// sprite.
    /// </summary>
    int currentCount = -1;
    public void OnPlayerTurn()
    {
        if (GetAroundEmptyCellCount() != 0)
        {
            CreatePower((PowerColor)args[ 0 ]);
            SkillTextFlow();
        }
    }

    public void OnUpdater()
    {
        if (currentCount == GetAroundEmptyCellCount())
        {
            return;
        }
        currentCount = GetAroundEmptyCellCount();
        if (currentCount != 0)
        {
            ChangeSprite(activeSprite);
        }
        else
        {
            ChangeSprite(normalSprite);
        }
    }

    public void OnRangeEffectSelfCell(Action<ShipCell> action)
    {
        GetAroundCellsAction(cell =>
        {
            // Only neighbour cells with no unit on them are reported.
            if (cell.shipUnitController==null)
            {
                action.Invoke(cell);
            }
        });
    }
}
