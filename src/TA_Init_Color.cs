/// <summary>
/// On process init, adds a power color weight to the current player ship for the color whose enum
/// value is args[0].
/// </summary>
public class TA_Init_Color : TalentSkill, IProcessInited
{
    public void OnProcessInited()
    {
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.AddPowerColorWeight((PowerColor)args[0]);
    }
}
