/*
 * Holds the state of one run: coins, days, phase progress, seeds, bounty events and the enemy,
 * event, ship unit, treasure and talent pools. Init sets up a new run in a fixed order: seeds,
 * cleared event values, bounty events, starting coins, listeners, claimed equipment and inventory,
 * pools, init events, then enemies and battle events. Pools are kept as serialized ID lists beside
 * JsonIgnore object lists, which JsonInit rebuilds after loading. GetStateByKey gives reproducible
 * per-key values from the game seed. ClearListener must undo the subscriptions made by
 * InitListener when the run ends.
 */
using System.Collections.Generic;
using SpriterDotNet;
using LitJson;
using LitJson.Extensions;
using Lean.Localization;
using DG.Tweening;
using Tool;
using System;
using Tool.Database;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Video;
using UnityEngine.SceneManagement;
using TMPro;
using Febucci.UI;
using UnityEngine.EventSystems;
using System.Linq;
using UnityEngine.InputSystem;
using Utils;

public class WantedProcess
{
    /// <summary>
    ///当前资金
    /// </summary>
    [JsonIgnore]
    public int starCoin
    {
        get
        {
            return _starCoin;
        }
        // Every assignment, including += and -= from the coin methods, is clamped to
        // Define.defineValue.coinLimit; there is no lower bound, so CostCoin with creditCard can
        // push it below zero.
        set
        {
            if (value > Define.defineValue.coinLimit)
            {
                _starCoin = Define.defineValue.coinLimit;
            }
            else
            {
                _starCoin = value;
            }
        }
    }
    /// <summary>
    /// Serialized backing value, since starCoin itself is JsonIgnore; saves round-trip through this
    /// field, and writing it directly skips the limit.
    /// </summary>
    public int _starCoin;

    /// <summary>
    /// 当前战斗进度
    /// </summary>
    public WantedPhases wantedPhases;

    /// <summary>
    /// 当前敌对战斗者
    /// </summary>
    public Wanted currentWanted;
    /// <summary>
    /// 当前游戏天数
    /// </summary>
    public int currentDays;
    /// <summary>
    /// 当前赏金事件
    /// </summary>
    public List<BountyEventProcess> bountyEvents = new List<BountyEventProcess>();
    /// <summary>
    /// 当前赏金事件的index
    /// </summary>
    public int currentBountyEvents = -1;
    /// <summary>
    /// 当前进程模式
    /// </summary>
    public ProcessAdvance processAdvance;
    /// <summary>
    /// 当前模组模式类
    /// </summary>
    public CusMod cusMod;
    /// <summary>
    /// 当前模组技能类
    /// </summary>
    [JsonIgnore]
    public CusModSkill cusModSkill;
    /// <summary>
    /// 是否是模组的进程
    /// </summary>
    public bool isCusMod;

    /// <summary>
    /// 游戏进程统计
    /// </summary>
    public ProcessStatistics processStatistics;
    /// <summary>
    /// 游戏进程状态（）
    /// </summary>
    public WantedProcessStatus processStatus;
    /// <summary>
    /// 是否是Boss连战
    /// </summary>
    public bool bossSuccessive;
    /// <summary>
    /// 是否是正在进行Boss连战
    /// </summary>
    public bool onBossSuccessive;
    /// <summary>
    /// 已经初始化
    /// </summary>
    public bool inited;

    ///战斗事件
    public Dictionary<string, int> battleEventIDs = new Dictionary<string, int>();

    /// <summary>
    /// Receives the three per-block enemy ID lists built in InitBattleEvents before any battle
    /// event is picked; not serialized.
    /// </summary>
    [JsonIgnore]
    public Action<Dictionary<int, List<int>>> setBattleEventAction;

    [JsonIgnore]
    public int Order_count
    {
        get
        {
            // -1 marks the value as not computed. The first read takes the highest order among
            // player units plus one, e.g. orders 0, 3 and 1 give 4, and no units give 1. Setting a
            // negative value makes the next read recompute it.
            if (_order_count < 0)
            {
                _order_count = 0;
                foreach (UnitData unitData in UnitData.GetPlayerUnits())
                {
                    if (unitData.order > _order_count)
                    {
                        _order_count = unitData.order;
                    }
                }
                _order_count++;
            }
            return _order_count;
        }
        set
        {
            _order_count = value;
        }
    }
    private int _order_count = -1;

    public List<int> enemyPool = new List<int>();
    public List<int> eventPool = new List<int>();

