/*
 * Shows statistics for the run currently held by WantedManager and lets the player step to the
 * neighbouring run in HistoryPanel.directoryInfos. Init fills the texts from that run's
 * ProcessStatistics and finds the index of info in the history list to enable or disable the
 * previous and next buttons. It then hides the content children and reveals them one by one. Each
 * navigation hides this panel, ends the current history view with HistoryOver, and loads another
 * run through SaveManager.LoadFromHistory, falling back to showing the history panel when that
 * returns false.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Tool;
using Tool.Database;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Panel來呈現歷史記錄用的Process統計介面
/// </summary>
public class HistoryProcessStatistics : BasePanel
{
    public TMPro.TextMeshProUGUI enemyText;
    public TMPro.TextMeshProUGUI enemyBoss;
    public TMPro.TextMeshProUGUI unitText;
    public TMPro.TextMeshProUGUI treasureText;
    public TMPro.TextMeshProUGUI coinText;
    public TMPro.TextMeshProUGUI lineMaxText;
    public TMPro.TextMeshProUGUI totalMaxText;
    public TMPro.TextMeshProUGUI reText;
    public Transform content;

    public Button last;
    public Button next;
    public Button bossFight;
    public GameObject bossFightObj;
    public LayoutElement bossFightElement;
    public HistoryPanel historyPanel;
    private WantedProcess wantedProcess;
    private ProcessStatistics processStatistics;

    /// <summary>
    /// After Init, this is the position of info in directoryInfos, or the list's Count when no name
    /// matches.
    /// </summary>
    private int index;//處理上下界
    public DirectoryInfo info;//處理重讀資料

    /// <summary>
    /// 初始化面板
    /// </summary>
    public void Init(DirectoryInfo info, HistoryPanel historyPanel)
    {
        this.historyPanel = historyPanel;
        this.info = info;
        // The data comes from WantedManager, not from info, so the run must already be loaded
        // before Init is called.
        wantedProcess = Singleton<WantedManager>.Instance().wantedProcess;
        processStatistics = wantedProcess.processStatistics;

        // The boss fight entry appears only for won runs outside the demo build. ignoreLayout
        // keeps a hidden entry from taking layout space.
        if (wantedProcess.processStatus == WantedProcessStatus.Win)
        {
            if (Define.demo)
            {
                bossFightElement.ignoreLayout = true;
                bossFightObj.gameObject.SetActive(false);
            }
            else
            {
                bossFightElement.ignoreLayout = false;
                bossFightObj.gameObject.SetActive(true);
            }
        }
        else
        {
            bossFightElement.ignoreLayout = true;
            bossFightObj.gameObject.SetActive(false);
        }

        // Counts every kill, including enemy types outside 0 to 2.
        int enemyCount = processStatistics.killEnemyIDs.Count;
        int normalEnemyCount = 0;
        int monsterEnemyCount = 0;
        int bossEnemyCount = 0;
        List<DataEnemyShip> bossEnemys = new List<DataEnemyShip>();
        foreach (int item in processStatistics.killEnemyIDs)
        {
            var data = DataEnemyShipManager.Instance().GetDataByID(item);
            switch (data.EnemyType)
            {
                case 0:
                    normalEnemyCount++;
                    break;
                case 1:
                    monsterEnemyCount++;
                    break;
                case 2:
                    bossEnemyCount++;
                    bossEnemys.Add(data);
                    break;
                default:
                    break;
            }
        }
        enemyText.text = enemyCount.ToString();
        if (bossEnemys.Count > 0)
        {
            var bossStr = "";
            for (int i = 0; i < bossEnemys.Count; i++)
            {
                // Boss ID 999 is coloured differently from the other bosses.
                if(bossEnemys[i].ID == 999)
                {
                    bossStr += RareColor.GetColorForm("8839BF", Lean.Localization.LeanLocalization.GetTranslationText(bossEnemys[i].Name));
                }
                else
                {
                    bossStr += RareColor.GetColorForm("FA1B1B", Lean.Localization.LeanLocalization.GetTranslationText(bossEnemys[i].Name));
                }
                // Adds a slash between names only, so three bosses give "A/B/C".
                if (i + 1 != bossEnemyCount)
                {
                    bossStr += "/";
                }
            }
            enemyBoss.text = bossStr;
        }
        else
        {
            enemyBoss.text = Lean.Localization.LeanLocalization.GetTranslationText("ProcessOverPanel/EnemyBossEmpty");
        }

        int unitCount = processStatistics.unitDatas.Count;
        int normalUnitCount = 0;
        int rareUnitCount = 0;
        int overUnitCount = 0;

        foreach (var item in processStatistics.unitDatas)
        {
            // Units with no data still count in unitCount but in no rarity bucket.
            var dataShip = item.GetData();
            if (dataShip != null)
            {
                switch (dataShip.Rare)
                {
                    case 0:
                        normalUnitCount++;
                        break;
                    case 1:
                        rareUnitCount++;
                        break;
                    case 2:
                        overUnitCount++;
                        break;
                    default:
                        break;
                }
            }
        }
        // Format arguments are the total, then the counts for rarity 0, 1 and 2. For example, 5
        // units could show 5, 3, 1, 1.
        unitText.text = string.Format(Lean.Localization.LeanLocalization.GetTranslationText("ProcessOverPanel/RareCount"), unitCount, normalUnitCount, rareUnitCount, overUnitCount);

        int treasureCount = processStatistics.treasures.Count;
        int normalTreasureCount = 0;
        int rareTreasureCount = 0;
        int overTreasureCount = 0;

        foreach (var item in processStatistics.treasures)
        {
            var rare = DataTreasureManager.Instance().GetDataByID(item).Rare;
            switch (rare)
            {
                case 0:
                    normalTreasureCount++;
                    break;
                case 1:
                    rareTreasureCount++;
                    break;
                case 2:
                    overTreasureCount++;
                    break;
                default:
                    break;
            }
        }
        treasureText.text = string.Format(Lean.Localization.LeanLocalization.GetTranslationText("ProcessOverPanel/RareCount"), treasureCount, normalTreasureCount, rareTreasureCount, overTreasureCount);
        coinText.text = processStatistics.addCoin.ToString();
        lineMaxText.text = processStatistics.maxLinePower.ToString();
        totalMaxText.text = processStatistics.maxTotalPower.ToString();
        reText.text = processStatistics.reCount.ToString();

        // Linear search by folder name, which leaves index at the match or at Count.
        for (index = 0; index < historyPanel.directoryInfos.Count; ++index)
        {
            if (info.Name == historyPanel.directoryInfos[index].Name)
            {
                break;
            }
        }

        // Previous is enabled only when index > 0, and next only when index + 1 < Count.
        if (index - 1 >= 0)
        {
            last.interactable = true;
        }
        else
        {
            last.interactable = false;
        }
        if (index + 1 < historyPanel.directoryInfos.Count)
        {
            next.interactable = true;
        }
        else
        {
            next.interactable = false;
        }

        // All children are hidden first so the reveal animation can show them in order.
        for (int i = 0; i < content.childCount; i++)
        {
            content.GetChild(i).gameObject.SetActive(false);
        }
        // Not awaited, so Init returns before the reveal finishes. Six children appear over about
        // 600 ms.
        ContentOrderShowAsyncAni();

        RefreshBossFightMark();
    }

    protected override void OnClick(string btnName)
    {
        if (btnName == "Last")
        {
            Singleton<UIManager>.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay, (loadPanel) =>
            {
                Hide();
                loadPanel.Init(() =>
                {
                    Singleton<WantedManager>.Instance().HistoryOver();
                    // Loads the previous run. If loading fails, the history panel is shown again,
                    // and its Show rescans the disk.
                    if (!Singleton<SaveManager>.Instance().LoadFromHistory(historyPanel.directoryInfos[index - 1], historyPanel))
                        historyPanel.Show();
                }, 0.4f, 0.3f, 0.2f, 0f);
            });
        }
        if (btnName == "Next")
        {
            Singleton<UIManager>.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay, (loadPanel) =>
            {
                Hide();
                loadPanel.Init(() =>
                {
                    Singleton<WantedManager>.Instance().HistoryOver();
                    // Loads the next run, with the same fallback as the previous button.
                    if (!Singleton<SaveManager>.Instance().LoadFromHistory(historyPanel.directoryInfos[index + 1], historyPanel))
                        historyPanel.Show();
                }, 0.4f, 0.3f, 0.2f, 0f);
            });
        }
        if (btnName == "Back")
        {
            BackToHistorySelect();
        }
        if (btnName == "BossFight")
        {
            EnterBossFight();
        }
    }

    public void EnterBossFight()
    {
        // Hides this panel before HistoryBossFight initialises.
        Hide();
        Singleton<UIManager>.Instance().ShowPanel<HistoryBossFight>(FilePath.historyBossFight, UI_Layer.Middle, (panel) => panel.Init());
    }

    public void BackToHistorySelect()
    {
        // HistoryOver and the history panel's Show run only after LoadPanel's callback fires.
        Singleton<UIManager>.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay, (loadPanel) =>
        {
            Hide();
            loadPanel.Init(() =>
            {
                Singleton<WantedManager>.Instance().HistoryOver();
                historyPanel.Show();
            }, 0.4f, 0.3f, 0.2f, 0f);
        });
    }

    /// <summary>
    /// 重讀當前
    /// </summary>
    public void ReLoadCurrent()
    {
        // Reloads the same run directly, without a LoadPanel transition.
        Hide();
        Singleton<WantedManager>.Instance().HistoryOver();
        if (!Singleton<SaveManager>.Instance().LoadFromHistory(historyPanel.directoryInfos[index], historyPanel))
            historyPanel.Show();
    }

    //Boss挑戰
    public Image bossFightMark;

    public void RefreshBossFightMark()
    {
        // The mark follows the bossSuccessive flag of the run currently held by WantedManager.
        if (Singleton<WantedManager>.Instance().wantedProcess.bossSuccessive)
        {
            bossFightMark.gameObject.SetActive(true);
        }
        else
        {
            bossFightMark.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Awaits each child in turn, so the reveals run one after another instead of all at once.
    /// </summary>
    public async void ContentOrderShowAsyncAni()
    {
        for (int i = 0; i < content.childCount; i++)
        {
            await ShowOrderContent(i);
        }
    }

    private async Task ShowOrderContent(int index)
    {
        // Each child waits 100 ms before it is activated.
        await Task.Delay(100);
        content.GetChild(index).gameObject.SetActive(true);
    }

}
