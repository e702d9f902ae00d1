/// <summary>
/// The records page of the dictionary hub: the statistics of every ship and their total, and the
/// achievements with their counts, rebuilt from the saves each time it opens. The debug console's
/// opendata command opens it too.
/// </summary>
public class StatisticAndAchievementInfoPanel : BasePanel
{
    public StatisticDicPanel statisticDicPanel;
    public AchievementDicPanel achievementDicPanel;

    public override void Show()
    {
        base.Show();
        Singleton<UIManager>.Instance().HidePanelsImmediately(this, FilePath.dicBasePanel);
        statisticDicPanel.Show();
        achievementDicPanel.Show();
    }

    public override void Hide()
    {
        statisticDicPanel.Hide();
        achievementDicPanel.Hide();
        base.Hide();
    }

    protected override void OnClick(string btnName)
    {
        if (btnName == "CloseButton")
        {
            // As the other dictionary pages: hidden under the load screen, the hub back after.
            Singleton<UIManager>.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay, (loadPanel) =>
            {
                Hide();
                loadPanel.Init(() =>
                {
                    Singleton<UIManager>.Instance().ShowAllPanel(this);
                }, 0.2f, 0.1f, 0.2f, 0f);
            }, false);
        }
    }
}
