using System.Collections.Generic;
using Tool.Database;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The hover tip: one ItemTips entry per thing described (a unit, a treasure, a talent, a plain
/// text…), stacked by the panel's vertical layout and set beside what was hovered. The entries are
/// the panel's direct children, so an entry that names another unit opens that unit's tip here too.
/// Hiding the panel drops its entries; the next hover builds its own.
/// </summary>
public class ItemTipsPanel : BasePanel
{
    public VerticalLayoutGroup vertical;
    /// <summary>What the tip describes; entries opened from inside an entry use it as well.</summary>
    public Transform target;

    private List<ItemTips> tips = new List<ItemTips>();
    private ShowDir showDir = ShowDir.left;
    private RectTransform rect;

    protected override void Awake()
    {
        base.Awake();
        rect = GetComponent<RectTransform>();
        vertical = GetComponent<VerticalLayoutGroup>();
    }

    public override void Show()
    {
        base.Show();
        OnShow();
    }

    public override void Hide()
    {
        base.Hide();
        Clear();
    }

    /// <summary>Lays the entries out again and keeps the panel on screen.</summary>
    public void OnShow()
    {
        LayoutRebuilder.ForceRebuildLayoutImmediate(rect);
        Singleton<UIManager>.Instance().UIAreaLimit(this);
    }

    /// <summary>Removes every entry.</summary>
    public void Clear()
    {
        foreach (ItemTips tip in tips)
        {
            if (tip != null)
            {
                // Off at once, as Destroy waits for the frame's end: a Show in the same frame must
                // not wake a dropped entry (its KeyWordBase would take the prompt from the new one).
                tip.gameObject.SetActive(false);
                Destroy(tip.gameObject);
            }
        }
        tips.Clear();
    }

    private ItemTips NewTip(string path, ShowDir showDir, Transform target)
    {
        this.showDir = showDir;
        if (target != null)
        {
            this.target = target;
        }
        ItemTips tip = Singleton<ResourcesManager>.Instance().Load<GameObject>(path).GetComponent<ItemTips>();
        tip.transform.SetParent(transform, false);
        tip.transform.localScale = Vector3.one;
        tip.Limit(showDir);
        tips.Add(tip);
        return tip;
    }

    /// <summary>The tip of a unit or treasure item.</summary>
    public void CreateTip(Item item, ShowDir showDir = ShowDir.left, Transform target = null)
    {
        NewTip(FilePath.itemTips, showDir, target).Refresh(item, showDir, Define.systemValue.showKeyWord);
    }

    /// <summary>The tip of a unit as it is, refits included.</summary>
    public void CreateTip(UnitData unitData, ShowDir showDir = ShowDir.left, Transform target = null)
    {
        NewTip(FilePath.itemTips, showDir, target).Refresh(unitData, showDir, Define.systemValue.showKeyWord);
    }

    /// <summary>The tip of a unit as the table gives it.</summary>
    public void CreateTip(DataShipUnit dataShipUnit, ShowDir showDir = ShowDir.left, Transform target = null)
    {
        NewTip(FilePath.itemTips, showDir, target).Refresh(dataShipUnit, showDir, Define.systemValue.showKeyWord);
    }

    public void CreateTip(DataTreasure dataTreasure, ShowDir showDir = ShowDir.left, Transform target = null)
    {
        NewTip(FilePath.itemTips, showDir, target).Refresh(dataTreasure, showDir, Define.systemValue.showKeyWord);
    }

    /// <summary>The keywords found in a text already shown beside the target.</summary>
    public void CreateTip(string rawDes, ShowDir showDir, Transform target = null)
    {
        NewTip(FilePath.itemTipsCommon, showDir, target).Refresh(rawDes, showDir);
    }

    /// <summary>A titled tip of two phrase keys.</summary>
    public void CreateTip(string titleKey, string desKey, ShowDir showDir, Transform target = null)
    {
        NewTip(FilePath.itemTipsCommon, showDir, target).Refresh(titleKey, desKey);
    }

    /// <summary>A titled tip of texts already translated.</summary>
    public void CreateTip(bool translated, string title, string des, ShowDir showDir, Transform target = null)
    {
        NewTip(FilePath.itemTipsCommon, showDir, target).Refresh(translated, title, des);
    }

    /// <summary>One tip for each unit or treasure among items.</summary>
    public void CreateTips(List<Item> items, ShowDir showDir, Transform target = null)
    {
        foreach (Item item in items)
        {
            if (item is ItemUnit || item is ItemTreasure)
            {
                CreateTip(item, showDir, target);
            }
        }
    }

    /// <summary>A talent's tip; random talents have their own frame.</summary>
    public void CreateTipTalent(DataTalent dataTalent, bool random, ShowDir showDir, Transform target = null)
    {
        NewTip(random ? FilePath.itemTipsTalentRandom : FilePath.itemTipsTalent, showDir, target).RefreshTalent(dataTalent, Color.white, showDir, Define.systemValue.showKeyWord, null);
    }

    public void CreateTipBattleEvent(DataBattleEvent dataBattleEvent, ShowDir showDir, Transform target = null)
    {
        NewTip(FilePath.itemTipsBattleEvent, showDir, target).RefreshBattleEvent(dataBattleEvent, showDir, Define.systemValue.showKeyWord);
    }

    /// <summary>An achievement's tip: its count reached out of the table's limit.</summary>
    public void CreateTipAchievement(AchievementData achievementData, ShowDir showDir, Transform target = null)
    {
        NewTip(FilePath.itemTipsAchievement, showDir, target).RefreshAchievement(achievementData, showDir, achievementData.GetCount(), achievementData.GetData().CountLimit);
    }

    /// <summary>Only the notes of the given keywords.</summary>
    public void CreateTipOnlyKeyWord(ShowDir showDir, Transform target, params DataKeyWord[] datas)
    {
        NewTip(FilePath.itemTipsCommon, showDir, target).RefreshKeyWord(showDir, datas);
    }

    /// <summary>
    /// Sets the panel beside the target at pos, on the side the tips open to: offset times half
    /// the target's size away from its centre (at pos itself without a target rect, or with none given).
    /// </summary>
    public void SetPos(Vector3 pos, RectTransform targetRect = null, float offset = 1f)
    {
        Vector3 half = Vector3.zero;
        if (targetRect != null)
        {
            Vector3[] corners = new Vector3[4];
            targetRect.GetWorldCorners(corners);
            half = (corners[2] - corners[0]) / 2f;
        }
        switch (showDir)
        {
            case ShowDir.left:
                pos.x -= half.x * offset;
                break;
            case ShowDir.right:
                pos.x += half.x * offset;
                break;
            case ShowDir.up:
                pos.y += half.y * offset;
                break;
            case ShowDir.down:
                pos.y -= half.y * offset;
                break;
        }
        transform.position = pos;
        OnShow();
    }
}
