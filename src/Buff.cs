using UnityEngine;

/// <summary>
/// A state carried by one ship unit (ShipUnitController.buffs), shown as an icon under the unit.
/// It is a BattleSkill, so each hook interface a buff implements is subscribed on the EventCenter
/// while the buff is on its unit. count, countLimit, num and once each have a preview twin: the
/// twins are reset to the committed values when a preview starts and after it ends, and the
/// preview hooks work on the twins only.
/// </summary>
public class Buff : BattleSkill
{
    public ShipUnitController shipUnitController;

    public DynamicValue<int> count = new DynamicValue<int>(0);
    public DynamicValue<int> countPreview = new DynamicValue<int>(0);
    public DynamicValue<int> countLimit = new DynamicValue<int>(0);
    public DynamicValue<int> countLimitPreview = new DynamicValue<int>(0);

    /// <summary>
    /// The key of the buff's keyword (DataKeyWord.KeyWord), shown in the unit's tips.
    /// </summary>
    public string keyWordString;
    /// <summary>
    /// Whether the icon shows count as a number. Set before the icon is created.
    /// </summary>
    public bool showNum = true;
    public ExhibitController exhibitController;

    /// <summary>
    /// Set once Init has filled the data, so adding the same buff again keeps its values and
    /// callbacks.
    /// </summary>
    protected bool inited;

    /// <summary>
    /// Whether the hooks are subscribed: from Init or InitPreview until Remove or RemovePreview.
    /// </summary>
    private bool listening;

    #region Init

    /// <summary>
    /// Puts the buff on a unit for real. The hooks are subscribed before the data is filled, so
    /// pairing the preview twins does not run the callbacks InitData and InitDataPreview attach.
    /// Both live and preview data are filled, so later previews find their callbacks in place.
    /// </summary>
    public virtual void Init(ShipUnitController shipUnitController)
    {
        SetOwner(shipUnitController);
        if (!listening)
        {
            InitBattleSkill();
        }
        if (!inited)
        {
            InitData();
            InitDataPreview();
            inited = true;
        }
    }

    /// <summary>
    /// Puts the buff on a unit for the running preview only: just the preview data is filled.
    /// The unit removes it again when the preview ends.
    /// </summary>
    public virtual void InitPreview(ShipUnitController shipUnitController)
    {
        SetOwner(shipUnitController);
        if (!listening)
        {
            InitBattleSkill();
        }
        InitDataPreview();
    }

    private void SetOwner(ShipUnitController shipUnitController)
    {
        this.shipUnitController = shipUnitController;
        shipData = shipUnitController.shipController.shipData;
        shipController = shipUnitController.shipController as ShipController;
        isPlayer = shipUnitController.shipController.playerflag;
    }

    /// <summary>
    /// The icon follows count and countLimit.
    /// </summary>
    protected virtual void InitData()
    {
        count.callback += SetNum;
        countLimit.callback += SetNum;
    }

    protected virtual void InitDataPreview()
    {
        countPreview.callback += SetNumPreview;
        countLimitPreview.callback += SetNumPreview;
    }

    public override void InitBattleSkill()
    {
        base.InitBattleSkill();
        SignInDynamicValuePair(count, countPreview);
        SignInDynamicValuePair(countLimit, countLimitPreview);
        EventCenter.Instance().AddEventListener<ShipUnitController>(EventName.previewStart, PreviewStartHandle);
        EventCenter.Instance().AddEventListener(EventName.previewEndOver, PreviewEndOver);
        listening = true;
    }

    protected override void RemoveBattleSkill()
    {
        base.RemoveBattleSkill();
        EventCenter.Instance().RemoveEventListener<ShipUnitController>(EventName.previewStart, PreviewStartHandle);
        EventCenter.Instance().RemoveEventListener(EventName.previewEndOver, PreviewEndOver);
        listening = false;
    }

    #endregion

    #region Remove

    /// <summary>
    /// Takes the buff off its unit: the hooks are unsubscribed and the icon destroyed.
    /// </summary>
    public virtual void Remove()
    {
        if (listening)
        {
            RemoveBattleSkill();
        }
        if (exhibitController != null)
        {
            exhibitController.Hide();
            exhibitController.DestroySelf();
            exhibitController = null;
        }
        shipUnitController.buffs.Remove(this);
    }

