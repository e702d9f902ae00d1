
/// <summary>
/// Reacts to certain treasures and to the start and end of a vacation, along with the init and idle
/// lines.
/// </summary>
public class PM_10003 : PilotMono, IAdd, IVacationEnd, IVacationStart
{
    protected override void OnInitSay()
    {
        Say("PilotMono/10003/Init_1", "PilotMono/10003/Init_2");
    }

    protected override void WaitNoInput()
    {
        Say("PilotMono/10003/Idle_1", "PilotMono/10003/Idle_2", "PilotMono/10003/Idle_3");
    }

    public void OnAdd(ItemTreasure itemTreasure)
    {
        // The three-ID group is checked first and returns, so GetTreasure_2 applies only to 3030.
        if (itemTreasure.treasureID == 3031 ||
            itemTreasure.treasureID == 3032 ||
            itemTreasure.treasureID == 3033)
        {
            Say("PilotMono/10003/GetTreasure_1");
            return;
        }

        if (itemTreasure.treasureID == 3030)
        {
            Say("PilotMono/10003/GetTreasure_2");
            return;
        }
    }

    public void OnVacationEnd()
    {
        // DaysSave plays only when currentDays is 2 or more as the vacation ends. At 0 or 1
        // nothing is said.
        if (Singleton<WantedManager>.Instance().wantedProcess.currentDays >= 2)
        {
            Say("PilotMono/10003/DaysSave");
        }
    }

    public void OnVacationStart()
    {
        Say("PilotMono/10003/VacationStart");
    }
}
