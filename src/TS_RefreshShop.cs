/// <summary>
/// Raises the global shop refresh count by one when this treasure is gained and lowers it by one
/// when removed, mirroring each change onto the shop panel if one exists.
/// </summary>
public class TS_RefreshShop : TreasureSkill, IAdd{
    public void OnAdd(ItemTreasure itemTreasure){
        if (this.itemTreasure == itemTreasure){
            Define.defineValue.refreshShopTimes++;

            ShopPanel panel = Singleton<UIManager>.Instance().GetPanel<ShopPanel>(FilePath.shopPanel);

            if (panel != null){
                panel.AddRefreshTimes(1);
            }
        }
    }

    public override void OnRemove(){
        base.OnRemove();

        // Each removed copy takes back the one refresh its OnAdd gave.
        Define.defineValue.refreshShopTimes--;

        ShopPanel panel = Singleton<UIManager>.Instance().GetPanel<ShopPanel>(FilePath.shopPanel);

        if (panel != null){
            panel.AddRefreshTimes(-1);
        }
    }
}
