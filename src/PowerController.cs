/*
 * Drives one hand power card: it binds to an EnergyData, shows its power number and colour
 * visuals, and refreshes them from EventCenter broadcasts for both real and preview changes,
 * filtering each broadcast down to its own data. Each Update makes the card follow the mouse,
 * touch point or its holder while it is the dragged card, and watches for release or cancel input.
 * A drop runs a two-step event exchange through the shared energyActionStats: powerActionCheck,
 * then powerAction, where a final Value of 2 counts as success. Static fields (dragged card,
 * click-drag mode, last selected card, fail frame, slot material tween) are shared by every card.
 * InitController must run before the card is used, and Clear or ClearEnd undoes its subscriptions;
 * consumed cards fly up, dissolve and then Clear themselves.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Febucci.UI;
using DG.Tweening;
using TMPro;
using UnityEngine.EventSystems;
using Utils;
using UnityEngine.Rendering.Universal;
using UnityEngine.InputSystem;

/// <summary>
/// Relies on BasePanel for GetController lookups by child name and for the canvasGroup field
/// assigned in Awake.
/// </summary>
public class PowerController : BasePanel
{
    /// <summary>
    /// Invoked with the card's EnergyData from DestroyPowerController; ClearEnd unsubscribes
    /// PowerManager.RemoveFromHandPowers from it.
    /// </summary>
    public System.Action<EnergyData> onUsed;
    /// <summary>
    /// Raycasting is off while this card is the dragged one and back on otherwise, so the dragged
    /// card is not hit by UI raycasts aimed at what lies under it.
    /// </summary>
    public EmptyRaycast rayCastTarget;
    private Image frame;
    private Image image;
    public Light2D lightPower;

    [SerializeField]
    private TextMeshProUGUI powerValue;
    /// <summary>
    /// Slot the card tweens back to; SetHolder subscribes ReterToHolder to its onEnable, and
    /// SetHolderOff or ClearEnd removes that subscription.
    /// </summary>
    private PowerPositionHolder powerPositionHolder;

    public Transform aboveBase;
    /// <summary>
    /// Overlays keyed by resource path, so each path is loaded once and later only shown or hidden.
    /// </summary>
    private Dictionary<string, GameObject> aboveImages = new Dictionary<string, GameObject>();
    private TextMeshProUGUI showNum;
    /// <summary>
    /// Quick-select number shown on the card, derived each frame from the card's position in the
    /// hand list.
    /// </summary>
    private int showNumIndex;

    public EnergyData energyData { get; private set; }

    private bool locked_;
    /// <summary>
    /// The setter calls Locked only when the value actually changes, so assigning the same value
    /// twice does not reload or toggle the lock overlay.
    /// </summary>
    public bool locked
    {
        get
        {
            return locked_;
        }

        set
        {
            if (locked_ != value)
            {
                locked_ = value;
                Locked(locked_);
            }    
        }
    }

    public bool destroying;
    public bool hideNum;
    public Vector3 initScale = new Vector3(1, 1, 1);
    public DragStatus dragStatus;

    public static ShipUnitController lastLoad;
    public static PowerController _draggingPowerController;
    /// <summary>
    /// Holds the dragged card inside EndDragFail after the static field has been cleared, so its
    /// button can still be reselected.
    /// </summary>
    private PowerController temp;
    /// <summary>
    /// Set by the ButtonExtension select callback; gamepad cancel and fail paths try to reselect
    /// this card first.
    /// </summary>
    public static PowerController lastSelect;
    /// <summary>
    /// Frame number of the last gamepad drop failure; OnPointClick ignores a click that would end a
    /// drag in that same frame.
    /// </summary>
    public static int failFrameCount = 0;

    /// <summary>
    /// Clearing this to null also ends any running preview, so every path that stops a drag through
    /// the property tears the preview down.
    /// </summary>
    public static PowerController draggingPowerController
    {
        get
        {
            return _draggingPowerController;
        }

        set
        {
            _draggingPowerController = value;

            if (_draggingPowerController == null && Singleton<PreviewManager>.Instance().isPreviewing)
            {
                Singleton<PreviewManager>.Instance().EndPreview();
            }
        }
    }



    public ButtonExtension buttonExtension;
    public GameObject selectLockFrame;

    private Canvas canvas;

    /// <summary>
    /// Written by ReterToHolder and read by DelayDestroyEffect as the base of the upward fly-off;
    /// the fly-in callback uses a local of the same name instead.
    /// </summary>
    private Vector3 targetPos;
    private float timeOffset;
    private Tween moveTween;
    private Tween scaleTween;
    private Tween textTween;
    private Tween destroyTween;
    /// <summary>
    /// True while the InitController fly-in tween runs; ReterToHolder and ToTargetPos do nothing
    /// until that tween completes.
    /// </summary>
    private bool notAutoPos = false;

    /// <summary>
    /// Shared result slot for a drop: OnEndDrag resets it to 0, hands it to the powerActionCheck
    /// and powerAction listeners, then reads what they left in Value.
    /// </summary>
    public static DynamicValue<int> energyActionStats = new DynamicValue<int>(default);
    /// <summary>
    /// Touch tap-to-pick mode: the card stays at its holder with the lock frame shown instead of
    /// following the finger, and a later tap drops it.
    /// </summary>
    public static bool clickDragging = false;

    private Material initFrameMaterial;
    private Color initColor;
    /// <summary>
    /// One material shared by all cards; its intensity is flashed on every drag start.
    /// </summary>
    private static Material slotMaterial;
    private static Tween materialColorTween;
    /// <summary>
    /// Shader property animated on slotMaterial when a drag starts.
    /// </summary>
    private static string materialProperty = "_Intensity";

    /// <summary>
    /// Loads the shared slot material once for all cards, finds the named child widgets, and
    /// records the frame material and text colour that ClearEnd restores after a dissolve.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        if (slotMaterial == null)
        {
            slotMaterial = Materials.GetMaterial(FilePath.hdrPowerIntensity);
        }

        image = GetController<Image>("Image");
        frame = GetController<Image>("Frame");

        powerValue = GetController<TextMeshProUGUI>("PowerValue");
        showNum = GetController<TextMeshProUGUI>("ShowNum");

        canvasGroup = GetComponentInChildren<CanvasGroup>();
        canvas = GetComponentInChildren<Canvas>();
        // Puts the card's canvas on the "Effect" sorting layer; drag start and return then switch
        // its sorting order between 11 and 10.
        canvas.sortingLayerName = "Effect";

        buttonExtension = GetComponent<ButtonExtension>();
        buttonExtension.AddOnSelect(LastSelect);

        initFrameMaterial = frame.material;
        initColor = powerValue.color;
    }

    private void LastSelect()
    {
        lastSelect = this;
    }

    /// <summary>
    /// Deactivates the card and resets all state so it can be bound again through InitController.
    /// </summary>
    public void Clear()
    {
        gameObject.SetActive(false);
        ClearEnd();
    }

    /// <summary>
    /// Reverses InitController: every listener added there is removed here, so the two lists must
    /// stay in step. Setting locked to false goes through the property and hides the lock overlay.
    /// </summary>
    private void ClearEnd()
    {
        onUsed -= Singleton<PowerManager>.Instance().RemoveFromHandPowers;
        energyData = null;
        locked = false;
        destroying = false;
        hideNum = false;
        timeOffset = 0;
        notAutoPos = false;

        // Cleared through the property so a preview started by this card's drag is ended too.
        if (draggingPowerController == this)
        {
            draggingPowerController = null;
        }

        clickDragging = false;

        if(moveTween != null)
        {
            moveTween.Kill();
        }

        if (scaleTween != null)
        {
            scaleTween.Kill();
        }

        if (textTween != null)
        {
            textTween.Kill();
        }

        if(powerPositionHolder != null)
        {
            powerPositionHolder.onEnable -= ReterToHolder;
        }

        // Kills any remaining tweens targeting the transform, such as the fly-off started in
        // DelayDestroyEffect.
        transform.DOKill();

        Singleton<EventCenter>.Instance().RemoveEventListener<ButtonExtension>(EventName.buttonClick, OnPointClick);
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.playerTurnInit, Unlock);

        Singleton<EventCenter>.Instance().RemoveEventListener<PowerController>(EventName.powerPointUp, SetText);
        Singleton<EventCenter>.Instance().RemoveEventListener<PowerController>(EventName.powerPointDown, SetText);
        Singleton<EventCenter>.Instance().RemoveEventListener<PowerController>(EventName.powerColorUp, SetColor);
        Singleton<EventCenter>.Instance().RemoveEventListener<PowerController>(EventName.powerColorDown, SetColor);
        Singleton<EventCenter>.Instance().RemoveEventListener<EnergyData, List<PowerColor>>(EventName.powerColorAdd, AddColor);

        Singleton<EventCenter>.Instance().RemoveEventListener<EnergyDataPreview, List<PowerColor>>(EventName.powerColorAddPreview, AddColorPreview);
        Singleton<EventCenter>.Instance().RemoveEventListener<EnergyDataPreview>(EventName.powerPointUpPreview, SetTextPreview);
        Singleton<EventCenter>.Instance().RemoveEventListener<EnergyDataPreview>(EventName.powerPointDownPreview, SetTextPreview);
        Singleton<EventCenter>.Instance().RemoveEventListener<EnergyDataPreview>(EventName.powerColorUpPreview, SetColorPreview);
        Singleton<EventCenter>.Instance().RemoveEventListener<EnergyDataPreview>(EventName.powerColorDownPreview, SetColorPreview);
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.previewEnd, Set);

        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.powerVisualChange, RefreshImageSprite);

        // Undoes the dissolve material that DestroyEffectProcess puts on the frame.
        frame.material = initFrameMaterial;
        powerValue.color = initColor;
    }

    /// <summary>
    /// Spawn path: the card flies from its current spot to toPos plus a random offset, then settles
    /// into its holder. With x = 0.5 and y = 0.3 the offset is (0.5, 0.3) and the duration is 0.4 +
    /// 0.8 * 0.1 = 0.48 s; durations range from 0.22 s to 0.58 s.
    /// </summary>
    public void InitController(EnergyData energyData, Vector3 toPos)
    {
        // Hides every cached overlay left over from a previous binding.
        foreach (var aboveImage in aboveImages)
        {
            aboveImage.Value.gameObject.SetActive(false);
        }

        // Set before the tween so holder returns triggered during the flight are ignored.
        notAutoPos = true;
        InitController(energyData);
        float x = UtilsClass.SystemRandom(-0.9f, 0.9f);
        float y = UtilsClass.SystemRandom(-0.9f, 0.9f);
        Vector3 Random = new Vector3(x, y);
        float Time = 0.4f + (x + y) * 0.1f;

        // The scale tween only starts when the card is at exactly initScale.
        if (transform.localScale == initScale)
        {
            scaleTween = transform.DOScale(Vector3.one, Time).OnComplete(() => { scaleTween.Kill(); });
        }

        // Keeps the card's own z so only x and y are animated.
        toPos = new Vector3(toPos.x, toPos.y, transform.position.z);

        moveTween = transform.DOMove(toPos + Random, Time).OnComplete(() => {

            // From here the holder logic may move the card again.
            notAutoPos = false;

            // A card marked for destruction during the flight goes straight to the fly-off and
            // dissolve.
            if (destroying)
            {
                DelayDestroyEffect();
                return;
            }

            Vector3 targetPos = Vector3.zero;
            float timeOffset = 0;
            GetTargetPos(out targetPos, out timeOffset);

            // If the holder is elsewhere, the card glides there; ToTargetPos keeps re-aiming until
            // the positions match.
            if (transform.position != targetPos)
            {
                ToTargetPos(targetPos, timeOffset);
            }
                
            else
            {
                dragStatus = DragStatus.notDragging;
                transform.localScale = Vector3.one;
            }
                
        });
    }

    /// <summary>
    /// Binds the card to its data: clamps the data with Limit, names the object after its power and
    /// colour flags, stores a back-reference on the data, draws it, and subscribes to all refresh
    /// and input events.
    /// </summary>
    public void InitController(EnergyData energyData)
    {
        this.energyData = energyData;
        energyData.Limit();
        gameObject.name = energyData.power.ToString() + energyData.powerColors.GetPowerColorsFlag().ToString();
        // Gives the data a back-reference to this card.
        energyData.powerController = this;
        SetText(energyData.power);
        SetColor(energyData.powerColors);

        Singleton<EventCenter>.Instance().AddEventListener<ButtonExtension>(EventName.buttonClick, OnPointClick);
        Singleton<EventCenter>.Instance().AddEventListener(EventName.playerTurnInit, Unlock);

        Singleton<EventCenter>.Instance().AddEventListener<PowerController>(EventName.powerPointUp, SetText);
        Singleton<EventCenter>.Instance().AddEventListener<PowerController>(EventName.powerPointDown, SetText);
        Singleton<EventCenter>.Instance().AddEventListener<PowerController>(EventName.powerColorUp, SetColor);
        Singleton<EventCenter>.Instance().AddEventListener<PowerController>(EventName.powerColorDown, SetColor);
        Singleton<EventCenter>.Instance().AddEventListener<EnergyData, List<PowerColor>>(EventName.powerColorAdd, AddColor);

        Singleton<EventCenter>.Instance().AddEventListener<EnergyDataPreview, List<PowerColor>>(EventName.powerColorAddPreview, AddColorPreview);
        Singleton<EventCenter>.Instance().AddEventListener<EnergyDataPreview>(EventName.powerPointUpPreview, SetTextPreview);
        Singleton<EventCenter>.Instance().AddEventListener<EnergyDataPreview>(EventName.powerPointDownPreview, SetTextPreview);
        Singleton<EventCenter>.Instance().AddEventListener<EnergyDataPreview>(EventName.powerColorUpPreview, SetColorPreview);
        Singleton<EventCenter>.Instance().AddEventListener<EnergyDataPreview>(EventName.powerColorDownPreview, SetColorPreview);
        Singleton<EventCenter>.Instance().AddEventListener(EventName.previewEnd, Set);

        Singleton<EventCenter>.Instance().AddEventListener(EventName.powerVisualChange, RefreshImageSprite);

        // Registers the card with the UI controller manager so it can take part in controller
        // selection.
        Singleton<UIControllerManager>.Instance().CheckAutoSelectable(this);
        Singleton<UIControllerManager>.Instance().SignInSelectableBasePanel(this);
    }

    /// <summary>
    /// Runs ClearEnd so no EventCenter listener outlives the object.
    /// </summary>
    private void OnDestroy()
    {
        ClearEnd();
    }

    /// <summary>
    /// previewEnd handler: redraws from the real data, discarding whatever a preview displayed.
    /// </summary>
    private void Set()
    {
        if (energyData != null)
        {
            SetText(energyData.power);
            SetColor(energyData.powerColors);
        }
    }





    /// <summary>
    /// Broadcast handlers receive whichever card changed; only the matching card redraws and plays
    /// the text pop effect.
    /// </summary>
    private void SetText(PowerController powerController)
    {
        if (powerController == this)
        {
            SetText(energyData.power);
            textTween = Singleton<UIManager>.Instance().TextEffectIn(powerValue.gameObject, 2, 0.5f);
        }
    }

    /// <summary>
    /// hideNum replaces the number with "?" after it is written, so the hidden state wins.
    /// </summary>
    public void SetText(int power)
    {
        powerValue.text = power.ToString();

        if (hideNum)
        {
            powerValue.text = "?";
        }
    }

    /// <summary>
    /// Preview updates are matched by looking up the preview that PowerManager holds for this
    /// card's data; previews flagged not to show power are skipped.
    /// </summary>
    private void SetTextPreview(EnergyDataPreview energyDataPreview)
    {
        if(!energyDataPreview.showPower)
        {
            return;
        }

        if(Singleton<PowerManager>.Instance().GetPreviewByEnergyData(energyData) == energyDataPreview)
        {
            SetText(energyDataPreview.power);
            textTween = Singleton<UIManager>.Instance().TextEffectIn(powerValue.gameObject, 2, 0.5f);
        }
    }

    /// <summary>
    /// powerVisualChange handler; redraws the colour visuals from the bound data without an effect.
    /// </summary>
    public void RefreshImageSprite()
    {
        SetColor(energyData.powerColors);
    }

    private void SetColor(PowerController powerController)
    {
        if (powerController == this)
        {
            SetColor(energyData.powerColors);
            Singleton<UIManager>.Instance().ImageEffect(image, 2, 0.5f);
        }
    }

    /// <summary>
    /// PowerVisual sets the image, frame and light together from the colour set.
    /// </summary>
    private void SetColor(PowerColors powerColors)
    {
        PowerVisual.SetVisual(image, frame, powerColors, lightPower);
    }

    /// <summary>
    /// Same filter as SetTextPreview but gated on showPowerColor and drawing the preview's colours.
    /// </summary>
    private void SetColorPreview(EnergyDataPreview energyDataPreview)
    {
        if (!energyDataPreview.showPowerColor)
        {
            return;
        }

        if (Singleton<PowerManager>.Instance().GetPreviewByEnergyData(energyData) == energyDataPreview)
        {
            PowerVisual.SetVisual(image, frame, energyDataPreview.powerColors, lightPower);
            Singleton<UIManager>.Instance().ImageEffect(image, 2, 0.5f);
        }
    }

    /// <summary>
    /// Identifies the target by EnergyData reference; the added colour list is not used, as the
    /// full colour set is redrawn.
    /// </summary>
    private void AddColor(EnergyData energyData, List<PowerColor> powerColorList)
    {
        if (energyData == this.energyData)
        {
            SetColor(energyData.powerColors);
            Singleton<UIManager>.Instance().ImageEffect(image, 2, 0.5f);
        }
    }

    /// <summary>
    /// Unlike the other preview handlers, this one applies no show flag.
    /// </summary>
    private void AddColorPreview(EnergyDataPreview energyDataPreview, List<PowerColor> powerColorList)
    {
        if (Singleton<PowerManager>.Instance().GetPreviewByEnergyData(energyData) == energyDataPreview)
        {
            PowerVisual.SetVisual(image, frame, energyDataPreview.powerColors, lightPower);
            Singleton<UIManager>.Instance().ImageEffect(image, 2, 0.5f);
        }
    }

    /// <summary>
    /// playerTurnInit handler, so a locked card becomes usable again at the start of each player
    /// turn.
    /// </summary>
    private void Unlock()
    {
        if (locked)
        {
            locked = false;
        }
            
    }

    /// <summary>
    /// Lock overlay, loaded on first lock and then only toggled.
    /// </summary>
    private Effect_ImageSpriteFollow lockObj;

    /// <summary>
    /// Locked cards are drawn at half alpha with an overlay that tracks the image; OnBeginDrag
    /// refuses to start a drag while locked.
    /// </summary>
    private void Locked(bool val)
    {
        if (val)
        {
            canvasGroup.alpha = 0.5f;

            if (lockObj == null)
            {
                // Loaded once, parented under the image without keeping world position, and told
                // to follow that image.
                lockObj = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.powerLock).GetComponent<Effect_ImageSpriteFollow>();

                lockObj.transform.SetParent(image.transform, false);
                lockObj.SetTarget(image);
            }

            lockObj.gameObject.SetActive(true);
        }
        else
        {
            canvasGroup.alpha = 1;

            if (lockObj != null)
            {
                lockObj.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Per frame: moves the dragged card by the last input device, detects drop or cancel input,
    /// returns idle cards when another card is dragged, and refreshes the quick-select number.
    /// </summary>
    private void Update()
    {
        if (!this.gameObject.activeSelf)
        {
            return;
        }

        if (destroying)
        {
            return;
        }

        if (draggingPowerController == this)
        {
            dragStatus = DragStatus.dragging;

            // Gamepad drags keep the card pinned to its holder with the lock frame shown; the
            // target is chosen elsewhere.
            if (Singleton<UIControllerManager>.Instance().lastDevice is UnityEngine.InputSystem.Gamepad)
            {
                selectLockFrame.SetActive(true);
                transform.position = new Vector3(powerPositionHolder.transform.position.x, powerPositionHolder.transform.position.y, transform.position.z);
            }
            else if ((Singleton<UIControllerManager>.Instance().lastDevice is UnityEngine.InputSystem.Mouse || Singleton<UIControllerManager>.Instance().lastDevice is UnityEngine.InputSystem.Keyboard) && Mouse.current != null)
            {
                selectLockFrame.SetActive(false);
                // Mouse and keyboard drags shrink the card to 0.75 and keep it under the cursor at
                // its own z.
                transform.localScale = Vector3.one * 0.75f;
                transform.position = UtilsClass.GetMouseWorldPositionSelfZ(transform.position.z);
            }
            else if(Singleton<UIControllerManager>.Instance().lastDevice is UnityEngine.InputSystem.Touchscreen)
            {
                // A touch drag follows the finger; tap-to-pick mode stays at the holder like a
                // gamepad drag.
                if (!clickDragging)
                {
                    selectLockFrame.SetActive(false);
                    transform.localScale = Vector3.one * 0.75f;
                    transform.position = UtilsClass.GetPointerWorldPositionSelfZ(transform.position.z);
                }
                else
                {
                    selectLockFrame.SetActive(true);
                    transform.position = new Vector3(powerPositionHolder.transform.position.x, powerPositionHolder.transform.position.y, transform.position.z);
                   
                }
            }

            rayCastTarget.raycastTarget = false;

            // A left release asks OnEndDrag to drop; OnEndDrag may still ignore it if the drag is
            // under 0.075 s old.
            if(Mouse.current != null && Mouse.current.leftButton.wasReleasedThisFrame)
            {
                OnEndDrag();
            }
            else if ((Mouse.current != null && Mouse.current.rightButton.wasReleasedThisFrame) || Singleton<UIControllerManager>.Instance().lastAction.name == "Cancel")
            {
                Singleton<DragManager>.Instance().isDragging = false;
                selectLockFrame.SetActive(false);
                Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "Power_Cancel");
                ReterToHolder();
                draggingPowerController = null;
                clickDragging = false;
                Singleton<EventCenter>.Instance().EventTrigger(EventName.powerDragEnd);

                // On gamepad, focus goes back to the last selected card if it is still active and
                // current, otherwise to this card.
                if(Singleton<UIControllerManager>.Instance().lastDevice is Gamepad)
                {
                    if(lastSelect != null && lastSelect.gameObject.activeInHierarchy && Singleton<UIControllerManager>.Instance().CheckCurrent(lastSelect.gameObject))
                    {
                        Singleton<UIControllerManager>.Instance().ReselectSelectableNextFrame(lastSelect.buttonExtension);
                    }
                    else
                    {
                        Singleton<UIControllerManager>.Instance().ReselectSelectableNextFrame(buttonExtension);
                    }
                }
            }
            else if(Touchscreen.current != null && clickDragging)
            {
                if (EventSystem.current.currentSelectedGameObject == null)
                {
                    OnEndDrag();
                }
                else if (Singleton<DragManager>.Instance().dragTime >= 0.075f && Singleton<UIControllerManager>.Instance().IsTouching())
                {
                    if (Touchscreen.current.touches[0].delta.ReadValue() != Vector2.zero)
                    {
                        OnEndDrag();
                    }
                }
            }
        }
        else
        {
            // Not the dragged card: reset visuals, and if some other card is being dragged send
            // this one back to its slot.
            selectLockFrame.SetActive(false);
            rayCastTarget.raycastTarget = true;

            if (draggingPowerController != null)
            {
                ReterToHolder();
            }
        }

        // Created lazily from the overlay cache the first time Update needs it.
        if (showNum == null)
        {
            CreateShowNum();
        }

        if (Define.systemValue.quickSelectSortShow)
        {
            showNum.gameObject.SetActive(true);

            // IndexOf plus one gives keys 1 to 9 and then 0: index 0 shows "1", index 9 gives 10
            // which wraps to "0", and a card not in the hand (index -1) also shows "0". Index 10
            // or more shows 11 and up.
            showNumIndex = Singleton<PowerManager>.Instance().GetHandPowers().IndexOf(energyData) + 1;

            if (showNumIndex == 10)
            {
                showNumIndex = 0;
            }

            showNum.text = showNumIndex.ToString();
        }
        else
        {
            showNum.gameObject.SetActive(false);
        }
    }

    private void CreateShowNum()
    {
        if (showNum == null)
        {
            showNum = ShowAboveImage(FilePath.powerOrderShowNum).GetComponent<TextMeshProUGUI>();
        }
    }

    /// <summary>
    /// Returns the overlay for a path, loading it under aboveBase at zero offset and unit scale on
    /// first use and reactivating the cached one afterwards.
    /// </summary>
    public GameObject ShowAboveImage(string filePath)
    {
        if (aboveImages.ContainsKey(filePath))
        {
            aboveImages[filePath].SetActive(true);
        }
        else
        {
            GameObject game = Singleton<ResourcesManager>.Instance().Load<GameObject>(filePath);
            game.transform.SetParent(aboveBase);
            game.transform.localPosition = Vector3.zero;
            game.transform.localScale = Vector3.one;

            aboveImages.Add(filePath, game);
        }

        return aboveImages[filePath];
    }

    /// <summary>
    /// Hides an overlay if it was ever shown; unknown paths are ignored.
    /// </summary>
    public void HideAboveImage(string filePath)
    {
        if(aboveImages.ContainsKey(filePath))
        {
            aboveImages[filePath].SetActive(false);
        }
    }

    /// <summary>
    /// Click handler for every card's button, so it first checks whose click it is. Clicking the
    /// dragged card drops it, clicking with nothing dragged starts a drag on the clicked card, and
    /// in tap-to-pick mode tapping another card switches the drag to it.
    /// </summary>
    public void OnPointClick(ButtonExtension buttonExtension)
    {
        if (draggingPowerController == this)
        {
            if (Singleton<UIControllerManager>.Instance().lastDevice is Gamepad || PowerController.clickDragging)
            {
                // Skips the drop when this click arrives in the same frame a gamepad drop already
                // failed.
                if(PowerController.failFrameCount == Time.frameCount)
                {
                    return;
                }
            }

            OnEndDrag();
        }
        else if (draggingPowerController == null)
        {
            if (buttonExtension == this.buttonExtension)
            {
                if (Singleton<UIControllerManager>.Instance().lastDevice is Touchscreen)
                {
                    // Touch clicks start in tap-to-pick mode rather than a finger-following drag.
                    clickDragging = true;
                }

                OnBeginDrag();
                // Tells the controller manager which ship units can load this energy.
                Singleton<UIControllerManager>.Instance().SelectShipUnitLoadable(energyData);
            }
        }
        else
        {
            if (clickDragging == true)
            {
                if (buttonExtension == this.buttonExtension)
                {
                    if(draggingPowerController != null)
                    {
                        // Ends the other card's drag first; OnBeginDrag below only succeeds if
                        // that cleared draggingPowerController.
                        draggingPowerController.OnEndDrag();

                        if (Singleton<UIControllerManager>.Instance().lastDevice is Touchscreen)
                        {
                            clickDragging = true;
                        }

                        if (buttonExtension == this.buttonExtension)
                        {
                            OnBeginDrag();
                        }
                    }
                }
            }
        }

    }

    /// <summary>
    /// Refuses outside the player turn, while locked or destroying, while another card is dragged,
    /// or without data; otherwise marks the drag in DragManager and positions the card for the
    /// current device.
    /// </summary>
    public void OnBeginDrag()
    {
        if (Singleton<BattleManager>.Instance().turnStatus != TurnStatus.PlayerTurn || locked || destroying)
        {
            return;
        }

        if (draggingPowerController != null)
        {
            return;
        }

        if (energyData == null)
        {
            Debug.Log("energy is null but try to drag");
            return;
        }

        Singleton<DragManager>.Instance().isDragging = true;

        if(Singleton<UIControllerManager>.Instance().lastDevice is Gamepad)
        {
            selectLockFrame.SetActive(true);
        }
        else if((Singleton<UIControllerManager>.Instance().lastDevice is Mouse || Singleton<UIControllerManager>.Instance().lastDevice is Keyboard) && Mouse.current != null)
        {
            transform.position = UtilsClass.GetMouseWorldPositionSelfZ(transform.position.z);
        }
        else if(Singleton<UIControllerManager>.Instance().lastDevice is Touchscreen)
        {
            if (!clickDragging)
            {
                selectLockFrame.SetActive(false);
                transform.localScale = Vector3.one * 0.75f;
                transform.position = UtilsClass.GetPointerWorldPositionSelfZ(transform.position.z);
            }
            else
            {
                selectLockFrame.SetActive(true);
            }
        }

        draggingPowerController = this;
        dragStatus = DragStatus.dragging;
        Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "Power_Click");
        // Raises the dragged card above resting cards, which ReterToHolder puts back at 10.
        canvas.sortingOrder = 11;

        // The material is shared, so a previous flash is killed before restarting it.
        if(materialColorTween != null)
        {
            materialColorTween.Kill();
        }

        // Jumps the slot intensity to 5 and eases it down to 1.75 over 0.5 s.
        slotMaterial.SetFloat(materialProperty, 5);
        materialColorTween = slotMaterial.DOFloat(1.75f, materialProperty, 0.5f);

        Singleton<EventCenter>.Instance().EventTrigger(EventName.powerDragStart, this);
    }

    /// <summary>
    /// Failure path for a drop: sends the dragged card back, clears the shared drag state and fires
    /// powerDragEnd even when nothing was being dragged.
    /// </summary>
    private void EndDragFail()
    {
        if (draggingPowerController != null)
        {
            Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "Power_Cancel");
            draggingPowerController.ReterToHolder();
            temp = draggingPowerController;
            draggingPowerController = null;
            clickDragging = false;
            
            if(Singleton<UIControllerManager>.Instance().lastDevice is Gamepad)
            {
                // Recorded so a click arriving in this frame is not treated as a new drop by
                // OnPointClick.
                failFrameCount = Time.frameCount;

                // Gamepad focus is restored only when a ship cell was targeted.
                if (ShipUnitVisual.targetShipCell != null)
                {
                    if (lastSelect != null && lastSelect.gameObject.activeInHierarchy && Singleton<UIControllerManager>.Instance().CheckCurrent(lastSelect.gameObject))
                    {
                        Singleton<UIControllerManager>.Instance().ReselectSelectableNextFrame(lastSelect.buttonExtension);
                    }
                    else
                    {
                        Singleton<UIControllerManager>.Instance().ReselectSelectableNextFrame(temp.buttonExtension);
                    }
                }
            }
        }

        Singleton<EventCenter>.Instance().EventTrigger(EventName.powerDragEnd);

    }

    /// <summary>
    /// Drops the dragged card. A non-touch release within 0.075 s of the drag start is ignored, as
    /// is a call when DragManager is not dragging.
    /// </summary>
    public void OnEndDrag()
    {
        if(Singleton<DragManager>.Instance().dragTime < 0.075f && !(Singleton<UIControllerManager>.Instance().lastDevice is Touchscreen))
        {
            return;
        }
        
        if(!Singleton<DragManager>.Instance().isDragging)
        {
            return;
        }

        Singleton<DragManager>.Instance().isDragging = false;
        selectLockFrame.SetActive(false);

        // Fails if the turn has passed, the dragged card is not in the dragging state, or a
        // different card is being dragged.
        if (Singleton<BattleManager>.Instance().turnStatus != TurnStatus.PlayerTurn 
            || (draggingPowerController != null && draggingPowerController.dragStatus != DragStatus.dragging) 
            || draggingPowerController != null && draggingPowerController != this)
        {
            EndDragFail();
            return;
        }

        // Check phase: listeners can raise Value; if it is still 0 nothing accepted the drop.
        energyActionStats.Value = 0;
        Singleton<EventCenter>.Instance().EventTrigger(EventName.powerActionCheck, energyActionStats, this);

        if (energyActionStats.Value == 0)
        {
            EndDragFail();
            return;
        }

        // The preview is ended before the real action so previewed values are not shown on top of
        // it.
        if (Singleton<PreviewManager>.Instance().isPreviewing)
        {
            Singleton<PreviewManager>.Instance().EndPreview();
        }

        Singleton<EventCenter>.Instance().EventTrigger(EventName.powerAction, energyActionStats, this);

        // Only a final Value of 2 counts as success; for example a Value of 1 after powerAction
        // goes to EndDragFail.
        if (energyActionStats.Value == 2)
        {
            dragStatus = DragStatus.notDragging;
            Singleton<EventCenter>.Instance().EventTrigger(EventName.powerDragEnd);

            if (draggingPowerController != null)
            {
                draggingPowerController.ReterToHolder();
            }
            
            draggingPowerController = null;
            clickDragging = false;
        }
        else
        {
            EndDragFail();
        }

        // Fired after both success and action-phase failure, with the card's resulting drag
        // status; early returns above skip it.
        Singleton<EventCenter>.Instance().EventTrigger(EventName.powerActionOver, energyActionStats, this, dragStatus);
    }

    /// <summary>
    /// Ignored while destroying. Moves the onEnable subscription to the new holder; if the card was
    /// gliding back and no fly-in is running, its move tween is stopped.
    /// </summary>
    public void SetHolder(PowerPositionHolder powerPositionHolder)
    {
        if (destroying)
        {
            return;
        }

        SetHolderOff();
        this.powerPositionHolder = powerPositionHolder;
        powerPositionHolder.onEnable += ReterToHolder;

        if (dragStatus == DragStatus.dragBack)
        {
            if(!notAutoPos)
            {
                KillMove();
            }
        }
    }

    public void SetHolderOff()
    {
        if (powerPositionHolder != null)
        {
            powerPositionHolder.onEnable -= ReterToHolder;
            powerPositionHolder = null;
        }
    }

    /// <summary>
    /// Glides the card back to its holder; skipped without a holder or during the fly-in. A
    /// destroying card is sent even when already in place so the tween callback can start the
    /// fly-off.
    /// </summary>
    public void ReterToHolder()
    {
        if (powerPositionHolder == null || notAutoPos)
        {
            return;
        }

        timeOffset = 0;
        GetTargetPos(out targetPos, out timeOffset);

        if (targetPos != transform.position || destroying)
        {
            dragStatus = DragStatus.dragBack;
            ToTargetPos(targetPos, timeOffset);
            canvas.sortingOrder = 10;

            // Scale snaps to one only when no scale tween has been created yet.
            if(scaleTween == null)
            {
                transform.localScale = Vector3.one;
            }
        }
    }

    private void KillMove()
    {
        if (moveTween != null)
        {
            moveTween.Kill();
        }
    }

    /// <summary>
    /// Target is the holder's x and y at the card's own z. Duration is distance / 5 * 0.5 capped at
    /// 0.4 s: 2 units give 0.2 s, while 6 units give 0.6 s and are capped to 0.4 s.
    /// </summary>
    private void GetTargetPos(out Vector3 pos, out float time)
    {
        pos = powerPositionHolder.transform.position;
        pos = new Vector3(pos.x, pos.y, transform.position.z);
        time = Mathf.Clamp(Vector3.Distance(transform.position, pos) / 5 * 0.5f, 0, 0.4f);
    }

    /// <summary>
    /// Replaces any running move; when it completes, a destroying card flies off, and otherwise the
    /// card re-aims if the holder moved meanwhile, repeating until it lands exactly.
    /// </summary>
    private void ToTargetPos(Vector3 pos, float time)
    {
        if (notAutoPos)
        {
            return;
        }

        KillMove();

        if (transform.localScale == initScale)
        {
            scaleTween = transform.DOScale(Vector3.one, time).OnComplete(() => { scaleTween.Kill(); });
        }

        moveTween = transform.DOMove(pos, time).OnComplete(() => {

            if (destroying)
            {
                DelayDestroyEffect();
                return;
            }

                Vector3 targetPos = Vector3.zero;
                float timeOffset = 0;
                GetTargetPos(out targetPos, out timeOffset);

                if (transform.position != targetPos)
                {
                    ToTargetPos(targetPos, timeOffset);
                }
                else
                {
                    dragStatus = DragStatus.notDragging;
                    transform.localScale = Vector3.one;
                }

        });
    }

    /// <summary>
    /// Asks the ship unit to load this energy, with OnUsed as the callback. The power read before
    /// the call is written back on failure, so changes made during a failed attempt are undone; the
    /// ship unit is deselected on touch either way.
    /// </summary>
    public bool PowerLoad(ShipUnitController shipUnitController)
    {
        int energyValue = energyData.power;
        if (shipUnitController.LoadEnergy(energyData, () => { OnUsed(); } , true))
        {
            shipUnitController.TouchscreenDeselect();
            return true;
        }
        else
        {
            // Null check because OnUsed ends in ClearEnd, which sets energyData to null.
            if(energyData != null)
            {
                energyData.power = energyValue;
            }

            shipUnitController.TouchscreenDeselect();
            return false;
        }
    }

    private void OnUsed()
    {
        DestroyPowerController();
    }

    /// <summary>
    /// Notifies onUsed listeners with the data before Clear sets it to null, then unparents, clears
    /// the shared drag state, resets the card and asks PowerManager to re-lay the hand.
    /// </summary>
    public void DestroyPowerController()
    {
        if (onUsed != null)
        {
            onUsed(energyData);
        }       

        gameObject.transform.SetParent(null);
        dragStatus = DragStatus.notDragging;
        draggingPowerController = null;
        clickDragging = false;

        Clear();
        Singleton<PowerManager>.Instance().RefreshPowerPosition();
    }

    /// <summary>
    /// Consumes the card in place: reparents to the world-space root keeping its world position,
    /// detaches from the holder, marks it destroying and starts the dissolve at once, then removes
    /// the data from the hand and fires destroyPowerCore.
    /// </summary>
    public void ConsumePowerController()
    {
        transform.SetParent(Singleton<UIManager>.Instance().worldSpaceRootByCamera, true);
        dragStatus = DragStatus.notDragging;
        draggingPowerController = null;
        clickDragging = false;
        SetHolderOff();
        DestroyEffect();
        DestroyEffectProcess();
        Singleton<PowerManager>.Instance().RemoveFromHandPowers(energyData);
        Singleton<EventCenter>.Instance().EventTrigger(EventName.destroyPowerCore, energyData);
        Singleton<PowerManager>.Instance().RefreshPowerPosition();
    }

    public void ConsumePowerControllerPreview()
    {
        // Only the preview copy is removed; the card itself is untouched.
        Singleton<PowerManager>.Instance().DestroyHandPowerPreview(Singleton<PowerManager>.Instance().GetPreviewByEnergyData(energyData));
    }

    /// <summary>
    /// Only sets the flag; the fly-off starts when the next move tween completes or ReterToHolder
    /// runs.
    /// </summary>
    public void DestroyEffect()
    {
        destroying = true;
    }

    /// <summary>
    /// Runs only when the card is not yet under the world-space root, so a card already reparented
    /// by ConsumePowerController does not start a second fly-off. It rises 2 units above targetPos
    /// over 0.35 s, then dissolves.
    /// </summary>
    private void DelayDestroyEffect()
    {
        if (transform.parent != Singleton<UIManager>.Instance().worldSpaceRootByCamera)
        {
            transform.SetParent(Singleton<UIManager>.Instance().worldSpaceRootByCamera, true);
            transform.DOMove(targetPos + new Vector3(0, 2, 0), 0.35f).OnComplete(() =>
            {
                DestroyEffectProcess();
                Singleton<PowerManager>.Instance().RefreshPowerPosition();
            });
        }
    }

    /// <summary>
    /// A second call while a dissolve runs only logs and returns. The text alpha fades from 1 to 0
    /// over 0.75 s with InOutQuint while a fresh dissolve material on the image and frame runs
    /// _Process from 0 to 1 over the same time; on completion the card is cleared.
    /// </summary>
    private void DestroyEffectProcess()
    {
        if(destroyTween != null)
        {
            Debug.Log("DestroyTween Reapeat");
            return;
        }

        float alpha = 1;

        destroyTween = DOTween.To(() => alpha, end => alpha = end, 0, 0.75f).SetEase(Ease.InOutQuint)
            .OnUpdate(() =>
            {
                powerValue.color = new Color(powerValue.color.r, powerValue.color.g, powerValue.color.b, alpha);
            })
            .OnComplete(()=> { Clear();
                              destroyTween = null;
            });

        image.material = Materials.CreateMaterial(FilePath.dissvole);
        // The frame shares the image's dissolve material so both vanish together; ClearEnd
        // restores the frame's saved material.
        frame.material = image.material;
        // A random _Randomness value gives each card a different dissolve pattern.
        image.material.SetFloat("_Randomness", UtilsClass.SystemRandom(0, 1));
        Materials.SetFloat(image.material ,"_Process", 0, 1, 0.75f, Ease.Linear, null);
    }
}
