/*
 * Tracks achievement progress by listening to gameplay events on EventCenter and adding to
 * counters on AchievementData entries, then mirrors finished achievements and stat counts to
 * Steam. InitAchievementData must run first, because every lookup searches the list it binds and
 * returns null before then. AddListener subscribes the shared handlers and, for each achievement
 * still not done at that moment, its own handler. Handlers that count within a battle keep running
 * totals or flags in localDicData, keyed by achievement ID, which the clear handlers reset. Every
 * write goes through AddCount, AddCountToList or SetCount, and these do nothing in demo builds or
 * when Enabled is false.
 */
using System.Collections.Generic;
using UnityEngine;
using Steamworks;

public class AchievementManager : Singleton<AchievementManager> {
	/// <summary>
	/// Holds the same list object the caller passed to InitAchievementData, so entries appended
	/// there also appear in the caller's list.
	/// </summary>
	List<AchievementData> achievements;

	/// <summary>
	/// The force-on flag is checked before the force-off flag, so it wins when both are set.
	/// Otherwise progress is blocked only during a seeded or custom-mod run, and it is allowed when
	/// no process exists.
	/// </summary>
	public bool Enabled {
		get {
			if (SingletonAutoMono<GameMasterManager>.Instance().force_achievements_on) return true;
			if (SingletonAutoMono<GameMasterManager>.Instance().force_achievements_off) return false;

			if (WantedManager.Instance().wantedProcess != null) {
				if (WantedManager.Instance().wantedProcess.seeded_run || WantedManager.Instance().wantedProcess.isCusMod) return false;
			}

			return true;
		}
	}

	/// <summary>
	/// Binds the saved list and then appends a new AchievementData for each database ID that has no
	/// saved entry. Example: database IDs {17001, 17002, 18001} with saved entries for {17001}
	/// appends entries for 17002 and 18001. Saved entries whose ID is not in the database are kept.
	/// </summary>
	public void InitAchievementData(ref List<AchievementData> achievementDatas){
		achievements = achievementDatas;

		List<int> currentDataIDs = new List<int>();
		foreach(var dataAchievement in Tool.Database.DataAchievementManager.Instance().GetDataList()){
			currentDataIDs.Add(dataAchievement.ID);
		}

		foreach(AchievementData achievementData in achievementDatas){
			if(currentDataIDs.Contains(achievementData.id)) currentDataIDs.Remove(achievementData.id);
		}

		foreach(int id in currentDataIDs){
			achievementDatas.Add(new AchievementData(id));
		}
	}

