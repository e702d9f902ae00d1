/*
 * Offers a treasure choice after each shop visit with no purchase. OnEnterShop clears the flag and
 * the exclusion list, OnBuy sets the flag for any price other than ShopPrice_Steal, and
 * OnLeavedShop either shows the choice or only clears the flag.
 */
using System.Collections.Generic;
using Tool.Database;

public class TA_NoShoppingTreasure : TalentSkill, IBuy, ILeavedShop, IEnterShop
{
	private bool buy;

	/// <summary>
	/// Static, so every instance shares it; offered IDs are added here so other rolls made before
	/// the next shop entry skip them.
	/// </summary>
	private static List<int> except = new List<int>();

	public void OnBuy(Item item, ShopPrice shopPrice, int cost)
	{
		if (!(shopPrice is ShopPrice_Steal))
		{
			buy = true;
		}
	}

	public void OnEnterShop()
	{
		buy = false;
		except.Clear();
	}

	public void OnLeavedShop()
	{
		if (!buy)
		{
			// Requests one more than treasureChoiceNum, e.g. 4 when it is 3.
			List<DataTreasure> list = RandomTypes.RandomByTreasureChoicesByRandomType(Define.defineValue.treasureChoiceNum + 1, RandomRareLimit.OnlyRare_1, except, "key_" + GetType().Name);
			List<int> choiceIDs = new List<int>();
			foreach (DataTreasure item in list)
			{
				choiceIDs.Add(item.ID);
				except.Add(item.ID);
			}
			ChoiceProcess choiceProcess = new ChoiceProcess(1, choiceIDs);
			Singleton<WantedManager>.Instance().SignChoiceProcess(choiceProcess);
			Singleton<WantedManager>.Instance().ShowTreasureChiocesAndSave(choiceProcess);
		}
		else
		{
			buy = false;
		}
	}
}
