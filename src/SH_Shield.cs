/*
 * Gives the ship a shield skill. On process init the maximum shield is set from args[0] and the
 * current shield starts equal to it. The banner panel gets a shield slot in place of any other
 * skill's slot. Tags 13 and 12 are removed from event selection.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SH_Shield : ShipSkill, IProcessInited
{
    public void OnProcessInited()
    {
        shipData.maxShield = args[0];
        // Copying from the field just set makes current and maximum match after init.
        shipData.currentShield = shipData.maxShield;
    }
    public override void InitBannerPanel(BannerPanel panel)
    {
        if (panel.shieldSlot == null)
        {
            //判断是否有其他技能插槽
            if (panel.currentShipSlot != null)
            {
                UnityEngine.Object.Destroy(panel.currentShipSlot);
            }
            //说明是第一个技能插槽
            panel.shieldSlot = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.bannerPanelShieldSlot, panel.slotBase).GetComponent<BannerPanelShieldSlot>();
            panel.shieldSlot.transform.SetParent(panel.left, false);
            panel.shieldSlot.transform.SetSiblingIndex(3);
            panel.shieldSlot.transform.localScale = Vector3.one;
            panel.currentShipSlot = panel.shieldSlot.gameObject;
        }
        panel.shieldSlot.Init(Singleton<ShipDatasManager>.Instance().currentPlayerShipData);
    }
    public override void FilterEventTags(ref List<int> tags)
    {
        List<int> banList = new List<int> { 13, 12 };
        // The ref parameter receives a new filtered list, so the caller's variable points to the
        // new list and the original list is left unchanged.
        tags = tags.Where(tag => !banList.Contains(tag)).ToList();
    }
}
