/// <summary>
/// Explains setting units on the ship at the start of a run; any button closes it.
/// </summary>
public class Tutorial_Wanted_2_UnitSet : TutorialBasePanel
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
