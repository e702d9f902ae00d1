using System;
using UnityEngine;

/// <summary>
/// The tip of a unit hovered on a ship in battle: the unit's description as it stands, opened
/// from targetPos towards showDir. Skills hear of it (shipTipsHover) before it is placed, so one
/// can turn it away from what it would cover.
/// </summary>
public class ShipTipsPanel : BasePanel
{
    [NonSerialized]
    public ShipUnitController shipUnitController;
    [NonSerialized]
    public ShowDir showDir = ShowDir.up;
    /// <summary>The world point the tip opens from.</summary>
    [NonSerialized]
    public Vector3 targetPos;

    private ItemTips tips;
    private RectTransform rect;

    protected override void Awake()
    {
        base.Awake();
        rect = GetComponent<RectTransform>();
    }

    public override void Show()
    {
        base.Show();
        ClearTips();
        // A hover that moved on before the panel opened hid it and left no unit: nothing to show.
        if (shipUnitController == null)
        {
            HideImmediately();
            return;
        }
        Singleton<EventCenter>.Instance().EventTrigger(EventName.shipTipsHover, shipUnitController, this);
        tips = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.itemTips).GetComponent<ItemTips>();
        tips.transform.SetParent(transform, false);
        tips.transform.localScale = Vector3.one;
        tips.Limit(showDir);
        tips.Refresh(shipUnitController.unitData, showDir, Define.systemValue.showKeyWord);
        tips.transform.localPosition = Vector3.zero;
        rect.pivot = showDir == ShowDir.down ? new Vector2(0.5f, 1f) : new Vector2(0.5f, 0f);
        transform.position = targetPos;
        Singleton<UIManager>.Instance().UIAreaLimit(this);
    }

    public override void Hide()
    {
        base.Hide();
        ClearTips();
        shipUnitController = null;
        showDir = ShowDir.up;
    }

    private void ClearTips()
    {
        if (tips != null)
        {
            Destroy(tips.gameObject);
            tips = null;
        }
    }
}
