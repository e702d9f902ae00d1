using System.Collections.Generic;
using System.Linq;
using Lean.Localization;
using TMPro;
using Tool.Database;
using UnityEngine;

/// <summary>
/// The encyclopedia of units and treasures, reached from the dictionary hub: the Unit and Treasure
/// tabs list what the saves have unlocked, each entry with its hover tip, under a count of how many
/// of the kind are unlocked. A unit counts once a ship it belongs to is unlocked and levelled to its
/// unlock level; a treasure once it has been picked up in some run and its level is reached (the
/// rules of the statistics page).
/// </summary>
public class DicPanel : BasePanel
{
    public Transform unitContent;
    public Transform treasureContent;
    public TextMeshProUGUI unlockText;

    private List<RewardBaseCell> cells = new List<RewardBaseCell>();
    private int unitUnlock, unitTotal, treasureUnlock, treasureTotal;
    private bool showUnit = true;

    public override void Show()
    {
        base.Show();
        Singleton<UIManager>.Instance().HidePanelsImmediately(this, FilePath.dicBasePanel);
        Refresh();
        ShowPage(showUnit);
    }

    public override void Hide()
    {
        base.Hide();
        foreach (RewardBaseCell cell in cells)
        {
            if (cell != null)
            {
                Destroy(cell.gameObject);
            }
        }
        cells.Clear();
    }

    private void Refresh()
    {
        SaveData saveData = Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData();
        unitUnlock = 0;
        unitTotal = 0;
        foreach (DataShipUnit data in DataShipUnitManager.Instance().GetDataListByInGame(true))
        {
            if (data.Lv != 1 || (data.GainType != 0 && data.GainType != 4))
            {
                continue;
            }
            unitTotal++;
            bool unlock = saveData.saveDataShips.Any((ship) => ship.unlock && data.Pros.Contains(ship.shipID) && data.UnlockLV <= ship.lv);
            if (unlock)
            {
                unitUnlock++;
                RewardBaseCell cell = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.itemCell).GetComponent<RewardUnitCell>();
                AddCell(cell, unitContent, new ItemUnit(data, ItemType.ShipUnit));
            }
        }
        treasureUnlock = 0;
        treasureTotal = 0;
        foreach (DataTreasure data in DataTreasureManager.Instance().GetDataListByInGame(true))
        {
            if (data.GainType != 0 && data.GainType != 1 && data.GainType != 2 && data.GainType != 4)
            {
                continue;
            }
            treasureTotal++;
            if (data.UnlockLV <= saveData.totalLV && saveData.treasuresAdded.Contains(data.ID))
            {
                treasureUnlock++;
                RewardBaseCell cell = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.itemTreasureCell).GetComponent<RewardTreasureCell>();
                AddCell(cell, treasureContent, new ItemTreasure(data, ItemType.Treasure));
            }
        }
    }

    private void AddCell(RewardBaseCell cell, Transform content, Item item)
    {
        cell.transform.SetParent(content, false);
        cell.transform.localScale = Vector3.one;
        cell.Init(item, null);
        cells.Add(cell);
    }

    private void ShowPage(bool unit)
    {
        showUnit = unit;
        unitContent.gameObject.SetActive(unit);
        treasureContent.gameObject.SetActive(!unit);
        if (unit)
        {
            unlockText.text = string.Format(LeanLocalization.GetTranslationText("DicPanel/Unlock"), unitUnlock, unitTotal);
        }
        else
        {
            unlockText.text = string.Format(LeanLocalization.GetTranslationText("DicPanel/Unlock"), treasureUnlock, treasureTotal);
        }
    }

    protected override void OnClick(string btnName)
    {
        switch (btnName)
        {
            case "Unit":
                ShowPage(true);
                break;
            case "Treasure":
                ShowPage(false);
                break;
            case "CloseButton":
                // As the other dictionary pages: hidden under the load screen, the hub back after.
                Singleton<UIManager>.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay, (loadPanel) =>
                {
                    Hide();
                    loadPanel.Init(() =>
                    {
                        Singleton<UIManager>.Instance().ShowAllPanel(this);
                    }, 0.2f, 0.1f, 0.2f, 0f);
                }, false);
                break;
        }
    }
}
