/*
 * A move cell variant whose moves come from a budget, enemyMoveCount, loaded from
 * Define.defineValue.enemyMoveCell at Init. Its moves check neither shipData.currentMove nor the
 * free-move flags, and they spend nothing from the ship. Because MoveReset is empty, the
 * playerTurnCount event never refills the budget. Its Update only dims both buttons once the
 * budget is used up; it fires no move-check events and leaves the sign contents alone.
 */
using System.Collections;
using UnityEngine;

public class ShipMoveCellEnemy : ShipMoveCell
{
    public int enemyMoveCount = 1;

    /// <summary>
    /// Same setup as the base Init, then the budget is loaded; MoveFreeCheck here resolves to this
    /// class's own private method, not the base one.
    /// </summary>
    public override void Init(ShipController shipController)
    {

        this.shipController = shipController;
        moveUp = GetController<UnityEngine.UI.Image>("MoveUp");
        moveDown = GetController<UnityEngine.UI.Image>("MoveDown");

        _moveCount = Define.defineValue.moveCount;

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

        enemyMoveCount = Define.defineValue.enemyMoveCell;
    }

    private void OnDestroy()
    {
        EventCenter.Instance().RemoveEventListener(EventName.playerTurnCount, MoveReset);
        EventCenter.Instance().RemoveEventListener(EventName.previewEnd, MoveFreeCheck);
    }

    /// <summary>
    /// Unlike the base version, this leaves the free-move flags as they are and only fires
    /// moveCheck.
    /// </summary>
    void MoveFreeCheck()
    {
	Singleton<EventCenter>.Instance().EventTrigger<ShipController>(EventName.moveCheck, shipController);
    }

    public override void OnMove(int y)
    {
        if (Singleton<BattleManager>.Instance().turnStatus != TurnStatus.PlayerTurn) return;

        // Checks for exactly zero. With enemyMoveCell 2, the first two clicks move and the third
        // shows the TalentEnemyNoMove tip.
        if (enemyMoveCount == 0)
        {
            Singleton<UIManager>.Instance().ShowTips("ShipMoveCell/Notice/TalentEnemyNoMoveTitle", "ShipMoveCell/Notice/TalentEnemyNoMoveDes");
            return;
        }
        Singleton<UIControllerManager>.Instance().SelectRightestEnergy();

        // Unlike the base class, no per-turn cap or ship move cost applies; each accepted click
        // spends one from the budget.
        enemyMoveCount--;

        if (Singleton<PreviewManager>.Instance().isPreviewing)
        {
            OnMovePreviewEnd();

        }

        shipController.OnMove(y);

    }

    public override void OnMovePreview(int y)
    {
        if (Singleton<BattleManager>.Instance().turnStatus != TurnStatus.PlayerTurn) return;

        if (enemyMoveCount == 0) return;
        if (PowerController.draggingPowerController != null) return;

        if (!Singleton<PreviewManager>.Instance().CheckPreview())
        {
            return;
        }

        Singleton<PreviewManager>.Instance().StartPreview(
            () =>
            {
                // No previewCurrentMove deduction is made, matching OnMove, which spends none of
                // the ship's move.
                shipController.OnMovePreview(y);
            },
            endAction: OnPreviewEndAction
            );
    }

    /// <summary>
    /// Empty, so playerTurnCount neither refills enemyMoveCount nor re-enables the yoyo effects.
    /// </summary>
    public override void MoveReset()
    {
    }

    /// <summary>
    /// Same one-second delay as the base class, but with the enemy-talent text and the tip placed
    /// to the left.
    /// </summary>
    protected override IEnumerator HoverDelay()
    {
        yield return StaticTool.WaitForSeconds(1);
        Singleton<UIManager>.Instance().ShowPanel<ItemTipsPanel>(FilePath.itemTipsPanel, UI_Layer.System , _=>
        {
            string curLine = string.Format(Lean.Localization.LeanLocalization.GetTranslationText("ShipMoveCell/Base/TalentEnemyMoveDes"));
            _.CreateTip(true, Lean.Localization.LeanLocalization.GetTranslationText("ShipMoveCell/Base/TalentEnemyMoveTitle"), curLine, ShowDir.left, null);
            _.SetPos(transform.position + Vector3.left * 0.25f);
        }

        );
    }


    private void Update()
    {
        if (shipController == null) return;

        // Brightness depends only on the budget: enemyMoveCount 0 dims both buttons, and any
        // positive value restores the base color, though the yoyo effects stay off once disabled.
        if (enemyMoveCount <= 0)
        {
            DisableUp();
            DisableDown();
        }
        else
        {
            moveUp.color = baseColor;
            moveDown.color = baseColor;
        }
    }

    void DisableUp()
    {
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
        if (btnName == "MoveUp") { OnMove(1); }

        if (btnName == "MoveDown") { OnMove(-1); }
    }

}