    /// <summary>
    /// Takes the buff off for the running preview only. A buff the preview added goes for good;
    /// any other is set aside in buffRemovePreviews, silent and hidden, and the unit adds it back
    /// (Init) when the preview ends.
    /// </summary>
    public virtual void RemovePreview()
    {
        if (shipUnitController.buffAddPreviews.Contains(this))
        {
            Remove();
            return;
        }
        if (shipUnitController.buffs.Remove(this) && !shipUnitController.buffRemovePreviews.Contains(this))
        {
            shipUnitController.buffRemovePreviews.Add(this);
        }
        if (listening)
        {
            RemoveBattleSkill();
        }
        if (exhibitController != null)
        {
            exhibitController.Hide();
        }
    }

    #endregion

    #region Exhibit

    /// <summary>
    /// Each buff shows its own icon through CreateExhibitControllerHandle; the base has none.
    /// </summary>
    public virtual void CreateExhibitController()
    {
    }

    /// <summary>
    /// Makes the icon under the unit the first time and reuses it afterwards, so calling this again
    /// (a re-added buff, a copied unit) only sets the sprite and shows it.
    /// </summary>
    protected void CreateExhibitControllerHandle(Sprite sprite)
    {
        if (exhibitController == null)
        {
            GameObject obj = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.exhibit);
            obj.transform.SetParent(shipUnitController.shipUnitVisual.exhibitContent, false);
            exhibitController = obj.GetComponent<ExhibitController>();
        }
        exhibitController.Init(this, sprite, shipUnitController.shipUnitVisual);
        exhibitController.Show();
    }

    /// <summary>
    /// Shows the committed or the preview number, whichever is current.
    /// </summary>
    public virtual void RefreshNum()
    {
        if (Singleton<PreviewManager>.Instance().isPreviewing)
        {
            SetNumPreview();
        }
        else
        {
            SetNum();
        }
    }

    protected virtual void SetNum()
    {
        if (exhibitController != null && showNum)
        {
            exhibitController.SetNum(count.Value);
        }
    }

    protected virtual void SetNumPreview()
    {
        if (exhibitController != null && showNum)
        {
            exhibitController.SetNumPreview(countPreview.Value);
        }
    }

    #endregion

    #region Preview

    private void PreviewStartHandle(ShipUnitController target)
    {
        PreviewStart();
    }

    /// <summary>
    /// Runs when a preview starts, after the preview twins were reset to the committed values.
    /// </summary>
    protected virtual void PreviewStart()
    {
    }

    /// <summary>
    /// Runs once a preview is over and the twins hold the committed values again: the icon goes
    /// back to the committed number.
    /// </summary>
    protected virtual void PreviewEndOver()
    {
        RefreshNum();
    }

    #endregion

    /// <summary>
    /// Takes the values of another buff of the same kind (a unit copied or replaced in battle)
    /// without running their callbacks; the caller refreshes the icon after.
    /// </summary>
    public virtual void CopyValue(Buff src)
    {
        count.SetValueNoCallBack(src.count.Value);
        countPreview.SetValueNoCallBack(src.countPreview.Value);
        countLimit.SetValueNoCallBack(src.countLimit.Value);
        countLimitPreview.SetValueNoCallBack(src.countLimitPreview.Value);
        num.SetValueNoCallBack(src.num.Value);
        numPreview.SetValueNoCallBack(src.numPreview.Value);
        once.SetValueNoCallBack(src.once.Value);
        oncePreview.SetValueNoCallBack(src.oncePreview.Value);
    }

    /// <summary>
    /// A property of the unit's data row (DataShipUnit.Propertys), 0 when the row lacks it.
    /// </summary>
    protected int GetProperty(string key)
    {
        var data = shipUnitController.skill.dataShipUnit;
        if (data.Propertys.ContainsKey(key))
        {
            return data.Propertys[key];
        }
        return 0;
    }
}
