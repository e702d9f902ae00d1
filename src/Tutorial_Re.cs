/*
 * Shows a hint only when the current enemy is a boss, also switching on the banner panel's
 * buttonRe; against other enemies its content is hidden. It checks at Init and again on every
 * battleStartEndAfterOver event while shown, and a click closes it.
 */
using UnityEngine;

public class Tutorial_Re : TutorialBasePanel
{
    public GameObject content;

    public GameObject frame;

    public override void Init(Tutorial tutorial)
    {
        base.Init(tutorial);
        ShowContent();
    }

    public override void Show()
    {
        base.Show();
        Singleton<EventCenter>.Instance().AddEventListener(EventName.battleStartEndAfterOver, ShowContent);
    }

    public override void Hide()
    {
        base.Hide();
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.battleStartEndAfterOver, ShowContent);
    }

    public void ShowContent()
    {
        if (Singleton<BattleManager>.Instance().enemyType == EnemyType.Boss)
        {
            // The banner's buttonRe is turned on together with the hint content.
            Singleton<UIManager>.Instance().GetPanel<BannerPanel>(FilePath.bannerPanel).buttonRe.SetActive(true);
            content.SetActive(true);
            ReselectCurrentActive();
        }
        else
        {
            // Non-boss battles hide the content again, so a hint left over from an earlier boss
            // does not stay visible.
            content.SetActive(false);
        }
    }

    protected override void OnClick(string btnName)
    {
        Close();
    }
}
