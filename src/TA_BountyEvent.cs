/// <summary>
/// Adds the bounty event whose ID is args[0] at process init.
/// </summary>
public class TA_BountyEvent : TalentSkill, IProcessInited
{
    public void OnProcessInited()
    {
        WantedManager.Instance().wantedProcess.AddBountyEvent(args[0]);
    }
}
