using System;
using System.Collections.Generic;
using Tool.Database;
using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// Offers units, treasures or talents to pick from. Each pick is handed over at once (to
/// ItemManager, or to the pilot for a talent) and its cell goes; the panel closes when num picks
/// (plus times more) are made or nothing is left, or on Skip when skipping is allowed, and tells
/// endCallback whether anything was picked. Several can be open at once (ShowPanelForceNew), so
/// each destroys itself when done.
/// </summary>
public class ChoicePanel : BasePanel
{
    public List<RewardBaseCell> rewardCells = new List<RewardBaseCell>();
    /// <summary>Picks allowed beyond num (the pick-them-all treasures and talents set it).</summary>
    public int times;

    private int num;
    private int picked;
    private bool canSkip;
    private bool backIsCancel;
    private Action<Item> clickCallback;
    private Action<bool> endCallback;
    private Transform content;

    protected override void Awake()
    {
        base.Awake();
        content = GetController<Transform>("Content");
    }

    /// <summary>
    /// Offers items, num of them to pick. Skipping (the Skip button or the back key) needs both
    /// canSkip and backIsCancel.
    /// </summary>
    public void Init<T>(List<T> items, int num, Action<Item> clickCallback, Action<bool> endCallback, bool canSkip, bool backIsCancel) where T : Item
    {
        this.num = num;
        this.clickCallback = clickCallback;
        this.endCallback = endCallback;
        this.canSkip = canSkip;
        this.backIsCancel = backIsCancel;
        picked = 0;
        times = 0;
        GetController<ButtonExtension>("Skip").gameObject.SetActive(canSkip && backIsCancel);
        foreach (T item in items)
        {
            RewardBaseCell cell = CreateCell(item);
            cell.Init(item, () => Pick(cell));
            rewardCells.Add(cell);
        }
        if (items.Count > 0 && ((items[0] is ItemUnit && Define.defineValue.chooseUnitAll) || (items[0] is ItemTreasure && Define.defineValue.chooseTreasureAll)))
        {
            times = items.Count - 1;
        }
    }

    /// <summary>The saved unit choice of an event, picked baseTimes times.</summary>
    public void InitUnitChoiceSave(ChoiceProcess choiceProcess, Action<Item> clickCallback, Action<bool> endCallback, bool canSkip, bool backIsCancel)
    {
        List<ItemUnit> items = new List<ItemUnit>();
        foreach (UnitData unitData in choiceProcess.units)
        {
            items.Add(new ItemUnit(unitData, ItemType.ShipUnit));
        }
        Init(items, choiceProcess.baseTimes, clickCallback, endCallback, canSkip, backIsCancel);
    }

    /// <summary>The saved treasure choice of an event, picked baseTimes times.</summary>
    public void InitTreasureChoiceSave(ChoiceProcess choiceProcess, Action<Item> clickCallback, Action<bool> endCallback, bool canSkip, bool backIsCancel)
    {
        List<ItemTreasure> items = new List<ItemTreasure>();
        foreach (int id in choiceProcess.treasures)
        {
            items.Add(new ItemTreasure(id, ItemType.Treasure));
        }
        Init(items, choiceProcess.baseTimes, clickCallback, endCallback, canSkip, backIsCancel);
    }

    private RewardBaseCell CreateCell(Item item)
    {
        RewardBaseCell cell;
        if (item is ItemUnit)
        {
            cell = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.itemCell).AddComponent<RewardUnitCell>();
        }
        else if (item is ItemTalent)
        {
            cell = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.itemTalentCell).AddComponent<RewardTalentCell>();
        }
        else
        {
            cell = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.itemTreasureCell).AddComponent<RewardTreasureCell>();
        }
        cell.transform.SetParent(content, false);
        cell.transform.localScale = Vector3.one;
        return cell;
    }

    private void Pick(RewardBaseCell cell)
    {
        Item item = cell.item;
        if (item is ItemUnit unit)
        {
            Singleton<ItemManager>.Instance().AddItem(unit);
        }
        else if (item is ItemTreasure treasure)
        {
            Singleton<ItemManager>.Instance().AddTreasure(treasure);
        }
        else if (item is ItemTalent talent)
        {
            Singleton<ShipDatasManager>.Instance().currentPilotData.AddTalent(talent.dataTalent.ID);
        }
        clickCallback?.Invoke(item);
        picked++;
        rewardCells.Remove(cell);
        Destroy(cell.gameObject);
        if (picked >= num + times || rewardCells.Count == 0)
        {
            End(true);
        }
    }

    protected override void OnClick(string btnName)
    {
        if (btnName == "Skip" && canSkip)
        {
            End(picked > 0);
        }
    }

    public override void Show()
    {
        base.Show();
        Singleton<UIManager>.Instance().input.actions["Cancel"].performed += Cancel;
    }

    public override void Hide()
    {
        base.Hide();
        Singleton<UIManager>.Instance().input.actions["Cancel"].performed -= Cancel;
    }

    private void Cancel(InputAction.CallbackContext context)
    {
        if (backIsCancel && canSkip)
        {
            End(picked > 0);
        }
    }

    private void End(bool chosen)
    {
        Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
        Hide();
        Destroy(gameObject);
        Singleton<SaveManager>.Instance().Save();
        endCallback?.Invoke(chosen);
    }
}
