/*
 * Shows an enemy's break gauge as a UI cell. It prints the remaining break count, swaps to a
 * broken image when the enemy breaks and plays the matching effects. Init binds the cell to a
 * BreakSystem and subscribes to global break events, so after that the cell reacts only through
 * EventCenter callbacks and the breakCount change callback. Break damage is summed while a short
 * hurt window is open, and the electric and shock-wave effects are loaded on the first break and
 * reused afterwards. Tooltips open on hover for mouse or pad input and on select for touch input.
 */
using System.Threading.Tasks;
using DG.Tweening;
using Lean.Localization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.VFX;
using Utils;

public class BreakCell : BasePanel
{
    /// <summary>
    /// Set by Refresh. Its enemyShipController filters breakHurt events and hosts the lazily
    /// created effects, so it must be set before any break event arrives.
    /// </summary>
    public BreakSystem breakSystem;
    public GameObject breakEffect;
    public GameObject breakHurtEffect;
    private TextMeshProUGUI textMesh;
    private TextMeshPro hurtMesh;
    /// <summary>
    /// Running sum of break damage shown by hurtMesh during one hurt window.
    /// </summary>
    private int numTotal;
    protected Image itemImage;
    protected Image itemImageBreak;
    protected Image imageEffect;
    public TextMeshProUGUI breakcounttext;
    /// <summary>
    /// Loaded on the first break by BreakActiveTrue and only toggled after that; it stays null
    /// until then.
    /// </summary>
    private VisualEffect breakElectric;
    private GameObject breakShockWave;
    public SelectableExtension selectableExtension;
    public SelectableExtension selectableExtensionBreak;
    public TextMeshProUGUI breakNoticePreviewText;
    public TextMeshProUGUI breakNoticeText;

    protected override void Awake()
    {
        base.Awake();
        // BreakText must carry a Canvas, because its sorting layer is set here and GetComponent
        // would otherwise return null.
        textMesh = this.GetController<TextMeshProUGUI>("BreakText");
        textMesh.GetComponent<Canvas>().sortingLayerName = "UI";
        hurtMesh = this.GetController<TextMeshPro>("BreakFlow");
        itemImage = this.GetController<Image>("Image");
        itemImageBreak = this.GetController<Image>("ImageBreak");
        imageEffect = this.GetController<Image>("ImageEffect");
        breakNoticePreviewText = this.GetController<TextMeshProUGUI>("BreakNoticePreviewText");
        breakNoticeText = this.GetController<TextMeshProUGUI>("BreakNoticeText");
    }

    /// <summary>
    /// Call once, after Awake. The parameter reaches the field through Refresh before any handler
    /// can run, and each further call would add another set of listeners and another breakCount
    /// callback.
    /// </summary>
    public void Init(BreakSystem breakSystem)
    {
        Refresh(breakSystem);
        selectableExtension.AddPointEnter(OnPointEnter);
        selectableExtension.AddPointExit(OnPointExit);
        selectableExtensionBreak.AddPointEnter(OnPointEnter);
        selectableExtensionBreak.AddPointExit(OnPointExit);
        selectableExtension.AddOnSelect(Select);
        selectableExtension.AddDeselect(Deselect);
        selectableExtensionBreak.AddOnSelect(Select);
        selectableExtensionBreak.AddDeselect(Deselect);
        Singleton<EventCenter>.Instance().AddEventListener(EventName.breakTrigger, BreakTrigger);
        Singleton<EventCenter>.Instance().AddEventListener(EventName.breakRecover, BreakRecover);
        Singleton<EventCenter>.Instance().AddEventListener<ShipController, int>(EventName.breakHurt, BreakHurt);
        breakSystem.breakCount.callback += RefreshText;
        // Draws the current count right away, so the text is correct before the first change
        // callback arrives.
        RefreshText();
    }

    private void OnDestroy()
    {
        // Removes the three event listeners added by Init so the global EventCenter no longer
        // calls into a destroyed cell.
        Singleton<EventCenter>.Instance()
            .RemoveEventListener(EventName.breakTrigger, BreakTrigger);
        Singleton<EventCenter>.Instance()
            .RemoveEventListener(EventName.breakRecover, BreakRecover);
        Singleton<EventCenter>.Instance()
            .RemoveEventListener<ShipController, int>(EventName.breakHurt, BreakHurt);
        // Stops the floating damage tween so its OnComplete does not run on a destroyed mesh.
        if (hurtMesh != null)
        {
            hurtMesh.transform.DOKill();
        }
    }

    /// <summary>
    /// Points the cell at a break system and resets it to the unbroken image.
    /// </summary>
    public void Refresh(BreakSystem breakSystem)
    {
        this.breakSystem = breakSystem;
        itemImage.gameObject.SetActive(true);
        itemImageBreak.gameObject.SetActive(false);
    }

