/*
 * Each triangle event gives this unit args[0] added power and shows the skill text. The preview
 * loads the same amount without text.
 */
using UnityEngine;
using UnityEngine.Events;
public class Skill_TrianglePowerCannonEnemy : ShipUnitSkill, ITriangle
{
    public void OnTriangle()
    {
        shipUnitController.LoadPower(new PowerData(PowerDataType.PowerAdded, args[0]));
        SkillTextFlow();
    }
    public void OnTrianglePreview()
    {
        shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerAdded, args[0]));
    }
}