	#region Event
	public void AddListener(){
		// A demo build returns here without subscribing anything.
		if(Define.demo) return;

		// Clears the earlier subscriptions before adding them again, so calling this more than
		// once does not stack handlers.
		RemoveListener();
		EventCenter.Instance().AddEventListener(EventName.battleInit, BattleInit);
		EventCenter.Instance().AddEventListener<WantedProcessStatus>(EventName.processOver, ProcessOver);
		EventCenter.Instance().AddEventListener<Tool.Database.DataEnemyShip>(EventName.battleVictory, BattleVictory);
		// PlayerTurnInitClear runs on battleClear, battleInit and clearLoadEnd, so the 21001–21005
		// counters restart at each of these points.
		EventCenter.Instance().AddEventListener(EventName.battleClear, PlayerTurnInitClear);
		EventCenter.Instance().AddEventListener(EventName.battleInit, PlayerTurnInitClear);
		EventCenter.Instance().AddEventListener(EventName.clearLoadEnd, PlayerTurnInitClear);

		AchievementData achievementData;

		// Each achievement-specific handler is added only if its entry exists and is not done at
		// the time of this call. An achievement finished later stays subscribed until AddListener
		// runs again.
		achievementData = GetAchievementData(17001);
		if(achievementData != null && !achievementData.IsDone()){
			EventCenter.Instance().AddEventListener<ItemTreasure>(EventName.addTreasure, AddTreasure);
		}

		achievementData = GetAchievementData(17002);
		if(achievementData != null && !achievementData.IsDone()){
			EventCenter.Instance().AddEventListener<int>(EventName.addCoin, AddCoin);
		}

		achievementData = GetAchievementData(17004);
		if(achievementData != null && !achievementData.IsDone()){
			EventCenter.Instance().AddEventListener<UnitData>(EventName.addItem, AddUnit);
		}

		achievementData = GetAchievementData(17005);
		if(achievementData != null && !achievementData.IsDone()){
			EventCenter.Instance().AddEventListener<Item, ShopPrice, int>(EventName.buy, OnBuy);
		}

		achievementData = GetAchievementData(17006);
		if(achievementData != null && !achievementData.IsDone()){
			EventCenter.Instance().AddEventListener(EventName.eventOver, OnCoreChange);
		}

		achievementData = GetAchievementData(18001);
		if(achievementData != null && !achievementData.IsDone()){
			EventCenter.Instance().AddEventListener<ShipUnitController, List<ShipUnitSlot>>(EventName.refreshSlotVisual, RefreshSlotVisual);
		}

		achievementData = GetAchievementData(19001);
		if(achievementData != null && !achievementData.IsDone()){
			EventCenter.Instance().AddEventListener(EventName.playerTurnInit, OnPlayerTurnInit);
		}

		achievementData = GetAchievementData(19002);
		if(achievementData != null && !achievementData.IsDone()){
			EventCenter.Instance().AddEventListener<Tool.Database.DataEnemyShip>(EventName.battleFail, BattleFail);
		}

		achievementData = GetAchievementData(19003);
		if(achievementData != null && !achievementData.IsDone()){
			EventCenter.Instance().AddEventListener(EventName.turnCaculate, TurnCaculate);
		}

		achievementData = GetAchievementData(20001);
		if(achievementData != null && !achievementData.IsDone()){
			// Resets the running direct-damage sum for 20001 at battle start, before any
			// directlyDamage event of that battle can add to it.
			EventCenter.Instance().AddEventListener(EventName.battleInit, BattleInitDirecltyDamage);
			EventCenter.Instance().AddEventListener<DamageMaker>(EventName.directlyDamage, DirecltyDamage);
		}


		achievementData = GetAchievementData(21001);
		if(achievementData != null && !achievementData.IsDone()){
			EventCenter.Instance().AddEventListener<PowerData>(EventName.powerLoadedAfterOver, LoadNum);
		}

		achievementData = GetAchievementData(21002);
		if(achievementData != null && !achievementData.IsDone()){
			EventCenter.Instance().AddEventListener<EnergyData, ShipUnitController>(EventName.createdPowerByUnit, CreateNum);
		}

		achievementData = GetAchievementData(21003);
		if(achievementData != null && !achievementData.IsDone()){
			EventCenter.Instance().AddEventListener<ShipData, int>(EventName.moveChangeInBattle, MoveNum);
		}

		achievementData = GetAchievementData(21004);
		if(achievementData != null && !achievementData.IsDone()){
			EventCenter.Instance().AddEventListener<ShipUnitController, System.Action>(EventName.use, UseNum);
		}

		achievementData = GetAchievementData(21005);
		if(achievementData != null && !achievementData.IsDone()){
			EventCenter.Instance().AddEventListener<ShipUnitController>(EventName.destroyUnit, DestroyNum);
		}

		achievementData = GetAchievementData(21006);
		if(achievementData != null && !achievementData.IsDone()){
			EventCenter.Instance().AddEventListener<PowerData, int>(EventName.powerAddedAdd, AddedNum);
		}

		achievementData = GetAchievementData(21007);
		if(achievementData != null && !achievementData.IsDone()){
			// Both events route to ColorNum, through two overloads that match their different
			// signatures.
			EventCenter.Instance().AddEventListener<EnergyData>(EventName.createdPower, ColorNum);
			EventCenter.Instance().AddEventListener<EnergyData, List<PowerColor>>(EventName.powerColorAdd, ColorNum);
		}

		achievementData = GetAchievementData(22002);
		if(achievementData != null && !achievementData.IsDone()){
			EventCenter.Instance().AddEventListener(EventName.turnCaculate, TurnCaculate_21);
		}
	}

