/*
 * Raises the global shop treasure purchase count by one. If the wanted run is already initialized
 * and the shop panel is showing, it also adds one to the times of each listed treasure price, so
 * the open offers match.
 */
using UnityEngine;
using Utils;

public class TA_TwiceShopTreasure : TalentSkill, IProcessInited
{
    public void OnProcessInited()
    {
        Define.defineValue.shopTreasureByTimes += 1;
        if (Singleton<WantedManager>.Instance().wantedProcess.inited)
        {
            ShopPanel shopPanel = Singleton<UIManager>.Instance().GetPanel<ShopPanel>(FilePath.shopPanel);
            if (shopPanel != null && shopPanel.gameObject.activeInHierarchy)
            {
                foreach (var itemTreasure in shopPanel.itemTreasures)
                {
                    if (itemTreasure == null)
                    {
                        continue;
                    }

                    itemTreasure.price.times += 1;
                }
            }
        }
    }
}
