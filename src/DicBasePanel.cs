/*
 * Routes clicks on a menu panel to four dictionary panels and back to the launcher. Each
 * dictionary button first shows a LoadPanel on the overlay layer. When that panel is ready, it
 * calls Init with a callback that opens the chosen panel on the middle layer. The close button
 * hides this panel and reopens the launcher panel.
 */
using UnityEngine;
using UnityEngine.UI;
using Tool.Database;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Text = TMPro.TextMeshProUGUI;

public class DicBasePanel : BasePanel
{


    /// <summary>
    /// btnName is compared against fixed strings, so button names must match them exactly; a name
    /// that matches no branch does nothing.
    /// </summary>
    protected override void OnClick(string btnName)
    {

        if (btnName == "UnitAndTreasure")
        {
            UIManager.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay, loadPanel =>
            {
                // The target panel is not opened here; opening it is handed to Init as a callback,
                // so when it appears depends on the load panel. This branch passes 0.01 as its
                // second number where the other three pass 0.1.
                loadPanel.Init(() =>
                {
                    UIManager.Instance().ShowPanel<DicPanel>(FilePath.dicPanel, UI_Layer.Middle);

                }, 0.1f, 0.01f, 0.1f, 0f);
            }, false);
        }
        else if (btnName == "PilotAndTalent")
        {
            UIManager.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay, loadPanel =>
            {
                loadPanel.Init(() =>
                {
                    UIManager.Instance().ShowPanel<PilotDicInfoPanel>(FilePath.pilotDicInfoPanel, UI_Layer.Middle);
                }, 0.1f, 0.1f, 0.1f, 0f);

            }, false);

        }
        else if (btnName == "AchievementAndStatisctics")
        {
            UIManager.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay, loadPanel =>
            {
                loadPanel.Init(() =>
                {
                    UIManager.Instance().ShowPanel<StatisticAndAchievementInfoPanel>(FilePath.statisticAndAchievementInfoPanel, UI_Layer.Middle);
                }, 0.1f, 0.1f, 0.1f, 0f);
            }, false);

        }
        else if (btnName == "LaserSkin")
        {
            UIManager.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay, loadPanel =>
            {
                loadPanel.Init(() =>
                {
                    UIManager.Instance().ShowPanel<LaserSkinDicPanel>(FilePath.laserSkinDicPanel, UI_Layer.Middle);
                }, 0.1f, 0.1f, 0.1f, 0f);
            }, false);
        }
        else if (btnName == "CloseButton")
        {
            // Closing skips the load panel and calls ShowPanel without a layer argument, unlike
            // the other branches.
            Hide();
            UIManager.Instance().ShowPanel<LauncherPanel>(FilePath.launcherPanel);
        }


    }

}