	public void RemoveListener(){
		// Unsubscribes every handler unconditionally, including those AddListener skipped because
		// their achievement was already done.
		EventCenter.Instance().RemoveEventListener(EventName.battleInit, BattleInit);
		EventCenter.Instance().RemoveEventListener<WantedProcessStatus>(EventName.processOver, ProcessOver);
		EventCenter.Instance().RemoveEventListener<Tool.Database.DataEnemyShip>(EventName.battleVictory, BattleVictory);
		EventCenter.Instance().RemoveEventListener(EventName.battleClear, PlayerTurnInitClear);
		EventCenter.Instance().RemoveEventListener(EventName.battleInit, PlayerTurnInitClear);
		EventCenter.Instance().RemoveEventListener(EventName.clearLoadEnd, PlayerTurnInitClear);

		EventCenter.Instance().RemoveEventListener<ItemTreasure>(EventName.addTreasure, AddTreasure);
		EventCenter.Instance().RemoveEventListener<int>(EventName.addCoin, AddCoin);
		EventCenter.Instance().RemoveEventListener<UnitData>(EventName.addItem, AddUnit);
		EventCenter.Instance().RemoveEventListener<Item, ShopPrice, int>(EventName.buy, OnBuy);
		EventCenter.Instance().RemoveEventListener(EventName.eventOver, OnCoreChange);
		EventCenter.Instance().RemoveEventListener<ShipUnitController, List<ShipUnitSlot>>(EventName.refreshSlotVisual, RefreshSlotVisual);
		EventCenter.Instance().RemoveEventListener(EventName.playerTurnInit, OnPlayerTurnInit);
		EventCenter.Instance().RemoveEventListener<Tool.Database.DataEnemyShip>(EventName.battleFail, BattleFail);
		EventCenter.Instance().RemoveEventListener(EventName.turnCaculate, TurnCaculate);

		EventCenter.Instance().RemoveEventListener(EventName.battleInit, BattleInitDirecltyDamage);
		EventCenter.Instance().RemoveEventListener<DamageMaker>(EventName.directlyDamage, DirecltyDamage);

		EventCenter.Instance().RemoveEventListener<PowerData>(EventName.powerLoadedAfterOver, LoadNum);
		EventCenter.Instance().RemoveEventListener<EnergyData, ShipUnitController>(EventName.createdPowerByUnit, CreateNum);
		EventCenter.Instance().RemoveEventListener<ShipData, int>(EventName.moveChangeInBattle, MoveNum);
		EventCenter.Instance().RemoveEventListener<ShipUnitController, System.Action>(EventName.use, UseNum);
		EventCenter.Instance().RemoveEventListener<ShipUnitController>(EventName.destroyUnit, DestroyNum);
		EventCenter.Instance().RemoveEventListener<PowerData, int>(EventName.powerAddedAdd, AddedNum);
		EventCenter.Instance().RemoveEventListener<EnergyData>(EventName.createdPower, ColorNum);
		EventCenter.Instance().RemoveEventListener<EnergyData, List<PowerColor>>(EventName.powerColorAdd, ColorNum);

		EventCenter.Instance().RemoveEventListener(EventName.turnCaculate, TurnCaculate_21);
	}

	#region event method
	/// <summary>
	/// Works only when the current phase is the last one. It stores a flag of 1 or -1 for 13004 and
	/// 13005, and ProcessOver reads these flags when the run is won.
	/// </summary>
	void BattleInit(){
		if(WantedManager.Instance().wantedProcess != null){
			if(WantedManager.Instance().wantedProcess.wantedPhases.IsCurrentEndOfAllPhases()){
				AchievementData achievementData = GetAchievementData(13004);
				if(achievementData != null && !achievementData.IsDone()){
					bool allBasic = true;
					foreach(var ship in BattleManager.Instance().playerShip.shipUnitControllers){
						// A Rare value other than 0 on any player unit disqualifies 13004.
						if(ship.unitData.GetData().Rare != 0){
							allBasic = false;
							break;
						}
					}
					if(allBasic) SetLocalDicVal(13004, 1);
					else SetLocalDicVal(13004, -1);
				}

				achievementData = GetAchievementData(13005);
				if(achievementData != null && !achievementData.IsDone()){
					bool allMin = true;
					foreach(var ship in BattleManager.Instance().playerShip.shipUnitControllers){
						// Any unit tagged Support disqualifies 13005.
						if(ship.shipUnitTag == ShipUnitTag.Support){
							allMin = false;
							break;
						}
					}
					if(allMin) SetLocalDicVal(13005, 1);
					else SetLocalDicVal(13005, -1);
				}
			}
		}
	}