    /// <summary>
    /// Each pool is kept twice: the int lists hold IDs and are serialized, while the JsonIgnore
    /// object lists are rebuilt from them by JsonInit. The Add, Remove and Clear methods below
    /// change both lists together so their order stays aligned.
    /// </summary>
    public List<int> _shipUnitPool = new List<int>();
    [JsonIgnore]
    public List<DataShipUnit> shipUnitPool = new List<DataShipUnit>();
    public List<int> _treasurePool = new List<int>();
    [JsonIgnore]
    public List<DataTreasure> treasurePool = new List<DataTreasure>();
    public List<int> _talentPool = new List<int>();
    [JsonIgnore]
    public List<DataTalent> talentPool = new List<DataTalent>();
    public List<int> bgs = new List<int>();
    //LOG
    public bool saveToHistory = true;

    /// <summary>
    /// Joins both halves as world-pilot, the same layout Init splits apart for a seed longer than 8
    /// characters; null if either half is missing.
    /// </summary>
    public string full_seed
    {
        get
        {
            if (world_seed == null || pilot_seed == null)
            {
                return null;
            }
            return world_seed + "-" + pilot_seed;
        }
    }

    /// <summary>
    /// 游戏种子，每个数据都更改，用于获取随机数
    /// </summary>
    public string game_seed;
    /// <summary>
    /// 宇宙种子
    /// </summary>
    public string world_seed;
    /// <summary>
    /// 飞行员种子种子
    /// </summary>
    public string pilot_seed;
    /// <summary>
    /// 种子起始
    /// </summary>
    public bool seeded_run;
    /// <summary>
    /// 战斗状态的值字典
    /// </summary>
    public Dictionary<string, int> state_dic = new Dictionary<string, int>();

    public int clueIndex;
    public bool clueEvent;

    public List<int> clues = new List<int>();

    /// <summary>
    /// 根据key获取随机状态值
    /// </summary>
    public int GetStateByKey(string key)
    {
        if (state_dic == null)
        {
            state_dic = new Dictionary<string, int>();
        }
        // Without a game seed, one is derived from the player units, so the same roster always
        // yields the same seed. For example, a single unit with id 2 and lv 1 gives (1283 + 2 *
        // 3074) % 10007 = 7431.
        if (game_seed == null || game_seed.Length == 0)
        {
            int seedValue = 1283;
            foreach (UnitData unitData in UnitData.GetPlayerUnits())
            {
                seedValue = (seedValue + unitData.id * (3073 + unitData.lv)) % 10007;
            }
            game_seed = "_" + Utils.UtilsClass.CreateGameSeedFromInt(seedValue, 8);
        }
        // Outside battle, or before battle states exist, values live in state_dic. The first call
        // for a key stores a stable hash of a seed string, and each later call returns one more,
        // so a run with the same seed replays the same sequence.
        if (!Singleton<BattleManager>.Instance().inBattle || BattleTempData.battle_states == null)
        {
            if (state_dic.ContainsKey(key))
            {
                state_dic[key] += 1;
            }
            else
            {
                string stateSeed = "MathTide_Normal_" + key + "_" + game_seed;
                state_dic[key] = stateSeed.GetStableHashCode();
            }
            return state_dic[key];
        }
        // In battle the counters live in BattleTempData.battle_states instead, and the seed string
        // also includes the boss fight index or the phase index, so the same key gives a different
        // sequence in each battle.
        if (BattleTempData.battle_states.ContainsKey(key))
        {
            BattleTempData.battle_states[key] += 1;
        }
        else
        {
            string stateSeed;
            if (Singleton<WantedManager>.Instance().wantedProcess.onBossSuccessive)
            {
                stateSeed = string.Format("MathTide_Boss_{0}_{1}_{2}", key, game_seed, HistoryBossFightProcess.current);
            }
            else
            {
                // Big phase 2 with small phase 3 gives 203.
                int phaseIndex = Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.currentSmallPhase + 100 * Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.currentBigPhase;
                stateSeed = string.Format("MathTide_Battle_{0}_{1}_{2}", key, game_seed, phaseIndex);
            }
            BattleTempData.battle_states[key] = stateSeed.GetStableHashCode();
        }
        return BattleTempData.battle_states[key];
    }

    public void JsonInit()
    {
        // After loading a save, rebuilds the object pools from the serialized ID lists. It appends
        // entries and skips IDs the data managers do not return.
        var dataBankManager1 = DataTreasureManager.Instance();
        foreach (var treasureID in _treasurePool)
        {
            var treasure = dataBankManager1.GetDataByID(treasureID);
            if (treasure != null)
            {
                treasurePool.Add(treasure);
            }
        }
        var dataBankManager2 = DataShipUnitManager.Instance();
        foreach (var unitID in _shipUnitPool)
        {
            var unit = dataBankManager2.GetDataByID(unitID);
            if (unit != null)
            {
                shipUnitPool.Add(unit);
            }
        }
        var dataBankManager3 = DataTalentManager.Instance();
        foreach (var talentID in _talentPool)
        {
            var talent = dataBankManager3.GetDataByID(talentID);
            if (talent != null)
            {
                talentPool.Add(talent);
            }
        }

    }

