
/// <summary>
/// Plays pilot lines tied to the wanted campaign. Besides the base listeners, Init subscribes to
/// wantedFirstInit and startBounty, and RemoveListener unsubscribes them after the base cleanup.
/// WantedInit and StartBounty choose a line from the current pair of big and small phase. The idle
/// line plays only while the banner's new-player tutorial is showing, and count acts as a once-only
/// flag for the first shop visit. OnInitSay is left empty, so no line plays at process start.
/// </summary>
public class PM_10000 : PilotMono, IEnterShop
{
    public override void Init(PlayerPilotData playerPilotData, ShipData shipData)
    {
        base.Init(playerPilotData, shipData);

        Singleton<EventCenter>.Instance().AddEventListener(EventName.wantedFirstInit, WantedInit);
        Singleton<EventCenter>.Instance().AddEventListener(EventName.startBounty, StartBounty);
    }
    public override void RemoveListener()
    {
        base.RemoveListener();
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.wantedFirstInit, WantedInit);
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.startBounty, StartBounty);
    }

    protected override void OnInitSay()
    {

    }

    protected override void WaitNoInput()
    {
        // If no banner panel is found, no idle line is said.
        var panel = Singleton<UIManager>.Instance().GetPanel<BannerPanel>(FilePath.bannerPanel);

        if (panel != null)
        {
            if (panel.tutorialForNew.gameObject.activeInHierarchy)
            {
                Say("PilotMono/10000/Idle_1", "PilotMono/10000/Idle_2", "PilotMono/10000/Idle_3");
            }
        }
    }

    private void WantedInit()
    {
        // Phase (0,0) is the first stage. A save with totalLV and exp both 0 gets Init_1, and any
        // other save gets Init_2. The pairs (1,0) and (2,3) each have one line, and every other
        // pair says nothing.
        if(Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.currentBigPhase == 0 &&
            Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.currentSmallPhase == 0)
        {
            SaveData saveData = Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData();

            if(saveData.totalLV == 0 &&
                saveData.exp == 0)
            {
                Say("PilotMono/10000/Init_1");
                return;
            }
            
            
            Say("PilotMono/10000/Init_2");
        }
        else if (Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.currentBigPhase == 1 &&
            Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.currentSmallPhase == 0)
        {
            Say("PilotMono/10000/EnterSecendSpace");


        }
        else if (Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.currentBigPhase == 2 &&
            Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.currentSmallPhase == 3)
        {
            Say("PilotMono/10000/BattleFinialBoss");
        }
    }

    public void BountyTutorialOver()
    {
        // Only a current wanted enemy with ID 303 gets a line, and other enemies are ignored.
        if (Singleton<WantedManager>.Instance().wantedProcess.currentWanted.enemyData.ID == 303)
        {
            Say("PilotMono/10000/BattleBoss");
        }
    }

    private void StartBounty()
    {
        // Runs the same phase test as WantedInit, but for the startBounty event: (0,0) gives
        // FirstWin and (1,3) gives WinSecBoss.
        if (Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.currentBigPhase == 0 &&
            Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.currentSmallPhase == 0)
        {
            Say("PilotMono/10000/FirstWin");
        }
        else if (Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.currentBigPhase == 1 &&
            Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.currentSmallPhase == 3)
        {
            Say("PilotMono/10000/WinSecBoss");
        }
    }

    public void OnEnterShop()
    {
        // count is raised on the first pass, so only one shop entry speaks, even if SayBase drops
        // that line.
        if (count == 0)
        {
            count++;
            Say("PilotMono/10000/FirstEnterShop");
        }
    }
}
