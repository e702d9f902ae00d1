/*
 * Lets the player swap one of a pilot's talents for another talent of the same Type, paying
 * Define.selectTalentRollCount rolls from the current save. Init must run before Show, because
 * Show reads idsList, selectData, pro and pilot to build the candidate lists. Show sorts the
 * Type's talents into a selectable group and an unselectable group, orders each group by unlock
 * level and draws both. Every slot gets ReplayceID as its click callback. ReplayceID edits idsList
 * in place, charges the rolls, refreshes ShipSelectPanel and hides this panel.
 */
using Lean.Localization;
using System;
using System.Collections.Generic;
using System.Linq;
using Tool.Database;
using TMPro;
using UnityEngine;
using Utils;

public class TalentSelectPanel : BasePanel
{
    public List<TalentSlotAndDesSelect> talentSlots = new List<TalentSlotAndDesSelect>();
    private TextMeshProUGUI titleText;
    private TextMeshProUGUI rollCountText;
    public Transform baseContent;
    /// <summary>
    /// The true key holds talents the player can pick and the false key holds talents shown as
    /// blocked. Show clears and rebuilds both lists each time it runs.
    /// </summary>
    private Dictionary<bool, List<DataTalent>> contentDatas = new Dictionary<bool, List<DataTalent>>();
    /// <summary>
    /// These hold headers and containers made through UtilsClass.CreateGameObjectByLowUse. Show
    /// deactivates every entry before it draws again.
    /// </summary>
    private List<GameObject> contents = new List<GameObject>();
    private List<GameObject> contentTexts = new List<GameObject>();
    /// <summary>
    /// This is the caller's own list, not a copy, so the ID swaps in ReplayceID change it directly.
    /// </summary>
    private List<int> idsList;
    /// <summary>
    /// Only talents whose Pros array contains this value are offered.
    /// </summary>
    private int pro;
    private Pilot pilot;
    private DataTalent selectData;
    private SaveData saveData;

    /// <summary>
    /// Stores the context that Show and ReplayceID read later. Call it before Show.
    /// </summary>
    public void Init(List<int> idsList, DataTalent selectData, int pro, Pilot pilot)
    {
        this.idsList = idsList;
        this.selectData = selectData;
        this.pro = pro;
        this.pilot = pilot;
    }

    protected override void Awake()
    {
        base.Awake();
        titleText = GetController<TextMeshProUGUI>("TitleText");
        rollCountText = GetController<TextMeshProUGUI>("RollCount");
    }

