/*
 * Builds the list of past runs for the current save slot. Show calls Init, which reads every run
 * folder under History, loads a cached manifest keyed by folder name, builds entries only for
 * folders the manifest lacks, and then drops entries whose folder is gone. RefreshList writes the
 * manifest back and applies the filter and comparer to get MetaInfoList and directoryInfos, which
 * share one order. It then shows win and loss totals and calls RefreshHistorySlots, which keeps
 * slot objects only for a window of rows around the scroll position. The clear actions delete
 * folders on disk, prune the dictionary and refresh.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Tool;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 歷史航程選擇介面（整合版）
/// - 對應 asset 中的 HistoryPanel 結構
/// </summary>
public class HistoryPanel : BasePanel
{
    /// <summary>
    /// Keyed by run folder name and saved as the manifest, so BuildMetaInfo reads a run's files
    /// only the first time its folder is seen.
    /// </summary>
    public Dictionary<string, SaveMetaInfo> AllMetaInfoDict;
    /// <summary>
    /// Init fills this with every folder on disk, and RefreshList then replaces it with the
    /// filtered, sorted list, so an index here matches a row's display position.
    /// HistoryProcessStatistics uses these indexes for previous and next.
    /// </summary>
    public List<DirectoryInfo> directoryInfos;

    //各個結構
    public GameObject scroll;
    public Transform content;

    public TMPro.TextMeshProUGUI nums;
    public GameObject notice;

    /// <summary>
    /// The notice object is shown when the filtered list has more entries than this.
    /// </summary>
    private const int noticeLimit = 500;

    #region Path & Manifest

    private const string manifest = "manifest.json";

    #endregion

    #region SaveMetaInfo

    public class SaveMetaInfo
    {
        public string name;
        /// <summary>
        /// "N/A" does not parse as a date, so an entry that was never given a time falls back in
        /// the Time getter.
        /// </summary>
        public string time_str = "N/A";

        [LitJson.Extensions.JsonIgnore]
        public DateTime Time
        {
            // If time_str does not parse, this returns the folder's creation time, or
            // DateTime.MinValue when the folder is missing, which puts that entry last under the
            // default newest-first comparer.
            get
            {
                var value = DateTime.TryParse(time_str, out var r);
                if (value == false)
                {
                    if (Info != null && Info.Exists)
                        return Info.CreationTime;
                    else return DateTime.MinValue;
                }
                return r;
            }
            // Only time_str is serialized, because Time is JsonIgnore, so the string written here
            // is what the manifest keeps.
            set => time_str = value.ToString("yyyy/MM/dd HH:mm:ss");
        }
        public int game_time;
        public bool is_seeded;
        public bool is_custom;
        public bool is_bossfinish;
        public bool is_win;
        public int hard;

        public int pilotID;
        public string pilot_modID;
        public string pilot_nameInMod;

        public int shipID;
        public string ship_modID;
        public string ship_nameInMod;


        [LitJson.Extensions.JsonIgnore]
        public DirectoryInfo Info
        {
            // Built fresh on each read from the current save slot and the stored folder name, so
            // the same entry points elsewhere if currentSaveData changes.
            get => new DirectoryInfo($"{Application.persistentDataPath}/History/{Singleton<SaveManager>.Instance().saveDataPack.currentSaveData}/{path}");
            set
            {
                // Stores only the folder name, and only when the folder exists.
                if (value != null && value.Exists)
                    path = (value).Name;
                else path = null;
            }
        }

        public int clueCount;
        public string path;
    }

    #endregion

    /// <summary>
    /// Returns the cached entry when the folder name is known. Otherwise it loads the run's
    /// wantedProcess, ship and pilot data and stores a new entry. Any exception while loading or
    /// reading them deletes that run folder and returns null, so a broken run is removed instead of
    /// listed.
    /// </summary>
    public SaveMetaInfo BuildMetaInfo(DirectoryInfo info)
    {
        if (info == null || !info.Exists) return null;
        if (AllMetaInfoDict.ContainsKey(info.Name)) return AllMetaInfoDict[info.Name];
        try
        {
            int saveid = Singleton<SaveManager>.Instance().saveDataPack.currentSaveData;

            var wantedProcess = Singleton<JsonManager>.Instance().LoadDataFromHistory<WantedProcess>(saveid, $"wantedProcess", info.Name);
            DateTime time;
            // The part of the folder name before the first underscore is read as the run time in
            // the form "yyyy-MM-dd HH^mm^ss".
            var timeSplit = info.Name.Split('_');
            if (timeSplit.Length == 0 || !DateTime.TryParseExact(timeSplit[0],
                "yyyy-MM-dd HH^mm^ss",
                System.Globalization.CultureInfo.InvariantCulture,
                System.Globalization.DateTimeStyles.None,
                out time))
            {
                // When the name does not match that form, the folder's creation time is used
                // instead.
                time = info.CreationTime;
            }


            var shipData = Singleton<JsonManager>.Instance().LoadDataFromHistory<PlayerShipData>(saveid, "ship", info.Name);
            var pilotData = Singleton<JsonManager>.Instance().LoadDataFromHistory<PlayerPilotData>(saveid, "pilot", info.Name);
            var pilot = pilotData.pilot;


            // The name is left null and path keeps the folder name, which is the key that Info and
            // the slot matching rely on.
            AllMetaInfoDict[info.Name] = new SaveMetaInfo()
            {
                name = null,
                Time = time,
                game_time = (int)wantedProcess.processStatistics.gameTime,
                is_seeded = wantedProcess.seeded_run,
                is_custom = wantedProcess.isCusMod,
                is_bossfinish = wantedProcess.bossSuccessive,
                is_win = wantedProcess.processStatus == WantedProcessStatus.Win,
                hard = wantedProcess.processAdvance.lv,

                shipID = shipData.saveDataID,
                ship_modID = shipData.saveDataModID,
                ship_nameInMod = shipData.saveDataNameInMod,

                pilotID = pilot.ID,
                pilot_modID = pilot.modID,
                pilot_nameInMod = pilot.nameInMod,

                path = info.Name,
                clueCount = wantedProcess.clues.Count,
            };

            return AllMetaInfoDict[info.Name];
        }
        catch
        {
            // Reached by any failure in the try block, including null data read from a missing
            // file.
            Debug.Log("Removed an invalid save, " + info.Name);
            Singleton<SaveManager>.Instance().DeleteSingleHistory(Singleton<SaveManager>.Instance().saveDataPack.currentSaveData, info.Name);
        }
        return null;
    }

    /// <summary>
    /// 初始化歷史紀錄面板（初次讀取 manifest）
    /// </summary>
    public void Init()
    {
        var saveid = Singleton<SaveManager>.Instance().saveDataPack.currentSaveData;
        directoryInfos = Singleton<SaveManager>.Instance().GetDirectoryNames(Application.persistentDataPath + "/History/" + saveid);

        // When no manifest exists yet this is null, and it is replaced just below by an empty
        // dictionary.
        AllMetaInfoDict = Singleton<JsonManager>.Instance().LoadManifestFromHistory<Dictionary<string, SaveMetaInfo>>(saveid, manifest);

        if (AllMetaInfoDict == null)
            AllMetaInfoDict = new Dictionary<string, SaveMetaInfo>();

        // Adds entries only for folders the manifest lacks, and removes any folder whose files
        // cannot be read.
        foreach (var info in directoryInfos)
        {
            BuildMetaInfo(info);
        }
        // Removes manifest entries whose run folder was deleted outside this panel.
        AllMetaInfoDict = AllMetaInfoDict.Where(kvp => kvp.Value.Info != null && kvp.Value.Info.Exists)
            .ToDictionary(kvp => kvp.Key, kvp => kvp.Value);


        // Hiding every slot leaves RefreshHistorySlots with no active slots to reuse, so each
        // visible row is set up again from the new data.
        foreach (var slot in historySlots)
            slot.gameObject.SetActive(false);

        // MetaInfoList is null only before the first refresh, so the list starts at the top on
        // first open and keeps its scroll position on later opens.
        RefreshList(MetaInfoList == null); //滾上去

    }

    public void RefreshList(bool scrollToTop = true)
    {
        // The manifest is rewritten on every refresh, which persists entries added by Init and
        // removals made by the clear actions.
        Singleton<JsonManager>.Instance().SaveManifestToHistory(Singleton<SaveManager>.Instance().saveDataPack.currentSaveData, AllMetaInfoDict, manifest);

        if (this.filter == null) filter = d => true;
        // The default comparer sorts by descending Time, so newest runs come first.
        if (this.comparer == null) comparer = (d1, d2) => d2.Time.CompareTo(d1.Time);
        MetaInfoList = AllMetaInfoDict.Select(d => d.Value).Where(filter).ToList();
        MetaInfoList.Sort(comparer);
        // Keeps directoryInfos in the same order as the rows on screen.
        directoryInfos = MetaInfoList.Select(d => d.Info).ToList();
        float follow;
        // A scrollbar value of 1 means the top: in RefreshHistorySlots pos.y = 1 gives a start
        // index of -5, which is clamped to 0.
        if (scrollToTop)
            follow = 1;
        else
            follow = scroll.GetComponent<Scrollbar>().value;

        //按照需求設置Content滑動範圍
        content.GetComponent<RectTransform>().sizeDelta = new Vector2(1565, 60 * MetaInfoList.Count + 60);
        // Each row is 60 units high, with one extra row of space, so for 10 entries the content is
        // 660 high.
        RefreshHistorySlots(new Vector2(0, follow));

        // For mouse, touch or keyboard the scrollbar is set directly. For other devices it scrolls
        // to and selects the first slot, but only when jumping to the top.
        if (Singleton<UIControllerManager>.Instance().lastDevice is UnityEngine.InputSystem.Mouse
            || Singleton<UIControllerManager>.Instance().lastDevice is UnityEngine.InputSystem.Touchscreen
            || Singleton<UIControllerManager>.Instance().lastDevice is UnityEngine.InputSystem.Keyboard
            )
        {
            scroll.GetComponent<Scrollbar>().value = follow;
        }
        else if (scrollToTop == true && historySlots.Count > 0)
        {
            scroll.GetComponentInParent<ScrollRectAutoScrollPro>().ScrollToTarget(historySlots[0].gameObject, true);
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(historySlots[0].button.gameObject);
        }
        int win, lose, bossfinish;
        // These totals count the whole dictionary, not the filtered list, so every non-winning run
        // counts as a loss.
        win = AllMetaInfoDict.Count(kvp => kvp.Value.is_win);
        lose = AllMetaInfoDict.Count(kvp => !kvp.Value.is_win);
        bossfinish = AllMetaInfoDict.Count(kvp => kvp.Value.is_bossfinish);
        var win_str = RareColor.GetColorForm(RareColor.historyWin, Lean.Localization.LeanLocalization.GetTranslationText($"BattleTips/Win"));
        var lose_str = RareColor.GetColorForm(RareColor.historyLose, Lean.Localization.LeanLocalization.GetTranslationText($"BattleTips/Lose"));
        var bossfinish_str = RareColor.GetColorForm(RareColor.importentKey, Lean.Localization.LeanLocalization.GetTranslationText($"HistoryPanel/BossFight"));
        nums.text = $"{win_str}: {win} | {lose_str}: {lose} | {bossfinish_str}: {bossfinish}";

        if (directoryInfos.Count > noticeLimit)
        {
            notice.SetActive(true);
            return;
        }
        notice.SetActive(false);
    }

    /// <summary>
    /// For non-pointer, non-keyboard input only: it finds the given slot by path and moves focus to
    /// the slot above it, or to the second slot when it is the first. It then selects that slot's
    /// clear button.
    /// </summary>
    public void SelectAnother(HistorySlot slot)
    {
        //如果是鼠標的情況 就不執行或是轉變為無動作
        if (Singleton<UIControllerManager>.Instance().lastDevice is UnityEngine.InputSystem.Mouse
            || Singleton<UIControllerManager>.Instance().lastDevice is UnityEngine.InputSystem.Touchscreen
            || Singleton<UIControllerManager>.Instance().lastDevice is UnityEngine.InputSystem.Keyboard
            )
        {
            return;
        }
        if (historySlots.Count <= 1)
        {
            return;
        }
        for (int i = 0; i < historySlots.Count; i++)
        {
            if (slot.saveinfo.path == historySlots[i].saveinfo.path)
            {
                // For example, i = 0 gives slot 1, and i = 3 gives slot 2.
                var target = i == 0 ? 1 : i - 1;
                scroll.GetComponentInParent<ScrollRectAutoScrollPro>().ScrollToTarget(historySlots[target].gameObject, true);
                UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(historySlots[target].clearButton.gameObject);
                return;
            }
        }
    }


    /// <summary>
    /// 設置搜尋需求和其排除優先度，兩者都會在RefreshList() 執行
    /// </summary>
    public void SetFilterAndComparer(Func<SaveMetaInfo, bool> new_filter = null, Comparison<SaveMetaInfo> new_comparer = null)
    {
        // A null argument keeps the current filter or comparer. Every call refreshes and scrolls
        // to the top.
        if (new_filter != null)
            this.filter = new_filter;
        if (new_comparer != null)
            this.comparer = new_comparer;
        RefreshList();
    }

    #region Basic Actions
    public override void Show()
    {
        base.Show();
        // Init runs on every Show, so reopening the panel rescans the disk.
        Init();
    }

    public override void Hide()
    {
        base.Hide();
    }
    /// <summary>
    /// Close goes through LoadPanel, whose callback hides this panel and shows the launcher. Both
    /// clear buttons first ask for confirmation in CheckConfirmPanel and only then run the clear
    /// method.
    /// </summary>
    protected override void OnClick(string btnName)
    {
        if (btnName == "CloseButton")
        {
            Singleton<UIManager>.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay, (loadPanel) =>
            {
                loadPanel.Init(() =>
                {
                    Hide();
                    Singleton<UIManager>.Instance().ShowPanel<LauncherPanel>(FilePath.launcherPanel, UI_Layer.Bottom);

                }, 0.4f, 0.3f, 0.2f, 0f);
            });
        }
        if (btnName == "CancelButton")
        {
            Singleton<UIManager>.Instance().ShowPanel<CheckConfirmPanel>(FilePath.checkConfirmPanel, UI_Layer.Overlay,
                (panel) => panel.Init(Lean.Localization.LeanLocalization.GetTranslationText($"HistoryPanel/ClearCheck"), ClearHistory, true));
        }
        if (btnName == "CancelLoseButton")
        {
            Singleton<UIManager>.Instance().ShowPanel<CheckConfirmPanel>(FilePath.checkConfirmPanel, UI_Layer.Overlay,
                (panel) => panel.Init(Lean.Localization.LeanLocalization.GetTranslationText($"HistoryPanel/ClearLoseCheck"), ClearLoseHistory, true));
        }

    }
    #endregion
    #region Clear History
    private void ClearHistory()
    {
        Singleton<SaveManager>.Instance().DeleteHistory(Singleton<SaveManager>.Instance().saveDataPack.currentSaveData);
        // Clearing the dictionary makes the next RefreshList write an empty manifest.
        AllMetaInfoDict.Clear();
        RefreshList();
    }
    private void ClearLoseHistory()
    {
        Singleton<SaveManager>.Instance().DeleteLoseHistory(Singleton<SaveManager>.Instance().saveDataPack.currentSaveData);
        // Keeps only winning entries, so the manifest written by RefreshList matches the remaining
        // runs.
        AllMetaInfoDict = AllMetaInfoDict.Where(kvp => kvp.Value.is_win).ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
        RefreshList();
    }

    #endregion
    #region Auto Instant Load and UnLoad Tech

    /// <summary>
    /// Slot objects for the visible window, kept sorted by the current comparer after each
    /// RefreshHistorySlots.
    /// </summary>
    List<HistorySlot> historySlots = new List<HistorySlot>();

    /// <summary>
    /// Places at most 30 slots around the scroll position. With 100 entries and pos.y = 0.5, start
    /// = 80 * 0.5 - 5 = 35 and end = 65. With pos.y = 0, start is 75 and end is clamped from 105 to
    /// 100. With 8 entries, both ends clamp to 0 and 8.
    /// </summary>
    public void RefreshHistorySlots(Vector2 pos)
    {
        int limit = 5; //predictive loading后

        int targetCount = 30 - 2 * limit;
        int metaCount = MetaInfoList.Count;
        int startIndex = (int)((metaCount - targetCount) * (1 - pos.y)) - limit;
        int endIndex = startIndex + targetCount + 2 * limit;

        if (startIndex < 0) startIndex = 0;
        if (endIndex >= metaCount) endIndex = metaCount;

        var oldSlots = historySlots.Where(d => d.gameObject.activeSelf == true)
            .Select(d => d.saveinfo.path).ToList();
        var newInfos = MetaInfoList.GetRange(startIndex, endIndex - startIndex)
            .Select(d => d.path).ToList();

        foreach (var slot in historySlots)
        {
            // Hides slots whose entry is outside the new window.
            if (!newInfos.Contains(slot.saveinfo.path))
                slot.gameObject.SetActive(false);
        }
        for (int i = startIndex; i < endIndex; ++i)
        {
            HistorySlot newslot;
            // A slot already showing this path is only moved, while a new slot is created and
            // initialised with the entry.
            if (oldSlots.Contains(MetaInfoList[i].path))
            {
                //如果在現有的包包裡 則賦予給它
                newslot = historySlots[oldSlots.IndexOf(MetaInfoList[i].path)];
            }
            else
            {
                //如果不在現有包包裡 則新增
                newslot = Utils.UtilsClass.CreateResourcesByLowUse<HistorySlot>(historySlots, content, FilePath.historySlot, null);
                //然後初始化
                newslot.Init(MetaInfoList[i], this);
            }

            // Row i sits at -60 * (i + 1), leaving the first 60 units empty, which matches the
            // extra 60 in the content height.
            newslot.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, -60 * (i + 1), 0);
        }

        // Drops hidden slots so that only the current window remains.
        historySlots = historySlots.Where(d => d.gameObject.activeSelf == true).ToList();

        // Sorting with the list's comparer makes historySlots[0] the topmost row in the window,
        // which RefreshList and SelectAnother rely on.
        historySlots.Sort((i, j) => comparer(i.saveinfo, j.saveinfo));
    }
    #endregion

    #region Multi Select & Filter & Sort

    /// <summary>
    /// Null until the first RefreshList sets a pass-all filter.
    /// </summary>
    private Func<SaveMetaInfo, bool> filter;
    private Comparison<SaveMetaInfo> comparer;
    /// <summary>
    /// Null until the first RefreshList, and Init checks this to decide whether to scroll to the
    /// top.
    /// </summary>
    private List<SaveMetaInfo> MetaInfoList;
    #endregion
}
