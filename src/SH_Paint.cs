/*
 * Sets up a colour-slot ship skill. On process init it rebuilds the ship's colour slot list from
 * three counts in args. The banner panel then shows that list in its single ship slot, replacing
 * any other skill's slot, and the HP bar gets a colour slot cell. Tags 9 and 12 are filtered out
 * of events.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SH_Paint : ShipSkill, IProcessInited
{
    public void OnProcessInited()
    {
        // Clearing first means a repeated init rebuilds the list rather than appending to it.
        shipData.colorSlotList.Clear();
        // Entries are grouped by kind in the order 1, 2, 3; for args {2, 0, 1} the list becomes
        // [1, 1, 3], and a count of zero or less adds nothing. args needs at least three entries.
        for (int i = 0; i < args[0]; i++)
        {
            shipData.colorSlotList.Add(1);
        }
        for (int i = 0; i < args[1]; i++)
        {
            shipData.colorSlotList.Add(2);
        }
        for (int i = 0; i < args[2]; i++)
        {
            shipData.colorSlotList.Add(3);
        }
    }
    public override void InitBannerPanel(BannerPanel panel)
    {
        // Built once and reused; Init runs on every call so the slot shows the current player
        // ship.
        if(panel.colorSlot == null)
        {
            //判断是否有其他技能插槽
            if (panel.currentShipSlot != null)
            {
                UnityEngine.Object.Destroy(panel.currentShipSlot);
            }
            //说明是第一个技能插槽
            panel.colorSlot = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.bannerPanelColorSlotListSlot, panel.slotBase).GetComponent<BannerPanelColorSlotListSlot>();
            panel.colorSlot.transform.SetParent(panel.left, false);
            panel.colorSlot.transform.SetSiblingIndex(3);
            panel.colorSlot.transform.localScale = Vector3.one;
            panel.currentShipSlot = panel.colorSlot.gameObject;
        }
        panel.colorSlot.Init(Singleton<ShipDatasManager>.Instance().currentPlayerShipData);
    }
    public override void InitHPBar(PlayerShipController shipController, HPBarPanel hpBarPanel)
    {
        hpBarPanel.SetColorSlotCell(shipController);
    }
    public override void FilterEventTags(ref List<int> tags)
    {
        List<int> banList = new List<int> { 9, 12 };
        tags = tags.Where(tag => !banList.Contains(tag)).ToList();
    }
}
