/// <summary>
/// The first bounty's explanation, shown once the run has begun; any button closes it.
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
    }
}
