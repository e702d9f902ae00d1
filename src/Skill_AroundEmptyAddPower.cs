/*
 * Adds args[0] extra power when this unit itself loads power while at least one surrounding cell
 * is empty. An updater swaps the sprite between normal and active using the same emptiness test.
 * The range query highlights the empty neighbouring cells. The live handler and the updater both
 * write the loadCheck field. The preview uses a local flag and also counts neighbours that are
 * about to be removed as empty.
 */
using System;
using UnityEngine;

public class Skill_AroundEmptyAddPower : ShipUnitSkill, IPowerLoaded, IUpdater, IRangeEffectSelfCell
{
    /// <summary>
    /// Both sprites are loaded once in OnInitController, so ChangeSprite in OnUpdater only switches
    /// references.
    /// </summary>
    Sprite normalSprite;
    Sprite activeSprite;

    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        normalSprite = Singleton<ResourcesManager>.Instance().Load<Sprite>("Sprites/Units/cannon_lonely_crystal");
        activeSprite = Singleton<ResourcesManager>.Instance().Load<Sprite>("Sprites/Units/cannon_lonely_crystal_active");
    }

    public void OnPowerLoaded(PowerData powerData)
    {
        if (shipUnitController != powerData.shipUnitController)
            return;
        // The field is reset on every call because OnUpdater overwrites the same flag; a stale
        // true would grant power with no empty neighbour.
        loadCheck = false;
        GetAroundCellsAction(
            (shipCell) =>
            {
                if (shipCell.shipUnitController == null)
                {
                    loadCheck = true;
                }

            }
        );

        if (loadCheck)
        {
            // The bonus is a flat args[0]: one empty neighbour or four empty neighbours both give,
            // for example, 3 when args[0] = 3.
            shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]));
            SkillTextFlow();
        }

    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (shipUnitController != powerData.shipUnitController)
            return;
        // A local flag keeps preview evaluation from disturbing the field shared by the live
        // handler and the updater.
        bool loadCheck = false;
        GetAroundCellsAction(
            (shipCell) =>
            {
                // In preview, a cell whose unit is listed in shipUnitControllersRemove already
                // counts as empty, so the preview matches the board after removal.
                if (shipCell.shipUnitController == null || shipController.shipUnitControllersRemove.Contains(shipCell.shipUnitController))
                {
                    loadCheck = true;
                }

            }
        );

        if (loadCheck)
        {
            shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
        }

    }

    public void OnRangeEffectSelfCell(System.Action<ShipCell> action)
    {
        GetAroundCellsAction(
            (cell) =>
            {
                if (cell.shipUnitController == null)
                {
                    action(cell);
                }
            }
        );
    }

    /// <summary>
    /// This flag is shared by OnPowerLoaded and OnUpdater. Each of them sets it to false before
    /// scanning the neighbours.
    /// </summary>
    bool loadCheck = false;

    public void OnUpdater()
    {
        loadCheck = false;
        GetAroundCellsAction(
            (shipCell) =>
            {
                if (shipCell.shipUnitController == null)
                {
                    loadCheck = true;
                }

            }
        );

        // The sprite shows the active art exactly when the live bonus would apply.
        if (loadCheck)
        {
            ChangeSprite(activeSprite);
        }
        else
        {
            ChangeSprite(normalSprite);
        }
    }
}
