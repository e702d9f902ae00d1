/*
 * At each player turn start, if the enemy ship's dataID is one of three listed values, clears the
 * current UI selection and shows the content together with a block panel. Any other enemy leaves
 * both hidden, and a click closes the hint.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Tutorial_EnemyLoad : TutorialBasePanel
{
    public GameObject content;

    public BlockPanel blockPanel;

    public override void Init(Tutorial tutorial)
    {
        base.Init(tutorial);
        // The block panel starts hidden along with the content and is only turned on with it.
        blockPanel.gameObject.SetActive(false);
        content.SetActive(false);
    }

    protected override void OnClick(string btnName)
    {
        Close();
    }

    public override void Show()
    {
        base.Show();
        Singleton<EventCenter>.Instance().AddEventListener(EventName.playerTurnPre, ShowContent);
    }

    public override void Hide()
    {
        base.Hide();
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.playerTurnPre, ShowContent);
    }

    private void ShowContent()
    {
        // Only these three IDs pass; there is no visibility guard, so every player turn start
        // against such an enemy runs the steps again.
        if (
            Singleton<BattleManager>.Instance().enemyShip.shipData.dataID != 805
            && Singleton<BattleManager>.Instance().enemyShip.shipData.dataID != 404
            && Singleton<BattleManager>.Instance().enemyShip.shipData.dataID != 608
            )
        {
            return;
        }
        // Selection is cleared before the block panel appears, then reselected inside this panel.
        Singleton<UIControllerManager>.Instance().DeselectCurrent();
        content.gameObject.SetActive(true);
        blockPanel.gameObject.SetActive(true);
        ReselectCurrentActive();
    }
}
