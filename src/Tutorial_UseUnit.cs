/*
 * Intercepts an end-turn click at most once per battle, when some player unit has a clickable use
 * buff and the enemy is not previewed as dead. tutorial.count picks the response: on the first
 * interception the content is shown, on the next three a confirmation dialog offers to end the
 * turn, and after that the hint closes and ends the turn itself. Saves with totalLV of 5 or more
 * close it at both Init and Show.
 */
using Lean.Localization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Tutorial_UseUnit : TutorialBasePanel
{
    public GameObject content;

    /// <summary>
    /// Reset on battleStart and set after an interception, which limits it to one per battle.
    /// </summary>
    private bool showed;

    public override void Init(Tutorial tutorial)
    {
        base.Init(tutorial);
        // At level 5 or above the hint closes, and the method returns before the content is
        // touched.
        if (Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData().totalLV >= 5)
        {
            Close();
            return;
        }
        content.gameObject.SetActive(false);
    }

    protected override void OnClick(string btnName)
    {
        Hide();
    }

    public override void Show()
    {
        // The same level check in Show keeps the listeners from being registered at all.
        if (Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData().totalLV >= 5)
        {
            Close();
            return;
        }
        base.Show();
        Singleton<EventCenter>.Instance().AddEventListener<DynamicValue<bool>>(EventName.endTurnClick, SetActive);
        Singleton<EventCenter>.Instance().AddEventListener(EventName.battleStart, InitTime);
    }

    public override void Hide()
    {
        base.Hide();
        Singleton<EventCenter>.Instance().RemoveEventListener<DynamicValue<bool>>(EventName.endTurnClick, SetActive);
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.battleStart, InitTime);
    }

    private void InitTime()
    {
        showed = false;
    }

    private void SetActive(DynamicValue<bool> check)
    {
        if (showed)
        {
            return;
        }
        Buff_Use buff = null;
        // The loop stops at the first controller whose Buff_Use is clickable; otherwise buff is
        // reset to null so that a non-clickable buff is not kept.
        foreach (ShipUnitController controller in Singleton<BattleManager>.Instance().playerShip.shipUnitControllers)
        {
            buff = controller.GetBuff<Buff_Use>();
            if (buff != null && buff.CheckClickable())
            {
                break;
            }
            buff = null;
        }
        if (buff == null)
        {
            return;
        }
        // No hint is shown when the enemy is already previewed as dead.
        if (HPBarPanel.IsDeadPreview(Singleton<BattleManager>.Instance().enemyShip))
        {
            return;
        }
        // False is written back into the value passed with endTurnClick before any response is
        // shown.
        check.Value = false;
        showed = true;
        // E.g. count 0 shows the content, counts 1 to 3 show the confirmation, and count 4 closes
        // and ends the turn.
        if (tutorial.count == 0)
        {
            content.gameObject.SetActive(true);
            ReselectCurrentActive();
        }
        else if (tutorial.count <= 3)
        {
            Singleton<UIManager>.Instance().ShowPanel<CheckConfirmPanel>(FilePath.checkConfirmPanel, UI_Layer.Overlay, (panel) =>
             {
                 panel.Init(LeanLocalization.GetTranslationText("CheckConfirm/EndTurnUseUnit", null, true), () =>
                 {
                     // The turn ends only when the player confirms in the dialog.
                     Singleton<BattleManager>.Instance().EndTurn();
                 }, true, null, false);
             }, false);
        }
        else
        {
            Close();
            Singleton<BattleManager>.Instance().EndTurn();
            return;
        }
        // Only the first two branches reach this line, so count stops growing once the close
        // branch is taken.
        tutorial.count++;
    }
}
