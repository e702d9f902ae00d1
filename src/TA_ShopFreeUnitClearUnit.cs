/// <summary>
/// Makes every shop item free at each shop refresh and calls RemoveAllItems on entering a shop. On
/// process init it removes treasure 3027 from the pool.
/// </summary>
public class TA_ShopFreeUnitClearUnit : TalentSkill, IRefreshShop, IEnteredShop, IProcessInited
{
	public void OnEnteredShop()
	{
		Singleton<ItemManager>.Instance().RemoveAllItems();
	}

	public void OnRefreshShop()
	{
		ShopPanel panel = Singleton<UIManager>.Instance().GetPanel<ShopPanel>(FilePath.shopPanel);
		if (panel == null)
		{
			return;
		}
		foreach (ShopItemUnit itemUnit in panel.itemUnits)
		{
			itemUnit.price.free = true;
		}
		Blink();
	}

	public void OnProcessInited()
	{
		Singleton<WantedManager>.Instance().wantedProcess.RemoveTreasurePool(Tool.Database.DataTreasureManager.Instance().GetDataByID(3027));
		// The rest applies only when the talent arrives mid-run, so a shop already on screen
		// becomes free and reprices at once.
		if (!Singleton<WantedManager>.Instance().wantedProcess.inited)
		{
			return;
		}
		ShopPanel panel = Singleton<UIManager>.Instance().GetPanel<ShopPanel>(FilePath.shopPanel);
		if (!(panel == null) && panel.gameObject.activeInHierarchy)
		{
			foreach (ShopItemUnit itemUnit in panel.itemUnits)
			{
				itemUnit.price.free = true;
			}
			panel.RefreshPrice();
		}
	}
}
