/*
 * Turns a bounty reward Item into its on-screen cell and its icon tag, both chosen by the item's
 * ItemType. CreateBountyCell loads one of two prefabs through ResourcesManager, attaches the
 * BountyBaseCell subclass that matches the type and puts it under the given parent. GetRewardTag
 * maps the same types to RewardTag values. The two switches group types alike, so StarCoin and
 * ExtraCoin share the coin cell and the StarCoin tag, but their fallbacks differ.
 */
using UnityEngine;

/// <summary>
/// Makes the cell of a bounty reward: the unit prefab for a unit, the common one with the
/// BountyBaseCell subclass of the reward kind otherwise, and the icon tag it shows.
/// </summary>
public static class BountyCell
{
    public static BountyBaseCell CreateBountyCell(Item item, Transform parent)
    {
        // Only ShipUnit picks the unit prefab; every other type, including any type no case names,
        // gets the common prefab.
        GameObject obj = Singleton<ResourcesManager>.Instance().Load<GameObject>(item.itemType == ItemType.ShipUnit ? FilePath.bountyUnitCell : FilePath.bountyCell);
        BountyBaseCell cell;
        switch (item.itemType)
        {
            case ItemType.ShipUnit:
                cell = obj.AddComponent<BountyUnitCell>();
                break;
            case ItemType.StarCoin:
            case ItemType.ExtraCoin:
                cell = obj.AddComponent<BountyCoinCell>();
                break;
            case ItemType.Restore:
                cell = obj.AddComponent<BountyRestoreCell>();
                break;
            case ItemType.RestoreHalf:
                cell = obj.AddComponent<BountyRestoreHalfCell>();
                break;
            case ItemType.Move:
                cell = obj.AddComponent<BountyMoveCell>();
                break;
            case ItemType.Treasure:
                cell = obj.AddComponent<BountyTreasureCell>();
                break;
            case ItemType.TreasureChoice:
            case ItemType.ExtraTreasureChoice:
                cell = obj.AddComponent<BountyTreasureChoiceCell>();
                break;
            case ItemType.Choice:
                cell = obj.AddComponent<BountyChoiceCell>();
                break;
            case ItemType.Expansion:
                cell = obj.AddComponent<BountyExpansionCell>();
                break;
            case ItemType.ExtraDays:
                cell = obj.AddComponent<BountyExtraDaysCell>();
                break;
            case ItemType.Event:
                cell = obj.AddComponent<BountyEventCell>();
                break;
            case ItemType.CorePoint:
                cell = obj.AddComponent<BountyCorePointCell>();
                break;
            // Any type without its own case lands here, so TalentChoice gets the talent-choice
            // cell, and so does any other type not named above.
            default:
                cell = obj.AddComponent<BountyTalentChoiceCell>();
                break;
        }
        // With worldPositionStays false the cell keeps its local layout under parent instead of
        // keeping its world placement.
        cell.transform.SetParent(parent, false);
        // Set after parenting, so the cell shows at its own size whatever scale the prefab had.
        cell.transform.localScale = Vector3.one;
        return cell;
    }

    /// <summary>
    /// Unlike CreateBountyCell, TalentChoice has its own case here and CorePoint has none.
    /// </summary>
    public static RewardTag GetRewardTag(Item item)
    {
        switch (item.itemType)
        {
            case ItemType.ShipUnit:
                return RewardTag.Unit;
            case ItemType.StarCoin:
            case ItemType.ExtraCoin:
                return RewardTag.StarCoin;
            case ItemType.Restore:
                return RewardTag.Restore;
            case ItemType.RestoreHalf:
                return RewardTag.RestoreHalf;
            case ItemType.Move:
                return RewardTag.Move;
            case ItemType.Treasure:
                return RewardTag.Treasure;
            case ItemType.TreasureChoice:
            case ItemType.ExtraTreasureChoice:
                return RewardTag.TreasureChoice;
            case ItemType.Choice:
                return RewardTag.UnitChoice;
            case ItemType.Expansion:
                return RewardTag.Expansion;
            case ItemType.ExtraDays:
                return RewardTag.ExtraDays;
            case ItemType.Event:
                return RewardTag.Event;
            case ItemType.TalentChoice:
                return RewardTag.TalentChoice;
            // CorePoint and every type not named above get Other, while CreateBountyCell still
            // gives CorePoint its own cell.
            default:
                return RewardTag.Other;
        }
    }
}
