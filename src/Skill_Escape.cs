/*
 * Shows its skill text at init. Before each player turn, it marks the enemy AI as surrendering
 * with a surrender text and clears the current wanted's rewards.
 */
using UnityEngine;

public class Skill_Escape : ShipUnitSkill,IPlayerTurnPre
{
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        this.SkillTextFlow();
    }

    public void OnPlayerTurnPre()
    {
        (shipController as EnemyShipController).AIController.surrender = true;
        (this.shipController as EnemyShipController).AIController.SetSurrenderString( "ExtraDes/92045_1" );
        WantedManager.Instance().wantedProcess.currentWanted.ClearRewards();
    }
}