    public void Init(ProcessAdvance processAdvance, WantedPhases wantedPhases, string _seed = null, CusMod cusMod = null)
    {
        var currentSaveShipData = Singleton<SaveManager>.Instance().GetCurrentSaveShipData();
        // With no seed given, the pilot seed comes from the current pilot or, failing that, from
        // the clock, and the world seed comes from the clock. The counters are reset and the run
        // counts as unseeded.
        if (_seed == null || _seed.Length == 0)
        {
            //设置种子
            pilot_seed = null;
            if (currentSaveShipData != null)
            {
                this.pilot_seed = (Utils.UtilsClass.PilotToSeedFormat(currentSaveShipData.currentPilot));
            }
            if (pilot_seed == null)
            {
                this.pilot_seed = "_" + Utils.UtilsClass.CreateGameSeedFromInt((int)DateTime.Now.Ticks + 3, 8);
            }
            this.world_seed = Utils.UtilsClass.CreateGameSeedFromInt((int)DateTime.Now.Ticks, 8);
            state_dic.Clear();
            seeded_run = false;
        }
        else
        {
            // A short seed is left-padded with zeros and sets only the world seed, e.g. "123"
            // becomes "00000123". A longer seed gives its first 8 characters to the world seed and
            // its last 8 to the pilot seed, matching the layout of full_seed.
            if (_seed.Length <= 8)
            {
                this.world_seed = _seed.PadLeft(8, '0');
            }
            else
            {
                this.world_seed = _seed.Substring(0, 8);
                this.pilot_seed = _seed.Substring(_seed.Length - 8, _seed.Length - (_seed.Length - 8));
            }
            seeded_run = true;
        }
        // State values drawn during the setup below come from the pilot seed; the seed switches to
        // the world seed before the enemy pool and battle events are built.
        this.game_seed = this.pilot_seed;

        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.shipSkill.AddListener();


        //清除值
        Define.defineValue.eventValues.Clear();
        // Local and global event values from an earlier run are dropped before the new run starts.
        Define.defineValue.eventListValues.Clear();
        Define.defineValue.eventValuesGlobal.Clear();
        Define.defineValue.eventListValuesGlobal.Clear();


        this.processAdvance = processAdvance;
        this.wantedPhases = wantedPhases;
        this.cusMod = cusMod;
        if (cusMod == null)
        {
            isCusMod = false;
        }
        else
        {
            isCusMod = true;
        }
        // Must exist before InitListener, which subscribes its listeners, and before the init
        // events fire.
        processStatistics = new ProcessStatistics();


        bountyEvents.Clear();
        // A mod run takes bounty events only from its three flags, each adding one fixed event ID;
        // otherwise the ship data's list is used.
        if (cusMod == null)
        {
            foreach (int eventID in Singleton<ShipDatasManager>.Instance().currentPlayerShipData.dataShip.BountyEvents)
            {
                bountyEvents.Add(new BountyEventProcess(eventID));
            }
        }
        else
        {
            if (cusMod.bountyEvent_shop)
            {
                bountyEvents.Add(new BountyEventProcess(100));
            }
            if (cusMod.bountyEvent_repair)
            {
                bountyEvents.Add(new BountyEventProcess(140));
            }
            if (cusMod.bountyEvent_upgrade)
            {
                bountyEvents.Add(new BountyEventProcess(110));
            }
        }

        // Both branches go through the starCoin setter, so the starting amount is clamped to
        // coinLimit.
        if (!isCusMod)//不是模组出战
        {
            starCoin = 12;
        }
        else//模组出战
        {
            starCoin = cusMod.initCoin;
        }
        // Subscribes the pool-removal handlers and, for mod runs, builds cusModSkill;
        // ClearListener undoes this at the end of the run.
        InitListener();
        foreach (ShipCell shipCell in Singleton<ShipDatasManager>.Instance().currentPlayerShipData.GetEquipedShipCells())//初始化装备
        {
            if (shipCell.unitData != null)
            {
                shipCell.unitData.Claim();
            }
        }

        // Each stored inventory unit is turned into an item and claimed. The list is cleared only
        // after the loop, since changing it during the foreach would throw.
        foreach (UnitData unitData in Singleton<ShipDatasManager>.Instance().currentPlayerShipData.inventoryUnits)//初始化物品栏
        {
            Singleton<ItemManager>.Instance().ToItem(unitData);
            unitData.Claim();
        }
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.inventoryUnits.Clear();

        Singleton<ShipDatasManager>.Instance().currentPilotData.InitTalent();
        // Pools are filled before the init events fire, so listeners see complete pools and can
        // edit them.
        InitEventPool(); //初始化遭遇事件
        InitShipUnitPool(); //初始化装备池
        InitTreasurePool(); //初始化道具池

        Singleton<EventCenter>.Instance().EventTrigger(EventName.processInitedPre);
        Singleton<EventCenter>.Instance().EventTrigger(EventName.processInited);
        Singleton<EventCenter>.Instance().EventTrigger(EventName.processInitedAfter);

        // Clearing state_dic together with the seed switch is required: otherwise existing keys
        // would keep incrementing values hashed from the pilot seed instead of rehashing from the
        // world seed.
        this.game_seed = this.world_seed;
        state_dic.Clear();

        // The enemy pool feeds wantedPhases.InitEnemyIDs, and InitBattleEvents then reads the
        // resulting enemyIDs, so this order must hold.
        InitEnemyPool();
        wantedPhases.InitEnemyIDs(enemyPool);
        // Battle events only appear once the save's totalLV reaches 10.
        if (Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData().totalLV >= 10)
        {
            InitBattleEvents();
        }

        if (processAdvance.advance_hurtInStart)
        {
            // The opening hit is 8 but always stays below current HP; with HP 5 it is 4.
            int initDamage = 8;
            if (Singleton<ShipDatasManager>.Instance().currentPlayerShipData.currentHP <= 8)
            {
                initDamage = Singleton<ShipDatasManager>.Instance().currentPlayerShipData.currentHP - 1;
            }
            Singleton<ShipDatasManager>.Instance().currentPlayerShipData.SetHP_Normal(-initDamage);
        }
        if (processAdvance.advance_finalhideboss)
        {
            clueIndex = UtilsClass.RandomRange(0, 2);
            clueEvent = true;
        }

        // Marks setup as complete; set only after every step above.
        inited = true;
    }

