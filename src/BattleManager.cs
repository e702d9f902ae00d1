/*
 * Runs a turn-based fight between one player ship and one enemy ship on two side-by-side grids.
 * InitBattleGrid builds the grids, spawns and slides in both ships, and then starts a coroutine
 * chain. The chain runs enemy turn, player turn, and then a resolution phase that compares each
 * shared row's power and applies damage, knockback and defeat. The player turn ends the chain;
 * EndTurn or EndTurnNextFrame restarts it through PlayerTurnEnd. The running coroutine is kept in
 * enumerator, and turnStatus gates both preview recalculation and end-turn requests. A battle is
 * closed either by ShipDownHandler (loading panel, cleanup, endCallBack) or by BattleEnd directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Lean.Localization;
using TMPro;
using UnityEngine;
using Utils;

/// <summary>
/// Shared battle state lives here. Other scripts reach it through
/// Singleton&lt;BattleManager&gt;.Instance(), as this class itself does when handing ships to
/// ShipDownHandler.
/// </summary>
public class BattleManager : Singleton<BattleManager>
{
	/// <summary>
	/// Player-side grid of gridScale cells. It is rebuilt in InitBattleGrid and set to null in
	/// BattleEndClear, which is why the row lookups check it for null.
	/// </summary>
	public GridMap<int> battlePlayerGrid { get; private set; }

	public GridMap<int> battleEnemyGrid { get; private set; }

	/// <summary>
	/// Sum of every shift passed to AdjustPlaperGridPosition. It is added to a grid row to form the
	/// battleResultInfos key, and RecreateBattleMessage sets it back to 0.
	/// </summary>
	public int battlePlayerGridOffest { get; private set; }

	public int battleEnemyGridOffest { get; private set; }

	/// <summary>
	/// Width and height are each set to 8 or 9 in InitBattleGrid, depending on the player ship's
	/// size.
	/// </summary>
	private Vector2Int gridScale = new Vector2Int(9, 9);

	/// <summary>
	/// One entry per contested row, keyed by battle-grid row plus that side's offset. Both sides'
	/// power for that row meet in a single BattleResultInfo.
	/// </summary>
	public Dictionary<int, BattleResultInfo> battleResultInfos { get; private set; } = new Dictionary<int, BattleResultInfo>();

	/// <summary>
	/// Keys of rows left with no ship on either side. They are collected during enumeration and
	/// removed afterwards, because a Dictionary cannot be changed inside its own foreach.
	/// </summary>
	private List<int> battleResultInfosClearer = new List<int>();

	/// <summary>
	/// Half of the gap between the two grids. With cellSize 1, the player grid ends at x -1.5 and
	/// the enemy grid starts at x 1.5.
	/// </summary>
	private float gridSpace = 1.5f;

	/// <summary>
	/// Starts as BattleEnd, so EndTurn, UpdateInfo and ShipDownHandler all do nothing until a
	/// battle is running.
	/// </summary>
	public TurnStatus turnStatus { get; private set; } = TurnStatus.BattleEnd;

	private float cellSize = 1f;

	/// <summary>
	/// Pooled text objects passed to BattleResultInfo.ShowTextMesh. RecreateBattleMessage hides
	/// them all between turns.
	/// </summary>
	private List<TextMeshPro> resultTexts = new List<TextMeshPro>();

	private List<TextMeshPro> playerTexts = new List<TextMeshPro>();

	private List<TextMeshPro> enemyTexts = new List<TextMeshPro>();

	public PlayerShipController playerShip { get; private set; }

	public EnemyShipController enemyShip { get; private set; }

	public int round
	{
		get { return round_; }
		// Writes the backing field in every case. The text effect plays only when the battle panel
		// exists and the value actually changes, so InitBattleGrid setting 1 over an existing 1
		// does not animate.
		set
		{
			BattlePanel battlePanel = Singleton<UIManager>.Instance().GetPanel<BattlePanel>(FilePath.battlePanel);
			if (battlePanel != null && round_ != value)
			{
				Singleton<UIManager>.Instance().TextEffectIn(battlePanel.round.gameObject, 2f, 0.5f);
			}

			round_ = value;
		}
	}

	/// <summary>
	/// Bottom-centre point between the grids, used to place row result texts and collider objects.
	/// For a grid 9 high it is (0, -4.5, 0).
	/// </summary>
	public Vector3 resultPositionOrigion;

	public GameObject textMeshContainer;

	/// <summary>
	/// Player move count copied at the start of each player turn in PlayerTurn.
	/// </summary>
	public int turnStartMoveCount;

	public EnemyType enemyType;

	/// <summary>
	/// Invoked once by BattleEndClear and then set to null, so it cannot fire for a later battle.
	/// </summary>
	private Action panelCallBack;

	/// <summary>
	/// Receives the downed ship and the enemy type when ShipDownHandler finishes. It is set to null
	/// after that single call.
	/// </summary>
	private Action<ShipController, EnemyType> endCallBack;

	/// <summary>
	/// Camera position used outside battle. originVector below sits 0.75 lower and is used during
	/// battle.
	/// </summary>
	private Vector3 originOutVector = new Vector3(0, 0, -10);

	private Vector3 originVector = new Vector3(0, -0.75f, -10);

	/// <summary>
	/// Collider objects active in the current resolution pass, drawn from boxCollider2DsCache.
	/// </summary>
	private List<LaserColliderController> boxCollider2Ds = new List<LaserColliderController>();

	private List<LaserColliderController> boxCollider2DsCache = new List<LaserColliderController>();

	/// <summary>
	/// Two edge objects at x -15 and x 15. They are created only on the first battle and then
	/// reused by toggling them active.
	/// </summary>
	private List<GameObject> leftAndRightCollider = new List<GameObject>();

	/// <summary>
	/// Scratch target for the out parameter of GetPlayerLine and GetEnemyLine.
	/// </summary>
	private int line = -1;

	/// <summary>
	/// Distance a firing ship recoils away from the centre. backHurtOffset is the larger push
	/// applied to a ship that lost a row.
	/// </summary>
	private float backAttackOffset = 0.6f;

	private float backHurtOffset = 1.15f;

	/// <summary>
	/// Set when a ship dies. Every stage of the turn chain checks it and stops early.
	/// </summary>
	public bool battleOver = true;

	/// <summary>
	/// Lasers from both ships whose line total is above zero in the current pass.
	/// </summary>
	private List<LaserController> enableList = new List<LaserController>();

	private GameObject boxFather;

	/// <summary>
	/// Stops EndTurnNextFrame from scheduling more than one deferred EndTurn before the first one
	/// runs.
	/// </summary>
	private bool autoEnding;

	/// <summary>
	/// Decides which side writes its rows first in CaculateUpdater. It is true when the player ship
	/// grid is at least as tall as the enemy's.
	/// </summary>
	private bool playerFirstCaculateInfo = true;

	private Camera camera;

	/// <summary>
	/// Number of resolution passes left this turn. PlayerTurnEnd sets it to 1 before firing its
	/// events, so listeners can raise it for extra passes.
	/// </summary>
	public int turnCaculateCount = 1;

	private GameObject shipDownLightEffect;

	public bool inBattle;

	/// <summary>
	/// True only while the clearLoad events fire at the end of a turn, so listeners can tell that
	/// turn-end clearing from other power removal.
	/// </summary>
	public bool clearingPower;

	private int round_ = 1;

	/// <summary>
	/// Distance each ship starts off to the side before its one-second slide-in.
	/// </summary>
	public float shipInitOffset = 7f;

	/// <summary>
	/// Holds the current top-level turn coroutine. Nested stages run inside it through yield
	/// return, so stopping it in BattleEndStopCoroutine halts the whole chain.
	/// </summary>
	public IEnumerator enumerator;

	public BattleEventSkill eventSkill;

	/// <summary>
	/// Must run before any other battle call, because it creates the grids, ships and listeners the
	/// rest depends on. The turn chain itself starts only when the enemy ship's slide-in tween
	/// completes.
	/// </summary>
	public void InitBattleGrid(PlayerShipData playerShipData, EnemyShipData enemyShipData, int battleEventID = 0, Action panelCallBack = null, Action<ShipController, EnemyType> endCallBack = null)
	{
		round = 1;
		turnCaculateCount = 1;
		PowerController.lastLoad = null;
		//舰船初始进场
		camera = Camera.main;
		// Starts the camera zoomed out to 1.2 times the normal size and tweens it back to normal
		// over one second. The setter lambda writes the value into the camera on every tween
		// update.
		float cameraOrthographicSize = Define.CameraSize() * 1.2f;
		DOTween.To(() => { return cameraOrthographicSize; },
				(end) => { cameraOrthographicSize = end; },
				Define.CameraSize(),
				1)
			.SetEase(Ease.Linear)
			.OnUpdate(() => { camera.orthographicSize = cameraOrthographicSize; });

		Singleton<BackgroundManager>.Instance().LoadBattleground(enemyShipData.dataShip.BackgroundPath);
		if (enemyShipData.enemyType == EnemyType.Boss)
		{
			Singleton<AudioManager>.Instance().PlayBackgroundMusic(FilePath.music + "Battle_BOSS1");
		}
		else
		{
			// Index 0 plays an intro track followed by a loop track. Index 1 plays one track, and
			// any other value plays a third.
			int musicIndex = UtilsClass.SystemRandom(0, 3);
			if (musicIndex == 0)
			{
				Singleton<AudioManager>.Instance().PlayBackgroundMusic(FilePath.music + "BGM_battle_introloop", 0, FilePath.music + "BGM_battle_loop");
			}
			else if (musicIndex == 1)
			{
				Singleton<AudioManager>.Instance().PlayBackgroundMusic(FilePath.music + "BGM_battle_2");
			}
			else
			{
				Singleton<AudioManager>.Instance().PlayBackgroundMusic(FilePath.music + "BGM_battle_3");
			}
		}

		battleOver = false;
		inBattle = true;
		autoEnding = false;
		// Grid size follows the parity of the player ship's size. For example, a ship 4 tall gives
		// height 8, and a ship 5 tall gives height 9.
		if (playerShipData.shipSize.y % 2 == 0)
		{
			gridScale.y = 8;
		}
		else
		{
			gridScale.y = 9;
		}

		if (playerShipData.shipSize.x % 2 == 0)
		{
			gridScale.x = 8;
		}
		else
		{
			gridScale.x = 9;
		}

		camera.transform.position = originVector;
		// With width 9 and cellSize 1, the player origin is x -10.5 and the enemy origin is x 1.5.
		// Both have y -4.5, so the grids are vertically centred on 0.
		battlePlayerGrid = new GridMap<int>(gridScale.x, gridScale.y, cellSize, new Vector3(-gridScale.x - gridSpace, -gridScale.y * 0.5f, 0) * cellSize, (_, _) => 0);
		battleEnemyGrid = new GridMap<int>(gridScale.x, gridScale.y, cellSize, new Vector3(gridSpace, -gridScale.y * 0.5f, 0) * cellSize, (_, _) => 0);
		resultPositionOrigion = new Vector3(0, -gridScale.y * 0.5f, 0) * cellSize;
		// Resets offsets, result rows and pooled texts left over from any earlier battle.
		RecreateBattleMessage();
		BattleChoiceGroup.groups.Clear();
		Singleton<PowerManager>.Instance().Init();
		//UI显示
		Singleton<UIManager>.Instance().ShowPanel<BattlePanel>(FilePath.battlePanel, UI_Layer.Bottom, null, false);
		//舰船生成
		playerShip = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.shipResources).AddComponent<PlayerExchangeShipController>();
		// Home positions are taken from the centre cells of each grid, then InitController runs.
		// Both ships are then pushed shipInitOffset outward so they can tween back to their home
		// positions.
		Vector3 playerPos = GetPlayerPos();
		playerShip.name = playerShipData.dataShip.Name;
		playerShip.transform.position = playerPos;
		enemyShip = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.shipResources).AddComponent<EnemyShipController>();
		Vector3 enemyPos = GetEnemyPos();
		enemyShip.name = enemyShipData.dataShip.Name;
		enemyShip.transform.position = enemyPos;
		enemyType = enemyShipData.enemyType;
		playerShip.InitController(playerShipData);
		enemyShip.InitController(enemyShipData);
		playerShip.transform.position = playerPos - new Vector3(shipInitOffset, 0, 0);
		enemyShip.transform.position = enemyPos + new Vector3(shipInitOffset, 0, 0);
		//玩家初始技能
		playerShipData.shipSkill.OnInitController(playerShip);
		foreach (ItemTreasure t in Singleton<ItemManager>.Instance().treasures)
		{
			if (t.skill != null)
			{
				t.skill.OnInitController(playerShip);
			}
		}

		if (Singleton<WantedManager>.Instance().wantedProcess != null)
		{
			foreach (TalentSkill t in Singleton<ShipDatasManager>.Instance().currentPilotData.talentSkills)
			{
				if (t != null)
				{
					t.OnInitController(playerShip);
				}
			}

			if (Singleton<WantedManager>.Instance().wantedProcess.isCusMod && Singleton<WantedManager>.Instance().wantedProcess.cusModSkill != null)
			{
				Singleton<WantedManager>.Instance().wantedProcess.cusModSkill.OnInitController(playerShip);
			}
		}
		
		//暂时放在此处，造物界面改动参数时需要显示
		foreach (ShipUnitController sh in playerShip.shipUnitControllers)
		{
			sh.skill.OnInitProperty();
		}
		
		foreach (ShipUnitController sh in enemyShip.shipUnitControllers)
		{
			sh.skill.OnInitProperty();
		}

		//事件相关
		if (battleEventID != 0)
		{
			Tool.Database.DataBattleEvent dataBattleEvent = Tool.Database.DataBattleEventManager.Instance().GetDataByID(battleEventID);
			if (dataBattleEvent != null)
			{
				eventSkill = BattleEventSkill.AddBattleEventSkill(dataBattleEvent, playerShip.shipData, playerShip);
			}
		}

		if (playerShipData.grid.height >= enemyShipData.grid.height)
		{
			playerFirstCaculateInfo = true;
		}
		else
		{
			playerFirstCaculateInfo = false;
		}

		this.panelCallBack = panelCallBack;
		this.endCallBack = endCallBack;
		Singleton<EventCenter>.Instance().EventTrigger(EventName.battleInit);
		playerShip.transform.DOMove(playerPos, 1, false);
		// Only the enemy tween's completion starts BattleBegin. Both tweens last one second, so
		// both ships have arrived by then.
		enemyShip.transform.DOMove(enemyPos, 1, false).OnComplete(() =>
		{
			enumerator = BattleBegin();
			Singleton<MonoManager>.Instance().StartCoroutine(enumerator);
		});
		Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "Battle/Battle_Begin", false, null, true);
		if (leftAndRightCollider.Count == 0)
		{
			var edgeLeft = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.colliderEdge);
			var edgeRight = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.colliderEdge);
			edgeLeft.name = "Edge";
			edgeRight.name = "Edge";
			edgeLeft.transform.position = new Vector3(-15, 0, 0);
			edgeRight.transform.position = new Vector3(15, 0, 0);
			leftAndRightCollider.Add(edgeLeft);
			leftAndRightCollider.Add(edgeRight);
		}

		foreach (GameObject go in leftAndRightCollider)
		{
			go.gameObject.SetActive(true);
		}

		// Registers LateUpdate. BattleEndClear removes it, and without that removal previews would
		// keep recomputing after the battle.
		Singleton<MonoManager>.Instance().AddLateUpdateListener(LateUpdate);
		Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.commonTips);
		// Parent object for pooled collider objects, created once and kept across battles.
		if (boxFather == null)
		{
			boxFather = new GameObject();
			boxFather.name = "BoxFather";
			boxFather.transform.position = Vector3.zero;
		}

		Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
		Singleton<UIManager>.Instance().HidePanel(FilePath.shipTipsPanel);
		Singleton<EventCenter>.Instance().EventTrigger(EventName.battleInited);
	}

	public Vector2 GetPlayerPos()
	{
		// Uses cell (gridScale.x / 2, gridScale.y / 2) truncated, which is (4, 4) on a 9x9 grid
		// and also (4, 4) on an 8x8 grid.
		return battlePlayerGrid.GetWorldPosition((int)(gridScale.x * 0.5f), (int)(gridScale.y * 0.5f));
	}

	public Vector2 GetEnemyPos()
	{
		return battleEnemyGrid.GetWorldPosition((int)(gridScale.x * 0.5f), (int)(gridScale.y * 0.5f));
	}

	/// <summary>
	/// Recomputes row results and refreshes power displays every frame. UpdateInfo does nothing
	/// outside an active, non-resolving battle.
	/// </summary>
	private void LateUpdate()
	{
		//暂时放在此处，以便跨战斗时炮管预览显示能够刷新
		UpdateInfo();
		//资源界面显示文本
		Singleton<EventCenter>.Instance().EventTrigger(EventName.refreshText);
	}

	/// <summary>
	/// Shifts the player grid and adds y to the running offset. Result keys use that offset, so a
	/// row keeps its key while the grid moves; RestThePostion undoes the shift at turn end.
	/// </summary>
	public void AdjustPlaperGridPosition(int y)
	{
		battlePlayerGrid.SetGridWorldPosition(0, y);
		battlePlayerGridOffest += y;
	}

	public void AdjustEnemyGridPosition(int y)
	{
		battleEnemyGrid.SetGridWorldPosition(0, y);
		battleEnemyGridOffest += y;
	}

	/// <summary>
	/// The first two start events fire before the surrender check, so listeners to them can still
	/// affect surrender. The remaining five fire only if the battle continues.
	/// </summary>
	public IEnumerator BattleBegin()
	{
		turnStatus = TurnStatus.BattleStart;
		if (eventSkill != null)
		{
			float value = eventSkill.ShowPanel();
			yield return StaticTool.WaitForSeconds(value);
		}

		Singleton<EventCenter>.Instance().EventTrigger(EventName.battleStartPreBeforeBefore);
		Singleton<EventCenter>.Instance().EventTrigger(EventName.battleStartPreBefore);
		// A surrendering enemy ends the fight at once through ShipDownHandler, and no turn is
		// played.
		if (enemyShip.AIController.surrender)
		{
			enemyShip.AIController.YellSurrender();
			yield return StaticTool.WaitForSeconds(Define.yellTime);
			ShipDownHandler(Singleton<BattleManager>.Instance().enemyShip);
			yield break;
		}

		Singleton<EventCenter>.Instance().EventTrigger(EventName.battleStartPre);
		Singleton<EventCenter>.Instance().EventTrigger(EventName.battleStart);
		Singleton<EventCenter>.Instance().EventTrigger(EventName.battleStartEnd);
		Singleton<EventCenter>.Instance().EventTrigger(EventName.battleStartEndAfter);
		Singleton<EventCenter>.Instance().EventTrigger(EventName.battleStartEndAfterOver);
		// doubleStart replays the whole seven-event start sequence once. Only when it is off does
		// doubleStartTimes replay the sequence that many times.
		if (Define.defineValue.doubleStart)
		{
			//分支重复开始（+5%）
			Singleton<EventCenter>.Instance().EventTrigger(EventName.battleStartPreBeforeBefore);
			Singleton<EventCenter>.Instance().EventTrigger(EventName.battleStartPreBefore);
			Singleton<EventCenter>.Instance().EventTrigger(EventName.battleStartPre);
			Singleton<EventCenter>.Instance().EventTrigger(EventName.battleStart);
			Singleton<EventCenter>.Instance().EventTrigger(EventName.battleStartEnd);
			Singleton<EventCenter>.Instance().EventTrigger(EventName.battleStartEndAfter);
			Singleton<EventCenter>.Instance().EventTrigger(EventName.battleStartEndAfterOver);
		}
		else if (Define.defineValue.doubleStartTimes > 0)
		{
			//重复开始n次（用于测试）
			for (int i = 0; i < Define.defineValue.doubleStartTimes; i++)
			{
				Singleton<EventCenter>.Instance().EventTrigger(EventName.battleStartPreBeforeBefore);
				Singleton<EventCenter>.Instance().EventTrigger(EventName.battleStartPreBefore);
				Singleton<EventCenter>.Instance().EventTrigger(EventName.battleStartPre);
				Singleton<EventCenter>.Instance().EventTrigger(EventName.battleStart);
				Singleton<EventCenter>.Instance().EventTrigger(EventName.battleStartEnd);
				Singleton<EventCenter>.Instance().EventTrigger(EventName.battleStartEndAfter);
				Singleton<EventCenter>.Instance().EventTrigger(EventName.battleStartEndAfterOver);
			}
		}

		yield return StaticTool.WaitForSeconds(0.5f);
		enemyShip.AIController.YellStart();
		yield return StaticTool.WaitForSeconds(0.5f);
		// InitBattleGrid sets round to 1, so the enemy acts first unless something sets round to 0
		// before this point.
		if (round == 0)
		{
			yield return PlayerTurnPre();
		}
		else
		{
			yield return EnemyTurnPre();
		}
	}

	/// <summary>
	/// Recovers the enemy's break state, fires the pre-turn events, then checks surrender. The
	/// check comes after the events so that their listeners can trigger surrender.
	/// </summary>
	private IEnumerator EnemyTurnPre()
	{
		if (battleOver)
		{
			yield break;
		}

		if (enemyShip.breakSystem != null)
		{
			enemyShip.breakSystem.BreakRecover();
		}

		turnStatus = TurnStatus.EnemyTurnPre;
		Singleton<EventCenter>.Instance().EventTrigger(EventName.enemyTurnInit);
		Singleton<EventCenter>.Instance().EventTrigger(EventName.enemyTurnPre);
		Singleton<EventCenter>.Instance().EventTrigger(EventName.enemyTurnPreAfter);
		Singleton<EventCenter>.Instance().EventTrigger(EventName.enemyTurnCount);
		//检查投降
		if (enemyShip.AIController.surrender)
		{
			enemyShip.AIController.YellSurrender();
			yield return StaticTool.WaitForSeconds(Define.yellTime);
			ShipDownHandler(Singleton<BattleManager>.Instance().enemyShip);
			yield break;
		}

		yield return EnemyTurn();
	}

	private IEnumerator EnemyTurn()
	{
		if (battleOver)
		{
			yield break;
		}

		// Also stops when the status is BattleEnd, which BattleEndStopCoroutine sets even while
		// battleOver is still false.
		if (turnStatus == TurnStatus.BattleEnd)
		{
			yield break;
		}

		turnStatus = TurnStatus.EnemyTurn;
		Singleton<EventCenter>.Instance().EventTrigger(EventName.enemyTurnStart);
		Singleton<EventCenter>.Instance().EventTrigger(EventName.enemyTurn);
		Singleton<EventCenter>.Instance().EventTrigger(EventName.enemyTurnAfter);
		Singleton<EventCenter>.Instance().EventTrigger(EventName.enemyTurnAfterOver);
		// Waits for the whole enemy AI sequence coroutine to finish before the enemy turn can end.
		yield return enemyShip.AISequence.SequenceStartCo();
		yield return EnemyTurnEnd();
	}

	private IEnumerator EnemyTurnEnd()
	{
		if (battleOver)
		{
			yield break;
		}

		turnStatus = TurnStatus.EnemyTurnEnd;
		Singleton<EventCenter>.Instance().EventTrigger(EventName.enemyTurnEndBefore);
		Singleton<EventCenter>.Instance().EventTrigger(EventName.enemyTurnEnd);
		Singleton<EventCenter>.Instance().EventTrigger(EventName.enemyTurnEndAfter);
		yield return PlayerTurnPre();
	}

	/// <summary>
	/// Last automatic stage. After PlayerTurn the coroutine finishes, and the chain resumes only
	/// when EndTurn starts PlayerTurnEnd.
	/// </summary>
	private IEnumerator PlayerTurnPre()
	{
		if (battleOver)
		{
			yield break;
		}

		//提示回合
		Singleton<UIManager>.Instance().ShowPanel<BattleTips>(FilePath.battlePlayerTurn, UI_Layer.Top, panel => { panel.Refresh(2); });
		turnStatus = TurnStatus.PlayerTurnPre;
		Singleton<EventCenter>.Instance().EventTrigger(EventName.playerTurnInit);
		Singleton<EventCenter>.Instance().EventTrigger(EventName.playerTurnPre);
		Singleton<EventCenter>.Instance().EventTrigger(EventName.playerTurnPreAfter);
		//生成能量（初始生成数量可交给外部调用修改）
		if (round == 0)
		{
			//第一回合为第一次调用
			Singleton<PowerManager>.Instance().CreatePower();
		}
		else if (round == 1)
		{
			//第二回合为外部调用
			Singleton<PowerManager>.Instance().CreatePowerFirstTurn();
		}
		else
		{
			//后续由程序自行控制
			Singleton<PowerManager>.Instance().CreatePowerEveryTurn();
		}

		Singleton<EventCenter>.Instance().EventTrigger(EventName.playerTurnCount);
		PlayerTurn();
		//等待玩家交互，当玩家点击结束回合后再次调用
		yield break;
	}

	/// <summary>
	/// Setting PlayerTurn here is what lets EndTurn and EndTurnNextFrame accept input. UpdateInfo
	/// then shows the fresh row previews.
	/// </summary>
	private void PlayerTurn()
	{
		turnStatus = TurnStatus.PlayerTurn;
		Singleton<EventCenter>.Instance().EventTrigger(EventName.playerTurnStart);
		Singleton<EventCenter>.Instance().EventTrigger(EventName.playerTurn);
		Singleton<EventCenter>.Instance().EventTrigger(EventName.playerTurnAfter);
		Singleton<EventCenter>.Instance().EventTrigger(EventName.playerTurnAfterOver);
		turnStartMoveCount = playerShip.shipData.currentMove;
		UpdateInfo();
	}

	//结束玩家回合，交由计算执行
	public IEnumerator PlayerTurnEnd()
	{
		if (battleOver)
		{
			yield break;
		}

		turnStatus = TurnStatus.PlayerTurnEnd;
		PowerController.lastLoad = null;
		//额外攻击
		turnCaculateCount = 1;
		Singleton<EventCenter>.Instance().EventTrigger(EventName.playerTurnEndBefore);
		Singleton<EventCenter>.Instance().EventTrigger(EventName.playerTurnEnd);
		Singleton<EventCenter>.Instance().EventTrigger(EventName.playerTurnEndAfter);
		// breakTurn counts down once per player turn and never goes below 0.
		if (enemyShip != null && enemyShip.AISequence.breakTurn > 0)
		{
			enemyShip.AISequence.breakTurn--;
		}

		yield return TurnCaculatePre();
	}

	//接下来由计算模块执行
	private IEnumerator TurnCaculatePre()
	{
		turnStatus = TurnStatus.TurnCaculatePre;
		Singleton<EventCenter>.Instance().EventTrigger(EventName.turnCaculatePre);
		if (battleOver)
		{
			yield break;
		}

		yield return TurnCaculate();
	}

	private IEnumerator TurnCaculate()
	{
		// Ends any preview and recomputes rows while the status is still TurnCaculatePre. Once the
		// status becomes TurnCaculate, UpdateInfo and CaculateUpdater skip all work.
		CaculateUpdaterByTurnEnd();
		//双方已执行完行动（玩家与敌方）
		turnStatus = TurnStatus.TurnCaculate;
		Singleton<EventCenter>.Instance().EventTrigger(EventName.refreshText);
		Singleton<EventCenter>.Instance().EventTrigger(EventName.turnCaculate);
		textMeshContainer.SetActive(false);
		boxCollider2Ds.Clear();
		//先存储开始位置
		var playerInitX = playerShip.transform.position.x;
		var enemyInitX = enemyShip.transform.position.x;
		bool playerAttackBackOff = false;
		bool enemyAttackBackOff = false;
		bool playerHurtBackOff = false;
		bool enemyHurtBackOff = false;
		//判定有效攻击射线
		enableList.Clear();
		// Adds each laser with a positive line total to enableList. It flags the side's attack
		// recoil if at least one of its lasers fires.
		void CollectEnabledLasers(List<LaserController> laserControllers, ref bool attackBackOff)
		{
			foreach (LaserController lc in laserControllers)
			{
				if (lc.GetLineTotal() > 0)
				{
					enableList.Add(lc);
					attackBackOff = true;
				}
			}
		}

		CollectEnabledLasers(playerShip.laserControllers, ref playerAttackBackOff);
		CollectEnabledLasers(enemyShip.laserControllers, ref enemyAttackBackOff);
		//射线起始的音量衰减补偿
		LaserController.laserAudioRate = Singleton<AudioManager>.Instance().GetSoundVolume() / enableList.Count;
		//先生成射线动画
		foreach (LaserController lc in enableList)
		{
			lc.EnableLaser();
		}

		//生成碰撞检测
		//避免重复GameObject.Instantiate，利用传入参数平均筛选后重复利用
		foreach (LaserColliderController lc in boxCollider2DsCache)
		{
			lc.Clear();
		}
		// Only rows where both ships are present get a collider. Rows held by one side alone are
		// skipped, both here and in the damage loop below.
		foreach (KeyValuePair<int, BattleResultInfo> brif in battleResultInfos)
		{
			if (brif.Value.playerShipController != null && brif.Value.enemyShipController != null)
			{
				LaserColliderController lc =
					UtilsClass.CreateResourcesByLowUse(boxCollider2DsCache, boxFather.transform,
						FilePath.collider);
				lc.transform.position = brif.Value.GetLineWorldCenterPosition(resultPositionOrigion, brif.Value.y);
				// Converts the result key back to each ship's own row. GetLineUnit then picks the
				// unit on that row that gets hit.
				LaserController playerLaser = playerShip.laserControllers[GetPlayerShipYByBattleGridY(brif.Key)];
				ShipUnitController playerShipUnitController = GetLineUnit(playerShip, GetPlayerShipYByBattleGridY(brif.Key));
				LaserController enemyLaser = enemyShip.laserControllers[GetEnemyShipYByBattleGridY(brif.Key)];
				ShipUnitController enemyShipUnitController = GetLineUnit(enemyShip, GetEnemyShipYByBattleGridY(brif.Key));
				boxCollider2Ds.Add(lc);
				ColliderStatus status = ColliderStatus.nill;
				ShipUnitController target = null;
				LaserController targetLase = null;
				// With both totals 0 the status stays nill and there is no target. Otherwise the
				// sign of result picks the winner, and a loser whose total is 0 gets a NoDefence
				// status.
				if (brif.Value.playerTotal != 0 || brif.Value.enemyTotal != 0)
				{
					if (brif.Value.result > 0)
					{
						enemyHurtBackOff = true;
						status = brif.Value.enemyTotal != 0
							? ColliderStatus.playerWin
							: ColliderStatus.playerWinNoDefence;
						target = enemyShipUnitController;
						targetLase = enemyLaser;
					}
					else if (brif.Value.result < 0)
					{
						playerHurtBackOff = true;
						status = brif.Value.playerTotal != 0
							? ColliderStatus.enemyWin
							: ColliderStatus.enemyWinNoDefence;
						target = playerShipUnitController;
						targetLase = playerLaser;
					}
					else
					{
						status = ColliderStatus.equal;
						//空攻击与空防御第二次检测（总敌 > 总玩则总玩为空方）
						if (brif.Value.playerTotal > brif.Value.enemyTotal && brif.Value.enemyTotal == 0)
						{
							status = ColliderStatus.playerWinNoDefence;
							target = enemyShipUnitController;
							targetLase = enemyLaser;
						}
						else if (brif.Value.playerTotal < brif.Value.enemyTotal && brif.Value.playerTotal == 0)
						{
							status = ColliderStatus.enemyWinNoDefence;
							target = playerShipUnitController;
							targetLase = playerLaser;
						}
					}
				}

				lc.InitPosAndTarget(status, target, targetLase, playerAttackBackOff,
					enemyAttackBackOff);
			}
		}

		//等待射线动画显示完成后
		yield return StaticTool.WaitForSeconds(Define.laserStartDelay * Define.systemValue.aniSpeed);
		if (playerAttackBackOff)
		{
			playerShip.transform.DOMoveX(playerShip.transform.position.x - backAttackOffset,
					0.2f * Define.systemValue.aniSpeed)
				.SetEase(Ease.OutCirc);
		}

		if (enemyAttackBackOff)
		{
			enemyShip.transform.DOMoveX(enemyShip.transform.position.x + backAttackOffset,
					0.2f * Define.systemValue.aniSpeed)
				.SetEase(Ease.OutCirc);
		}

		//存在胜负或平手结果时慢播放，否则快播放
		bool caculateQuickly = true;
		foreach (LaserColliderController lc in boxCollider2Ds)
		{
			if (lc.colliderStatus == ColliderStatus.enemyWin || lc.colliderStatus == ColliderStatus.playerWin ||
			    lc.colliderStatus == ColliderStatus.equal)
			{
				caculateQuickly = false;
				break;
			}
		}

		// Quick playback uses 0.1 s of movement and 0.4 s of waiting. Slow playback waits an extra
		// 0.75 s first, then uses 0.75 s and 0.9 s, all scaled by aniSpeed.
		float moveToTargetDuration = (caculateQuickly ? 0.1f : 0.75f) * Define.systemValue.aniSpeed;
		float waitTime = (caculateQuickly ? 0.4f : 0.9f) * Define.systemValue.aniSpeed;
		if (!caculateQuickly)
		{
			yield return StaticTool.WaitForSeconds(0.75f * Define.systemValue.aniSpeed);
		}

		//生成撞击
		foreach (LaserColliderController lc in boxCollider2Ds)
		{
			lc.MoveToTarget(moveToTargetDuration);
		}

		//等待撞击动画显示完成后
		yield return StaticTool.WaitForSeconds(waitTime);
		foreach (LaserColliderController lc in boxCollider2Ds)
		{
			lc.LockTarget();
		}

		foreach (LaserController lc in enableList)
		{
			lc.DisableLaser();
		}

		//开始攻击释放
		bool hasValue = false;
		// The hit value builds up as center row minus losing row. For a center row of 2 with lost
		// rows 0 and 3, it sums (2-0)+(2-3)=1, and DeadCheck receives that total.
		int playerHitSide = playerShip.shipData.GetShipCenter().y;
		int enemyHitSide = enemyShip.shipData.GetShipCenter().y;
		int playerGetDamaged = 0;
		int enemyGetDamaged = 0;
		foreach (KeyValuePair<int, BattleResultInfo> brif in battleResultInfos)
		{
			if (brif.Value.playerShipController != null && brif.Value.enemyShipController != null)
			{
				var playerLine = GetPlayerShipYByBattleGridY(brif.Key);
				var enemyLine = GetEnemyShipYByBattleGridY(brif.Key);
				//玩家赢
				if (brif.Value.result > 0)
				{
					hasValue = true;
					enemyGetDamaged += enemyHitSide - enemyLine;
					Singleton<EventCenter>.Instance()
						.EventTrigger(EventName.battleResult, brif.Value, ResultStatus.win);
					//伤害提前计算
					Singleton<EventCenter>.Instance().EventTrigger(EventName.turnCaculate_DamagePre, brif.Value.damageMaker);
					int damageInt = brif.Value.damageMaker.Damage(false);
					Singleton<EventCenter>.Instance().EventTrigger(EventName.turnCaculate_Damaged, brif.Value.damageMaker, damageInt);
					//失衡减
					brif.Value.enemyShipController.breakSystem.BreakCount(brif.Value.damageMaker);
					Singleton<EventCenter>.Instance().EventTrigger(EventName.win, brif.Value);
					// The damage number appears at the enemy grid's middle column on the row's key
					// minus the enemy offset, drifting left. The player-side branch below mirrors
					// this, drifting right.
					Singleton<UIManager>.Instance().CreateFlow((-damageInt).ToString(),
						FilePath.damageFlow,
						battleEnemyGrid.GetWorldPosition((int)(gridScale.x * 0.5f),
							brif.Value.y - battleEnemyGridOffest) + battleEnemyGrid.cellSizeCenterOffset, Vector3.left);
				}
				else if (brif.Value.result < 0)
				{
					hasValue = true;
					playerGetDamaged += playerHitSide - playerLine;
					Singleton<EventCenter>.Instance()
						.EventTrigger(EventName.battleResult, brif.Value, ResultStatus.lose);
					//伤害提前计算
					Singleton<EventCenter>.Instance()
						.EventTrigger(EventName.turnCaculate_DamagePre, brif.Value.damageMaker);
					int damageInt = brif.Value.damageMaker.Damage(false);
					Singleton<EventCenter>.Instance().EventTrigger(EventName.turnCaculate_Damaged, brif.Value.damageMaker, damageInt);
					Singleton<EventCenter>.Instance().EventTrigger(EventName.lose, brif.Value);
					Singleton<UIManager>.Instance().CreateFlow((-damageInt).ToString(),
						FilePath.damageFlow,
						battlePlayerGrid.GetWorldPosition((int)(gridScale.x * 0.5f),
							brif.Value.y - battlePlayerGridOffest) + battlePlayerGrid.cellSizeCenterOffset, Vector3.right);
				}
				else
				{
					// A tie row counts as a result only when either total is non-zero. The enemy
					// loses break on a tie only if equalBreak is on.
					if (brif.Value.playerTotal != 0 || brif.Value.enemyTotal != 0)
					{
						hasValue = true;
						//平局射线无视击退与伤害倍率
						Singleton<EventCenter>.Instance()
							.EventTrigger(EventName.battleResult, brif.Value, ResultStatus.equal);
						Singleton<EventCenter>.Instance().EventTrigger(EventName.equal, brif.Value);
						//失衡减
						if (Define.defineValue.equalBreak)
						{
							brif.Value.enemyShipController.breakSystem.BreakCount(brif.Value.damageMaker);
						}
					}
				}
			}
		}

		if (hasValue)
		{
			camera.transform.DOShakePosition(0.2f * Define.systemValue.aniSpeed, 0.4f, 10, 90, false, true,
				ShakeRandomnessMode.Full);
		}

		//判定击退
		bool hasBackOff = false;
		// Knockback is played only if nobody died. DeadCheck also starts the end-of-battle effects
		// when someone did die.
		if (!DeadCheck(playerGetDamaged, enemyGetDamaged))
		{
			if (playerHurtBackOff)
			{
				hasBackOff = true;
				//玩家中伤向左侧击退2倍帧率
				playerShip.transform.DOMoveX(playerShip.transform.position.x - backHurtOffset,
						1 * Define.systemValue.aniSpeed)
					.SetEase(Ease.OutQuint);
			}

			if (enemyHurtBackOff)
			{
				hasBackOff = true;
				//敌方中伤向右侧击退2倍帧率
				enemyShip.transform.DOMoveX(enemyShip.transform.position.x + backHurtOffset,
						1 * Define.systemValue.aniSpeed)
					.SetEase(Ease.OutQuint);
			}
		}

		//等待击退，之后移动回来
		yield return StaticTool.WaitForSeconds((hasBackOff ? 1.5f : 0.25f) * Define.systemValue.aniSpeed);
		// Each ship returns to the x it had before recoil and knockback, unless the battle has
		// ended.
		if (!battleOver)
		{
			playerShip.transform.DOMoveX(playerInitX, 0.8f);
		}

		if (!battleOver)
		{
			enemyShip.transform.DOMoveX(enemyInitX, 0.8f);
		}

		yield return
			StaticTool.WaitForSeconds(playerAttackBackOff || enemyAttackBackOff
				? 1f
				: 0.1f); //玩家出现叠盾之类的情况时击退效果不明显，因此等待时间短一些
		foreach (LaserColliderController lc in boxCollider2Ds)
		{
			lc.Clear();
		}

		boxCollider2Ds.Clear();
		yield return TurnCaculateEnd();
	}

	/// <summary>
	/// Lets each ship evaluate its own death using the accumulated hit value. The player's death is
	/// tested first, so if both ships die the lose panel and sound are used.
	/// </summary>
	public bool DeadCheck(int playerHitSide = 0, int enemyHitSide = 0)
	{
		playerShip.DeadCheck(playerHitSide);
		enemyShip.DeadCheck(enemyHitSide);
		//脚本战斗开始检测在此中
		if (playerShip.isDead || enemyShip.isDead)
		{
			battleOver = true;
			textMeshContainer.SetActive(false);
			CreateShipDownLightEffect();
			if (playerShip.isDead)
			{
				enemyShip.AIController.YellWin();
				Singleton<UIManager>.Instance().ShowPanel<BattleTips>(FilePath.battleTipsLose, UI_Layer.System, panel => { panel.Refresh(LeanLocalization.GetTranslationText("BattleTips/Lose"), 2); });
				Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "Battle/Failure", false, null, false);
			}
			else if (enemyShip.isDead)
			{
				enemyShip.AIController.YellEnd();
				Singleton<UIManager>.Instance().ShowPanel<BattleTips>(FilePath.battleTipsWin, UI_Layer.System, panel => { panel.Refresh(LeanLocalization.GetTranslationText("BattleTips/Win"), 2); });
				Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "Battle/Victory", false, null, false);
			}

			Singleton<AudioManager>.Instance().FadeCurrentBackgroundMusic();
			Singleton<MonoManager>.Instance().StartCoroutine(EffectDelay());
			return true;
		}

		return false;
	}

	//演出开始（死亡船继续漂移 - 0.1秒）
	//演出结束（摧毁效果 - 额外2秒）
	//Define.shipDissolveTime为溶解时间
	private IEnumerator EffectDelay()
	{
		// The drift and slow motion start after a short delay. A ship drifts only when exactly one
		// side is dead, toward the far edge at x -15 or x 15.
		yield return StaticTool.WaitForSeconds(0.1f);
		//获胜船向对方方向衰减漂移
		if (playerShip.isDead && !enemyShip.isDead)
		{
			enemyShip.transform.DOMoveX(-15, 4).SetEase(Ease.InCubic);
		}
		else if (!playerShip.isDead && enemyShip.isDead)
		{
			playerShip.transform.DOMoveX(15, 4).SetEase(Ease.InCubic);
		}

		// Slows time to half speed and adds chromatic aberration for the destruction shot.
		Singleton<TimeManager>.Instance().SetTimeScale(0.5f, 0.6f, Ease.OutCubic);
		UtilsClass.PostProcessingChromaticAberration(0.1f, 0.5f);
	}

	//动画结束后
	public void DeadEndEffect()
	{
		if (playerShip.isDead)
		{
			Singleton<MonoManager>.Instance().StartCoroutine(DestroyEffectEnd());
			return;
		}

		if (enemyShip.isDead)
		{
			Singleton<MonoManager>.Instance().StartCoroutine(DestroyEffectEnd());
		}
	}

	//其他脚本中调用的方法，获胜时调用，死亡演出结束后
	private IEnumerator DestroyEffectEnd()
	{
		// Waits for the ship dissolve plus 0.2 s, then hands the dead ship to ShipDownHandler,
		// preferring the player ship when both are dead.
		yield return StaticTool.WaitForSeconds(Define.shipDissolveTime + 0.2f);
		//恢复演出设置
		if (playerShip.isDead)
		{
			Singleton<BattleManager>.Instance().ShipDownHandler(playerShip);
		}
		else
		{
			Singleton<BattleManager>.Instance().ShipDownHandler(enemyShip);
		}
	}

	/// <summary>
	/// Handles the end of a resolution pass: it may start another pass, then clears power, advances
	/// the round and restarts the enemy turn.
	/// </summary>
	private IEnumerator TurnCaculateEnd()
	{
		turnStatus = TurnStatus.TurnCaculateEnd;
		clearingPower = false;
		DeadEndEffect();
		if (!battleOver)
		{
			Singleton<EventCenter>.Instance().EventTrigger(EventName.turnCaculateEndPre);
			Singleton<EventCenter>.Instance().EventTrigger(EventName.turnCaculateEnd);
			Singleton<EventCenter>.Instance().EventTrigger(EventName.turnCaculateEndAfter);
			Singleton<EventCenter>.Instance().EventTrigger(EventName.turnCaculateEndAfterOver);
			// Runs another full resolution while passes remain. For example, a listener that sets
			// turnCaculateCount to 2 gets a second pass before power is cleared.
			turnCaculateCount--;
			if (turnCaculateCount > 0)
			{
				yield return TurnCaculatePre();
				yield break;
			}
		}

		clearingPower = true;
		//清空能量
		Singleton<EventCenter>.Instance().EventTrigger(EventName.clearLoad);
		Singleton<EventCenter>.Instance().EventTrigger(EventName.clearLoadEnd);
		clearingPower = false;
		Singleton<UIManager>.Instance().HidePanel(FilePath.battleChoicePanel);
		//清空预览
		UpdateInfo();
		if (battleOver)
		{
			yield break;
		}

		// Incrementing the round here triggers the round text effect through the round setter.
		round++;
		yield return RestThePostion();
		yield return EnemyTurnPre();
	}

	//恢复位置
	private IEnumerator RestThePostion()
	{
		playerShip.transform.DOMove(new Vector3(playerShip.transform.position.x,
				playerShip.transform.position.y - battlePlayerGridOffest * battlePlayerGrid.cellSize, playerShip.transform.position.z), 0.5f);
		enemyShip.transform.DOMove(new Vector3(enemyShip.transform.position.x,
				enemyShip.transform.position.y - battleEnemyGridOffest * battlePlayerGrid.cellSize, enemyShip.transform.position.z), 0.5f);
		playerShip.shipData.grid.SetGridWorldPosition(new Vector3(playerShip.shipData.grid.origionPosition.x,
				playerShip.shipData.grid.origionPosition.y - battlePlayerGridOffest * battlePlayerGrid.cellSize, playerShip.shipData.grid.origionPosition.z));
		enemyShip.shipData.grid.SetGridWorldPosition(new Vector3(enemyShip.shipData.grid.origionPosition.x,
				enemyShip.shipData.grid.origionPosition.y - battleEnemyGridOffest * battlePlayerGrid.cellSize, enemyShip.shipData.grid.origionPosition.z));
		battlePlayerGrid.SetGridWorldPosition(new Vector3(battlePlayerGrid.origionPosition.x,
				battlePlayerGrid.origionPosition.y - battlePlayerGridOffest * battlePlayerGrid.cellSize, battlePlayerGrid.origionPosition.z));
		battleEnemyGrid.SetGridWorldPosition(new Vector3(battleEnemyGrid.origionPosition.x,
				battleEnemyGrid.origionPosition.y - battleEnemyGridOffest * battlePlayerGrid.cellSize, battleEnemyGrid.origionPosition.z));
		RecreateBattleMessage();
		//等待恢复完成后
		yield return StaticTool.WaitForSeconds(1);
		Singleton<EventCenter>.Instance().EventTrigger(EventName.resetShipPos);
	}

	private void BattleEndStopCoroutine()
	{
		// Setting BattleEnd first makes later ShipDownHandler calls return early and EnemyTurn
		// stop.
		turnStatus = TurnStatus.BattleEnd;
		//此处打断游戏中携程，否则游戏携程在战斗结束后依旧会生效
		Singleton<MonoManager>.Instance().StopCoroutine(enumerator);
	}

	/// <summary>
	/// Undoes everything InitBattleGrid set up and destroys both ships. Tweens are killed before
	/// the destroy calls, so they stop driving the ship transforms.
	/// </summary>
	private void BattleEndClear()
	{
		if (Singleton<PreviewManager>.Instance().isPreviewing)
		{
			Singleton<PreviewManager>.Instance().EndPreview();
		}

		Singleton<PreviewManager>.Instance().isPreviewing = false;
		Singleton<PreviewManager>.Instance().isExchanging = false;
		Singleton<PreviewManager>.Instance().previewUnit = null;
		Singleton<DragManager>.Instance().Clear();
		foreach (LaserColliderController lc in boxCollider2Ds)
		{
			lc.Clear();
		}

		boxCollider2Ds.Clear();
		foreach (GameObject go in leftAndRightCollider)
		{
			go.gameObject.SetActive(false);
		}

		Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.battlePanel);
		Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.battleTipsWin);
		Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.battleTipsLose);
		Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.battlePlayerTurn);
		Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.battleEnemyTurn);
		Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.monsterYell);
		Singleton<UIManager>.Instance().HidePanel(FilePath.shipDirPanel);
		Singleton<UIManager>.Instance().HidePanel(FilePath.touchIClickPanel);
		Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.battleChoicePanel);
		Singleton<MonoManager>.Instance().RemoveLateUpdateListener(LateUpdate);
		Singleton<EventCenter>.Instance().EventTrigger(EventName.battleClearPre);
		Singleton<EventCenter>.Instance().EventTrigger(EventName.battleClear);
		playerShip.shipData.grid.SetGridWorldPosition(Vector3.zero);
		playerShip.ResetGrid();
		playerShip.transform.DOKill();
		enemyShip.transform.DOKill();
		Singleton<MonoManager>.Instance().Destroy(playerShip.gameObject);
		Singleton<MonoManager>.Instance().Destroy(enemyShip.gameObject);
		textMeshContainer.SetActive(false);
		Singleton<PowerManager>.Instance().ClearPower();
		// The grids are set to null. The result lookups return null while they are unset.
		battlePlayerGrid = null;
		battleEnemyGrid = null;
		battleResultInfos.Clear();
		battleResultInfosClearer.Clear();
		Singleton<PowerManager>.Instance().RemoveListener();
		camera.transform.position = originOutVector;
		if (panelCallBack != null)
		{
			panelCallBack();
			panelCallBack = null;
		}


		Singleton<BackgroundManager>.Instance().HideBackgroundCommon();
		Singleton<AudioManager>.Instance().PlayBackgroundMusics(new string[]
		{
			FilePath.music + "Hangover_v1.1", FilePath.music + "Holiday2", FilePath.music + "Holiday3",
			FilePath.music + "Holiday4"
		});
		turnStatus = TurnStatus.BattleEnd;
	}

	/// <summary>
	/// Accepted only during PlayerTurn, so repeated clicks during resolution are ignored. Drags and
	/// previews are closed before PlayerTurnEnd reads the ship state.
	/// </summary>
	public void EndTurn()
	{
		if (turnStatus == TurnStatus.PlayerTurn)
		{
			//清空拖动
			if (Singleton<DragManager>.Instance().isDragging)
			{
				Singleton<DragManager>.Instance().CancelSelectAndRemoved();
			}

			//清空交换预览
			if (Singleton<PreviewManager>.Instance().isExchanging)
			{
				Singleton<PreviewManager>.Instance().EndPreview();
			}

			//清空预览
			if (Singleton<PreviewManager>.Instance().isPreviewing)
			{
				Singleton<PreviewManager>.Instance().EndPreview();
			}

			// Stored in enumerator so that ending the battle can stop this new chain.
			enumerator = PlayerTurnEnd();
			Singleton<MonoManager>.Instance().StartCoroutine(enumerator);
		}
	}

	/// <summary>
	/// Defers EndTurn to the end of the frame. autoEnding keeps a second request from scheduling
	/// another deferred call before the first one runs.
	/// </summary>
	public void EndTurnNextFrame()
	{
		if (turnStatus == TurnStatus.PlayerTurn && !autoEnding)
		{
			autoEnding = true;
			//清空拖动
			if (Singleton<DragManager>.Instance().isDragging)
			{
				Singleton<DragManager>.Instance().CancelSelectAndRemoved();
			}

			//清空交换预览
			if (Singleton<PreviewManager>.Instance().isExchanging)
			{
				Singleton<PreviewManager>.Instance().EndPreview();
			}

			//清空预览
			if (Singleton<PreviewManager>.Instance().isPreviewing)
			{
				Singleton<PreviewManager>.Instance().EndPreview();
			}

			Singleton<MonoManager>.Instance().StartCoroutine(EndTurnNextFrameHandle());
		}
	}

	private IEnumerator EndTurnNextFrameHandle()
	{
		yield return StaticTool.waitForEndOfFrame;
		EndTurn();
		autoEnding = false;
	}

	/// <summary>
	/// Ends the battle directly, without the loading panel or endCallBack. It stops the chain,
	/// cleans up, removes event and custom-mode listeners, and resets the camera.
	/// </summary>
	public void BattleEnd()
	{
		inBattle = false;
		BattleEndStopCoroutine();
		BattleEndClear();
		if (eventSkill != null)
		{
			eventSkill.RemoveListener();
			eventSkill = null;
		}

		if (Singleton<WantedManager>.Instance().wantedProcess != null && Singleton<WantedManager>.Instance().wantedProcess.isCusMod && Singleton<WantedManager>.Instance().wantedProcess.cusModSkill != null)
		{
			Singleton<WantedManager>.Instance().wantedProcess.cusModSkill.RemoveBattleListener();
		}

		camera.transform.position = new Vector3(0, 0, -10);
	}

	/// <summary>
	/// Only the first call per battle proceeds, because BattleEndStopCoroutine sets BattleEnd.
	/// Cleanup and the end callback run inside the loading panel's Init callback.
	/// </summary>
	public void ShipDownHandler(ShipController shipController)
	{
		if (turnStatus == TurnStatus.BattleEnd)
		{
			return;
		}

		BattleEndStopCoroutine();
		Singleton<UIManager>.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay, loadPanel =>
		{
			inBattle = false;
			loadPanel.Init(() =>
			{
				BattleEndClear();
				if (endCallBack != null)
				{
					endCallBack(shipController, enemyType);
					endCallBack = null;
				}

				if (eventSkill != null)
				{
					eventSkill.RemoveListener();
					eventSkill = null;
				}

				if (Singleton<WantedManager>.Instance().wantedProcess != null && Singleton<WantedManager>.Instance().wantedProcess.isCusMod && Singleton<WantedManager>.Instance().wantedProcess.cusModSkill != null)
				{
					Singleton<WantedManager>.Instance().wantedProcess.cusModSkill.RemoveBattleListener();
				}
			}, 0.4f, 0.3f, 0.2f, 0);
		});
	}

	/// <summary>
	/// Loads the light object on the first call and only reactivates it after that.
	/// </summary>
	public void CreateShipDownLightEffect()
	{
		if (shipDownLightEffect == null)
		{
			shipDownLightEffect = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.shipDownGlobleLight2D);
		}

		shipDownLightEffect.gameObject.SetActive(true);
	}

	/// <summary>
	/// Resets offsets and result rows. It creates the text container on first use and hides every
	/// pooled text until RefreshResultPower shows rows again.
	/// </summary>
	private void RecreateBattleMessage()
	{
		battlePlayerGridOffest = 0;
		battleEnemyGridOffest = 0;
		battleResultInfos.Clear();
		battleResultInfosClearer.Clear();
		if (textMeshContainer == null)
		{
			textMeshContainer = new GameObject();
			textMeshContainer.transform.position = Vector3.zero;
			textMeshContainer.gameObject.name = "TextMeshContainer";
		}

		textMeshContainer.SetActive(true);
		foreach (TextMeshPro t in playerTexts)
		{
			t.gameObject.SetActive(false);
		}

		foreach (TextMeshPro t in enemyTexts)
		{
			t.gameObject.SetActive(false);
		}

		foreach (TextMeshPro t in resultTexts)
		{
			t.gameObject.SetActive(false);
		}
	}

	//在预览 状态改变时刷新
	public void CaculateUpdater()
	{
		//战斗结束或战斗时不计算
		if (turnStatus == TurnStatus.BattleEnd || turnStatus == TurnStatus.TurnCaculate)
		{
			return;
		}

		ClearGridPowers();
		if (playerFirstCaculateInfo)
		{
			CaculatePlayerGridPower();
			CaculateEnemyGridPower();
		}
		else
		{
			CaculateEnemyGridPower();
			CaculatePlayerGridPower();
		}

		RefreshResultPower();
	}

	public void UpdateInfoForce()
	{
		UpdateInfo();
	}

	/// <summary>
	/// Skips work when no battle is running, when the battle is over, or while resolution runs.
	/// Otherwise it recomputes rows and fires the power display refresh events.
	/// </summary>
	private void UpdateInfo()
	{
		if (battleOver || !inBattle)
		{
			return;
		}

		//战斗结束或战斗时不计算
		if (turnStatus == TurnStatus.BattleEnd || turnStatus == TurnStatus.TurnCaculate)
		{
			return;
		}

		CaculateUpdater();
		Singleton<EventCenter>.Instance().EventTrigger(EventName.updatePowerShow);
		Singleton<EventCenter>.Instance().EventTrigger(EventName.afterUpdatePowerShow);
	}

	//回合结束时刷新
	private void CaculateUpdaterByTurnEnd()
	{
		if (Singleton<PreviewManager>.Instance().isPreviewing)
		{
			if (Singleton<PreviewManager>.Instance().previewUnit != null)
			{
				Singleton<PreviewManager>.Instance().previewUnit.powerDataContainer.ClearPreview();
			}

			Singleton<PreviewManager>.Instance().EndPreview();
		}

		UpdateInfo();
	}

	//清空旧数据
	private void ClearGridPowers()
	{
		foreach (KeyValuePair<int, BattleResultInfo> b in battleResultInfos)
		{
			b.Value.SetPlayerInfo(null);
			b.Value.SetEnemyInfo(null);
		}
	}

	//计算玩家战斗数据
	private void CaculatePlayerGridPower()
	{
		line = -1;
		for (int y = 0; y < battlePlayerGrid.GetHeight(); y++)
		{
			if (GetPlayerLine(y, out line))
			{
				SignPlayerBattleResultInfo(y + battlePlayerGridOffest, playerShip, line,
					playerShip.GetPowerDataLineContainerByY(line));
			}
		}
	}

	//计算敌方战斗数据
	private void CaculateEnemyGridPower()
	{
		line = -1;
		for (int y = 0; y < battleEnemyGrid.GetHeight(); y++)
		{
			if (GetEnemyLine(y, out line))
			{
				SignEnemyBattleResultInfo(y + battleEnemyGridOffest, enemyShip, line,
					enemyShip.GetPowerDataLineContainerByY(line));
			}
		}
	}

	/// <summary>
	/// A missing line container counts as 0 power. A new row is created with the enemy side empty
	/// and enemy line -1, and SetPlayerInfo is then applied in both branches.
	/// </summary>
	private void SignPlayerBattleResultInfo(int y, PlayerShipController shipController, int line, PowerDataLineContainer powerDataLineContainer)
	{
		int totalPower = 0;
		if (powerDataLineContainer != null)
		{
			totalPower = powerDataLineContainer.GetLineTotalPower();
		}

		if (battleResultInfos.ContainsKey(y))
		{
			battleResultInfos[y].SetPlayerInfo(shipController, line, totalPower, powerDataLineContainer);
		}
		else
		{
			battleResultInfos.Add(y, new BattleResultInfo(y, shipController, null, line, -1, totalPower, 0));
			battleResultInfos[y].SetPlayerInfo(shipController, line, totalPower, powerDataLineContainer);
		}
	}

	private void SignEnemyBattleResultInfo(int y, EnemyShipController shipController, int line, PowerDataLineContainer powerDataLineContainer)
	{
		int totalPower = 0;
		if (powerDataLineContainer != null)
		{
			totalPower = powerDataLineContainer.GetLineTotalPower();
		}

		if (battleResultInfos.ContainsKey(y))
		{
			battleResultInfos[y].SetEnemyInfo(shipController, line, totalPower, powerDataLineContainer);
		}
		else
		{
			battleResultInfos.Add(y, new BattleResultInfo(y, null, shipController, -1, line, 0, -totalPower));
			battleResultInfos[y].SetEnemyInfo(shipController, line, totalPower, powerDataLineContainer);
		}
	}

	/// <summary>
	/// Detaches only the player side of a row. The entry stays in the dictionary.
	/// </summary>
	private void RemovePlayerBattleResultInfo(int y)
	{
		if (battleResultInfos.ContainsKey(y))
		{
			battleResultInfos[y].SetPlayerInfo(null);
		}
	}

	private void RemoveEnemyBattleResultInfo(int y)
	{
		if (battleResultInfos.ContainsKey(y))
		{
			battleResultInfos[y].SetEnemyInfo(null);
		}
	}

	//计算战斗结果
	public void RefreshResultPower()
	{
		battleResultInfosClearer.Clear();
		foreach (KeyValuePair<int, BattleResultInfo> b in battleResultInfos)
		{
			b.Value.GetResult();
		}

		Singleton<EventCenter>.Instance().EventTrigger(EventName.battleResultRefreshOver);
		foreach (KeyValuePair<int, BattleResultInfo> b in battleResultInfos)
		{
			b.Value.RefreshDamage();
		}

		foreach (KeyValuePair<int, BattleResultInfo> b in battleResultInfos)
		{
			if (b.Value.playerShipController == null && b.Value.enemyShipController == null)
			{
				b.Value.ClearTextMesh();
				battleResultInfosClearer.Add(b.Key);
			}
			else if (b.Value.playerShipController != null || b.Value.enemyShipController != null)
			{
				b.Value.ShowTextMesh(resultPositionOrigion, textMeshContainer, playerTexts, enemyTexts, resultTexts);
			}
		}

		for (int i = 0; i < battleResultInfosClearer.Count; i++)
		{
			battleResultInfos.Remove(battleResultInfosClearer[i]);
		}
	}

	/// <summary>
	/// Maps a battle-grid row to a player ship row through world Y, shifted by the grid's centre
	/// offset. It returns true only when the row lies inside the ship's height.
	/// </summary>
	private bool GetPlayerLine(int gridy, out int shipy)
	{
		float worldY = battlePlayerGrid.GetWorldY(gridy);
		shipy = playerShip.shipData.grid.GetY(worldY + battlePlayerGrid.cellSizeCenterOffset.y);
		if (shipy >= 0 && shipy < playerShip.shipData.grid.GetHeight())
		{
			return true;
		}

		return false;
	}

	private bool GetEnemyLine(int gridy, out int shipy)
	{
		float worldY = battleEnemyGrid.GetWorldY(gridy);
		shipy = enemyShip.shipData.grid.GetY(worldY + battleEnemyGrid.cellSizeCenterOffset.y);
		if (shipy >= 0 && shipy < enemyShip.shipData.grid.GetHeight())
		{
			return true;
		}

		return false;
	}

	//设置光标覆盖显示
	public void SetLineHoverOn(bool isPlayer, int shipY)
	{
		BattleResultInfo b = isPlayer ? GetBattleResultInfosByPlayerShipY(shipY) : GetBattleResultInfosByEnemyShipY(shipY);
		if (b == null)
		{
			return;
		}

		b.hovering = true;
		if (b.resultTextMesh != null)
		{
			b.SetColorHover();
		}
	}

	public void SetLineHoverOff(bool isPlayer, int shipY)
	{
		BattleResultInfo b = isPlayer ? GetBattleResultInfosByPlayerShipY(shipY) : GetBattleResultInfosByEnemyShipY(shipY);
		if (b == null)
		{
			return;
		}

		b.hovering = false;
		if (b.resultTextMesh != null)
		{
			b.SetColor();
		}
	}

	//基于船参数求
	public BattleResultInfo GetBattleResultInfosByPlayerShipY(int y)
	{
		if (playerShip == null || battlePlayerGrid == null)
		{
			return null;
		}

		//获取世界坐标，并寻找所处的grid.y
		var worldY = playerShip.shipData.grid.GetWorldY(y);
		var gridY = battlePlayerGrid.GetY(worldY + playerShip.shipData.grid.cellSize * 0.5f);
		if (gridY >= 0 && gridY < battlePlayerGrid.GetHeight())
		{
			//Traverse list
			foreach (KeyValuePair<int, BattleResultInfo> b in battleResultInfos)
			{
				if (b.Key == gridY + battlePlayerGridOffest)
				{
					return b.Value;
				}
			}
		}

		return null;
	}

	//基于船参数求
	public BattleResultInfo GetBattleResultInfosByEnemyShipY(int y)
	{
		if (enemyShip == null || battleEnemyGrid == null)
		{
			return null;
		}

		//获取世界坐标，并寻找所处的grid.y
		var worldY = enemyShip.shipData.grid.GetWorldY(y);
		var gridY = battleEnemyGrid.GetY(worldY + enemyShip.shipData.grid.cellSize * 0.5f);
		if (gridY >= 0 && gridY < battleEnemyGrid.GetHeight())
		{
			//Traverse list
			foreach (KeyValuePair<int, BattleResultInfo> b in battleResultInfos)
			{
				if (b.Key == gridY + battleEnemyGridOffest)
				{
					return b.Value;
				}
			}
		}

		return null;
	}

	//抹除位置偏移影响，填回船初始位置
	public int GetPlayerShipYByBattleGridY(int battleGridY)
	{
		return battleGridY - battlePlayerGridOffest + Mathf.FloorToInt((battlePlayerGrid.origionPosition.y - playerShip.shipData.grid.origionPosition.y) / battlePlayerGrid.cellSize + battlePlayerGrid.cellSizeCenterOffset.y);
	}

	public int GetEnemyShipYByBattleGridY(int battleGridY)
	{
		return battleGridY - battleEnemyGridOffest + Mathf.FloorToInt((battleEnemyGrid.origionPosition.y - enemyShip.shipData.grid.origionPosition.y) / battleEnemyGrid.cellSize + battleEnemyGrid.cellSizeCenterOffset.y);
	}

	//将船行转化为战斗结果行 (仅用于动态值的 GetDynamicValue 返回值上，所以这里自动计算offest，便于程序自行调用结果)
	public int GetBattleGridYByPlayerShipY(int playerY)
	{
		var a = playerShip.shipData.grid.GetWorldY(playerY);
		return battlePlayerGrid.GetY(a + playerShip.shipData.grid.cellSize * 0.5f) + battlePlayerGridOffest;
	}

	public int GetBattleGridYByEnemyShipY(int enemyY)
	{
		var a = enemyShip.shipData.grid.GetWorldY(enemyY);
		return (int)battleEnemyGrid.GetY(a + enemyShip.shipData.grid.cellSize * 0.5f) + battleEnemyGridOffest;
	}

	//计算自身将受到的伤害总和
	public int GetPlayerDamagedTotal()
	{
		playerShip.staticDamagePreviewsLines.ForEach(x => x.Value = 0);
		int total = 0;
		foreach (KeyValuePair<int, BattleResultInfo> b in battleResultInfos)
		{
			//胜利属于换言之击退，计算被击退值（平局则相当于打到了船身上并无造成伤害值）
			if (b.Value.playerShipController != null && b.Value.enemyShipController != null && b.Value.result < 0)
			{
				playerShip.staticDamagePreviewsLines[b.Value.playerLine].Value = -b.Value.result;
				total -= b.Value.result;
			}
		}

		return total;
	}

	//计算自身将受到的伤害总和
	public int GetEnemyDamagedTotal()
	{
		enemyShip.staticDamagePreviewsLines.ForEach(x => x.Value = 0);
		int total = 0;
		foreach (KeyValuePair<int, BattleResultInfo> b in battleResultInfos)
		{
			if (b.Value.playerShipController != null && b.Value.enemyShipController != null && b.Value.result > 0)
			{
				enemyShip.staticDamagePreviewsLines[b.Value.enemyLine].Value = b.Value.result;
				total += b.Value.result;
			}
		}

		return total;
	}

	//计算攻击将给对方回合带来的失衡
	public int GetEnemyBreakCountTotal()
	{
		int total = 0;
		foreach (KeyValuePair<int, BattleResultInfo> b in battleResultInfos)
		{
			if (b.Value.playerShipController != null && b.Value.enemyShipController != null)
			{
				if (b.Value.result > 0)
				{
					total -= b.Value.damageMaker.breakCount;
				}
				else if (b.Value.result == 0 && (Define.defineValue.equalBreak && (b.Value.playerTotal != 0 || b.Value.enemyTotal != 0)))
				{
					total -= b.Value.damageMaker.breakCount;
				}
			}
		}

		return total;
	}

	//x > y （逻辑轴方向）
	public ShipUnitController GetLineUnit(ShipController shipController, int localy)
	{
		ShipUnitController result = null;
		foreach (ShipUnitController sh in shipController.FindShipUnitControllerByLine(localy))
		{
			if (result == null || (shipController.playerflag ? result.coor.x < sh.coor.x : result.coor.x > sh.coor.x))
			{
				result = sh;
			}
		}

		return result;
	}
}