	/// <summary>
	/// Credits run-completion achievements, and only for a Win status.
	/// </summary>
	void ProcessOver(WantedProcessStatus wantedProcessStatus){
		if(wantedProcessStatus == WantedProcessStatus.Win){
			PlayerShipData playerShipData = ShipDatasManager.Instance().currentPlayerShipData;
			if(playerShipData != null){
				// Ship save IDs 7, 77 and 88 map to 12001, 12002 and 12003.
				if(playerShipData.GetSaveDataID() == 7) AddCount(12001, 1);
				if(playerShipData.GetSaveDataID() == 77) AddCount(12002, 1);
				if(playerShipData.GetSaveDataID() == 88) AddCount(12003, 1);
			}

			PlayerPilotData playerPilotData = ShipDatasManager.Instance().currentPilotData;
			if(playerPilotData != null){
				// The count goes up only when AddToList returns true for this pilot ID.
				AddCountToList(13001, playerPilotData.dataPilot.ID);
				AddCountToList(13002, playerPilotData.dataPilot.ID);
				AddCountToList(13003, playerPilotData.dataPilot.ID);
			}

			// A flag that BattleInit never set reads as -1 from GetLocalDicVal, so the achievement
			// is not credited.
			if(GetLocalDicVal(13004) == 1) AddCount(13004, 1);
			if(GetLocalDicVal(13005) == 1) AddCount(13005, 1);

			if(playerPilotData != null){
				// Only these four pilot IDs feed 13006.
				if(playerPilotData.dataPilot.ID == 10001 || playerPilotData.dataPilot.ID == 10034 || 
					playerPilotData.dataPilot.ID == 10024 || playerPilotData.dataPilot.ID == 10009){
				    AddCountToList(13006, playerPilotData.dataPilot.ID);
				}
			}

			AchievementData achievementData = GetAchievementData(13007);
			if(achievementData != null && !achievementData.IsDone()){
				if(WantedManager.Instance().wantedProcess.processStatistics.reCount == 0){
					AddCount(13007, 1);
				}
			}

			achievementData = GetAchievementData(13008);
			if(achievementData != null && !achievementData.IsDone()){
				// The limit is 20 * 60 = 1200, and a gameTime of exactly 1200 still counts.
				if(WantedManager.Instance().wantedProcess.processStatistics.gameTime <= 20 * 60){
					AddCount(13008, 1);
				}
			}

			achievementData = GetAchievementData(13009);
			if(achievementData != null && !achievementData.IsDone()){
				// Requires exactly 1 HP left at the win.
				if(playerShipData.currentHP == 1){
					AddCount(13009, 1);
				}
			}

			achievementData = GetAchievementData(13010);
			if(achievementData != null && !achievementData.IsDone()){
				// Both this check and the next need an exact advance level, 8 for 13010 and 9 for
				// 13011. Higher levels do not count.
				if(WantedManager.Instance().wantedProcess.processAdvance.lv == 8){
					AddCount(13010, 1);
				}
			}

			achievementData = GetAchievementData(13011);
			if(achievementData != null && !achievementData.IsDone()){
				if(WantedManager.Instance().wantedProcess.processAdvance.lv == 9){
					AddCount(13011, 1);
				}
			}
		}
	}

	void BattleVictory(Tool.Database.DataEnemyShip dataEnemyShip){
		// Each enemy ID is tested on its own. Both 905 and 906 feed 16004.
		if(dataEnemyShip.ID == 303){
			AddCount(16001, 1);
		}

		if(dataEnemyShip.ID == 901){
			AddCount(16002, 1);
		}

		if(dataEnemyShip.ID == 902){
			AddCount(16003, 1);
		}

		if(dataEnemyShip.ID == 905 || dataEnemyShip.ID == 906){
			AddCount(16004, 1);
		}

		if(dataEnemyShip.ID == 903){
			AddCount(16005, 1);
		}

		if(dataEnemyShip.ID == 904){
			AddCount(16006, 1);
		}

		if(dataEnemyShip.ID == 907){
			AddCount(16008, 1);
		}

		if(dataEnemyShip.ID == 999){
			AddCount(16009, 1);
		}

		// The unbraced nested if means 16007 needs three things at once: the final phase,
		// EnemyType 2 and a victory in round 1.
		if(WantedManager.Instance().wantedProcess.wantedPhases.IsCurrentEndOfAllPhases())
		if(dataEnemyShip.EnemyType == 2 && BattleManager.Instance().round == 1){
			AddCount(16007, 1);
		}

		if(dataEnemyShip.ID == 204 && ShipDatasManager.Instance().currentPilotData.dataPilot.ID == 10019){
			AddCount(22001, 1);
		}

		if(dataEnemyShip.ID == 708 && BattleManager.Instance().round == 1){
			AddCount(22003, 1);
		}
	}

