/// <summary>
/// Explains the treasures held at the start of a run; any button closes it.
/// </summary>
public class Tutorial_Wanted_3_TreasureSet : TutorialBasePanel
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
