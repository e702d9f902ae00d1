/// <summary>
/// Sets talentSteal to 1, or to 2 when the talent's global value is 1, each time a shop is entered.
/// Process init resets it to 0 and removes treasure 3023 from the pool.
/// </summary>
public class TA_Theft : TalentSkill, IProcessInited, IEnterShop
{
	public void OnEnterShop()
	{
		if (GetTalentGlobalValue(talent.id) == 1)
		{
			Define.defineValue.talentSteal = 2;
		}
		else
		{
			Define.defineValue.talentSteal = 1;
		}
		Blink();
	}

	public void OnProcessInited()
	{
		Define.defineValue.talentSteal = 0;
		Singleton<WantedManager>.Instance().wantedProcess.RemoveTreasurePool(Tool.Database.DataTreasureManager.Instance().GetDataByID(3023));
		if (!Singleton<WantedManager>.Instance().wantedProcess.inited)
		{
			return;
		}
		ShopPanel panel = Singleton<UIManager>.Instance().GetPanel<ShopPanel>(FilePath.shopPanel);
		// Mid-run with a shop open, the steal level is applied now and the panel re-reads its
		// price type and prices.
		if (!(panel == null) && panel.gameObject.activeInHierarchy)
		{
			if (GetTalentGlobalValue(talent.id) == 1)
			{
				Define.defineValue.talentSteal = 2;
			}
			else
			{
				Define.defineValue.talentSteal = 1;
			}
			panel.SetPriceType();
			panel.RefreshPrice();
		}
	}
}