	void AddTreasure(ItemTreasure itemTreasure){
		// Checks the total treasure count after each addition. Every addTreasure event at or above
		// 30 calls AddCount.
		if(ItemManager.Instance().treasures.Count >= 30) AddCount(17001, 1);
	}

	void AddCoin(int num){
		// The coin amount passed in is ignored. Only the run's starCoin total of 100 or more
		// matters.
		if(WantedManager.Instance().wantedProcess.starCoin >= 100) AddCount(17002, 1);
	}

	/// <summary>
	/// Counts player units by id and calls AddCount once for the first id that reaches three
	/// copies. Example: ids [5, 7, 5, 5] reach 3 for id 5 on the fourth entry, then the loop stops.
	/// </summary>
	void AddUnit(UnitData unitData){
		Dictionary<int, int> same_count_dic = new Dictionary<int, int>();
		foreach(var ship_unit in UnitData.GetPlayerUnits()){
			if(same_count_dic.ContainsKey(ship_unit.id)){
				same_count_dic[ship_unit.id]++;
				if(same_count_dic[ship_unit.id] >= 3) {
					AddCount(17004, 1);
					break;
				}
			}
			else{
				same_count_dic.Add(ship_unit.id, 1);
			}
		}
	}

	void OnBuy(Item item, ShopPrice shopPrice, int price){
		var panel = UIManager.Instance().GetPanel<ShopPanel>(FilePath.shopPanel);
		// Credits the purchase that leaves both the treasure and unit lists of the open shop panel
		// empty.
		if(panel != null && panel.itemTreasures.Count == 0 && panel.itemUnits.Count == 0){
			AddCount(17005, 1);
		}
	}

	void OnCoreChange(){
		// Checked at eventOver. The ship qualifies when it has exactly one power weight or exactly
		// one power color weight.
		if(ShipDatasManager.Instance().currentPlayerShipData.powerWeights.Count == 1 || 
			ShipDatasManager.Instance().currentPlayerShipData.powerColorWeights.Count == 1){
			AddCount(17006, 1);
		}
	}

	void RefreshSlotVisual(ShipUnitController target, List<ShipUnitSlot> slots){
		// Slot refreshes during preview and on non-player ships are ignored.
		if(PreviewManager.Instance().isPreviewing) return;
		if(!target.shipController.playerflag) return;
		if(slots != null && slots.Count == 6){
			AddCount(18001, 1);
		}	
	}

	void OnPlayerTurnInit(){
		if(BattleManager.Instance().round >= 10) AddCount(19001, 1);
	}

	void BattleFail(Tool.Database.DataEnemyShip dataEnemyShip){
		// Fires when the battle is lost while the enemy ship is also marked dead.
		if(BattleManager.Instance().enemyShip.isDead) AddCount(19002, 1);
	}

	void TurnCaculate(){
		// The break caps this at one AddCount per call, even if several results reach 150.
		foreach(var item in BattleManager.Instance().battleResultInfos){
			if(item.Value.playerTotal >= 150) {
				AddCount(19003, 1);
				break;
			}
		}
	}

	void BattleInitDirecltyDamage(){
		SetLocalDicVal(20001, 0);
	}

	/// <summary>
	/// Adds each direct-damage result against the enemy ship to a stored sum. Once the sum reaches
	/// 100 it calls AddCount but does not store the new sum, so the stored value stays below 100.
	/// Example: stored 90, hit of 15 gives 105, AddCount runs, and 90 stays stored, so the next hit
	/// counts again. If no reset has run, the sum starts from -1.
	/// </summary>
	void DirecltyDamage(DamageMaker damageMaker){
		if(damageMaker.target == BattleManager.Instance().enemyShip){
			int total = GetLocalDicVal(20001);
			total += damageMaker.result;
			if(total >= 100) {
				AddCount(20001, 1);
			}
			else{
				SetLocalDicVal(20001, total);
			}
		}
	}

