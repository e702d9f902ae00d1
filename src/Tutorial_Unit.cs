/*
 * Guides equipping a unit during a bounty. Init adds a placeholder cell to the bounty panel's cell
 * list. An added unit shows the content and remembers that unit, and a click swaps the content for
 * tips and selects the ship inventory on the next frame. Once that unit is equipped, the
 * placeholder is removed, the bounty is checked and the hint closes.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Tutorial_Unit : TutorialBasePanel
{
    public GameObject content;

    /// <summary>
    /// This cell stays in bountyPanel.bountyCells from Init until the remembered unit is equipped.
    /// </summary>
    public BountyBaseCell fake;

    private BountyPanel bountyPanel;

    private UnitData unit;

    public GameObject tips;

    public override void Init(Tutorial tutorial)
    {
        base.Init(tutorial);
        content.gameObject.SetActive(false);
        tips.gameObject.SetActive(false);
        bountyPanel = Singleton<UIManager>.Instance().GetPanel<BountyPanel>(FilePath.bountyPanel);
        // The bounty panel must already exist at Init, because its cell list is used directly.
        bountyPanel.bountyCells.Add(fake);
    }

    protected override void OnClick(string btnName)
    {
        content.gameObject.SetActive(false);
        tips.gameObject.SetActive(true);
        Singleton<UIControllerManager>.Instance().SelectShipUnitInventoryNextFrame();
    }

    public override void Show()
    {
        base.Show();
        Singleton<EventCenter>.Instance().AddEventListener<UnitData>(EventName.addItem, SetActive);
        Singleton<EventCenter>.Instance().AddEventListener(EventName.equiptUnit, CheckEquipt);
    }

    public override void Hide()
    {
        base.Hide();
        Singleton<EventCenter>.Instance().RemoveEventListener<UnitData>(EventName.addItem, SetActive);
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.equiptUnit, CheckEquipt);
    }

    private void SetActive(UnitData unitData)
    {
        // Each added unit replaces the remembered one, so only the latest is checked for
        // equipping.
        unit = unitData;
        content.gameObject.SetActive(true);
        ReselectCurrentActive();
        // Tips move only horizontally, to the refit controller's x plus half a cell, and keep
        // their own y and z.
        tips.transform.position = new Vector3(ShipRefitController.shipRefitController.transform.position.x + Define.halfCell.x, tips.transform.position.y, tips.transform.position.z);
    }

    private void CheckEquipt()
    {
        // Equip events that come before any unit has been added are ignored.
        if (unit != null)
        {
            if (UnitData.IsEquipted(unit))
            {
                bountyPanel.bountyCells.Remove(fake);
                // The placeholder is removed before CheckBountyOver(true) runs, so the check sees
                // only the real cells.
                bountyPanel.CheckBountyOver(true);
                Close();
            }
        }
    }
}