    public void InitCusModSkill()
    {
        // Builds the mod skill helper for the current ship; does nothing for non-mod runs.
        if (cusMod == null)
        {
            return;
        }
        cusModSkill = new CusModSkill();
        cusModSkill.Init(cusMod, Singleton<ShipDatasManager>.Instance().currentPlayerShipData);
    }

    public void AddCoin(int num)
    {
        if (num > 0)
        {
            // Listeners of addCoinPre can change the amount through the DynamicValue before it is
            // added, and addCoin then reports the adjusted amount. Zero or negative amounts do
            // nothing and fire no event.
            DynamicValue<int> dynamicNum = new DynamicValue<int>(num);
            Singleton<EventCenter>.Instance().EventTrigger<DynamicValue<int>>(EventName.addCoinPre, dynamicNum);
            starCoin += dynamicNum.Value;
            Singleton<EventCenter>.Instance().EventTrigger<int>(EventName.addCoin, dynamicNum.Value);
        }
    }
    public void AddCoin(DynamicValue<int> dyNum)
    {
        // Same as the int overload, but the caller keeps the DynamicValue and can read the amount
        // the listeners settled on.
        if (dyNum.Value > 0)
        {
            Singleton<EventCenter>.Instance().EventTrigger<DynamicValue<int>>(EventName.addCoinPre, dyNum);
            starCoin += dyNum.Value;
            Singleton<EventCenter>.Instance().EventTrigger<int>(EventName.addCoin, dyNum.Value);

        }
    }

    //不触发
    public void SetCoin(int coin)
    {
        // Sets coins without firing any coin event and only refreshes the banner if that panel is
        // open.
        starCoin = coin;
        BannerPanel banner = Singleton<UIManager>.Instance().GetPanel<BannerPanel>(FilePath.bannerPanel);
        if (banner != null)
        {
            banner.RefreshCoin();
        }
    }
    //触发
    public void SetCoinWithListener(int coin)
    {
        SetCoin(coin);
        // Fires setCoin only after the value and banner are updated.
        Singleton<EventCenter>.Instance().EventTrigger(EventName.setCoin);

    }

    public bool CostCoin(int num)//花费
    {
        // Spending succeeds when the balance covers it or creditCard is on, e.g. 5 coins and a
        // cost of 8 fail unless creditCard is set, which leaves -3. A cost of 0 succeeds with no
        // event, and a negative cost fails.
        if (num > 0)
        {
            if (starCoin - num >= 0 || Define.defineValue.creditCard)
            {
                starCoin -= num;
                Singleton<EventCenter>.Instance().EventTrigger<int>(EventName.costCoin, num);
                return true;
            }
            else
            {
                return false;
            }
        }
        else if (num == 0)
        {
            return true;
        }
        return false;
    }