	/// <summary>
	/// Resets only the counter-based achievements. 21006 and 21007 read live totals instead, so
	/// they need no reset.
	/// </summary>
	void PlayerTurnInitClear(){
		SetLocalDicVal(21001, 0);
		SetLocalDicVal(21002, 0);
		SetLocalDicVal(21003, 0);
		SetLocalDicVal(21004, 0);
		SetLocalDicVal(21005, 0);
	}

	/// <summary>
	/// Counts power loads on player units. Reaching exactly 15 calls AddCount without storing, so
	/// the stored value stays 14 and the next load reaches 15 again. Without a prior reset the
	/// count starts from -1 and needs 16 loads.
	/// </summary>
	void LoadNum(PowerData powerData){
		if(powerData.shipUnitController.shipController.playerflag){
			int count = GetLocalDicVal(21001);
			count++;
			if(count == 15) {
				AddCount(21001, 1);
			}
			else{
				SetLocalDicVal(21001, count);
			}
		}
	}

	void CreateNum(EnergyData energyData, ShipUnitController target){
		// Identifies the player by comparing against BattleManager's playerShip rather than by
		// playerflag.
		if(target.shipController != BattleManager.Instance().playerShip) return;
		
		int count = GetLocalDicVal(21002);
		count++;
		if(count == 10) {
			AddCount(21002, 1);
		}
		else{
			SetLocalDicVal(21002, count);
		}		
	}

	/// <summary>
	/// Sums only negative move changes on the player ship outside BattleEnd. Only an exact total of
	/// -3 triggers. Example: -1, -1, -1 reaches -3, but -2 then -2 stores -4, and nothing triggers
	/// again until a reset.
	/// </summary>
	void MoveNum(ShipData shipData, int offset){
		if(offset >= 0) return;
		if(!(shipData is PlayerShipData)) return;
		if(BattleManager.Instance().turnStatus == TurnStatus.BattleEnd) return;

		int count = GetLocalDicVal(21003);
		count += offset;
		if(count == -3) {
			AddCount(21003, 1);
		}
		else{
			SetLocalDicVal(21003, count);
		}		
	}

	/// <summary>
	/// Counts uses by player units. A sixth use calls AddCount instead of storing, the same pattern
	/// as LoadNum.
	/// </summary>
	void UseNum(ShipUnitController shipUnitController, System.Action action){
		if(!shipUnitController.shipController.playerflag) return;
		
		int count = GetLocalDicVal(21004);
		count++;
		if(count == 6) {
			AddCount(21004, 1);
		}
		else{
			SetLocalDicVal(21004, count);
		}		
	}

	/// <summary>
	/// Counts destroyed player units. The fifth calls AddCount instead of storing.
	/// </summary>
	void DestroyNum(ShipUnitController shipUnitController){
		if(!shipUnitController.shipController.playerflag) return;
		
		int count = GetLocalDicVal(21005);
		count++;
		if(count == 5) {
			AddCount(21005, 1);
		}
		else{
			SetLocalDicVal(21005, count);
		}		
	}

	/// <summary>
	/// The amount passed in is ignored. Only the unit's total added power of 50 or more matters.
	/// </summary>
	void AddedNum(PowerData powerData, int num){
		if(!powerData.shipUnitController.shipController.playerflag) return;
		
		if(powerData.shipUnitController.GetUnitPowerAddedTotal() >= 50) {
			AddCount(21006, 1);
		}	
	}

	/// <summary>
	/// Counts hand powers carrying exactly three colors. Six or more such powers credits 21007.
	/// </summary>
	void ColorNum(EnergyData energyData){
		int count = 0;
		foreach(var energy in PowerManager.Instance().GetHandPowers()){
			if(energy.powerColors.colorList.Count == 3){
				count++;
			}
		}

		if(count >= 6){
			AddCount(21007, 1);
		}
	}

	void ColorNum(EnergyData energyData, List<PowerColor> list){
		ColorNum(energyData);
	}

	void TurnCaculate_21(){
		// Applies only against enemy data ID 805. Three battle results with a player total of
		// exactly 21 credit 22002 once per call.
		if(BattleManager.Instance().enemyShip.shipData.dataID != 805) return;
		int amount = 0;
		foreach (var item in BattleManager.Instance().battleResultInfos)
		{
			if(item.Value.playerTotal == 21){
				amount++;
				if(amount == 3){
					AddCount(22002, 1);
					break;
				}
			}
		}
	}
	#endregion

	#endregion

