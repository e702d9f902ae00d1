/*
 * Builds a Wanted target and its reward package, alongside EventGroupItem and EventGroup, which
 * hold scheduled events with day counts and trigger counters. The Wanted constructor copies the
 * reward switches from a DataReward and lets the custom-mode settings of the WantedManager
 * singleton's current process change them. It then draws concrete units and treasures from random
 * pools and removes each drawn item from the process's pools. After construction, the Add and Set
 * methods append extra rewards, and ClearRewards resets the core reward fields.
 */
using System.Collections.Generic;
using UnityEngine;
using Tool.Database;
using LitJson.Extensions;

public class EventGroupItem
{
    public int id;
    public int times;
    public int showID;
    
    public int days;
    public Vector2Int posIndex;

    /// <summary>
    /// Excluded from JSON because finished is derived entirely from times, so only times needs to
    /// be stored.
    /// </summary>
    [JsonIgnore]
    public bool finished
    {
        // Any count at or below zero counts as finished, so times of -1 also reads as finished.
        get => times <= 0;
        set
        {
            if (value)
            {
                times = 0;
            }
            else
            {
                // Clearing the flag refills times to the configured trigger count rather than
                // restoring whatever count was there before.
                times = Define.defineValue.eventTriggerTimes;
            }
        }
    }
    /// <summary>
    /// The full constructor routes finished through the property setter, so times is set from the
    /// flag. posIndex stays at (0,0) until SetPosIndex is called.
    /// </summary>
    public EventGroupItem() {}    public EventGroupItem(int id, int days, bool finished, int showID)
        {
            this.id = id;
            this.days = days;
            this.finished = finished;
            this.showID = showID;
        }        public void OffsetDays(int offset)
        {
            days += offset;
            // Days are clamped at zero, so days 3 with offset -5 gives -2, which becomes 0.
            if (days < 0)
            {
                days = 0;
            }
        }        public void SetPosIndex(Vector2Int posIndex)
        {
            this.posIndex = posIndex;
        }
}
public class EventGroup
{
    public int days;
    public List<EventGroupItem> events = new List<EventGroupItem>();

}

