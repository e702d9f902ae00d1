using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The bag beside the ship outside battle: a cell for each cannon and each support unit held
/// (dragged onto the ship to equip), the run's core panel and its bounty events. Its upgrade view
/// shows the unit under the pointer one level up, with its tip. While an encounter event runs the upgrade view
/// is put away.
/// </summary>
public class InventoryPanel : BasePanel, IHideIgnore
{
    /// <summary>The unit under the pointer, in the bag or on the ship.</summary>
    public static UnitData currentUnitData;

    public List<ItemCell> cannonCells = new List<ItemCell>();
    public List<ItemCell> supportCells = new List<ItemCell>();
    public CorePanel corePanel;
    public BountyEventPanel bountyEventPanel;
    /// <summary>Closes the upgrade view.</summary>
    public Button closeButton;

    private Transform cannonContent;
    private Transform supportContent;
    private GameObject upgradeView;
    private GameObject upgradeButton;
    private ItemCell upgradeCell;
    private ItemTipsPanel upgradeTips;

    protected override void Awake()
    {
        base.Awake();
        corePanel = GetController<CorePanel>("CorePanel");
        bountyEventPanel = GetController<BountyEventPanel>("BountyEventPanel");
        closeButton = GetController<Button>("CloseUpgrade");
        cannonContent = GetController<Transform>("CannonContent");
        supportContent = GetController<Transform>("SupportContent");
        upgradeView = GetController<Transform>("UpgradeView").gameObject;
        upgradeButton = GetController<Button>("Upgrade").gameObject;
        upgradeCell = GetController<ItemCell>("UpgradeCell");
        upgradeTips = GetController<ItemTipsPanel>("UpgradeTips");
        upgradeView.SetActive(false);
        Singleton<EventCenter>.Instance().AddEventListener(EventName.refreshInventory, RefreshInventory);
        Singleton<EventCenter>.Instance().AddEventListener<UnitData>(EventName.pointEnter, PointEnter);
        Singleton<EventCenter>.Instance().AddEventListener<UnitData>(EventName.pointExit, PointExit);
    }

    private void OnDestroy()
    {
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.refreshInventory, RefreshInventory);
        Singleton<EventCenter>.Instance().RemoveEventListener<UnitData>(EventName.pointEnter, PointEnter);
        Singleton<EventCenter>.Instance().RemoveEventListener<UnitData>(EventName.pointExit, PointExit);
    }

    public override void Show()
    {
        base.Show();
        corePanel.Show();
        bountyEventPanel.Show();
        RefreshInventory();
    }

    protected override void OnClick(string btnName)
    {
        switch (btnName)
        {
            case "Upgrade":
                OpenUpgrade();
                break;
            case "CloseUpgrade":
                upgradeView.SetActive(false);
                ClearUpgradeUnitData();
                break;
        }
    }

    private void RefreshInventory()
    {
        RefreshCannonInventory();
        RefreshCells(supportCells, Singleton<ItemManager>.Instance().itemSupports, supportContent);
    }

    public void RefreshCannonInventory()
    {
        RefreshCells(cannonCells, Singleton<ItemManager>.Instance().itemCannons, cannonContent);
    }

    /// <summary>One cell a unit, reusing the cells there are; the spare ones are hidden.</summary>
    private void RefreshCells(List<ItemCell> cells, List<ItemUnit> units, Transform content)
    {
        for (int i = 0; i < units.Count; i++)
        {
            if (i < cells.Count)
            {
                cells[i].gameObject.SetActive(true);
                cells[i].Refresh(units[i]);
            }
            else
            {
                ItemCell cell = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.itemCell).GetComponent<ItemCell>();
                cell.transform.SetParent(content, false);
                cell.transform.localScale = Vector3.one;
                cell.Init(units[i]);
                cells.Add(cell);
            }
        }
        for (int i = units.Count; i < cells.Count; i++)
        {
            cells[i].gameObject.SetActive(false);
        }
    }

    /// <summary>Opens the upgrade view.</summary>
    public void OpenUpgrade()
    {
        upgradeView.SetActive(true);
        ClearUpgradeUnitData();
    }

    /// <summary>Forgets the unit shown in the upgrade view.</summary>
    public void ClearUpgradeUnitData()
    {
        currentUnitData = null;
        upgradeCell.gameObject.SetActive(false);
        upgradeTips.Clear();
    }

    private void PointEnter(UnitData unitData)
    {
        currentUnitData = unitData;
        if (!upgradeView.activeSelf)
        {
            return;
        }
        UnitData upgraded = UnitData.CloneUp(unitData);
        upgradeCell.gameObject.SetActive(upgraded != null);
        upgradeTips.Clear();
        if (upgraded != null)
        {
            upgradeCell.Refresh(upgraded);
            upgradeTips.CreateTip(upgraded);
        }
    }

    private void PointExit(UnitData unitData)
    {
        if (currentUnitData == unitData)
        {
            ClearUpgradeUnitData();
        }
    }

    /// <summary>An encounter event began: the upgrade view goes until it ends.</summary>
    public void EventOn()
    {
        upgradeView.SetActive(false);
        ClearUpgradeUnitData();
        upgradeButton.SetActive(false);
    }

    /// <summary>The event is over: the upgrade view may open again, and a bounty event it finished is shown done.</summary>
    public void EventOff()
    {
        upgradeButton.SetActive(true);
        bountyEventPanel.RefreshBountyEventInventory();
    }
}
