/*
 * Opening splash panel: unless Define.gameMaster is set, Awake schedules Fade after 2.1 seconds,
 * which shows a LoadPanel overlay, opens the LauncherPanel beneath it and hides this panel from
 * the load panel's callback. With gameMaster set, Show skips the splash and opens the launcher at
 * once.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class StudioPanel : BasePanel
{
    protected override void Awake()
    {
        base.Awake();
        if (!Define.gameMaster)
        {
            Invoke("Fade", 2.1f);
        }
    }

    public override void Show()
    {
        if (Define.gameMaster)
        {
            Hide();
            Singleton<UIManager>.Instance().ShowPanel<LauncherPanel>(FilePath.launcherPanel, UI_Layer.Bottom, null, false);
        }
        else
        {
            base.Show();
        }
        
    }

    void Fade()
    {
        Singleton<UIManager>.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay, (LoadPanel loadPanel) =>
        {
            Singleton<UIManager>.Instance().ShowPanel<LauncherPanel>(FilePath.launcherPanel, UI_Layer.Bottom, null, false);
            loadPanel.Init(() => {
                Hide();
            }, 0.75f, 0.75f, 0.01f, 0);
        }, false);
    }
}