    /// <summary>
    /// Hurt numbers from other ships are ignored. The first hit opens a 600 ms window while
    /// breakHurtEffect is active, and hits inside that window add to numTotal instead of restarting
    /// it. Example: hits of 3 and then 5 within 600 ms show "-3" and then "-8".
    /// </summary>
    private async void BreakHurt(ShipController shipController, int offset)
    {
        if (shipController != breakSystem.enemyShipController)
        {
            return;
        }

        if (!breakHurtEffect.activeSelf)
        {
            numTotal = offset;
            breakHurtEffect.SetActive(true);
            BreakHurtTextAndImageEffect();
            // Kills any running move so a new number starts again from the centre.
            hurtMesh.transform.DOKill();
            hurtMesh.transform.localPosition = Vector3.zero;
            hurtMesh.text = (-numTotal).ToString();
            hurtMesh.gameObject.SetActive(true);
            // The number drifts one unit down over 1.5 s and hides itself when the tween
            // completes.
            hurtMesh.transform.DOLocalMove(new Vector3(0, -1f, 0), 1.5f).SetEase(Ease.OutCubic).OnComplete(() =>
            {
                hurtMesh.gameObject.SetActive(false);
            });
            await Task.Delay(600);
            // The cell may be destroyed during the await, and this null check covers the destroyed
            // effect object.
            if (breakHurtEffect != null)
            {
                breakHurtEffect.SetActive(false);    
            }
            hurtMesh.text = "";
        }
        else
        {
            numTotal += offset;
            hurtMesh.text = (-numTotal).ToString();
        }
    }

