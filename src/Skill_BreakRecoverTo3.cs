/// <summary>
/// When power loads into this unit, the enemy ship's break count is set to 3. It yells only if the
/// count was not already 3, and the preview hook does nothing.
/// </summary>
public class Skill_BreakRecoverTo3 : ShipUnitSkill, IPowerLoaded
{
    public void OnPowerLoaded(PowerData powerData)
    {
        if (powerData.shipUnitController != this.shipUnitController) return;

        EnemyShipController enemyShipController = this.shipController as EnemyShipController;
        if (enemyShipController.breakSystem.breakCount.Value != 3)
        {
            Yell("CustomYell/109_1");
        }
        enemyShipController.breakSystem.SetBreakTo(3);
        this.SkillTextFlow();
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        
    }
}
