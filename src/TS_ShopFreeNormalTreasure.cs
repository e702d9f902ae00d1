/*
 * Whenever the shop refreshes, and once right when this treasure is gained, marks every shop
 * treasure with Rare 0 as free, then reprices the shop panel and blinks.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;

public class TS_ShopFreeNormalTreasure : TreasureSkill,
    IRefreshShop,IAdd
{
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (this.itemTreasure == itemTreasure)
        {
            OnRefreshShop();
        }
    }

    public void OnRefreshShop()
    {
        ShopPanel panel = Singleton<UIManager>.Instance().GetPanel<ShopPanel>(FilePath.shopPanel);

        // With no shop panel there is nothing to mark, so the blink is skipped too.
        if (panel == null)
        {
            return;
        }

            foreach (var v in panel.itemTreasures)
            {
                // Only the free flag is set; treasures of other rarities keep their prices.
                if (v.dataTreasure.Rare == 0)
                {
                    v.price.free = true;
                }
                
            }
        

        panel.RefreshPrice(0);
        Blink();
    }
}
