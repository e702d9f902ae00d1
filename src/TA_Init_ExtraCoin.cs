/// <summary>
/// On process init, adds args[0] coins to the current wanted process.
/// </summary>
public class TA_Init_ExtraCoin : TalentSkill, IProcessInited
{
    public void OnProcessInited()
    {
        Singleton<WantedManager>.Instance().wantedProcess.AddCoin(args[0]);
    }
}
