/*
 * Sets up an exchange-based ship skill. On process init it fills the ship's exchange maximum and
 * current value from args[0]. It places an exchange slot in the banner panel and an exchange cell
 * on the HP bar, and drops tags 9 and 13 from event selection. The banner panel holds one ship
 * slot at a time, so this one replaces any slot another skill put there.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SH_Exchange : ShipSkill, IProcessInited
{
    public void OnProcessInited()
    {
        shipData.maxExchange = args[0];
        // Both values start from args[0], so args must hold at least one entry.
        shipData.currentExchange = args[0];
    }
    public override void InitBannerPanel(BannerPanel panel)
    {
        // The slot is built only on the first call; later calls reuse it and just run Init again
        // with the current player ship data.
        if (panel.exchangeSlot == null)
        {
            //判断是否有其他技能插槽
            if (panel.currentShipSlot != null)
            {
                UnityEngine.Object.Destroy(panel.currentShipSlot);
            }
            //说明是第一个技能插槽
            panel.exchangeSlot = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.bannerPanelExchangeSlot, panel.slotBase).GetComponent<BannerPanelExchangeSlot>();
            // Passing false keeps the prefab's local layout instead of its world position, and
            // sibling index 3 puts the slot fourth among panel.left's children.
            panel.exchangeSlot.transform.SetParent(panel.left, false);
            panel.exchangeSlot.transform.SetSiblingIndex(3);
            panel.exchangeSlot.transform.localScale = Vector3.one;
            panel.currentShipSlot = panel.exchangeSlot.gameObject;
        }
        panel.exchangeSlot.Init(Singleton<ShipDatasManager>.Instance().currentPlayerShipData);
    }
    public override void InitHPBar(PlayerShipController shipController, HPBarPanel hpBarPanel)
    {
        hpBarPanel.SetExchangeCell(shipController);
    }
    public override void FilterEventTags(ref List<int> tags)
    {
        List<int> banList = new List<int> { 9, 13 };
        tags =  tags.Where(tag => !banList.Contains(tag)).ToList();
    }
}