	#region local datas
	/// <summary>
	/// Holds transient per-battle values in memory on this object, keyed by achievement ID.
	/// Examples are the 13004/13005 flags, the 20001 damage sum and the 21001–21005 counters.
	/// </summary>
	Dictionary<int, int> localDicData = new Dictionary<int, int>();
	void SetLocalDicVal(int key, int val){
		if(!localDicData.ContainsKey(key)) localDicData.Add(key, val);
		else localDicData[key] = val;
	}

	/// <summary>
	/// A missing key returns -1, which is also the value BattleInit stores as a "not qualified"
	/// flag.
	/// </summary>
	int GetLocalDicVal(int key){
		if(!localDicData.ContainsKey(key)) return -1;
		return localDicData[key];
	}
	#endregion

	#region utils
	/// <summary>
	/// Linear search that returns the first entry with a matching ID, or null before
	/// InitAchievementData has run.
	/// </summary>
	public AchievementData GetAchievementData(int id){
		if(achievements == null) return null;
		foreach(var achievementData in achievements){
			if(achievementData.id == id) {return achievementData;}
		}

		return null;
	}

	/// <summary>
	/// Unlike AddCount, this adds at most 1, and only when the entry's AddToList accepts the value.
	/// </summary>
	public void AddCountToList(int id, int val){
		if(Define.demo) return;
		if(!Enabled) return;
		AchievementData achievementData = GetAchievementData(id);
		if(achievementData != null){
			if(achievementData.AddToList(val))
				achievementData.AddCount(1);
		}
	}

	public void AddCount(int id, int offset){
		if(Define.demo) return;
		if(!Enabled) return;
		AchievementData achievementData = GetAchievementData(id);
		if(achievementData != null){
			achievementData.AddCount(offset);
		}
	}

	public void SetCount(int id, int count){
		if(Define.demo) return;
		if(!Enabled) return;
		AchievementData achievementData = GetAchievementData(id);
		if(achievementData != null){
			achievementData.SetCount(count);
		}
	}

	/// <summary>
	/// GetCount and ClearCount skip the demo and Enabled guards, and GetCount returns 0 for an
	/// unknown ID.
	/// </summary>
	public int GetCount(int id){
		AchievementData achievementData = GetAchievementData(id);
		if(achievementData != null){
			return achievementData.GetCount();
		}

		return 0;
	}

	public void ClearCount(int id){
		AchievementData achievementData = GetAchievementData(id);
		if(achievementData != null){
			achievementData.ClearCount();
		}
	}

	public void SetSteamStat(string stat, int val){
		if(Define.demo) return;
		if(Utils.UtilsClass.CheckSteamSDK()){
			SteamUserStats.SetStat(stat, val);
			SteamUserStats.StoreStats();
		}		
	}

	/// <summary>
	/// The Steam achievement name is "Achi_" followed by the ID, e.g. 13004 becomes "Achi_13004".
	/// Stats are stored right after each set.
	/// </summary>
	public void SetSteamAchi(int id){
		if(Define.demo) return;
		if(Utils.UtilsClass.CheckSteamSDK()){
			SteamUserStats.SetAchievement("Achi_"+id.ToString());
			SteamUserStats.StoreStats();
		}		

	}

	/// <summary>
	/// Pushes local progress to Steam. It sets achievements that are done locally but not on Steam,
	/// and raises the Steam stat of multi-count achievements up to the local count. It never lowers
	/// a Steam value and calls StoreStats once, only if something changed.
	/// </summary>
	public void CheckSteamWithLocalDatas(){
		if(Define.demo) return;
		if(!Utils.UtilsClass.CheckSteamSDK()) return;
		bool bDone;
		int iStat;
		bool store = false;
		foreach(var achi in achievements){
			SteamUserStats.GetAchievement("Achi_"+achi.id.ToString(), out bDone);
			if(!bDone && achi.IsDone()){
				store = true;
				SteamUserStats.SetAchievement("Achi_"+achi.id.ToString());
			}

			var data = achi.GetData();
			if(data != null && data.CountLimit > 1){
				SteamUserStats.GetStat(achi.GetData().Stats, out iStat);
				if(iStat < achi.count){
					store = true;
					SteamUserStats.SetStat(achi.GetData().Stats, achi.count);
				}
			}
		}

		if(store) SteamUserStats.StoreStats();
	}
	#endregion
}
