/// <summary>
/// Forces the ship's data ID to 10001. OnShipShow returns true only when the ID changed, and after
/// process init the skill also rebuilds the ship refit and clears the inventory units.
/// </summary>
public class TA_BiggerShip : TalentSkill, IProcessInitedAfter
{
    public override bool OnShipShow(ShipData shipData)
    {
        if (shipData.dataID == 10001) return false;

        shipData.ResetDataIDInProcess(10001);
        return true;
    }

    public void OnProcessInitedAfter()
    {
        shipData.ResetDataIDInProcess(10001);
        ShipRefitController.DestroyShipRefit();
        ShipRefitController.CreateShipRefit();
        shipData.inventoryUnits.Clear();
    }
}
