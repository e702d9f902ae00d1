/*
 * Registers a damaged-replace callback on the container for this unit's row at init and removes it
 * in RemoveListener. The callback returns 1 for any result.
 */
using System.Security.Cryptography.X509Certificates;
using UnityEngine;

public class Skill_Defence : ShipUnitSkill
{
    PowerDataLineContainer data;
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        // Kept so that RemoveListener unregisters from the same container that was registered.
        data = GetPowerDataLineContainer(shipUnitController.coor.y);
        data.AddDamagedReplaces(DamagedReplace);
    }
    public override void RemoveListener()
    {
        base.RemoveListener();
        data.RemoveDamagedReplaces(DamagedReplace);
    }
    private int DamagedReplace(PowerDataLineContainer powerDataLineContainer, int result)
    {
        return 1;
    }
}
