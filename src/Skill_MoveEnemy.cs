/*
 * When this unit is loaded with power, moves the opposing ship by args[0]; the preview variant
 * calls OnMovePreview and shows no skill text.
 */
using UnityEngine;

public class Skill_MoveEnemy : ShipUnitSkill, IPowerLoaded
{
    public void OnPowerLoaded(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }
        OppositeController().OnMove(args[0]);
        SkillTextFlow();
    }
    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }
        OppositeController().OnMovePreview(args[0]);
    }
}
