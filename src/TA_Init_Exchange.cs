/// <summary>
/// On process init, passes args[0] to SetMaxExchange_Normal on the current player ship.
/// </summary>
public class TA_Init_Exchange : TalentSkill, IProcessInited
{
    public void OnProcessInited()
    {
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.SetMaxExchange_Normal(args[0]);
    }
}
