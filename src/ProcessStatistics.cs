using System.Collections.Generic;
using Tool.Database;
using UnityEngine;

/// <summary>
/// The figures of one run that the end-of-run panel, the history and the statistics read. It is
/// saved with the run (inside WantedProcess) and fills itself from the game's events between
/// InitListener and RemoveListener.
/// </summary>
public class ProcessStatistics
{
    /// <summary>
    /// Enemies beaten, in order.
    /// </summary>
    public List<int> killEnemyIDs = new List<int>();
    public int normalKill;
    public int eliteKill;
    public int bossKill;
    /// <summary>
    /// Units gained during the run (the starting units are not counted).
    /// </summary>
    public List<UnitData> unitDatas = new List<UnitData>();
    /// <summary>
    /// IDs of the treasures gained.
    /// </summary>
    public List<int> treasures = new List<int>();
    /// <summary>
    /// IDs of treasures only shown (not gained) that still count as seen.
    /// </summary>
    public List<int> treasuresShowed = new List<int>();
    /// <summary>
    /// Coins earned.
    /// </summary>
    public int addCoin;
    /// <summary>
    /// Highest total of one of the player's lines, and of all lines in one round.
    /// </summary>
    public int maxLinePower;
    public int maxTotalPower;
    /// <summary>
    /// Battles restarted with "Re".
    /// </summary>
    public int reCount;
    /// <summary>
    /// Experience given on top of the kills.
    /// </summary>
    public int extraExp;
    /// <summary>
    /// Seconds of play, real time.
    /// </summary>
    public float gameTime;
    /// <summary>
    /// gameTime when the current battle began; a "Re" goes back to it.
    /// </summary>
    public float enterGameTime;
    /// <summary>
    /// When false, a "Re" keeps the time spent (the timed test runs).
    /// </summary>
    public bool ReGameTimeSave = true;

    private int roundTotalPower;

    [LitJson.Extensions.JsonIgnore]
    public string gamteTimeString
    {
        get
        {
            int seconds = (int)gameTime;
            return string.Format("{0:D2}:{1:D2}:{2:D2}", seconds / 3600, seconds / 60 % 60, seconds % 60);
        }
    }

    public void InitListener()
    {
        Singleton<MonoManager>.Instance().AddUpdateListener(Update);
        Singleton<EventCenter>.Instance().AddEventListener<DataEnemyShip>(EventName.battleVictory, BattleVictory);
        Singleton<EventCenter>.Instance().AddEventListener<UnitData>(EventName.addItem, AddItem);
        Singleton<EventCenter>.Instance().AddEventListener<ItemTreasure>(EventName.addTreasure, AddTreasure);
        Singleton<EventCenter>.Instance().AddEventListener<int>(EventName.addCoin, AddCoin);
        Singleton<EventCenter>.Instance().AddEventListener(EventName.turnCaculate, TurnCaculate);
        Singleton<EventCenter>.Instance().AddEventListener<BattleResultInfo, ResultStatus>(EventName.battleResult, BattleResult);
    }

    public void RemoveListener()
    {
        Singleton<MonoManager>.Instance().RemoveUpdateListener(Update);
        Singleton<EventCenter>.Instance().RemoveEventListener<DataEnemyShip>(EventName.battleVictory, BattleVictory);
        Singleton<EventCenter>.Instance().RemoveEventListener<UnitData>(EventName.addItem, AddItem);
        Singleton<EventCenter>.Instance().RemoveEventListener<ItemTreasure>(EventName.addTreasure, AddTreasure);
        Singleton<EventCenter>.Instance().RemoveEventListener<int>(EventName.addCoin, AddCoin);
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.turnCaculate, TurnCaculate);
        Singleton<EventCenter>.Instance().RemoveEventListener<BattleResultInfo, ResultStatus>(EventName.battleResult, BattleResult);
    }

    public void EnterTimeSave()
    {
        enterGameTime = gameTime;
    }

    public void EnterTimeLoad()
    {
        if (ReGameTimeSave)
        {
            gameTime = enterGameTime;
        }
    }

    private void Update()
    {
        gameTime += Time.unscaledDeltaTime;
    }

    private void BattleVictory(DataEnemyShip dataEnemyShip)
    {
        killEnemyIDs.Add(dataEnemyShip.ID);
        switch ((EnemyType)dataEnemyShip.EnemyType)
        {
            case EnemyType.Nomal:
                normalKill++;
                break;
            case EnemyType.Elite:
                eliteKill++;
                break;
            case EnemyType.Boss:
                bossKill++;
                break;
        }
    }

    private void AddItem(UnitData unitData)
    {
        unitDatas.Add(unitData);
    }

    private void AddTreasure(ItemTreasure itemTreasure)
    {
        treasures.Add(itemTreasure.treasureID);
    }

    private void AddCoin(int num)
    {
        addCoin += num;
    }

    private void TurnCaculate()
    {
        roundTotalPower = 0;
    }

    private void BattleResult(BattleResultInfo battleResultInfo, ResultStatus resultStatus)
    {
        if (battleResultInfo.playerTotal > maxLinePower)
        {
            maxLinePower = battleResultInfo.playerTotal;
        }
        roundTotalPower += battleResultInfo.playerTotal;
        if (roundTotalPower > maxTotalPower)
        {
            maxTotalPower = roundTotalPower;
        }
    }
}
