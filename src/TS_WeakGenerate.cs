/// <summary>
/// Before each player turn, creates a white power through CreatePower with args[0].
/// </summary>
public class TS_WeakGenerate : TreasureSkill, IPlayerTurnPre
{
    public void OnPlayerTurnPre()
    {
        var color = PowerColor.White;
        CreatePower(args[0], color, true, false);
        Blink();
    }
}
