/*
 * Lists the Type 1 talents that a given ship can use, split into general and ship-specific groups,
 * and shows how many of them are unlocked. Refresh returns at once for the ship already shown, so
 * the lists are rebuilt only when the ship changes. A talent counts as general when its Pros array
 * is exactly as long as the number of saved ships that are in game.
 */
using Lean.Localization;
using System.Collections.Generic;
using System.Linq;
using Tool.Database;
using UnityEngine;
using Utils;

public class TalentShowCasePanel : BasePanel
{
    public List<TalentSlotAndDes> talentSlots = new List<TalentSlotAndDes>();
    private List<GameObject> contents = new List<GameObject>();
    private List<GameObject> contentTexts = new List<GameObject>();
    /// <summary>
    /// Key -1 holds general talents and key 0 holds the rest.
    /// </summary>
    private Dictionary<int, List<DataTalent>> contentDatas = new Dictionary<int, List<DataTalent>>();
    /// <summary>
    /// Starts at -1, so the first Refresh with a real ship ID always builds the lists.
    /// </summary>
    public int shipID = -1;
    public Transform baseContent;

    public TMPro.TextMeshProUGUI unlock;

    public void Refresh(int shipID)
    {
        if(shipID == this.shipID)
            return;
        this.shipID = shipID;

        // 清除原有
        foreach (var item in talentSlots)
            item.gameObject.SetActive(false);

        contentDatas.Clear();
        contentDatas.Add(-1, new List<DataTalent>()); // 通用
        contentDatas.Add(0, new List<DataTalent>()); // 其他

        // max counts the saved ships whose data exists and is marked InGame. Saved ships with
        // missing data are not counted.
        var max = 0;
        foreach (var saveDataShip in Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData().saveDataShips)
        {
            var data = DataShipManager.Instance().GetDataByID(saveDataShip.shipID);
            if (data != null && data.InGame)
                max++;
        }

        foreach (var dataTalent in DataTalentManager.Instance().GetDataListByType(1))
        {
            if (dataTalent.InGame)
            {
                // Example: with 3 in-game saved ships, a talent with 3 Pros goes under -1 and one
                // with 2 Pros goes under 0.
                if (!dataTalent.Pros.Contains(shipID)) continue;

                // 通用轮次
                if (dataTalent.Pros.Length == max)
                    contentDatas[-1].Add(dataTalent);
                else
                    contentDatas[0].Add(dataTalent);
            }
        }

        foreach (var data in contentDatas)
        {
            data.Value.Sort((data, target) =>
            {
                return data.UnlockLV.CompareTo(target.UnlockLV);
            });
        }

        foreach (var content in contents)
        {
            content.SetActive(false);
        }
        foreach (var content in contentTexts)
        {
            content.SetActive(false);
        }

        // count tallies the talents whose UnlockLV is at most the save's totalLV, and countAll
        // tallies every talent drawn.
        var extraLV = Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData().totalLV;
        var count = 0;
        var countAll = 0;
        foreach (var key in contentDatas.Keys)
        {
            if (contentDatas[key].Count != 0)
            {
                var text = UtilsClass.CreateGameObjectByLowUse(contentTexts, baseContent, FilePath.rareTileForPilot).GetComponentInChildren<TMPro.TextMeshProUGUI>();
                if (key == -1)
                    text.text = LeanLocalization.GetTranslationText("TalentShowCasePanel/GeneralTalent");
                else
                    text.text = LeanLocalization.GetTranslationText("TalentShowCasePanel/NotGeneralTalent");

                var content = UtilsClass.CreateGameObjectByLowUse(contents, baseContent, FilePath.shipContentForTalentShow).transform;
                foreach (var data in contentDatas[key])
                {
                    if (data.UnlockLV <= extraLV)
                        count++;
                    countAll++;
                    CreateTalent(data, content);
                }
            }
        }

        // The label shows unlocked over total, for example 4 of 9.
        unlock.text = string.Format(LeanLocalization.GetTranslationText("DicPanel/Unlock"), count, countAll);
    }

    public void CreateTalent(DataTalent dataTalent, Transform content)
    {
        var slot = UtilsClass.CreateResourcesByLowUse<TalentSlotAndDes>(talentSlots, content, FilePath.talentSlotAndDes);
        // A null talent is treated as unlocked. Otherwise it is unlocked when UnlockLV is at most
        // GetSaveShipDataTotalLV(), which is a different source from the totalLV used for the
        // counter.
        slot.Refresh(dataTalent, dataTalent == null ? true : dataTalent.UnlockLV > Singleton<SaveManager>.Instance().GetSaveShipDataTotalLV() ? false : true);
    }
}
