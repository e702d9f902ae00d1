/*
 * Shows a picker of the save's unlocked pilots for one pro value and reports the chosen one to a
 * caller. Init stores the callback and pro and must run before Show, since Show reads both. Show
 * rebuilds everything from the current save: it sorts matching pilots into a general group (key
 * -1) and a specific group (key 0), builds a titled section per group with head objects, puts a
 * random head in the general section and writes an unlocked-over-total counter. Every head selects
 * through OnSelect, which forwards the pilot and closes the panel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Lean.Localization;
using Tool.Database;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Events;
using UnityEngine.UI;
using Utils;
using Random = System.Random;
using UnityEngine.EventSystems;

public class PilotSelectPanel : BasePanel
{
    public List<PilotHeadHover> pilotHeads = new List<PilotHeadHover>();
    private List<GameObject> contents = new List<GameObject>();
    private List<GameObject> contentTexts = new List<GameObject>();
    public Transform baseContent;
    public TextMeshProUGUI unlock;
    /// <summary>
    /// Maps group key to pilots: -1 holds pilots whose Pros length equals the count of in-game
    /// ships in the save, and 0 holds the rest. It is cleared and refilled on each Show.
    /// </summary>
    private Dictionary<int, List<DataPilot>> contentDatas = new Dictionary<int, List<DataPilot>>();
    private Action<DataPilot> selectAction;
    private int pro;
    /// <summary>
    /// Head with no pilot data. If it is not already set, it is loaded into the general section on
    /// the first Show; later Shows only reactivate it.
    /// </summary>
    public PilotHeadHover random;

    public void Init(Action<DataPilot> selectAction, int pro)
    {
        this.selectAction = selectAction;
        this.pro = pro;
    }

    public override void Show()
    {
        base.Show();

        // Heads, sections and titles from earlier Shows are only hidden here, and the create
        // helpers below are given these same lists.
        foreach (var pilotHead in pilotHeads)
        {
            pilotHead.gameObject.SetActive(false);
        }
        contentDatas.Clear();
        contentDatas.Add(-1, new List<DataPilot>());
        contentDatas.Add(0, new List<DataPilot>());
        // Counts saved ships that have in-game data. A pilot whose Pros has exactly this many
        // entries counts as general: with 3 such ships, Pros {0,1,2} goes under -1 and Pros {0,1}
        // goes under 0.
        int shipCount = 0;
        foreach (var shipData in Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData().saveDataShips)
        {
            DataShip shipDataTarget = DataShipManager.Instance().GetDataByID(shipData.shipID);
            if (shipDataTarget != null && shipDataTarget.InGame)
            {
                shipCount++;
            }
        }
        foreach (var pilot in Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData().saveDataPilots)
        {
            if (pilot.unlock)
            {
                DataPilot data = DataPilotManager.Instance().GetDataByID(pilot.ID);
                if (data != null && data.Pros.Contains(pro) && data.InGame)
                {
                    if (data.Pros.Length == shipCount)
                    {
                        contentDatas[-1].Add(data);
                    }
                    else
                    {
                        contentDatas[0].Add(data);
                    }
                }
            }
        }
        // Sorts by ascending UnlockLv, so lower-level pilots come first in each section.
        foreach (var data in contentDatas)
        {
            data.Value.Sort((data, target) =>
            {
                return data.UnlockLv.CompareTo(target.UnlockLv);
            });
        }
        foreach (var content in contents)
        {
            content.SetActive(false);
        }
        foreach (var contentText in contentTexts)
        {
            contentText.SetActive(false);
        }

        // A pilot counts as unlocked when its UnlockLv is at or below the save's totalLV. With
        // totalLV 5, pilots at UnlockLv 3 and 7 add 1.
        int unlockShipCount = Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData().totalLV;
        int unlockCount = 0;
        int shipTotalCount = 0;

        // The total counts every in-game pilot for this pro, whether or not the save has unlocked
        // it. The unlocked count only walks the save's unlocked pilots listed below.
        foreach (var pilot in DataPilotManager.Instance().GetDataListByInGame(true))
        {
            if (pilot.Pros.Contains(pro))
            {
                shipTotalCount++;
            }
        }

        foreach (var data in contentDatas)
        {
            // The general section is always built, even with no pilots, so the random head has a
            // parent. The specific section only appears when it has pilots.
            if (data.Key == -1 || data.Value.Count != 0)
            {
                TextMeshProUGUI text = UtilsClass.CreateGameObjectByLowUse(contentTexts, baseContent, FilePath.rareTileForPilot).GetComponentInChildren<TextMeshProUGUI>();
                if (data.Key == -1)
                {
                    text.text = LeanLocalization.GetTranslationText("PilotShowCasePanel/GeneralPilot");
                }
                else
                {
                    text.text = LeanLocalization.GetTranslationText("PilotShowCasePanel/NotGeneralPilot");
                }
                Transform tfContent = UtilsClass.CreateGameObjectByLowUse(contents, baseContent, FilePath.shipContentForPilot).transform;
                if (data.Key == -1 && random == null)
                {
                    random = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.pilotHeadEmpty, tfContent).GetComponent<PilotHeadHover>();
                    random.Init(null, OnSelect);
                }
                // Moves the random head in front of the pilot heads that share its parent.
                random.transform.SetAsFirstSibling();
                random.gameObject.SetActive(true);
                foreach (var pilot in data.Value)
                {
                    if (pilot.UnlockLv <= unlockShipCount)
                    {
                        unlockCount++;
                    }
                    CreatePilotHead(pilot, tfContent);
                }
            }
        }

        unlock.text = string.Format(LeanLocalization.GetTranslationText("DicPanel/Unlock"), unlockCount, shipTotalCount);
    }

    public void CreatePilotHead(DataPilot dataPilot, Transform content)
    {
        PilotHeadHover newHead = UtilsClass.CreateResourcesByLowUse<PilotHeadHover>(pilotHeads, content, FilePath.pilotHead);
        newHead.Init(dataPilot, OnSelect);
    }

    /// <summary>
    /// Every head calls this, the random one included. It forwards whatever the head passes, then
    /// closes the panel.
    /// </summary>
    private void OnSelect(DataPilot dataPilot)
    {
        selectAction?.Invoke(dataPilot);
        Hide();
    }

    protected override void OnClick(string btnName)
    {
        // Clicking the blocking background closes the panel without calling selectAction.
        if (btnName == "BlockPanel")
        {
            Hide();
            return;
        }
    }
}
