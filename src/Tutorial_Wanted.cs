/// <summary>
/// The first bounty's explanation, shown once the run has begun. WantedManager holds the bounty
/// screens back while this tutorial is unfinished, so closing it opens them.
/// </summary>
public class Tutorial_Wanted : TutorialBasePanel
{
    public override void Show()
    {
        base.Show();
        ReselectCurrentActive();
    }

    protected override void OnClick(string btnName)
    {
        Close();
        Singleton<WantedManager>.Instance().InitPanel();
    }
}
