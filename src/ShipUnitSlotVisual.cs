/*
 * Draws one ship-unit slot: a background sprite tinted by the slot's rarity, a number showing the
 * loaded or previewed power value, and an optional disturb overlay. Init binds the component to a
 * ShipUnitSlot and its ShipUnitVisual and subscribes to two preview events, and Refresh rebinds it
 * to another slot or hides it. Each frame Update runs UpdateSlot, which picks plain, loaded,
 * preview or lit colouring, then UpdateSlotText, which writes the number. While a PowerController
 * is being dragged, the background is lit only if the slot passes three load checks. OnLoad and
 * OnClear spawn pooled effects at the slot position, while RefreshDisturb is not run by Update and
 * has to be called to update the overlay.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Linq;
using TMPro;
using UnityEngine.Events;

public class ShipUnitSlotVisual : MonoBehaviour
{
    public ShipUnitSlot slot;
    public TextMeshProUGUI textMesh;
    public SpriteRenderer background;
    public SpriteRenderer disturb;
    
    /// <summary>
    /// The background's own material, captured in Init and restored by every colouring path except
    /// SetColorLight, which swaps in hdrLit.
    /// </summary>
    private Material lit;
    private Material hdrLit;
    
    private ShipUnitVisual shipUnitVisual;

    /// <summary>
    /// The five static text materials are shared by all instances and loaded by the first Awake
    /// that finds each one null; SetLoadSlotNumColorByRare picks among them by power colour flag.
    /// </summary>
    public static Material singleColorMaterial;
    
    public static Material blueWhiteMaterial;

    public static Material purpleWhiteMaterial;

    public static Material purpleBlueMaterial;

    public static Material purpleBlueWhiteMaterial;

    private Tween tween;
    /// <summary>
    /// Set once SetColorLight has lit the slot during a drag; while true, UpdateSlot skips the load
    /// checks. SetColor, SetLoadedColor and SetLoadedColorPreview clear it.
    /// </summary>
    public bool highlight;
    /// <summary>
    /// When true, UpdateSlot returns early and the colours stay as they are, but UpdateSlotText
    /// still runs from Update.
    /// </summary>
    public bool off;
    /// <summary>
    /// Last power value written to textMesh, or -1 after the empty string was shown, so the text is
    /// only reassigned when the value changes.
    /// </summary>
    private int last;
    /// <summary>
    /// Rarity seen at the last recheck; a difference from slot.rare forces UpdateSlot to reset and
    /// recheck the colouring.
    /// </summary>
    private int localRare;
    /// <summary>
    /// Snapshot of the static PowerController.draggingPowerController from the last recheck,
    /// compared each frame to notice a drag starting, ending or switching object.
    /// </summary>
    private PowerController draggingPowerController;

    private void Awake()
    {
        if (singleColorMaterial == null)
        {
            singleColorMaterial = Materials.GetMaterial("Font/SourceHanSansCN-Normal0 SlotNumText Material");
        }

        if (blueWhiteMaterial == null)
        {
            blueWhiteMaterial = Materials.GetMaterial(
                "Font/SourceHanSansCN-Normal0 SlotNumText_BlueWhite Material");
        }

        if (purpleWhiteMaterial == null)
        {
            purpleWhiteMaterial = Materials.GetMaterial(
                "Font/SourceHanSansCN-Normal0 SlotNumText_PurpleWhite Material");
        }

        if (purpleBlueMaterial == null)
        {
            purpleBlueMaterial = Materials.GetMaterial(
                "Font/SourceHanSansCN-Normal0 SlotNumText_PurpleBlue Material");
        }

        if (purpleBlueWhiteMaterial == null)
        {
            purpleBlueWhiteMaterial = Materials.GetMaterial(
                "Font/SourceHanSansCN-Normal0 SlotNumText_PurpleBlueWhite Material");
        }
    }

    /// <summary>
    /// Order matters: slot must be set before SetColor, which returns on a null slot, and lit must
    /// be captured first because SetColor assigns it back to the background. The two listeners
    /// added here are removed in OnDestroy.
    /// </summary>
    public void Init(ShipUnitSlot slot, ShipUnitVisual shipUnitVisual)
    {
        this.slot = slot;
        slot.slotVisual = this;
        lit = background.material;
        hdrLit = Materials.GetMaterial(FilePath.hdrPowerIntensity);
        SetColor();
        this.shipUnitVisual = shipUnitVisual;
        // Player-side slots mirror the background; RefreshDisturb copies this flipX onto the
        // overlay.
        if (shipUnitVisual.isPlayer)
        {
            background.flipX = true;
        }

        localRare = slot.rare;
        Singleton<EventCenter>.Instance()
            .AddEventListener<ShipUnitController>(EventName.previewEndPrePre,PreviewEndPre);
        Singleton<EventCenter>.Instance().AddEventListener(EventName.previewEndOver,PreviewEndOver);
    }

    public void Refresh(ShipUnitSlot slot)
    {
        if (slot!=null)
        {
            if (gameObject!=null)
            {
                gameObject.SetActive(true);
            }

       
            // A different slot object drops the old highlight and drag snapshot so UpdateSlot
            // recomputes colouring for the new slot.
            if (slot!=this.slot)
            {
                highlight = false;
                draggingPowerController = null;
            }

            this.slot = slot;
            this.slot.slotVisual = this;
            // Applies colours at once instead of waiting for the next Update; UpdateSlot returns
            // on an inactive object, which is why the object is activated first.
            UpdateSlot();
        }
        else
        {
            
            // With no slot the object is deactivated, and Unity does not call Update on inactive
            // objects; UpdateSlot and UpdateSlotText also return on a null slot.
            this.slot = null;
            if (gameObject!=null)
            {
                gameObject.SetActive(false);
            }
      
         
        }

     
    }
    
    /// <summary>
    /// Handles previewEndPrePre by discarding the slot's preview power and preview empty list, then
    /// calling slot.OnUpdater; the target argument is not used.
    /// </summary>
    private void PreviewEndPre(ShipUnitController target)
    {
        if (slot!=null)
        {
            slot.powerDataPreview = null;
            slot.emptyDatasPreview.Clear();
            slot.OnUpdater();
        }
    }
    
    /// <summary>
    /// Drops a highlight set during a drag, so the next UpdateSlot sees a mismatch against any
    /// ongoing drag and reruns the checks.
    /// </summary>
    private void PreviewEndOver()
    {
        if (highlight && draggingPowerController)
        {
            highlight = false;
            draggingPowerController = null;
        }
    }

    /// <summary>
    /// Kills any running text tween and removes the same two listeners Init added.
    /// </summary>
    private void OnDestroy()
    {
        if (tween != null)
        {
            tween.Kill();
        }

        Singleton<EventCenter>.Instance()
            .RemoveEventListener<ShipUnitController>(EventName.previewEndPrePre, PreviewEndPre);
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.previewEndOver, PreviewEndOver);
    }

    /// <summary>
    /// Unloaded look: rarity-based unload colour on the plain material, highlight cleared. Does
    /// nothing without a slot.
    /// </summary>
    public void SetColor()
    {
        if (slot==null)
        { 
            return;
        }
        background.color = RareColor.GetUnloadSlotColorByRare(slot.rare );
        background.material = lit;
        highlight = false;
    }

    /// <summary>
    /// Lit look for a valid drop target: load colour with the HDR material. The text is not
    /// touched, and it relies on the caller having a non-null slot.
    /// </summary>
    public void SetColorLight()
    {
        background.color =
            RareColor.GetLoadSlotColorByRare(slot.rare );
        background.material = hdrLit;
    }

    /// <summary>
    /// Loaded look, with the number coloured from slot.powerData; SetLoadedColorPreview below does
    /// the same from slot.powerDataPreview.
    /// </summary>
    public void SetLoadedColor()
    {
        background.color =
            RareColor.GetLoadSlotColorByRare(slot.rare );
        SetLoadSlotNumColorByRare(textMesh, slot.powerData );
        background.material = lit;
        highlight = false;
    }

    public void SetLoadedColorPreview()
    {
        background.color =
            RareColor.GetLoadSlotColorByRare(slot.rare );
        SetLoadSlotNumColorByRare(textMesh, slot.powerDataPreview );
        background.material = lit;
        highlight = false;
    }

    /// <summary>
    /// Starts the text pop-in tween and keeps it so OnDestroy can kill it, then spawns a load
    /// effect by flag: Blue and BlueWhite use the blue effect, every Purple combination uses the
    /// purple one, and White or any other flag uses the white one. Each effect is moved to this
    /// slot when the pool hands it over.
    /// </summary>
    public void OnLoad(PowerColors powerColors)
    {
        if (textMesh != null)
        {
            tween = Singleton<UIManager>.Instance().TextEffectIn(textMesh.gameObject, 4, 0.25f);
        }
        
        switch (powerColors.GetPowerColorsFlag())
        {
            case PowerColorsFlag.White:
            {
                Singleton<PoolManager>.Instance().LoadGameObject(FilePath.slotLoadWhite, delegate(GameObject obj)
                {
                        obj.transform.position = transform.position;
                });
                break;
            }
            
            case PowerColorsFlag.Blue:
            case PowerColorsFlag.BlueWhite:
            {
                Singleton<PoolManager>.Instance().LoadGameObject(FilePath.slotLoadBlue, delegate(GameObject obj)
                {
                        obj.transform.position = transform.position;
                });
                break;
            }
            case PowerColorsFlag.Purple:
            case PowerColorsFlag.PurpleWhite:
            case PowerColorsFlag.PurpleBlue:
            case PowerColorsFlag.PurpleBlueWhite:
            {
                Singleton<PoolManager>.Instance().LoadGameObject(FilePath.slotLoadPurple, delegate(GameObject obj)
                {
                        obj.transform.position = transform.position;
                });
                break;
            }
            default:
                Singleton<PoolManager>.Instance().LoadGameObject(FilePath.slotLoadWhite, delegate(GameObject obj)
                {
                       obj.transform.position = transform.position;
                });
                break;
           
        }
    }
    
    /// <summary>
    /// Spawns a clear effect for a single PowerColor: White, Blue and Purple each have their own,
    /// and any other value falls back to white. Each callback skips a null object.
    /// </summary>
    public void OnClear(PowerColor powerColor)
    {
        if (transform==null)
        {
            Debug.LogError("transform is null");
            return;
        }
        switch (powerColor)
        {
            case PowerColor.White:
            {
                Singleton<PoolManager>.Instance().LoadGameObject(FilePath.slotClearWhite, delegate(GameObject obj)
                {
                    if (obj!=null)
                    {
                        obj.transform.position = transform.position;
                    }
                   
                });
                break;
            }
            
            case PowerColor.Blue:
            {
                Singleton<PoolManager>.Instance().LoadGameObject(FilePath.slotClearBlue, delegate(GameObject obj)
                {
                    if (obj!=null)
                    {
                        obj.transform.position = transform.position;
                    }
                   
                });
                break;
            }
            case PowerColor.Purple:
            {
                Singleton<PoolManager>.Instance().LoadGameObject(FilePath.slotClearPurple, delegate(GameObject obj)
                {
                    if (obj!=null)
                    {
                        obj.transform.position = transform.position;
                    }
                });
                break;
            }
            default:
                Singleton<PoolManager>.Instance().LoadGameObject(FilePath.slotClearWhite, delegate(GameObject obj)
                {
                    if (obj!=null)
                    {
                        obj.transform.position = transform.position;
                    }
                });
                break;
        }
    }

    /// <summary>
    /// Preview counterpart of OnLoad: only the text tween plays, with no pooled effect.
    /// </summary>
    public void OnLoadPreview()
    {
        if (textMesh != null)
        {
            tween = Singleton<UIManager>.Instance().TextEffectIn(textMesh.gameObject, 4, 0.25f);
        }
    }

    /// <summary>
    /// Text source priority is preview power, then loaded power, then empty; data listed in
    /// emptyDatasPreview counts as absent. Example: preview power 3 with last at 5 writes "3" and
    /// sets last to 3, and the next frame writes nothing.
    /// </summary>
    private void UpdateSlotText()
    {
        if (slot == null)
        {
            return;
        }

        if (gameObject.activeSelf==false)
        {
            return;
        }

        if (slot.powerDataPreview!=null && slot.emptyDatasPreview.Contains(slot.powerDataPreview)==false)
        {
            if (last!=slot.powerDataPreview.power)
            {
                textMesh.text = slot.powerDataPreview.power.ToString();
            }

            last = slot.powerDataPreview.power;
        }
        else if(slot.powerData!=null && slot.emptyDatasPreview.Contains(slot.powerData)==false)
        {
            if (last!=slot.powerData.power)
            {
                textMesh.text = slot.powerData.power.ToString();
            }

            last = slot.powerData.power;
        }
        else
        {
            // Resetting last to -1 makes the next real power value get written even if it equals
            // the one shown before the slot emptied.
            last = -1;
            textMesh.text = RareColor.emptyString;
        }
    }

    /// <summary>
    /// Returns without changing anything when the slot is null, the object is inactive, the owning
    /// ship is dead, or off is set.
    /// </summary>
    private void UpdateSlot()
    {

        if (slot == null)
        {
            return;
        }

        if (gameObject.activeSelf==false)
        {
            return;
        }
     
        if (shipUnitVisual.shipUnitController!=null && shipUnitVisual.shipUnitController.shipController.isDead)
        {
            return;
        }

        if (off)
        {
            return;
        }

        //当发生品质变化或者拖拽中的对象变化时，需要重新检测
        if (localRare != slot.rare || PowerController.draggingPowerController != draggingPowerController)
        {
            // Clearing highlight lets the drag branch below rerun the load checks against the new
            // rarity or dragged object.
            highlight = false;
            localRare = slot.rare;
            draggingPowerController = PowerController.draggingPowerController;
            Check();
        }

        //拖拽中
        if (PowerController.draggingPowerController && slot.powerData == null && shipUnitVisual.shipUnitController != null && shipUnitVisual.shipUnitController.CheckLoadFlag() &&  PowerController.draggingPowerController.energyData !=null && shipUnitVisual.shipUnitController.shipUnitActive)
        {
            // Reached only while dragging energy data onto an empty slot whose controller allows
            // loading and is active. The slot lights only when the colour, disturb and event
            // checks all accept the dragged data; otherwise it keeps the colouring Check applied
            // at the last recheck.
            if (highlight == false)
            {
                if (slot.LoadCheckColorPowerVisual(PowerController.draggingPowerController.energyData) && slot.LoadCheckDisturbVisual(PowerController.draggingPowerController.energyData) && slot.LoadCheckEventVisual(PowerController.draggingPowerController.energyData))
                {
                    highlight = true;
                    SetColorLight();
                }

            }

            if (slot.powerData!=null)
            {
                SetLoadSlotNumColorByRare(textMesh, slot.powerData );
            }
            else if(slot.powerDataPreview!=null)
            {
                SetLoadSlotNumColorByRare(textMesh, slot.powerDataPreview);
            }

        }
        else
        {
            // Outside such a drag, the colouring is recomputed every frame from the loaded,
            // preview or empty state.
            Check();
        }
    }

    /// <summary>
    /// Loaded power takes precedence over preview power, and either takes precedence over the empty
    /// look; every path resets highlight.
    /// </summary>
    private void Check()
    {
        if (slot.powerData !=null)
        {
            SetLoadedColor();
        }
        else if (slot.powerDataPreview!=null)
        {
            SetLoadedColorPreview();
        }
        else
        {
            SetColor();
        }
    }

    /// <summary>
    /// The slot colouring runs before the text each frame, so both reflect the same slot state.
    /// </summary>
    private void Update()
    {
        UpdateSlot();
        UpdateSlotText();
    }

    /// <summary>
    /// Returns without change when powerData.from is null. Colour and material are only assigned
    /// when they differ, so repeated per-frame calls leave the text as it is.
    /// </summary>
    public void SetLoadSlotNumColorByRare(TextMeshProUGUI text, PowerData powerData )
    {
        if (powerData.from==null)
        {
            return;
        }
        switch (powerData.GetFromPowerColors().GetPowerColorsFlag())
        {
            // Single colours (Blue, Purple and the default) use a flat text colour with
            // singleColorMaterial.
            case PowerColorsFlag.Blue:
            {
                if (text.color != RareColor.loadBlueText)
                {
                    text.color = RareColor.loadBlueText;
                }

                if (text.fontSharedMaterial != singleColorMaterial)
                {
                    text.fontSharedMaterial = singleColorMaterial;
                }

                break;
            }
            case PowerColorsFlag.Purple:
            {
                if (text.color != RareColor.loadPurpleText)
                {
                    text.color = RareColor.loadPurpleText;
                }

                if (text.fontSharedMaterial != singleColorMaterial)
                {
                    text.fontSharedMaterial = singleColorMaterial;
                }

                break;

            }
            // Mixed flags set the text colour to white and use the matching two- or three-colour
            // material.
            case PowerColorsFlag.BlueWhite:
            {
                if (text.color != Color.white)
                {
                    text.color = Color.white;
                }

                if (text.fontSharedMaterial!= blueWhiteMaterial)
                {
                    text.fontSharedMaterial= blueWhiteMaterial;
                }

                break;
            }
            
            case PowerColorsFlag.PurpleWhite:
            {
                if (text.color != Color.white)
                {
                    text.color = Color.white;
                }
                
                if (text.fontSharedMaterial!= purpleWhiteMaterial)
                {
                    text.fontSharedMaterial= purpleWhiteMaterial;
                }

                break;
            }
            
            case PowerColorsFlag.PurpleBlue:
            {
                if (text.color != Color.white)
                {
                    text.color = Color.white;
                }

                if (text.fontSharedMaterial!= purpleBlueMaterial)
                {
                    text.fontSharedMaterial= purpleBlueMaterial;
                }

                break;
            }
            
            case PowerColorsFlag.PurpleBlueWhite:
            {
                if (text.color != Color.white)
                {
                    text.color = Color.white;
                }

                if (text.fontSharedMaterial!= purpleBlueWhiteMaterial)
                {
                    text.fontSharedMaterial= purpleBlueWhiteMaterial;
                }

                break;
            }
            
            default:
            {
                if (text.color != RareColor.loadWhiteText)
                {
                    text.color = RareColor.loadWhiteText;
                }

                if (text.fontSharedMaterial != singleColorMaterial)
                {
                    text.fontSharedMaterial = singleColorMaterial;
                }

                break;
            }
        }
    }

    /// <summary>
    /// Uses the preview disturb state while a preview is running and the slot is disturbed in it,
    /// and otherwise the real isDisturbed flag. The overlay is loaded once as a child of this
    /// transform, reused after that, and copies the background's position, flip, scale and rarity
    /// colour.
    /// </summary>
    public void RefreshDisturb()
    {
        if (Singleton<PreviewManager>.Instance().isPreviewing && slot.isDisturbedPreview)
        {
            if (slot.isDisturbedPreview)
            {
                if (disturb==null)
                {
                    disturb = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.disturbSlot,this.transform).GetComponent<SpriteRenderer>();
                }
                
                disturb.gameObject.SetActive(true);
                disturb.transform.localPosition = background.transform.localPosition;
                disturb.flipX = background.flipX;
                disturb.transform.localScale = background.transform.localScale;
                disturb.color = RareColor.GetDisturbSlotColorByRare(slot.rare );
                disturb.material = lit;
                SetDistrubMaterialByCount(shipUnitVisual.activeList.Count);
            }
            else
            {
                if (disturb!=null)
                {
                    disturb.gameObject.SetActive(false);
                }
            }
        }
        else
        {
            // Outside a preview the overlay shows or hides with slot.isDisturbed.
            if (slot.isDisturbed)
            {
                if (disturb==null)
                {
                    disturb = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.disturbSlot,this.transform).GetComponent<SpriteRenderer>();
                }
                
                disturb.gameObject.SetActive(true);
                disturb.transform.localPosition = background.transform.localPosition;
                disturb.flipX = background.flipX;
                disturb.transform.localScale = background.transform.localScale;
                disturb.color = RareColor.GetDisturbSlotColorByRare(slot.rare);
                SetDistrubMaterialByCount(shipUnitVisual.activeList.Count);
            }
            else
            {
                if (disturb!=null)
                {
                    disturb.gameObject.SetActive(false);
                }
            }
    
        }

     
    }

    /// <summary>
    /// Loads the overlay material whose path is the disturbMaterial_ prefix followed by the count;
    /// for example, two entries in shipUnitVisual.activeList load the prefix plus "2".
    /// </summary>
    void SetDistrubMaterialByCount(int count)
    {
        disturb.material = Materials.GetMaterial(FilePath.disturbMaterial_ + count);
    }
    
}