    public override void Show()
    {
        base.Show();
        // 清除原有
        foreach (var item in talentSlots)
            item.gameObject.SetActive(false);

        // The save is cached here so that ReplayceID charges rolls against the same object whose
        // roll count is displayed.
        saveData = Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData();
        titleText.text = string.Format(LeanLocalization.GetTranslationText("TalentSelectPanel/Title"), Define.selectTalentRollCount);
        rollCountText.text = string.Format(LeanLocalization.GetTranslationText("ShipSelectPanel/Roll"), saveData.roll);

        contentDatas.Clear();
        contentDatas.Add(true, new List<DataTalent>()); // 可选框
        contentDatas.Add(false, new List<DataTalent>()); // 不可选框

        int type = selectData.Type;

        // The account level gates candidates: a talent with UnlockLV above this value is never
        // listed.
        int ExtraLV = saveData.totalLV;

        // 还要排除当前机师其他的天赋
        List<DataTalent> pilotTalent = new List<DataTalent>();
        // pilotTalent holds the starting talent plus every random talent except the one being
        // replaced. The replaced talent therefore stays in the candidate list, and picking it
        // closes the panel at no cost.
        var originalPilot = DataPilotManager.Instance().GetDataByID(pilot.ID);
        // 获得初始天赋
        pilotTalent.Add(DataTalentManager.Instance().GetDataByID(originalPilot.Talent));
        // 获得随机获得的天赋
        foreach (var talentID in pilot.randomTalentIDs)
        {
            var temp = DataTalentManager.Instance().GetDataByID(talentID);
            // 当位于当前机师的天赋列表中且不是选中的天赋
            if (temp.ID != selectData.ID)
                pilotTalent.Add(temp);
        }

        // 全部显示
        foreach (var dataTalent in DataTalentManager.Instance().GetDataListByType(type))
        {
            if (dataTalent.InGame)
            {
                // 解锁等级未到不显示 
                if (dataTalent.UnlockLV > ExtraLV) continue;

                if (!dataTalent.Pros.Contains(pro)) continue;

                // 排除当前机师已有的此天赋
                bool isOtherPilotsTalent = false;

                // A talent the pilot already owns is dropped completely and appears in neither
                // group.
                foreach (var item in pilotTalent)
                    if (item.ID == dataTalent.ID)
                        // 为当前机师已有天赋，直接移除
                        isOtherPilotsTalent = true;

                if (isOtherPilotsTalent) continue;

                // 检查屏蔽天赋是否存在
                bool canExclusive = true;
                // The ban test runs both ways. If owned talent A lists B in its TalentBanList, B
                // is unselectable even when B's own list is empty.
                foreach (var item in pilotTalent)
                {
                    if (item.ID != dataTalent.ID)
                    {
                        // 天赋表的天赋影响其他人天赋
                        if (item.TalentBanList.Contains(dataTalent.ID) ||
                            dataTalent.TalentBanList.Contains(item.ID))
                            canExclusive = false;
                    }
                }

                contentDatas[canExclusive].Add(dataTalent);
            }
        }

        // With Type 2 and ID 10045 present in idsList, every selectable candidate except
        // selectData moves to the blocked group. selectData is then added as the only pick, even
        // if the filters above had left it out. The check uses reference equality.
        if (type == 2 && idsList.Contains(10045))
        {
            foreach (var item in contentDatas[true])
            {
                if (item != selectData)
                {
                    contentDatas[false].Add(item);
                }
            }
            contentDatas[true].Clear();
            contentDatas[true].Add(selectData);
        }

        foreach (var data in contentDatas)
        {
            // Sorts ascending by UnlockLV. List.Sort is not stable, so talents with equal levels
            // may change order.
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

        // 绘制可选框
        if (contentDatas[true].Count > 0)
        {
            // Each group that has entries gets its own header and container; an empty group draws
            // nothing.
            var text = UtilsClass.CreateGameObjectByLowUse(contentTexts, baseContent, FilePath.rareTileForPilot).GetComponentInChildren<TextMeshProUGUI>();
            text.text = LeanLocalization.GetTranslationText("TalentSelectPanel/Selectable");
            var content = UtilsClass.CreateGameObjectByLowUse(contents, baseContent, FilePath.shipContentForTalent).transform;
            foreach (var data in contentDatas[true])
            {
                CreateTalent(data, content, true);
            }
        }

        // 绘制不可选框
        if (contentDatas[false].Count > 0)
        {
            var text = UtilsClass.CreateGameObjectByLowUse(contentTexts, baseContent, FilePath.rareTileForPilot).GetComponentInChildren<TextMeshProUGUI>();
            text.text = LeanLocalization.GetTranslationText("TalentSelectPanel/Unselectable");
            var content = UtilsClass.CreateGameObjectByLowUse(contents, baseContent, FilePath.shipContentForTalent).transform;
            foreach (var data in contentDatas[false])
            {
                CreateTalent(data, content, false);
            }
        }
    }

    /// <summary>
    /// The ReplayceID callback is passed even for blocked slots; the slot ignores the click when
    /// canSelect is false.
    /// </summary>
    public void CreateTalent(DataTalent dataTalent, Transform content, bool canSelect)
    {
        var slot = UtilsClass.CreateResourcesByLowUse<TalentSlotAndDesSelect>(talentSlots, content, FilePath.talentSlotAndDesSelect);
        slot.Refresh(dataTalent, canSelect, ReplayceID);
    }

    /// <summary>
    /// The checks run in a fixed order. Without save data nothing happens. With too few rolls a tip
    /// is shown and nothing is spent. Picking the current talent closes the panel free. Only after
    /// these checks are the rolls deducted.
    /// </summary>
    private void ReplayceID(DataTalent replaceData)
    {
        if (saveData == null) return;
        if (saveData.roll < Define.selectTalentRollCount)
        {
            Singleton<UIManager>.Instance().ShowTips("TalentSelectPanel/Notice");
            return;
        }
        if (replaceData == selectData)
        {
            Hide();
            return;
        }

        var data = saveData;
        data.roll -= Define.selectTalentRollCount;
        // Only the first entry equal to selectData.ID is replaced, because the break at the end
        // stops the loop.
        for (int i = 0; i < idsList.Count; i++)
        {
            // 天赋替换
            if (idsList[i] == selectData.ID)
            {
                idsList[i] = replaceData.ID;
                // Picking 10045 resets the first other entry to the pilot's starting talent.
                // Example: [5, 7] with 7 replaced by 10045 becomes [5, 10045], then index 0 (5) is
                // set to the starting Talent.
                if (replaceData.ID == 10045)
                {
                    for (int j = 0; j < idsList.Count; j++)
                    {
                        if (idsList[j] != 10045)
                        {
                            idsList[j] = DataPilotManager.Instance().GetDataByID(pilot.ID).Talent;
                            break;
                        }
                    }
                }

                // Replacing 10045 also draws a random selectable candidate that has no
                // BanEnemyList conflict, in either direction, with the new talent or with 10045.
                // That candidate overwrites the first entry, scanning from index 0, whose talent
                // has Type 2.
                if(selectData.ID == 10045)
                {
                    var selectRandomTalent = DataTalentManager.Instance().GetDataByID(replaceData.ID);
                    List<DataTalent> randomRandomDataTalents = new List<DataTalent>();
                    foreach (var item in contentDatas[true])
                    {
                        if (selectRandomTalent.BanEnemyList.Contains(item.ID) || item.BanEnemyList.Contains(selectRandomTalent.ID))
                        {
                            continue;
                        }
                        if (selectData.BanEnemyList.Contains(item.ID) || item.BanEnemyList.Contains(selectData.ID))
                        {
                            continue;
                        }
                        randomRandomDataTalents.Add(item);
                    }
                    var talent = randomRandomDataTalents.GetRandom();
                    // The write is skipped when GetRandom gives null.
                    if(talent != null)
                    {
                        for (int j = 0; j < idsList.Count; j++)
                        {
                            if (DataTalentManager.Instance().GetDataByID(idsList[j]).Type == 2)
                            {
                                idsList[j] = talent.ID;
                                break;
                            }
                        }
                    }
                }


                // 当前界面
                var panel = Singleton<UIManager>.Instance().GetPanel<ShipSelectPanel>(FilePath.shipSelectPanel);
                // ShipSelectPanel is refreshed only if the UIManager returns it, so this panel
                // also works when that panel is absent.
                if (panel != null)
                {
                    panel.talentPanel.RefreshTargetPilot(pilot);
                    panel.RollText();
                    panel.HandleForBigShip();
                }

                Hide();
                break;
            }
        }
    }

    /// <summary>
    /// Clicking the backdrop closes the panel without spending rolls.
    /// </summary>
    protected override void OnClick(string btnName)
    {
        if (btnName == "BlockPanel")
            Hide();
    }
}