    public void ClearCoin()
    {
        // Spends the whole balance through CostCoin so costCoin listeners fire; with 0 coins
        // nothing fires.
        CostCoin(starCoin);
    }

    /// <summary>
    /// 游戏敌人池
    /// </summary>
    private void InitEnemyPool()//战斗池
    {
        // Appends every in-game enemy that is unlocked at the save's total level, is unrestricted
        // or restricted to this ship's save ID, and is not banned by any owned talent. ClearPool
        // empties the list.
        int pro = Singleton<ShipDatasManager>.Instance().currentPlayerShipData.GetSaveDataID();
        int totalLV = Singleton<SaveManager>.Instance().GetSaveShipDataTotalLV();
        List<int> banEnemyList = new List<int>();

        foreach (var talentSkill in Singleton<ShipDatasManager>.Instance().currentPilotData.talentSkills)
        {
            banEnemyList.AddRange(talentSkill.dataTalent.BanEnemyList);
        }

        foreach (DataEnemyShip data in DataEnemyShipManager.Instance().GetDataListByInGame(true))
        {
            if (data.UnlockLV <= totalLV)
            {
                if (data.OnlyPro.Length == 0 || (data.OnlyPro.Length != 0 && data.OnlyPro.Contains(pro)))//毕业有毕业的敌人，无畏有无畏的敌人，不会说无畏没有毕业的敌人
                {
                    if (!banEnemyList.Contains(data.ID))
                    {
                        enemyPool.Add(data.ID);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 初始化战斗事件
    /// </summary>
    private void InitBattleEvents()
    {
        // Mod runs with noBE get no battle events.
        if (cusMod != null)
        {
            if (cusMod.noBE)
            {
                return;
            }
        }
        int randomNum = UtilsClass.RandomRange(2, 4, "poll_BE");
        // Bucket i gathers enemyIDs[i][j] for every phase whose value phases[i][j] is below 1000.
        Dictionary<int, List<int>> tempDic = new Dictionary<int, List<int>>();//把所有战斗阶段分成三块
        List<int> random = new List<int>();
        for (int i = 0; i < 3; i++)
        {
            random.Add(i);
            tempDic.Add(i, new List<int>());
        }

        wantedPhases.PhaseIndexForeachAction(delegate (int i, int j)
        {
            if (wantedPhases.phases[i][j] < 1000)
            {
                tempDic[i].Add(wantedPhases.enemyIDs[i][j]);
            }
        });

        if (setBattleEventAction != null)
        {
            setBattleEventAction(tempDic);
        }

        // Picks randomNum bucket indices with the poll_BE random key, then one random enemy from
        // each chosen bucket; an enemy ID of 0 gets no event.
        random = random.RandomValues(randomNum, "poll_BE");//取randomNum块
        int pro = Singleton<ShipDatasManager>.Instance().currentPlayerShipData.GetSaveDataID();
        Singleton<SaveManager>.Instance().GetSaveShipDataTotalLV();
        var banEnemyList = new List<int>();

        foreach (var talentSkill in Singleton<ShipDatasManager>.Instance().currentPilotData.talentSkills)
        {
            banEnemyList.AddRange(talentSkill.dataTalent.BanEnemyList);
        }

        // Flattened enemy list; an enemy's index in it is the value checked against BanPhases.
        var enemyIDs = wantedPhases.enemyIDs.ListListToList();
        foreach (var index in random)//取randomNum块中一个随机战斗事件
        {
            int enemyID = tempDic[index].GetRandom("poll_BE");
            if (enemyID != 0)
            {
                var datas = DataBattleEventManager.Instance().GetDataListByInGame(true);
                // Drops events not meant for this ship's save ID, events banning the chosen enemy
                // or its phase position, and events already assigned, so each event is assigned at
                // most once.
                Utils.UtilsClass.ListRemoveByAction(datas, delegate (DataBattleEvent data)
                {
                    if (!data.Pros.Contains(pro))
                    {
                        return true;
                    }
                    if (data.BanEnemyIDs.Contains(enemyID))
                    {
                        return true;
                    }
                    if (data.BanPhases.Contains(enemyIDs.IndexOf(enemyID)))
                    {
                        return true;
                    }
                    if (battleEventIDs.ContainsValue(data.ID))
                    {
                        return true;
                    }
                    return false;
                });
                var d = datas.GetRandom("poll_BE");
                if (d != null)
                {
                    // Keyed by the enemy ID as a string, mapping to the chosen event ID.
                    battleEventIDs.Add(enemyID.ToString(), d.ID);//添加
                }
            }
        }
        return;
    }

    /// <summary>
    /// 游戏遭遇事件池
    /// </summary>
    private void InitEventPool()//事件池
    {
        // Rebuilt from scratch: in-game encounter events for this ship's save ID that are unlocked
        // at the total level and not banned for the current pilot.
        eventPool.Clear();
        int pro = Singleton<ShipDatasManager>.Instance().currentPlayerShipData.GetSaveDataID();
        int totalLV = Singleton<SaveManager>.Instance().GetSaveShipDataTotalLV();
        int pilotID = Singleton<ShipDatasManager>.Instance().currentPilotData.pilot.ID;

        foreach (DataEncounterEvents data in DataEncounterEventsManager.Instance().GetDataListByInGame(true))
        {
            if (data.Pros.Contains(pro) && data.UnlockLV <= totalLV && !data.PilotBanList.Contains(pilotID))//没毕业能出毕业的事件，无畏能出无畏的事件
            {
                eventPool.Add(data.ID);
            }
        }
    }

    /// <summary>
    /// 游戏道具池
    /// </summary>
    private void InitTreasurePool()//道具池
    {
        // Rebuilt from scratch from treasures available at run start (AddIn 0, GainType 0 or 1). A
        // treasure with OnlyTalent set joins only if the pilot has a talent with that id.
        ClearTreasurePool();
        int pro = Singleton<ShipDatasManager>.Instance().currentPlayerShipData.GetSaveDataID();
        int totalLV = Singleton<SaveManager>.Instance().GetSaveShipDataTotalLV();
        PlayerPilotData playerPilotData = Singleton<ShipDatasManager>.Instance().currentPilotData;

        foreach (DataTreasure data in DataTreasureManager.Instance().GetDataListByInGame(true))
        {
            if (data.Pros.Contains(pro) && data.UnlockLV <= totalLV && (data.GainType == 0 || data.GainType == 1) && data.AddIn == 0)
            {
                if (data.OnlyTalent == 0)
                {
                    AddTreasurePool(data);
                }
                else
                {
                    foreach (Talent talent in playerPilotData.talents)//选择文姬天赋有显圣的道具池
                    {
                        if (data.OnlyTalent == talent.id)
                        {
                            AddTreasurePool(data);
                            break;
                        }
                    }
                }
            }
        }
    }

    public void AddTreasurePool(int id)
    {
        // Duplicate IDs are refused and logged; both lists get the entry so their indexes stay
        // aligned.
        if (_treasurePool.Contains(id))
        {
            Debug.LogError("Repeat treasure pool : " + id);
            return;
        }
        treasurePool.Add(DataTreasureManager.Instance().GetDataByID(id));
        _treasurePool.Add(id);
    }

    public void AddTreasurePool(DataTreasure data)
    {
        // Checks for the same data object rather than the ID.
        if (treasurePool.Contains(data))
        {
            Debug.LogError("Repeat treasure pool : " + data.ID);
            return;
        }
        treasurePool.Add(data);
        _treasurePool.Add(data.ID);
    }

    private void RemoveTreasurePool(ItemTreasure itemTreasure)
    {
        // Handler for the addTreasure event: a treasure the player gains leaves the pool.
        treasurePool.Remove(itemTreasure.dataTreasure);
        _treasurePool.Remove(itemTreasure.dataTreasure.ID);
    }

    public void RemoveTreasurePool(DataTreasure dataTreasure)//可能将获得过的移除掉
    {
        treasurePool.Remove(dataTreasure);
        _treasurePool.Remove(dataTreasure.ID);
    }

    public void RemoveTreasurePool(int id)//可能将获得过的移除掉
    {
        // Unknown IDs are ignored so the two lists stay in step.
        if (!_treasurePool.Contains(id))
        {
            return;
        }
        treasurePool.Remove(DataTreasureManager.Instance().GetDataByID(id));
        _treasurePool.Remove(id);
    }

    public void RemoveAtTreasurePool(int index)//可能将获得过的移除掉
    {
        // Relies on both lists holding the same entries in the same order.
        treasurePool.RemoveAt(index);
        _treasurePool.RemoveAt(index);
    }

    public void ClearTreasurePool()
    {
        treasurePool.Clear();
        _treasurePool.Clear();
    }

    public void AddAndRemoveTreasurePoolByPhase(int bigPhase)
    {
        // Phase 0 changes nothing. For a later big phase, treasures whose AddIn is that phase and
        // whose GainType is 0 are added if absent, then every pooled treasure whose RemoveOut is
        // that phase is removed.
        if (bigPhase == 0)
        {
            return;
        }
        int pro = Singleton<ShipDatasManager>.Instance().currentPlayerShipData.GetSaveDataID();
        int totalLV = Singleton<SaveManager>.Instance().GetSaveShipDataTotalLV();

        foreach (DataTreasure data in DataTreasureManager.Instance().GetDataListByAddIn(bigPhase))
        {
            if (data.InGame && data.Pros.Contains(pro) && data.UnlockLV <= totalLV && data.GainType == 0 && !treasurePool.Contains(data))
            {
                AddTreasurePool(data);
            }
        }

        // Walks backwards so RemoveAt does not shift the indexes still to be visited.
        for (int i = treasurePool.Count - 1; i >= 0; i--)
        {
            if (treasurePool[i].RemoveOut == bigPhase)
            {
                RemoveAtTreasurePool(i);
            }
        }
    }

    /// <summary>
    /// 游戏装备池
    /// </summary>
    private void InitShipUnitPool()
    {
        ClearShipUnitPool();
        int pro = Singleton<ShipDatasManager>.Instance().currentPlayerShipData.GetSaveDataID();
        // Unlocks here are checked against the current save ship's lv, not the total level used by
        // the other pools.
        int totalLV = Singleton<SaveManager>.Instance().GetCurrentSaveShipData().lv;

        int count = 0;
        foreach (DataShipUnit data in DataShipUnitManager.Instance().GetDataListByInGame(true))
        {
            if (data.Lv == 1 && data.Pros.Contains(pro) && data.UnlockLV <= totalLV && (data.GainType == 0 || data.GainType == 1))
            {
                // Copies per unit are 3 - Rare + CountOffset, e.g. Rare 1 with offset 0 gives 2
                // copies and Rare 3 gives none. Only level-1 entries go in, which is why removals
                // map units back through GetDataLV1.
                count = 3 - data.Rare + data.CountOffset;
                if (count > 0)
                {
                    for (int i = 0; i < count; i++)
                    {
                        AddShipUnitPool(data);
                    }
                }
            }
        }
    }

    public void AddShipUnitPool(int id)
    {
        DataShipUnit data = DataShipUnitManager.Instance().GetDataByID(id);
        if (data != null)
        {
            shipUnitPool.Add(data);
            _shipUnitPool.Add(data.ID);
        }
    }

    public void AddShipUnitPool(DataShipUnit data)
    {
        // No duplicate check, since InitShipUnitPool adds repeated copies of the same unit.
        shipUnitPool.Add(data);
        _shipUnitPool.Add(data.ID);
    }

    public void RemoveShipUnitPool(DataShipUnit data)
    {
        // List.Remove drops only the first matching copy from each list.
        shipUnitPool.Remove(data);
        _shipUnitPool.Remove(data.ID);
    }

    public int RemoveAllShipUnitPool(DataShipUnit data)
    {
        // Removes every copy with this ID and returns how many IDs were removed from the
        // serialized list.
        shipUnitPool.RemoveAll(delegate (DataShipUnit temp)
        {
            if (temp.ID == data.ID)
            {
                return true;
            }
            return false;
        });
        return _shipUnitPool.RemoveAll(delegate (int temp)
        {
            if (temp == data.ID)
            {
                return true;
            }
            return false;
        });
    }

    public void ClearShipUnitPool()
    {
        shipUnitPool.Clear();
        _shipUnitPool.Clear();
    }

    /// <summary>
    /// 游戏天赋池，通过中途学习天赋
    /// </summary>
    public void InitTalentPool()
    {
        // Built only once per run; a non-empty ID list, for example one loaded from a save, is
        // kept as is.
        if (_talentPool.Count != 0)
        {
            return;
        }
        ClearTalentPool();
        PlayerPilotData playerPilotData = Singleton<ShipDatasManager>.Instance().currentPilotData;
        int pro = Singleton<ShipDatasManager>.Instance().currentPlayerShipData.GetSaveDataID();
        int totalLV = Singleton<SaveManager>.Instance().GetSaveShipDataTotalLV();

        DataTalent pilotDataTalent = DataTalentManager.Instance().GetDataByID(playerPilotData.dataPilot.Talent);
        foreach (DataTalent data in DataTalentManager.Instance().GetDataListByInGame(true))
        {
            // A candidate must not ban the pilot's own talent or be banned by it, must fit this
            // ship's save ID, must be unlocked and must be allowed during a run.
            if (!data.TalentBanList.Contains(playerPilotData.dataPilot.Talent) && !pilotDataTalent.TalentBanList.Contains(data.ID) && data.Pros.Contains(pro) && data.UnlockLV <= totalLV && data.InProcess)
            {
                bool flag = true;
                foreach (TalentSkill ts in playerPilotData.talentSkills)//去除已经拥有的互斥天赏，包括初始天赏
                {
                    if (ts == null)
                    {
                        flag = false;
                        continue;
                    }
                    if (ts.dataTalent.ID == data.ID)
                    {
                        flag = false;
                        continue;
                    }
                    if (ts.dataTalent.TalentBanList.Contains(data.ID))
                    {
                        flag = false;
                        continue;
                    }
                    if (data.TalentBanList.Contains(ts.dataTalent.ID))
                    {
                        flag = false;
                        continue;
                    }
                }
                if (flag)
                {
                    AddTalentPool(data);
                }
            }
        }
    }

    /// <summary>
    /// 添加天赋到天赋池
    /// </summary>
    /// <param name="id"></param>
    public void AddTalentPool(int id)
    {
        // Duplicate IDs are ignored without logging, unlike treasures.
        if (_talentPool.Contains(id))
        {
            return;
        }
        talentPool.Add(DataTalentManager.Instance().GetDataByID(id));
        _talentPool.Add(id);
    }

    public void AddTalentPool(DataTalent data)
    {
        if (_talentPool.Contains(data.ID))
        {
            return;
        }
        talentPool.Add(data);
        _talentPool.Add(data.ID);
    }

    public void RemoveTalentPool(DataTalent data)
    {
        talentPool.Remove(data);
        _talentPool.Remove(data.ID);
    }

    public void ClearTalentPool()
    {
        talentPool.Clear();
        _talentPool.Clear();
    }

    //听删不删
    public void InitListener()
    {
        // Gaining a treasure always removes it from the pool; gaining a unit removes it only when
        // removeFromUnitAndTreasurePool is set. ClearListener must remove these same handlers.
        Singleton<EventCenter>.Instance().AddEventListener<ItemTreasure>(EventName.addTreasure, RemoveTreasurePool);
        Singleton<EventCenter>.Instance().AddEventListener<UnitData>(EventName.addItem, RemoveShipUnitPool);
        processStatistics.InitListener();


        if (cusMod != null)
        {
            InitCusModSkill();
        }
    }

    private void RemoveShipUnitPool(UnitData unitData)
    {
        // Handler for addItem, gated by the global removal flag.
        if (!Define.defineValue.removeFromUnitAndTreasurePool)
        {
            return;
        }
        RemoveShipUnitPool(unitData.GetDataLV1());
    }

    public void RemoveFromShipUnitPool(UnitData unitData)
    {
        // Public path that removes the unit whether or not removeFromUnitAndTreasurePool is set.
        RemoveShipUnitPool(unitData.GetDataLV1());
    }

    public void ClearPool()
    {
        // Clears only the enemy and event pools; the ship unit, treasure and talent pools have
        // their own Clear methods.
        enemyPool.Clear();
        eventPool.Clear();
    }

    public void ClearListener()//听删不删
    {
        // Besides unsubscribing, tears down the run: refit objects, the save's current pilot, the
        // camera position, held treasures, and the statistics, mod skill and talent listeners.
        ShipRefitController.DestroyShipRefit();
        SaveDataShip saveData = Singleton<SaveManager>.Instance().GetCurrentSaveShipData();
        if (saveData != null)
        {
            saveData.currentPilot = null;
        }
        Singleton<UIManager>.Instance().mainCamera.transform.position = new Vector3(0, 0, -10);
        Singleton<ItemManager>.Instance().ClearTreasure();
        Singleton<EventCenter>.Instance().RemoveEventListener<ItemTreasure>(EventName.addTreasure, RemoveTreasurePool);
        Singleton<EventCenter>.Instance().RemoveEventListener<UnitData>(EventName.addItem, RemoveShipUnitPool);
        if (processStatistics != null)
        {
            processStatistics.RemoveListener();
        }
        if (cusMod != null)
        {
            if (cusModSkill != null)
            {
                cusModSkill.ClearListener();
            }
        }
        Singleton<ShipDatasManager>.Instance().RemoveTalentListener();
    }

    /// <summary>
    /// 增加游戏天数
    /// </summary>
    /// <param name="days"></param>
    public void AddDays(int days)
    {
        currentDays += days;
        // Shows a localized tip formatted with the number of days added, not the new total.
        Singleton<UIManager>.Instance().ShowTips(true, String.Format(LeanLocalization.GetTranslationText("Days/Title"), days));
    }

    public void AddBountyEvent(int id)
    {
        var e = new BountyEventProcess(id);
        bountyEvents.Add(e);

        // Refreshes the bounty panel only when the inventory panel exists.
        var panel = Singleton<UIManager>.Instance().GetPanel<InventoryPanel>(FilePath.inventoryPanel);
        if (panel != null)
            panel.bountyEventPanel.Refresh(e);
    }

}
