using System.Collections.Generic;
using Tool.Database;
using UnityEngine;
using UnityEngine.Events;
using static BountyCell;

/// <summary>
/// The rewards of a won bounty, one cell each. Clicking a cell hands its reward over and takes it
/// off the bounty (so a resumed run shows only what is left); a choice among units, treasures or
/// talents opens a ChoicePanel and its cell goes when that closes. When no cell is left the
/// bounty is over and the vacation begins.
/// </summary>
public class BountyPanel : BasePanel
{
    public List<BountyBaseCell> bountyCells = new List<BountyBaseCell>();

    private Transform content;

    protected override void Awake()
    {
        base.Awake();
        content = GetController<Transform>("Content");
    }

    /// <summary>The cells of items; showCheck plays the bounty logo's sound (not on a resume).</summary>
    public void InitBeforeShow(List<Item> items, bool showCheck)
    {
        foreach (BountyBaseCell cell in bountyCells)
        {
            if (cell != null)
            {
                Destroy(cell.gameObject);
            }
        }
        bountyCells.Clear();
        foreach (Item reward in items)
        {
            Item item = reward;
            if (item is ItemExtraCoin extraCoin)
            {
                // The coin cell shows an ItemCoin; the type still tells the extra coins apart.
                item = new ItemCoin(extraCoin.num, ItemType.ExtraCoin);
            }
            BountyBaseCell cell = CreateBountyCell(item, content);
            cell.Init(item, GetRewardTag(item), () => Claim(cell));
            bountyCells.Add(cell);
        }
        if (showCheck)
        {
            Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "UI_PanelOpen_BountyLogo");
        }
    }

    public void InitAfterShow(List<Item> items)
    {
        Singleton<EventCenter>.Instance().EventTrigger(EventName.startBounty);
        // Resumed after the unit was taken, no addItem comes for Tutorial_Unit's fake cell: the unit
        // taken (the bag's last) is the one it waits for, and the bounty goes on once that is set.
        Tutorial_Unit tutorialUnit = Singleton<UIManager>.Instance().GetPanel<Tutorial_Unit>(FilePath.tutorial_Unit);
        if (tutorialUnit != null && bountyCells.Contains(tutorialUnit.fake) && !items.Exists(item => item is ItemUnit || item is ItemChoice))
        {
            UnitData unit = Singleton<ItemManager>.Instance().itemUnits[^1].unitData;
            tutorialUnit.content.SetActive(true);
            tutorialUnit.ReselectCurrentActive();
            UnityAction unitSet = null;
            unitSet = () =>
            {
                if (UnitData.IsEquipted(unit))
                {
                    Singleton<EventCenter>.Instance().RemoveEventListener(EventName.equiptUnit, unitSet);
                    bountyCells.Remove(tutorialUnit.fake);
                    tutorialUnit.Close();
                    CheckBountyOver(true);
                }
            };
            Singleton<EventCenter>.Instance().AddEventListener(EventName.equiptUnit, unitSet);
        }
        CheckBountyOver(false);
    }

    private void Claim(BountyBaseCell cell)
    {
        Wanted wanted = Singleton<WantedManager>.Instance().wantedProcess.currentWanted;
        WantedProcess wantedProcess = Singleton<WantedManager>.Instance().wantedProcess;
        PlayerShipData ship = Singleton<ShipDatasManager>.Instance().currentPlayerShipData;
        Item item = cell.item;
        switch (item.itemType)
        {
            case ItemType.StarCoin:
                wantedProcess.AddCoin((item as ItemCoin).num);
                wanted.rewardStarCoin = 0;
                break;
            case ItemType.ExtraCoin:
                wantedProcess.AddCoin((item as ItemCoin).num);
                wanted.extraCoinItem.Remove((item as ItemCoin).num);
                break;
            case ItemType.Restore:
                ship.SetHP_Normal(ship.maxHP - ship.currentHP);
                ship.SetMove_Normal(ship.maxMove - ship.currentMove);
                wanted.repaire = false;
                break;
            case ItemType.RestoreHalf:
                ship.SetHP_Normal(Mathf.Min(ship.maxHP / 2, ship.maxHP - ship.currentHP));
                ship.SetMove_Normal(ship.maxMove - ship.currentMove);
                wanted.repaire = false;
                break;
            case ItemType.Move:
                ship.SetMaxMove((item as ItemMove).move);
                wanted.move = 0;
                break;
            case ItemType.ShipUnit:
                Singleton<ItemManager>.Instance().AddItem(item as ItemUnit);
                wanted.unitData = null;
                break;
            case ItemType.Treasure:
                Singleton<ItemManager>.Instance().AddTreasure(item as ItemTreasure);
                wanted.treasureIDs.Remove((item as ItemTreasure).treasureID);
                break;
            case ItemType.Expansion:
                ship.SetLoad(1);
                wanted.expansion = false;
                break;
            case ItemType.ExtraDays:
                wantedProcess.AddDays((item as ItemExtraDays).num);
                wanted.extraDays = 0;
                break;
            case ItemType.Event:
                wanted.extraEventItem.Remove((item as ItemEvent).eventID);
                Remove(cell);
                EncounterEvent.Event((item as ItemEvent).eventID);
                return;
            case ItemType.TreasureChoice:
                Singleton<WantedManager>.Instance().ShowTreasureChioce(GetTreasures((item as TreasureChoice).treasureIDs), null, (chosen) =>
                {
                    wanted.treasureChoiceIDs.Clear();
                    Remove(cell);
                }, true);
                return;
            case ItemType.ExtraTreasureChoice:
                Singleton<WantedManager>.Instance().ShowTreasureChioce(GetTreasures((item as ExtraTreasureChoice).treasureIDs), null, (chosen) =>
                {
                    wanted.extraTreasureChoices.Remove((item as ExtraTreasureChoice).treasureIDs);
                    Remove(cell);
                }, true);
                return;
            case ItemType.Choice:
                System.Action<bool> unitChosen = (chosen) =>
                {
                    wanted.unitChoiceIDs.Clear();
                    Remove(cell);
                };
                if (Singleton<TutorialManager>.Instance().IsTutorialOver(FilePath.tutorial_Unit))
                {
                    Singleton<WantedManager>.Instance().ShowChioce((item as ItemChoice).unitDatas, null, unitChosen, true);
                    return;
                }
                // Tutorial_Unit's fake cell keeps the bounty open until the unit chosen here is
                // equipped, so this choice offers no Skip.
                Singleton<UIManager>.Instance().ShowPanelForceNew<ChoicePanel>(FilePath.choicePanel, UI_Layer.Top, (panel) =>
                {
                    panel.Init((item as ItemChoice).unitDatas.ConvertAll(unit => new ItemUnit(unit, ItemType.ShipUnit)), 1, null, unitChosen, false, false);
                });
                return;
            case ItemType.TalentChoice:
                List<DataTalent> talents = new List<DataTalent>();
                foreach (int id in (item as TalentChoice).talentIDs)
                {
                    talents.Add(DataTalentManager.Instance().GetDataByID(id));
                }
                Singleton<WantedManager>.Instance().ShowTalentChioce(talents, null, (chosen) =>
                {
                    wanted.talentChoices.Remove((item as TalentChoice).talentIDs);
                    Remove(cell);
                }, true);
                return;
        }
        Remove(cell);
    }

    private static List<DataTreasure> GetTreasures(List<int> ids)
    {
        List<DataTreasure> treasures = new List<DataTreasure>();
        foreach (int id in ids)
        {
            treasures.Add(DataTreasureManager.Instance().GetDataByID(id));
        }
        return treasures;
    }

    private void Remove(BountyBaseCell cell)
    {
        bountyCells.Remove(cell);
        Destroy(cell.gameObject);
        Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
        CheckBountyOver(true);
    }

    /// <summary>
    /// With no reward left the bounty is over: the panel closes and the vacation of the bounty's
    /// event group begins. save keeps what was claimed so far when rewards remain.
    /// </summary>
    public void CheckBountyOver(bool save)
    {
        Wanted wanted = Singleton<WantedManager>.Instance().wantedProcess.currentWanted;
        if (bountyCells.Count > 0)
        {
            if (save)
            {
                Singleton<SaveManager>.Instance().Save();
            }
            return;
        }
        wanted.bountyOver = true;
        Singleton<SaveManager>.Instance().Save();
        Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.bountyPanel);
        Singleton<UIManager>.Instance().ShowPanel<VacationEventPanel>(FilePath.vacationEventPanel, UI_Layer.Bottom, (panel) =>
        {
            panel.Init(wanted.eventGroup, wanted.eventGroup.days, true);
        });
    }
}
