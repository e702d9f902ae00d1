/*
 * Provides up and down move buttons for one ship in battle; during the player's turn, a click
 * moves the ship through its ShipController in direction y (+1 up, -1 down). Two limits apply.
 * moveCount caps clicks per turn and is reset by the playerTurnCount event. shipData.currentMove
 * is the ship's move resource, which a move in a free direction does not spend. Hovering starts a
 * move preview and, after one second, a tip. Every frame, Update clears the static free-move
 * flags, fires moveCheck or moveCheckPreview so listeners can set them again, and dims each button
 * that cannot move.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.VFX;

public class ShipMoveCell : BasePanel
{
    protected int _moveCount;
    /// <summary>
    /// Values above Define.defineValue.moveCount are clamped down to it; lower values, including
    /// negatives, are stored as given.
    /// </summary>
    public int moveCount
    {
        get { return _moveCount; }
        set
        {
            if (value > Define.defineValue.moveCount)
            {
                _moveCount = Define.defineValue.moveCount;
            }
            else
            {
                _moveCount = value;
            }
        }
    }

    protected ShipController shipController;

    /// <summary>
    /// These are static, so every ShipMoveCell shares them, and they stay set only until the next
    /// MoveFreeCheck or Update clears them.
    /// </summary>
    public static bool freeMoveUp = false;
    public static bool freeMoveDown = false;
    /// <summary>
    /// Reading gives true if either direction is free; writing sets both flags to the same value.
    /// </summary>
    public static bool freeMove { protected get => (freeMoveUp || freeMoveDown); set { freeMoveUp = value; freeMoveDown = value; } }
    /// <summary>
    /// y &gt; 0 asks about up; zero and negative values are treated as down.
    /// </summary>
    public static bool IsFreeMove(int y)
    {
        if (y > 0)
        {
            return freeMoveUp;
        }
        else
        {
            return freeMoveDown;
        }
    }

    protected Image moveUp;
    protected Image moveDown;

    protected ImageEffect moveUpYoyo;
    protected ImageEffect moveDownYoyo;

    [SerializeField]
    public ButtonExtension buttonExtensionUp;
    [SerializeField]
    public ButtonExtension buttonExtensionDown;

    protected Color baseColor = new Color();

    protected Coroutine coroutine;

    Transform contentUp;
    Transform contentDown;
    public List<object> signBlockListUp = new List<object>();
    public List<object> signBlockListDown = new List<object>();

    protected override void Awake()
    {
        base.Awake();
        // Expects the first child to hold the up content at index 0 and the down content at index
        // 1.
        contentUp = transform.GetChild(0).GetChild(0);
        contentDown = transform.GetChild(0).GetChild(1);
    }

    /// <summary>
    /// Must run before any hover, click or Update work, since those use the images, buttons and
    /// shipController set here.
    /// </summary>
    public virtual void Init(ShipController shipController)
    {

        this.shipController = shipController;
        moveUp = GetController<Image>("MoveUp");
        moveDown = GetController<Image>("MoveDown");

        // Writing the field directly skips the setter's clamp.
        _moveCount = Define.defineValue.moveCount;

        // The up image's color is the bright state for both buttons; DisableUp and DisableDown
        // scale it by half.
        baseColor = moveUp.color;

        if (buttonExtensionUp == null)
        {
            buttonExtensionUp = moveUp.GetComponent<ButtonExtension>();
        }
        if (buttonExtensionDown == null)
        {
            buttonExtensionDown = moveDown.GetComponent<ButtonExtension>();
        }

        moveUpYoyo = moveUp.GetComponentInChildren<ImageEffect>();
        moveDownYoyo = moveDown.GetComponentInChildren<ImageEffect>();

        buttonExtensionUp.AddPointEnter(OnPointEnterUp);
        buttonExtensionUp.AddPointExit(OnPointExitUp);
        buttonExtensionDown.AddPointEnter(OnPointEnterDown);
        buttonExtensionDown.AddPointExit(OnPointExitDown);

        EventCenter.Instance().AddEventListener(EventName.playerTurnCount, MoveReset);
        EventCenter.Instance().AddEventListener(EventName.previewEnd, MoveFreeCheck);
    }

    private void OnDestroy()
    {
        EventCenter.Instance().RemoveEventListener(EventName.playerTurnCount, MoveReset);
        EventCenter.Instance().RemoveEventListener(EventName.previewEnd, MoveFreeCheck);
    }

    public virtual void OnMove(int y)
    {
        // The order of checks decides which tip appears: a ship with no move left in a non-free
        // direction gets the NoMove tip and the banner's move effect before the per-turn cap is
        // checked.
        if (Singleton<BattleManager>.Instance().turnStatus != TurnStatus.PlayerTurn) return;

        if (shipController.shipData.currentMove == 0 && !IsFreeMove(y))
        {
            Singleton<UIManager>.Instance().ShowTips("ShipMoveCell/Notice/NoMoveTitle", "ShipMoveCell/Notice/NoMoveDes");

            BannerPanel bannerPanel = Singleton<UIManager>.Instance().GetPanel<BannerPanel>(FilePath.bannerPanel);
            if (bannerPanel != null)
            {
                VisualEffect moveEffect = bannerPanel.moveText.GetComponentInChildren<VisualEffect>(true);

                if (moveEffect != null && !moveEffect.gameObject.activeSelf)
                {
                    moveEffect.gameObject.SetActive(true);
                }

            }

            return;
        }

        Singleton<UIControllerManager>.Instance().SelectRightestEnergy();

        if (moveCount <= 0)
        {
            Singleton<UIManager>.Instance().ShowTips("ShipMoveCell/Notice/TurnOnceTitle", "ShipMoveCell/Notice/TurnOnceDes");
            return;
        }

        // The per-turn cap is spent even when the move is free.
        moveCount--;

        if (Singleton<PreviewManager>.Instance().isPreviewing)
        {
            OnMovePreviewEnd();

        }

        // Only a move in a non-free direction costs one point of the ship's move.
        if (!IsFreeMove(y))
        {
            shipController.shipData.SetMove_Battle(-1);

        }

        shipController.OnMove(y);

    }

    /// <summary>
    /// Uses the same gates as OnMove but fails silently, and also skips while a power is being
    /// dragged.
    /// </summary>
    public virtual void OnMovePreview(int y)
    {
        if (Singleton<BattleManager>.Instance().turnStatus != TurnStatus.PlayerTurn) return;

        if (shipController.shipData.currentMove == 0 && !IsFreeMove(y)) return;

        if (PowerController.draggingPowerController != null) return;

        if (moveCount <= 0) return;

        if (!Singleton<PreviewManager>.Instance().CheckPreview())
        {
            return;
        }

        Singleton<PreviewManager>.Instance().StartPreview(
            () =>
            {
                if (!IsFreeMove(y))
                {
                    // The preview cost goes to previewCurrentMove, passed by ref, instead of
                    // through SetMove_Battle.
                    shipController.shipData.SetMove_BattlePreview(ref shipController.previewCurrentMove, -1);

                }
                shipController.OnMovePreview(y);
            },
            endAction: OnPreviewEndAction
            );
    }

    public virtual void OnMovePreviewEnd()
    {
        Singleton<PreviewManager>.Instance().EndPreview();

    }

    protected void OnPreviewEndAction()
    {
        shipController.OnMovePreviewEnd();

    }

    /// <summary>
    /// Runs on each playerTurnCount event. It also turns the yoyo effects back on; DisableUp and
    /// DisableDown switch those off, and nothing else in this class restores them.
    /// </summary>
    public virtual void MoveReset()
    {
        moveCount = Define.defineValue.moveCount;
        moveUpYoyo.enabled = true;
        moveDownYoyo.enabled = true;

    }

    public virtual void OnPointEnterUp()
    {
        if (coroutine != null) StopCoroutine(coroutine);
        // StartCoroutine fails on an inactive GameObject, so in that case the tip delay is skipped
        // while the preview still starts.
        if (gameObject.activeSelf)
        {
            coroutine = StartCoroutine(HoverDelay());

        }

        OnMovePreview(1);

    }

    public virtual void OnPointExitUp()
    {
        // Stopping the coroutine here means a pointer that leaves within one second never shows
        // the tip.
        if (coroutine != null) StopCoroutine(coroutine);
        Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
        OnMovePreviewEnd();
    }

    public virtual void OnPointEnterDown()
    {
        if (coroutine != null) StopCoroutine(coroutine);
        if (gameObject.activeSelf)
        {
            coroutine = StartCoroutine(HoverDelay());

        }

        OnMovePreview(-1);
    }

    public virtual void OnPointExitDown()
    {
        if (coroutine != null) StopCoroutine(coroutine);
        Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
        OnMovePreviewEnd();
    }

    protected virtual IEnumerator HoverDelay()
    {
        yield return StaticTool.WaitForSeconds(1);
        Singleton<UIManager>.Instance().ShowPanel<ItemTipsPanel>(FilePath.itemTipsPanel, UI_Layer.System, _ =>
        {
            string curLine = string.Format(Lean.Localization.LeanLocalization.GetTranslationText("ShipMoveCell/Base/Des"));
            _.CreateTip(true, Lean.Localization.LeanLocalization.GetTranslationText("ShipMoveCell/Base/Title"), curLine, ShowDir.right, null);
            _.SetPos(transform.position + Vector3.right * 0.25f);
        }

        );
    }

    /// <summary>
    /// On previewEnd, the flags are cleared and moveCheck is fired for this ship, so listeners can
    /// set the free-move flags again for the real state.
    /// </summary>
    private void MoveFreeCheck()
    {
        freeMove = false;

        Singleton<EventCenter>.Instance().EventTrigger<ShipController>(EventName.moveCheck, shipController);
    }

    private void Update()
    {
        if (shipController == null) return;

        // The flags are rebuilt every frame: cleared here, then set again by whatever handles the
        // event below, using the preview variant while a preview runs.
        freeMove = false;

        if (Singleton<PreviewManager>.Instance().isPreviewing)
        {
            Singleton<EventCenter>.Instance().EventTrigger<ShipController>(EventName.moveCheckPreview, shipController);

        }
        else
        {
            Singleton<EventCenter>.Instance().EventTrigger<ShipController>(EventName.moveCheck, shipController);

        }

        // For example, with moveCount 0 both buttons dim. With moveCount 1 and currentMove 0, only
        // a free direction stays bright. Otherwise both stay bright.
        if (moveCount <= 0)
        {
            DisableUp();
            DisableDown();
        }
        else if (shipController.shipData.currentMove == 0)
        {
            if (!IsFreeMove(1))
            {
                DisableUp();

            }
            else
            {
                moveUp.color = baseColor;

            }

            if (!IsFreeMove(-1))
            {
                DisableDown();
            }
            else
            {
                moveDown.color = baseColor;

            }

        }
        else
        {
            moveUp.color = baseColor;
            moveDown.color = baseColor;
        }

        // Each content object is hidden while its sign list holds any entry and shown again once
        // the list is empty; the activeSelf checks avoid calling SetActive every frame.
        if (signBlockListUp.Count > 0)
        {
            if (contentUp.gameObject.activeSelf) contentUp.gameObject.SetActive(false);
        }
        else
        {
            if (!contentUp.gameObject.activeSelf) contentUp.gameObject.SetActive(true);
        }

        if (signBlockListDown.Count > 0)
        {
            if (contentDown.gameObject.activeSelf) contentDown.gameObject.SetActive(false);
        }
        else
        {
            if (!contentDown.gameObject.activeSelf) contentDown.gameObject.SetActive(true);
        }
    }

    void DisableUp()
    {
        // Multiplying a Color by 0.5 halves all four channels, alpha included, so the button also
        // becomes half transparent.
        moveUp.color = baseColor * 0.5f;
        if (moveUpYoyo != null) moveUpYoyo.enabled = false;
    }

    void DisableDown()
    {
        moveDown.color = baseColor * 0.5f;
        if (moveDownYoyo != null) moveDownYoyo.enabled = false;
    }

    protected override void OnClick(string btnName)
    {
        // Button names map to directions: MoveUp is y = 1 and MoveDown is y = -1.
        if (btnName == "MoveUp") { OnMove(1); }

        if (btnName == "MoveDown") { OnMove(-1); }
    }
}