    /// <summary>
    /// Runs on the global breakTrigger event. It spawns a floating "BREAK!" text, swaps to the
    /// broken image and shows the electric and shock-wave effects. It then shakes the camera, slows
    /// time, adds chromatic aberration and swaps the notice texts.
    /// </summary>
    private void BreakTrigger()
    {
        breakEffect.SetActive(true);
        Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "Break/Break_3_update", false, null);
        GameObject temp = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.breakTextFlow);
        temp.transform.SetParent(Singleton<UIManager>.Instance().worldSpaceCanvas.transform, true);
        temp.transform.localScale = Vector3.one * 0.2f;
        temp.transform.position = transform.position;
        TextMeshPro tempText = temp.GetComponent<TextMeshPro>();
        tempText.text = "<shake>BREAK!</shake>";
        tempText.color = Color.white;
        // The text grows from 0.2 to full scale in 0.5 s and fades over the next 0.5 s, so it is
        // invisible by the time the 1 s tween below destroys it.
        temp.transform.DOScale(Vector3.one * 1f, 0.5f).SetEase(Ease.OutSine);
        tempText.DOColor(RareColor.alphaZero, 0.5f).SetDelay(0.5f);
        float last = 0;
        // A tween of last from 0 to 1 over 1 s serves only as a timer. Each update keeps the text
        // on the cell's position, and completion destroys it.
        DOTween.To(() => last, (end) => last = end, 1, 1f)
            .OnUpdate(() =>
            {
                temp.transform.position = transform.position;
            }).OnComplete(() =>
            {
                Destroy(temp.gameObject);
            });
        itemImage.gameObject.SetActive(false);
        itemImageBreak.gameObject.SetActive(true);
        Singleton<UIManager>.Instance().ImageEffect(itemImage, 4, 1);
        BreakActiveTrue();
        BreakShockWave();
        Singleton<UIManager>.Instance().mainCamera.transform.DOShakePosition(0.6f, 0.1f, 2);
        Singleton<TimeManager>.Instance().SetTimeScale(0.5f, 0.25f, Ease.InCubic);
        UtilsClass.PostProcessingChromaticAberration(0.1f, 0.5f);
        
        breakNoticePreviewText.gameObject.SetActive(false);
        breakNoticeText.gameObject.SetActive(true);
    }

    /// <summary>
    /// Undoes BreakTrigger's image swap, electric effect and notice text, and replays the count
    /// text effect.
    /// </summary>
    private void BreakRecover()
    {
        breakEffect.SetActive(false);
        Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "Break/Recovery", false, null);
        itemImage.gameObject.SetActive(true);
        itemImageBreak.gameObject.SetActive(false);
        BreakHurtTextAndImageEffect();
        BreakActiveFalse();
        breakNoticeText.gameObject.SetActive(false);
    }

    public void BreakShockWave()
    {
        // Created once and parented to the enemy ship, half a cell left of the cell-centre offset.
        // Later breaks only reactivate it.
        if (breakShockWave == null)
        {
            breakShockWave = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.breakShockWave);
            breakShockWave.transform.SetParent(breakSystem.enemyShipController.transform, false);
            breakShockWave.transform.localPosition = Define.cellSizeCenterOffset - new Vector3(Define.halfCell.x, 0);    
        }
        breakShockWave.gameObject.SetActive(true);
    }

    public void BreakActiveTrue()
    {
        // Loaded once and parented to the ship's particle object. This requires shipData to be an
        // EnemyShipData, because the as cast would otherwise give null.
        if (breakElectric == null)
        {
            breakElectric = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.breakElectric)
                .GetComponent<VisualEffect>();
            breakElectric.transform.SetParent(breakSystem.enemyShipController.shipVisual.shipMod.particle.transform,
                false);
            var size = (breakSystem.enemyShipController.shipData as EnemyShipData).shipAsset.Size;
            // Pivot is (1,1) minus the ship centre, and it is halved for BoxCenter. Example:
            // ShipCenter (2,1) gives pivot (-1,0) and BoxCenter (-0.5, 0, 1).
            var pivot = Vector2Int.one - (breakSystem.enemyShipController.shipData as EnemyShipData).shipAsset.ShipCenter;
            breakElectric.SetVector3("BoxSize", new Vector3(size.x, size.y, 1));
            breakElectric.SetVector3("BoxCenter", new Vector3(pivot.x * 0.5f, pivot.y * 0.5f, 1));
        }

        breakElectric.gameObject.SetActive(true);
    }
    
    /// <summary>
    /// Does nothing if no break has created the electric effect yet.
    /// </summary>
    public void BreakActiveFalse()
    {
        if (breakElectric != null)
        {
            breakElectric.gameObject.SetActive(false);    
        }
    }

    private void BreakHurtTextAndImageEffect()
    {
        Singleton<UIManager>.Instance().TextEffectIn(textMesh.gameObject, 3, .75f);
        Singleton<UIManager>.Instance().ImageEffect(itemImage, 4, 1);
    }

    /// <summary>
    /// Mouse and pad path. Touch input is skipped here and handled by Select instead.
    /// </summary>
    public virtual void OnPointEnter()
    {
        if (Singleton<UIControllerManager>.Instance().lastDevice is UnityEngine.InputSystem.Touchscreen)
        {
            return;
        }
        Singleton<UIManager>.Instance().ShowPanel<ItemTipsPanel>(FilePath.itemTipsPanel, UI_Layer.System, (panel) =>
        {
            // A nonzero count shows the normal title with the count filled in; a count of zero
            // shows the break title and description.
            if (breakSystem.breakCount.Value != 0)
            {
                var tipsTitle = string.Format(LeanLocalization.GetTranslationText("BreakCell/Normal/TipsTitle"),
                    breakSystem.breakCount.Value.ToString());
                var leanTipsDes = LeanLocalization.GetTranslationText("BreakCell/Normal/TipsDes");
                panel.CreateTip(true, tipsTitle, leanTipsDes, ShowDir.left, transform);
            }
            else
            {
                var tipsTitle = LeanLocalization.GetTranslationText("BreakCell/Break/TipsTitle");
                var leanTipsDes = LeanLocalization.GetTranslationText("BreakCell/Break/TipsDes");
                panel.CreateTip(true, tipsTitle, leanTipsDes, ShowDir.left, transform);
            }
            // The tip panel is placed a quarter unit left of the cell.
            panel.SetPos(transform.position + Vector3.left * 0.25f, null, 1.5f);
        }, false);
    }
    
    public virtual void OnPointExit()
    {
        if (Singleton<UIControllerManager>.Instance().lastDevice is UnityEngine.InputSystem.Touchscreen)
        {
            return;
        }

        Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
    }
    /// <summary>
    /// Touch path that mirrors OnPointEnter. It builds the same tip, but only when the last device
    /// was a touchscreen.
    /// </summary>
    public virtual void Select()
    {
        if (Singleton<UIControllerManager>.Instance().lastDevice is not UnityEngine.InputSystem.Touchscreen)
        {
            return;
        }
        Singleton<UIManager>.Instance().ShowPanel<ItemTipsPanel>(FilePath.itemTipsPanel, UI_Layer.System, (panel) =>
        {
            if (breakSystem.breakCount.Value != 0)
            {
                var tipsTitle = string.Format(LeanLocalization.GetTranslationText("BreakCell/Normal/TipsTitle"),
                    breakSystem.breakCount.Value.ToString());
                var leanTipsDes = LeanLocalization.GetTranslationText("BreakCell/Normal/TipsDes");
                panel.CreateTip(true, tipsTitle, leanTipsDes, ShowDir.left, transform);
            }
            else
            {
                var tipsTitle = LeanLocalization.GetTranslationText("BreakCell/Break/TipsTitle");
                var leanTipsDes = LeanLocalization.GetTranslationText("BreakCell/Break/TipsDes");
                panel.CreateTip(true, tipsTitle, leanTipsDes, ShowDir.left, transform);
            }
            panel.SetPos(transform.position + Vector3.left * 0.25f, null, 1.5f);
        }, false);
    }

    /// <summary>
    /// Hides the tip only for touch input, pairing with Select.
    /// </summary>
    public virtual void Deselect()
    {
        if (Singleton<UIControllerManager>.Instance().lastDevice is not UnityEngine.InputSystem.Touchscreen)
        {
            return;
        }
        Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
    }

    /// <summary>
    /// Called on every breakCount change. A count of zero or below leaves the text blank instead of
    /// showing a number.
    /// </summary>
    private void RefreshText()
    {
        if (breakSystem.breakCount.Value > 0)
        {
            textMesh.text = breakSystem.breakCount.Value.ToString();
        }
        else
        {
            textMesh.text = "";
        }
    }
}