/// <summary>
/// Unlike the other reward fields, rewardStarCoin is assigned before the null check on dataReward,
/// so a Wanted built without reward data still carries the base coin plus the extra coin.
/// </summary>
public class Wanted
{    public Wanted() {}    public Wanted(DataEnemyShip enemyData, DataReward dataReward, int phase, EventGroup eventGroup,int rewardStarCoin, int battleEventID)
    {
        this.enemyData = enemyData;
        this.phase = phase;
        this.eventGroup = eventGroup;
        // The configured extra coin is added first, so the custom-mode or final-phase rules below
        // can still zero the total.
        this.rewardStarCoin = rewardStarCoin + Define.defineValue.extraCoin;
        this.battleEventID = battleEventID;
        
        // With no reward data, every reward flag stays false, every list stays empty and
        // eventGroupPhase stays 0.
        if(dataReward == null)
            return;
        
        // The switches are copied into locals so the custom-mode rules can override them without
        // writing back to the shared DataReward.
        eventGroupPhase = dataReward.EeventGroupPhase;
        var choice = dataReward.Choice;
        var treasureChoice = dataReward.TreasureChoice;
        var expansion = dataReward.Expansion;
        var move = dataReward.Move;
        var repaire = dataReward.Repair;
        var legend = dataReward.Legend;

        if (Singleton<WantedManager>.Instance().wantedProcess.isCusMod)
        {
            if (Singleton<WantedManager>.Instance().wantedProcess.cusMod.noCoinAfterBattle)
            {
                this.rewardStarCoin = 0;
            }
            if (Singleton<WantedManager>.Instance().wantedProcess.cusMod.noMoveAfterBattle)
            {
                move = 0;
            }
            if (Singleton<WantedManager>.Instance().wantedProcess.cusMod.noRepairAfterBattle)
            {
                repaire = false;
            }
            if (Singleton<WantedManager>.Instance().wantedProcess.cusMod.eliteUnitChoice && enemyData.EnemyType == 1)
            {
                choice = true;
            }
            // This runs after the earlier custom-mode rules and overrides them. Only the legend
            // reward survives at the end of all phases, and only when custom mode is on.
            if (Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.IsCurrentEndOfAllPhases())
            {
                this.rewardStarCoin = 0;
                choice = false;
                treasureChoice = false;
                expansion = false;
                move = 0;
                repaire = false;
                legend = true;
                
            }
            // Tests dataReward.Expansion, not the local copy, so it can run even after the
            // final-phase rule cleared expansion. The loop walks the current phase's enemies in
            // order, stopping at this enemy. Example: with list [A, B], both of type 1, building B
            // finds A first and drops expansion, while building A breaks at index 0 and keeps it.
            // If this enemy is absent from the list, the whole list is scanned.
            if (Singleton<WantedManager>.Instance().wantedProcess.cusMod.onlyFirstEliteLoadLimit && dataReward.Expansion)
            {
                var enemyList = Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.GetCurrentPhaseEnemyIDList();
                for (var i = 0; i < enemyList.Count; i++)
                {
                    var enemy = enemyList[i];
                    if(enemy == enemyData.ID)
                        break;
                    if (DataEnemyShipManager.Instance().GetDataByID(enemy).EnemyType == enemyData.EnemyType)
                    {
                        expansion = false;
                        break;
                    }
                }
            }
        }
       
        // A single direct treasure is drawn regardless of custom mode. The pool removal looks the
        // treasure up again by its ID.
        if (dataReward.Treasure)
        {
            DataTreasure treasure = RandomTypes.RandomByTreasureByRandomType(RandomRareLimit.Null, null, "Treasure");
            treasureIDs.Add(treasure.ID);
            Singleton<WantedManager>.Instance().wantedProcess.RemoveTreasurePool(DataTreasureManager.Instance().GetDataByID(treasure.ID));
        }
        if (choice)
        {
            List<UnitData> units;
            // Only type 2 uses the rare-2-plus-and-rare-3 boss pool; every other type, elites
            // included, draws from the normal pool.
            if (enemyData.EnemyType != 2) // not boss
            {
                units = RandomTypes.RandomByChoicesByRandomType(Define.defineValue.unitChoiceNum, RandomRareLimit.Null, RandomUnitLimit.Null, 0, null,"poll_unit_normal");
            }
            else
            {
                units = RandomTypes.RandomByShipUnitsRare2PlusAndRare3(Define.defineValue.unitChoiceNum, null, "poll_unit_boss");
            }

            foreach (var unit in units)
            {
                unitChoiceIDs.Add(unit);
                Singleton<WantedManager>.Instance().wantedProcess.RemoveFromShipUnitPool(unit);
            }
           
        }

        // Treasure choices are drawn only for type 1 or type 2 enemies. For any other type,
        // treasures stays null and nothing is added, even though treasureChoice is true.
        if (treasureChoice)
        {
            List<DataTreasure> treasures = null;
            //An elite enemy generates directly from the probability
            if (enemyData.EnemyType == 1)
            {
                treasures = RandomTypes.RandomByTreasureChoicesByRandomType(Define.defineValue.treasureChoiceNum, RandomRareLimit.Null, null, "poll_treasure_elite");
            }
            //The BOSS generates directly according to the phase and directly from the probability
            else if (enemyData.EnemyType == 2)
            {
                // The first big phase (index 0) offers only rarity 2, and any later big phase
                // offers only rarity 3.
                if (Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.currentBigPhase == 0)
                {
                    treasures = RandomTypes.RandomByTreasureChoicesByRandomType(Define.defineValue.treasureChoiceNum, RandomRareLimit.OnlyRare_2, null, "poll_treasure_boss1");
                }
                else
                {
                    treasures = RandomTypes.RandomByTreasureChoicesByRandomType(Define.defineValue.treasureChoiceNum, RandomRareLimit.OnlyRare_3, null, "poll_treasure_boss2");
                }
            }

            if (treasures != null)
            {
                foreach (var treasure in treasures)
                {
                    treasureChoiceIDs.Add(treasure.ID);
                    Singleton<WantedManager>.Instance().wantedProcess.RemoveTreasurePool(treasure);
                }
            }
        }
        // These fields are only ever raised here, never cleared, so they keep their false or zero
        // defaults otherwise. A non-positive move leaves move at 0.
        if (expansion)
        {
            this.expansion = true;
        }

        if (move > 0)
        {
            this.move = move;
        }

        if (repaire)
        {
            this.repaire = true;
        }

        if (legend)
        {
            this.legend = true;
        }
    }    public void AddExtraCoinItem(int num)
    {
        extraCoinItem.Add(num);
    }    public void AddExtraEventItem(int ID)
    {
        extraEventItem.Add(ID);
    }    public void AddExtraTreasureChoice(List<int> ids)
    {
        extraTreasureChoices.Add(ids);
        foreach (var id in ids)
        {
            Singleton<WantedManager>.Instance().wantedProcess.RemoveTreasurePool(id);
        }
    }    public void SetExtraTalentChoice(List<int> ids)
    {
        talentChoices.Add(ids);
    }    public static Sprite GetSpriteByTag(RewardTag rewardTag)
    {
        switch (rewardTag)
        {
            case RewardTag.StarCoin:
                return Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.iconCommon + "starcoin");
            case RewardTag.Treasure:
                return Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.iconCommon + "treasure");
            case RewardTag.TreasureChoice:
                return Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.iconCommon + "treasure_choice");
            case RewardTag.UnitChoice:
                return Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.iconCommon + "unit_choice");
            case RewardTag.Expansion:
                return Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.iconCommon + "expansion");
            case RewardTag.Material:
                return Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.iconCommon + "material");
            case RewardTag.Life:
                return Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.iconCommon + "life");
            case RewardTag.Move:
                return Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.iconCommon + "move");
            case RewardTag.Restore:
                return Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.iconCommon + "repair&move");
            case RewardTag.Unit:
                return Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.iconCommon + "unit");
            case RewardTag.Shield:
                return Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.iconCommon + "shield");
            case RewardTag.Shop:
                return Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.iconCommon + "shop");
            case RewardTag.SlotRefit:
                return Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.iconCommon + "slotrefit");
            case RewardTag.Upgrade:
                return Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.iconCommon + "upgrade");
            case RewardTag.Legend:
                return Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.iconCommon + "legend");
            case RewardTag.Final:
                return Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.iconCommon + "legend");
            case RewardTag.RestoreHalf:
                return Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.iconCommon + "repair&move");
            case RewardTag.TalentChoice:
                return Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.iconCommon + "talent_choice");
            case RewardTag.Other:
            default:
                return Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.iconCommon + "other");
        }
    }    public void ClearRewards()
    {
        rewardStarCoin = 0;
        unitData = null;
        treasureIDs.Clear();
        unitChoiceIDs.Clear();
        treasureChoiceIDs.Clear();
        talentChoices.Clear();
        expansion = false;
        move = 0;
        repaire = false;
        legend = false;
        corePoint = 0;
        extraDays = 0;
    }
    public DataEnemyShip enemyData;
    public int phase;
    public EventGroup eventGroup;

    public int rewardStarCoin;
    
    public List<int> treasureIDs = new List<int>();
    public UnitData unitData;

    /// <summary>
    /// Despite the field name, this holds whole UnitData entries, filled from the unit-choice draw
    /// in the constructor.
    /// </summary>
    public List<UnitData> unitChoiceIDs = new List<UnitData>();
    public List<int> treasureChoiceIDs = new List<int>();
    public List<List<int>> talentChoices = new List<List<int>>();

    public List<int> extraCoinItem = new List<int>();
    public List<int> extraEventItem = new List<int>();
    public List<List<int>> extraTreasureChoices = new List<List<int>>();
    
    
    public bool expansion;
    public int move;
    public bool repaire;
    public bool legend;
    public int corePoint;
    public int extraDays;
    public WantedProcessStatus battleOver;
    public bool bountyOver;
    public int battleEventID;
    /// <summary>
    /// Copied from the reward data's EeventGroupPhase and left at 0 when the constructor received
    /// no reward data.
    /// </summary>
    public int eventGroupPhase;

}
