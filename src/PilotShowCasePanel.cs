/*
 * Lists, read-only, every in-game pilot that can fly a given ship. Like the picker, it splits them
 * into a general and a specific section and shows an unlocked-over-total counter. Refresh rebuilds
 * the lists from the pilot database and the current save, passing its object lists to the create
 * helpers, and skips the work when asked for the ship already shown. Heads are created with both
 * reverse flags set and no select callback.
 */
using System.Collections.Generic;
using System.Linq;
using Lean.Localization;
using Tool.Database;
using TMPro;
using Utils;
using UnityEngine;

public class PilotShowCasePanel : BasePanel
{
    public List<PilotHeadHover> pilotHeads = new List<PilotHeadHover>();
    private List<GameObject> contents = new List<GameObject>();
    private List<GameObject> contentTexts = new List<GameObject>();
    private Dictionary<int, List<DataPilot>> contentDatas = new Dictionary<int, List<DataPilot>>();
    public Transform baseContent;
    public TextMeshProUGUI unlock;
    /// <summary>
    /// Starts at -1, so the first Refresh with a real id rebuilds the panel. A later call with the
    /// same id returns early, even if the save has changed since.
    /// </summary>
    public int shipID = -1;


    public void Refresh(int shipID)
    {
        if (shipID == this.shipID)
        {
            return;
        }
        this.shipID = shipID;
        foreach (var pilotHead in pilotHeads)
        {
            pilotHead.gameObject.SetActive(false);
        }
        contentDatas.Clear();
        contentDatas.Add(-1, new List<DataPilot>());
        contentDatas.Add(0, new List<DataPilot>());
        // Counts saved ships that have in-game data. A pilot with exactly this many Pros goes to
        // key -1, and any other pilot goes to key 0.
        int shipCount = 0;
        foreach (var shipData in Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData().saveDataShips)
        {
            DataShip shipDataTarget = DataShipManager.Instance().GetDataByID(shipData.shipID);
            if (shipDataTarget != null && shipDataTarget.InGame)
            {
                shipCount++;
            }
        }
        // Draws from all in-game pilots, not only those the save has unlocked, so locked pilots
        // are listed too.
        foreach (var pilot in DataPilotManager.Instance().GetDataListByInGame(true))
        {
            if (pilot.Pros.Contains(shipID))
            {
                if (pilot.Pros.Length == shipCount)
                {
                    contentDatas[-1].Add(pilot);
                }
                else
                {
                    contentDatas[0].Add(pilot);
                }
            }
        }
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

        int unlockShipCount = Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData().totalLV;
        int unlockCount = 0;
        int shipTotalCount = 0;

        foreach (var data in contentDatas)
        {

            // An empty group gets no title or section, unlike the picker, which always builds the
            // general one.
            if (data.Value.Count != 0)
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
                Transform tfContent = UtilsClass.CreateGameObjectByLowUse(contents, baseContent, FilePath.shipContentForPilotShow).transform;

                foreach (var pilot in data.Value)
                {
                    // A pilot counts as unlocked when its UnlockLv is at most totalLV, and the
                    // total counts every listed pilot. For example, 4 listed pilots with 2 at or
                    // below totalLV gives 2 unlocked of 4.
                    if (pilot.UnlockLv <= unlockShipCount)
                    {
                        unlockCount++;
                    }
                    shipTotalCount++;
                    CreatePilotHead(pilot, tfContent);
                }
            }
        }

        unlock.text = string.Format(LeanLocalization.GetTranslationText("DicPanel/Unlock"), unlockCount, shipTotalCount);
    }

    public void CreatePilotHead(DataPilot dataPilot, Transform content)
    {
        PilotHeadHover newHead = UtilsClass.CreateResourcesByLowUse<PilotHeadHover>(pilotHeads, content, FilePath.pilotHead);
        // Both reverse flags are set before Init runs. The null callback gives the head nothing to
        // call on select.
        newHead.reverse = true;
        newHead._reverse = true;
        newHead.Init(dataPilot, null);
    }
}
