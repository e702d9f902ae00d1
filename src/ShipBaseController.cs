/*
 * Base MonoBehaviour for a ship. InitController binds the ShipData, prepares its battle state and
 * grid, places the grid at this transform plus the data's origin offset, and finds the Body child.
 * The protected effect methods each ignore calls for other ShipData. Gains spawn VFX, a sound and
 * floating text near a jittered point by the ship; losses flash the matching BannerPanel element.
 * GetShipCellObj gathers the objects placed in grid cells.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class ShipBaseController : MonoBehaviour
{
    public ShipData shipData;//载体数据
    public List<ShipUnitController> shipUnitControllers = new List<ShipUnitController>();//里面的每个单元
    public bool playerflag = true;
    public Canvas shipCanvas;
    public Transform body;
    /// <summary>
    /// Must run before any effect method: the grid has to exist before it is positioned, and
    /// DamageEffect shakes the body found here.
    /// </summary>
    public virtual void InitController(ShipData shipData)
    {
        this.shipData = shipData;
        shipCanvas = GetComponentInChildren<Canvas>();
        shipData.InitOnBattle();
        shipData.InitGrid(1f);
        shipData.grid.SetGridWorldPosition(transform.position + shipData.GetOrigionOffset());

        body = transform.Find("Body");
        
    }

    public bool isDead;//载体死亡标识
    protected bool dying;
    public virtual void SetShipVisual()
    {

    }

    /// <summary>
    /// Subclasses that override this should call the base method so the tips panel is still hidden.
    /// </summary>
    protected virtual void OnDestroy()
    {
        UIManager.Instance().HidePanel(FilePath.shipTipsPanel);
    }

    public List<GameObject> GetShipCellObj()
    {
        List<GameObject> result = new List<GameObject>();
        // Cells without an obj are skipped, so the result can be shorter than the number of cells.
        shipData.grid.TraversalGridContent((ShipCell _shipCell) =>
        {
            if (_shipCell.obj != null)
            {
                result.Add(_shipCell.obj);
            }
        });
        return result;
    }


    protected void HealEffect(ShipData shipData, int offset)
    {
        // Returns early unless the call concerns this controller's own ShipData; the same guard
        // opens every effect method below.
        if(shipData != this.shipData)
        {
            return;
        }
        Vector3 vector = GetCenterByRandomRange(this.transform.position);
        UIManager.Instance().VFXUIEffect("UI_AddHP", vector, 2f);
        AudioManager.Instance().PlaySound(FilePath.sound + "Repair/Repair", false, null, true);
        UIManager.Instance().CreateFlow(Lean.Localization.LeanLocalization.GetTranslationText("Property/HP", null, true) + "+" + offset.ToString(), FilePath.healFlow, vector, Vector3.up, 2.25f, 1.5f, 0.75f, Ease.OutQuart);
    }
    protected void DamageEffect(ShipData shipData, int offset)
    {
        if (shipData != this.shipData)
        {
            return;
        }

        // Damage visuals are skipped while there is no wanted process or it is not yet inited.
        if(WantedManager.Instance().wantedProcess == null)
        {
            return;
        }
        if (!WantedManager.Instance().wantedProcess.inited)
        {
            return;
        }


        // Shakes the body for 0.3 s with strength 0.2 and 20 vibrations. On completion it resets
        // localPosition to zero so the body ends back at its rest position.
        body.DOShakePosition(0.3f, 0.2f, 20, 90f, false, true, ShakeRandomnessMode.Full).OnComplete(() =>
        {
            body.transform.localPosition = Vector3.zero;
        });


        Vector3 vector = GetCenterByRandomRange(this.transform.position);
        UIManager.Instance().VFXUIEffect("UI_Explosion", vector, 3f, "Laser_Explosion");
        AudioManager.Instance().PlaySound(FilePath.sound + "Damage/Damage", false, null, false);
        // The offset is negated for display: an offset of 5 shows as "-5".
        UIManager.Instance().CreateFlow((-1 * offset).ToString(), FilePath.damageFlow, vector, Vector3.up, 2.25f, 1.5f, 0.75f, Ease.OutQuart);
        UIManager.Instance().ShowPanel<HitPanel>(FilePath.hitPanel, UI_Layer.System, delegate (HitPanel panel)
        {
            panel.Init(RareColor.hitColor, 1f, 0.5f);

        }, false);
    }

    protected void ShieldAddEffect(ShipData shipData, int offset)
    {
        if (shipData != this.shipData)
        {
            return;
        }

        Vector3 vector = GetCenterByRandomRange(this.transform.position);
        UIManager.Instance().VFXUIEffect("UI_AddShield", vector, 2f);
        AudioManager.Instance().PlaySound(FilePath.sound + "Repair/Repair", false, null, true);
        UIManager.Instance().CreateFlow(Lean.Localization.LeanLocalization.GetTranslationText("Property/Shield", null, true) + "+" + offset.ToString(), FilePath.shieldFlow, vector, Vector3.up, 2.25f, 1.5f, 0.75f, Ease.OutQuart);
    }
    protected void ShieldSubEffect(ShipData shipData, int offset)
    {
        if (shipData != this.shipData)
        {
            return;
        }

        // Loss effects play at the banner slot's screen position, with z flattened to 0.
        BannerPanelShieldSlot shieldSlot = UIManager.Instance().GetPanel<BannerPanel>(FilePath.bannerPanel).shieldSlot;
        if (shieldSlot != null)
        {
            Vector3 vector = shieldSlot.transform.position;
            vector = new Vector3(vector.x, vector.y, 0);
            UIManager.Instance().VFXUIEffect("UI_LoseShield", vector, 3f);
        }
    }

    protected void ExchangeAddEffect(ShipData shipData, int offset)
    {
        if (shipData != this.shipData)
        {
            return;
        }

        Vector3 vector = GetCenterByRandomRange(this.transform.position);
        UIManager.Instance().VFXUIEffect("UI_AddExchange", vector, 2f);
        AudioManager.Instance().PlaySound(FilePath.sound + "Repair/Repair", false, null, true);
        UIManager.Instance().CreateFlow(Lean.Localization.LeanLocalization.GetTranslationText("Property/Exchange", null, true) + "+" + offset.ToString(), FilePath.exchangeFlow, vector, Vector3.up, 2.25f, 1.5f, 0.75f, Ease.OutQuart);
    }
    protected void ExchangeSubEffect(ShipData shipData, int offset)
    {
        if (shipData != this.shipData)
        {
            return;
        }

        BannerPanelExchangeSlot exchangeSlot = UIManager.Instance().GetPanel<BannerPanel>(FilePath.bannerPanel).exchangeSlot;
        if (exchangeSlot != null)
        {
            Vector3 vector = exchangeSlot.transform.position;
            vector = new Vector3(vector.x, vector.y, 0);
            UIManager.Instance().VFXUIEffect("UI_LoseExchange", vector, 3f);
        }
    }

    protected void ColorSlotAddEffect(ShipData shipData, int rare, int offset)
    {
        if (shipData != this.shipData)
        {
            return;
        }

        Vector3 vector = GetCenterByRandomRange(this.transform.position);
        UIManager.Instance().VFXUIEffect("UI_AddColorSlot_" + rare.ToString(), vector, 2f);
        AudioManager.Instance().PlaySound(FilePath.sound + "Repair/Repair", false, null, true);
        UIManager.Instance().CreateFlow(Lean.Localization.LeanLocalization.GetTranslationText("Property/ColorSlot_" + rare, null, true) + "+" + offset.ToString(), FilePath.colorSlotFlow_ + rare.ToString(), vector, Vector3.up, 2.25f, 1.5f, 0.75f, Ease.OutQuart);
        // A gain also flashes the banner colour image for the same rarity.
        ColorSlotSubEffect(shipData, rare, offset);
    }
    protected void ColorSlotSubEffect(ShipData shipData, int rare, int offset)
    {
        if (shipData != this.shipData)
        {
            return;
        }

        BannerPanelColorSlotListSlot exchangeSlot = UIManager.Instance().GetPanel<BannerPanel>(FilePath.bannerPanel).colorSlot;
        if (exchangeSlot != null)
        {
            // Only rarity values 1, 2 and 3 have an image to flash; any other value shows nothing
            // here.
            if (rare == 1)
            {
                UIManager.Instance().ImageEffect(exchangeSlot.image_1, exchangeSlot.image_1.GetComponent<SelectableExtraImageProperty>().hoverColor, 2.5f, 0.5f);
            }
            if (rare == 2)
            {
                UIManager.Instance().ImageEffect(exchangeSlot.image_2, exchangeSlot.image_2.GetComponent<SelectableExtraImageProperty>().hoverColor, 2.5f, 0.5f);
            }
            if (rare == 3)
            {
                UIManager.Instance().ImageEffect(exchangeSlot.image_3, exchangeSlot.image_3.GetComponent<SelectableExtraImageProperty>().hoverColor, 2.5f, 0.5f);
            }
        }
    }

    protected void MoveChangeEffect(ShipData shipData, int offset)
    {
        if (shipData != this.shipData)
        {
            return;
        }
        // Negative offsets play the loss effect at the banner move image. Zero or more counts as a
        // gain, so 0 shows "+0".
        if (offset < 0)
        {
            Vector3 vector = UIManager.Instance().GetPanel<BannerPanel>(FilePath.bannerPanel).moveImage.transform.position;
            vector = new Vector3(vector.x, vector.y, 0);
            UIManager.Instance().VFXUIEffect("UI_LoseMove", vector, 3f);
        }
        else if (offset >= 0)
        {
            Vector3 vector = GetCenterByRandomRange(this.transform.position);
            UIManager.Instance().VFXUIEffect("UI_AddMove", vector, 2f);
            AudioManager.Instance().PlaySound(FilePath.sound + "Fuel/Fuel_Get", false, null, true);
            UIManager.Instance().CreateFlow(Lean.Localization.LeanLocalization.GetTranslationText("Property/Move", null, true) + "+" + offset.ToString(), FilePath.moveFlow, vector, Vector3.up, 2.25f, 1.5f, 0.75f, Ease.OutQuart);
        }
    }


    /// <summary>
    /// Starts from the ship position plus half a cell, then adds two independent random offsets
    /// between -range and range to x and y. With the default 0.5, the point lands within half a
    /// unit of that center on each axis.
    /// </summary>
    protected Vector3 GetCenterByRandomRange(Vector3 shipControllerPos, float range = 0.5f)
    {
        Vector3 vector = shipControllerPos + Define.halfCell;

        float offY = Utils.UtilsClass.SystemRandom(-range, range);
        float offX = Utils.UtilsClass.SystemRandom(-range, range);
        return vector + new Vector3(offY, offX, 0);
    }
}
