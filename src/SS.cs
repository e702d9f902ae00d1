/// <summary>
/// Short names for table values. SS.UN.UnitType is DataShipUnit.Type: 1 a cannon, 2 a device
/// (support unit), as ShipUnitTag numbers them.
/// </summary>
public static class SS
{
    public static class UN
    {
        public enum UnitType
        {
            Cannon = 1,
            Device = 2,
        }
    }
}
