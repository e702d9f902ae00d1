/// <summary>
/// Consumes this unit when power is loaded into it: at level 1 it affects only surrounding units,
/// and at any other level every ship unit. For each affected unit, an ILoadFull skill has its
/// load-full effect triggered twice without the check, and an ICharge skill with a Buff_Charge has
/// the buff's count raised by its countLimit. This unit is removed afterwards. The preview writes
/// to countPreview and uses the preview trigger, and the range effect follows the same level-based
/// choice.
/// </summary>
public class Skill_DoubleLoadFullDestroy : ShipUnitSkill, IPowerLoaded, IRangeEffectUnit
{
    public void OnPowerLoaded(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }
        if (shipUnitController.unitData.lv == 1)
        {
            GetAroundUnitsAction((unit) =>
            {
                // The ILoadFull and ICharge checks are separate ifs, so a skill that implements
                // both gets both effects.
                if (unit.skill is ILoadFull)
                {
                    TriggerLoadFullTwiceWithOutCheck(unit);
                }
                if (unit.skill is ICharge)
                {
                    Buff_Charge buff = unit.GetBuff<Buff_Charge>();
                    if (buff != null)
                    {
                        // The limit is added to the current count rather than replacing it, so a
                        // count of 2 with a limit of 5 becomes 7.
                        buff.count.Value += buff.countLimit.Value;
                    }
                }
            });
        }
        else
        {
            foreach (var unit in GetShipUnits())
            {
                if (unit.skill is ILoadFull)
                {
                    TriggerLoadFullTwiceWithOutCheck(unit);
                }
                if (unit.skill is ICharge)
                {
                    Buff_Charge buff = unit.GetBuff<Buff_Charge>();
                    if (buff != null)
                    {
                        buff.count.Value += buff.countLimit.Value;
                    }
                }
            }
        }
        shipController.RemoveUnit(shipUnitController);
        SkillTextFlow();
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }
        if (shipUnitController.unitData.lv == 1)
        {
            GetAroundUnitsAction((unit) =>
            {
                if (unit.skill is ILoadFull)
                {
                    TriggerLoadFullTwiceWithOutCheckPreview(unit);
                }
                if (unit.skill is ICharge)
                {
                    Buff_Charge buff = unit.GetBuff<Buff_Charge>();
                    if (buff != null)
                    {
                        // The preview writes countPreview and leaves the real count alone, while
                        // reading the same countLimit.
                        buff.countPreview.Value += buff.countLimit.Value;
                    }
                }
            });
        }
        else
        {
            foreach (var unit in GetShipUnits())
            {
                if (unit.skill is ILoadFull)
                {
                    TriggerLoadFullTwiceWithOutCheckPreview(unit);
                }
                if (unit.skill is ICharge)
                {
                    Buff_Charge buff = unit.GetBuff<Buff_Charge>();
                    if (buff != null)
                    {
                        buff.countPreview.Value += buff.countLimit.Value;
                    }
                }
            }
        }
        shipController.RemoveUnitPreview(shipUnitController);
    }


    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        if (shipUnitController.unitData.lv == 1)
        {
            GetAroundUnitsAction((unit) =>
            {
                // Because the checks are separate, a unit whose skill is both ILoadFull and
                // ICharge is passed to action twice.
                if (unit.skill is ILoadFull)
                {
                    action(unit);
                }
                if (unit.skill is ICharge)
                {
                    action(unit);
                }
            });
        }
        else
        {
            foreach (var unit in GetShipUnits())
            {
                if (unit.skill is ILoadFull)
                {
                    action(unit);
                }
                if (unit.skill is ICharge)
                {
                    action(unit);
                }
            }
        }
    }
}
