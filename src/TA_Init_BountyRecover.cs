/// <summary>
/// On process init, changes every bounty event with id 140 to id 130 and leaves all other events as
/// they are.
/// </summary>
public class TA_Init_BountyRecover : TalentSkill, IProcessInited
{
    public void OnProcessInited()
    {
        foreach (var item in Singleton<WantedManager>.Instance().wantedProcess.bountyEvents)
        {
            if (item.id == 140)
            {
                item.id = 130;
            }
        }
    }
}
