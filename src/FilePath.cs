/*
 * Holds shared plumbing for the game: a static table of asset path strings, a helper that takes
 * the last slash-separated part of a path, three generic singleton bases, and a time-scale helper.
 * The path fields are plain strings that other code reads and combines with asset names, mostly
 * relative to a Resources folder. Each singleton base keeps one static instance per closed generic
 * type. The plain and auto-created variants build that instance on the first Instance() call,
 * while the scene variant fills it only when its Awake runs. TimeManager is itself a plain
 * singleton; it changes Time.timeScale and uses a DOTween tween as a timer to restore it.
 */
using System;
using UnityEngine;
using static UnityEngine.Rendering.DebugUI;
using DG.Tweening;

/// <summary>
/// Static class, so it is never instantiated. Its fields are static readonly, so each is set once
/// when the type is first touched and, unlike const, is not copied into callers at compile time.
/// </summary>
public static class FilePath
{
    /// <summary>
    /// Returns the text after the last '/'. For example, "UI/Common/TipsPanel" gives "TipsPanel". A
    /// path with no '/' comes back whole, and a folder path that ends in '/', such as shipMod,
    /// gives an empty string. Backslashes are not treated as separators, and a null path throws
    /// NullReferenceException from Split.
    /// </summary>
    public static string GetNameWithPath(string path)
    {
        char splitChar = '/';
        // Split keeps empty pieces, so "a//b" yields three entries with an empty middle one, and a
        // trailing '/' yields an empty last entry.
        string[] names = path.Split(splitChar);
        // Split returns at least one element for any non-null string (even "" gives [""]), so
        // Length - 1 is never negative here.
        return names[names.Length - 1];
    }

    //路径
    public static readonly string resources = "";
    /// <summary>
    /// Entries ending in '/' are folder prefixes that callers append an asset name to directly, so
    /// the trailing slash has to stay when one is edited.
    /// </summary>
    public static readonly string scriptableShipAssets = "ScriptableAssets/ShipAssets/";
    public static readonly string music = "Audio/Music/";
    public static readonly string sound = "Audio/Sound/";
    /// <summary>
    /// This nests inside sound's folder, so sound + "Talent/" + name builds the same string as
    /// soundTalent + name.
    /// </summary>
    public static readonly string soundTalent = "Audio/Sound/Talent/";

    public static readonly string shipMod = "Prefabs/ShipMod/"; // 相对 Resources
    public static readonly string fontSequnce = "Scenes/FontSequnce";
    /// <summary>
    /// Entries without a trailing slash name one asset and are used whole; GetNameWithPath on this
    /// one gives "Ship".
    /// </summary>
    public static readonly string shipResources = "Prefabs/Ship/Ship";//飞船
    public static readonly string shipSelectSpriteShadow = "Prefabs/Ship/ShipSelectSpriteShadow";
    public static readonly string shipCellResources = "Prefabs/Ship/Cell";//飞船格子
    public static readonly string shipUnitResources = "Prefabs/Ship/Unit";
    public static readonly string shipUnitSlotResources = "Prefabs/Ship/UnitSlot";
    public static readonly string disturbSlot = "Prefabs/Ship/DisturbSlot";
    public static readonly string shipSprite = "Prefabs/Ship/ShipSprite";//飞船闪光
    public static readonly string baseDes = "Prefabs/Ship/BaseDes";//飞船简介
    public static readonly string baseDesNoBackground = "Prefabs/Ship/BaseDesNoBackground";
    public static readonly string baseDesNoTreasure = "Prefabs/Ship/BaseDesTreasure";
    public static readonly string baseDesNoBackgroundTalent = "Prefabs/Ship/BaseDesNoBackgroundTalent";
    public static readonly string processSlider = "Prefabs/Ship/ProcessSlider";
    public static readonly string skillDes = "Prefabs/Ship/SkillDes";//独特技详情（对应怪物弹幕筛选状态配置）
    public static readonly string extraDes = "Prefabs/Ship/ExtraDes";//额外技简介
    public static readonly string tipsSlot = "Prefabs/Ship/TipsSlot";
    public static readonly string exhibit = "Prefabs/Ship/Exhibit";//赛博主题开场工作光箱姿态图片
    public static readonly string powerResources = "Prefabs/Ship/Power";//飞船子弹
    public static readonly string powerLock = "Prefabs/Ship/PowerLock";//飞船子弹锁定
    public static readonly string shipUIBackground = "Prefabs/Ship/ShipUIBackground";

    public static readonly string unitMod = "Prefabs/UnitMod/"; // 相对 Resources
    /// <summary>
    /// A folder prefix beside scriptableShipAssets; both sit under ScriptableAssets and need a name
    /// appended.
    /// </summary>
    public static readonly string enemyScriptPath = "ScriptableAssets/EnemyShipAssets/";
    /// <summary>
    /// The clear and load slot prefabs come in matching White, Blue and Purple sets, the same three
    /// colours used by the treasure outline and colour-reset materials further down.
    /// </summary>
    public static readonly string slotClearWhite = "Prefabs/Ship/SlotClearWhite";
    public static readonly string slotClearBlue = "Prefabs/Ship/SlotClearBlue";
    public static readonly string slotClearPurple = "Prefabs/Ship/SlotClearPurple";
    public static readonly string slotLoadWhite = "Prefabs/Ship/SlotLoadWhite";
    public static readonly string slotLoadBlue = "Prefabs/Ship/SlotLoadBlue";
    public static readonly string slotLoadPurple = "Prefabs/Ship/SlotLoadPurple";
    /// <summary>
    /// The three background entries are folder prefixes, while backgroundColorFilter and
    /// shipDownGlobleLight2D are single assets in the same area.
    /// </summary>
    public static readonly string background = "Prefabs/Background/Normal/";
    public static readonly string battleground = "Prefabs/Background/Battle/";
    public static readonly string backgroundColorFilter = "Prefabs/Background/BattlegroundColorFilter";
    public static readonly string historyground = "Prefabs/Background/History/";
    public static readonly string shipDownGlobleLight2D = "Prefabs/Background/ShipDownGlobleLight2D";

    /// <summary>
    /// effect is the parent folder of effectUnit, effectTalent, effectBattleEvent and uiEffect, so
    /// effect + "Unit/" equals effectUnit.
    /// </summary>
    public static readonly string effect = "Prefabs/Effect/";//特效预制体（全局）
    public static readonly string effectUnit = "Prefabs/Effect/Unit/";//特效预制体
    public static readonly string effectTalent = "Prefabs/Effect/Talent/";//特效预制体（天赋）
    public static readonly string effectBattleEvent = "Prefabs/Effect/BattleEvent/";//特效预制体（战斗中事件）

    public static readonly string explosionEffect = "Prefabs/Effect/LaserPlayer/LaserExplosionPlayer";//主角命中的爆炸特效
    public static readonly string uiEffect = "Prefabs/Effect/UI/";

    public static readonly string normalFlyStar = "Prefabs/Effect/NormalFlyStar";//常规战斗经过的星星
    public static readonly string warpEffect = "Prefabs/Effect/Warp";//跃迁过场特效
    public static readonly string warpShieldEffect = "Prefabs/Effect/WarpShield";//跃迁获得护盾特效
    public static readonly string breakElectric = "Prefabs/Effect/BreakElectric";//过载电光
    public static readonly string warpWave = "Prefabs/Effect/WarpWave";//跃迁震动波
    public static readonly string breakShockWave = "Prefabs/Effect/ScreenShockWave";//过载屏幕震动

    /// <summary>
    /// These two single prefabs sit in an Icon folder under the effect root, not under the Sprites
    /// icon folders.
    /// </summary>
    public static readonly string activeOff = "Prefabs/Effect/Icon/ActiveOff";
    public static readonly string taunted = "Prefabs/Effect/Icon/Taunted";

    public static readonly string laserPlayer = "Prefabs/Effect/Lasers/LaserPlayer";//玩家激光
    public static readonly string laserEnemy = "Prefabs/Effect/Lasers/LaserEnemy";//敌人激光
    /// <summary>
    /// This is the same folder that holds laserPlayer and laserEnemy, so a skin name appended here
    /// resolves beside those two prefabs.
    /// </summary>
    public static readonly string laserSkin = "Prefabs/Effect/Lasers/";//激光皮肤根目录
    public static readonly string collider = "Prefabs/Effect/Collider";//辅助碰撞
    public static readonly string colliderEdge = "Prefabs/Effect/Edge";//边框辅助碰撞

    public static readonly string moveUpShadow = "Prefabs/Effect/Ship/MovingPreviewShadowUp";//移动预览影子
    public static readonly string moveDownShadow = "Prefabs/Effect/Ship/MovingPreviewShadowDown";//移动预览影子

    /// <summary>
    /// These full paths start with effectUnit's folder; for example, effectUnit + "Mist" gives the
    /// same string as mist.
    /// </summary>
    public static readonly string mist = "Prefabs/Effect/Unit/Mist";//雾
    public static readonly string mirror_mark = "Prefabs/Effect/Unit/Mirror_Mark";
    public static readonly string burning = "Prefabs/Effect/Unit/BurningToon";
    public static readonly string fireDust = "Prefabs/Effect/Unit/FireDust";

    /// <summary>
    /// The three range prefabs share one folder and differ only in suffix, so they can be told
    /// apart by GetNameWithPath.
    /// </summary>
    public static readonly string rangeEffect = "Prefabs/Effect/RangeEffect";//设计敌人范围
    public static readonly string rangeEffectError = "Prefabs/Effect/RangeEffectError";//误判移动敌人范围
    public static readonly string rangeEffectSelf = "Prefabs/Effect/RangeEffectSelf";//玩家子弹修改生成范围

    public static readonly string loadSlotFlying = "Prefabs/Effect/LoadFlyings/";//填充格渐显路径

    //UI
    public static readonly string selectFrame = "UI/Common/SelectFrame";//设计敌人选择框
    public static readonly string selectFrameHorizental = "UI/Common/SelectFrameHorizental";//设计敌人选择框（横向）
    public static readonly string textTest = "UI/Common/TextTest";
    public static readonly string imageEffect = "UI/Common/ImageEffect";
    public static readonly string textEffect = "UI/Common/TextEffect";
    public static readonly string blurBackground = "UI/Common/UIBackgroundBlur";
    public static readonly string keyWord = "UI/Common/KeyWord";
    public static readonly string keyWords = "UI/Common/KeyWords";
    public static readonly string KeyWordHoverIntoTutorial = "UI/Common/KeyWordHoverIntoTutorial";
    public static readonly string bannerPhase = "UI/Common/BannerPhase";
    public static readonly string enemyPhaseForCusMod = "UI/Common/EnemyPhaseForCusMod";
    public static readonly string studioPanel = "UI/Common/StudioPanel";
    public static readonly string launcherPanel = "UI/Common/LauncherPanel";
    public static readonly string shipSelectPanel = "UI/Common/ShipSelectPanel";
    public static readonly string cusModPanel = "UI/Common/CusModPanel";
    public static readonly string tipsPanel = "UI/Common/TipsPanel";
    public static readonly string tipsPanelNoTitle = "UI/Common/TipsPanelNoTitle";
    public static readonly string tipsPanelBasePanel = "UI/Common/TipsPanelBasePanel";
    public static readonly string blockPanel = "UI/Common/BlockPanel";
    public static readonly string loadPanel = "UI/Common/LoadPanel";
    public static readonly string hitPanel = "UI/Common/HitPanel";
    public static readonly string blockAllPanel = "UI/Common/BlockAllPanel";
    public static readonly string bannerPanel = "UI/Common/BannerPanel";
    public static readonly string bannerPanelShieldSlot = "UI/Common/BannerPanelShieldSlot";
    public static readonly string bannerPanelExchangeSlot = "UI/Common/BannerPanelExchangeSlot";
    public static readonly string bannerPanelColorSlotListSlot = "UI/Common/BannerPanelColorSlotListSlot";
    public static readonly string bannerClueSlotsContent = "UI/Common/BannerClueSlotsContent";
    public static readonly string bannerClueSlot = "UI/Common/BannerClueSlot";
    public static readonly string coreInfo = "UI/Common/CoreInfo";
    public static readonly string talentPanel = "UI/Common/TalentPanel";
    public static readonly string talentSlot_ = "UI/Common/TalentSlot";
    public static readonly string talentSlotResult = "UI/Common/TalentSlotResult";
    public static readonly string talentSlotAndDes = "UI/Common/TalentSlotAndDes";
    public static readonly string talentSlotAndDesSelect = "UI/Common/TalentSlotAndDesSelect";
    public static readonly string pilotPanel = "UI/Common/PilotPanel";
    public static readonly string pilotDicInfoPanel = "UI/Common/PilotDicInfoPanel";
    public static readonly string pilotSelectPanel = "UI/Common/PilotSelectPanel";
    public static readonly string talentSelectPanel = "UI/Common/TalentSelectPanel";
    public static readonly string pilotHead = "UI/Common/PilotHead";
    public static readonly string pilotHeadEmpty = "UI/Common/PilotHeadEmpty";
    public static readonly string setSeedPanel = "UI/Common/SetSeedPanel";
    public static readonly string shipUnlock = "UI/Common/ShipUnlock";
    public static readonly string escPanel = "UI/Common/ESCPanel";
    public static readonly string dicBasePanel = "UI/Common/DicBasePanel";
    public static readonly string statisticDicPanel = "UI/Common/StatisticDicPanel";
    public static readonly string statisticsDicSlot = "UI/Common/StatisticsDicSlot";
    public static readonly string dicPanel = "UI/Common/DicPanel";
    public static readonly string tutorialSumPanel = "UI/Common/TutorialSumPanel";
    public static readonly string tutorialDicPanel = "UI/Common/TutorialDicPanel";
    public static readonly string keyRebindPanel = "UI/Common/KeyRebindPanel";
    //提示
    public static readonly string commonTips = "UI/Common/CommonTips";
    /// <summary>
    /// These tip prefabs share UI/Common with the panels above; only the field names group them.
    /// </summary>
    public static readonly string shipSelectTips = "UI/Common/ShipSelectTips";
    public static readonly string commonTipsCenter = "UI/Common/CommonTipsCenter";
    //collection or history
    public static readonly string saveDataPanel = "UI/Common/SaveDataPanel";
    public static readonly string saveDataRenamePanel = "UI/Common/SaveDataRenamePanel";
    public static readonly string checkConfirmPanel = "UI/Common/CheckConfirmPanel";
    public static readonly string clueCheckPanel = "UI/Common/ClueCheckPanel";
    public static readonly string nameListPanel = "UI/Common/NameListPanel";

    /// <summary>
    /// The mod settings entries are separate prefabs, one per control kind, all in the same folder.
    /// </summary>
    public static readonly string modPanel = "UI/Common/ModPanel";
    public static readonly string modSlot = "UI/Common/ModSlot";
    public static readonly string modSettingPanel = "UI/Common/ModSettingPanel";
    public static readonly string modSettingToggle = "UI/Common/ModSettingToggle";
    public static readonly string modSettingSlider = "UI/Common/ModSettingSlider";
    public static readonly string modSettingTitle = "UI/Common/ModSettingTitle";
    public static readonly string modSettingDropDown = "UI/Common/ModSettingDropDown";
    public static readonly string modSettingInput = "UI/Common/ModSettingInput";

    public static readonly string historyPanel = "UI/Common/HistoryPanel";
    public static readonly string historySlot = "UI/Common/HistorySlot";
    public static readonly string historyProcessStatistics = "UI/Common/HistoryProcessStatistics";
    public static readonly string historyBossFight = "UI/Common/HistoryBossFight";
    public static readonly string historyRenamePanel = "UI/Common/HistoryRenamePanel";

    public static readonly string tutorialSlot = "UI/Common/TutorialSlot";

    public static readonly string achievementDicPanel = "UI/Common/AchievementDicPanel";
    public static readonly string achievementSlot = "UI/Common/AchievementSlot";

    public static readonly string statisticAndAchievementInfoPanel = "UI/Common/StatisticAndAchievementInfoPanel";

    public static readonly string laserSkinDicPanel = "UI/Common/LaserSkinDicPanel";
    public static readonly string laserSkinSlot = "UI/Common/LaserSkinSlot";

    public static readonly string shipSelectButton = "UI/Common/ShipSelectButton";

    //引导
    public static readonly string rareTileForPilot = "UI/Common/RareTitleForPilot";
    /// <summary>
    /// The "Show" variants pair with the plain ones of the same name and sit in the same folder.
    /// </summary>
    public static readonly string shipContentForPilot = "UI/Common/ShipContentForPilot";
    public static readonly string shipContentForPilotShow = "UI/Common/ShipContentForPilotShow";
    public static readonly string shipContentForTalent = "UI/Common/ShipContentForTalent";
    public static readonly string shipContentForTalentShow = "UI/Common/ShipContentForTalentShow";
    public static readonly string shipContentForStats = "UI/Common/ShipContentForStats";

    //冒险图标
    public static readonly string bountyEventIcon = "Sprites/Icon/Bounty/";

    //按钮
    public static readonly string buttonLight = "UI/Button/ButtonLight";

    //引导说明
    public static readonly string tutorial_dic_ = "UI/TutorialDic/";

    //教程UI
    public static readonly string tutorial_Arrow = "UI/Tutorial/Arrow";
    /// <summary>
    /// Each tutorial prefab is a full path whose last segment matches the field name after
    /// "tutorial_".
    /// </summary>
    public static readonly string tutorial_Wanted = "UI/Tutorial/Tutorial_Wanted";
    public static readonly string tutorial_Wanted_2_UnitSet = "UI/Tutorial/Tutorial_Wanted_2_UnitSet";
    public static readonly string tutorial_Wanted_3_TreasureSet = "UI/Tutorial/Tutorial_Wanted_3_TreasureSet";
    public static readonly string tutorial_Battle_01 = "UI/Tutorial/Tutorial_Battle_01";
    public static readonly string tutorial_Battle_02 = "UI/Tutorial/Tutorial_Battle_02";
    public static readonly string tutorial_Battle_02_1 = "UI/Tutorial/Tutorial_Battle_02_1";
    public static readonly string tutorial_Battle_03 = "UI/Tutorial/Tutorial_Battle_03";
    public static readonly string tutorial_Unit = "UI/Tutorial/Tutorial_Unit";
    public static readonly string tutorial_Treasure = "UI/Tutorial/Tutorial_Treasure";
    public static readonly string tutorial_Dir = "UI/Tutorial/Tutorial_Dir";
    public static readonly string tutorial_UseUnit = "UI/Tutorial/Tutorial_UseUnit";
    public static readonly string tutorial_Vacation = "UI/Tutorial/Tutorial_Vacation";
    public static readonly string tutorial_Bountyevent = "UI/Tutorial/Tutorial_Bountyevent";
    public static readonly string tutorial_CorePanel = "UI/Tutorial/Tutorial_CorePanel";
    public static readonly string tutorial_EnemyNotice = "UI/Tutorial/Tutorial_EnemyNotice";
    public static readonly string tutorial_Re = "UI/Tutorial/Tutorial_Re";
    public static readonly string tutorial_EnemyBreak = "UI/Tutorial/Tutorial_EnemyBreak";
    public static readonly string tutorial_UpgradePreview = "UI/Tutorial/Tutorial_UpgradePreview";
    public static readonly string tutorial_Exchange = "UI/Tutorial/Tutorial_Exchange";
    public static readonly string tutorial_SmallPushOverNine = "UI/Tutorial/Tutorial_SmallPushOverNine";
    public static readonly string tutorial_RandomPilot = "UI/Tutorial/Tutorial_RandomPilot";
    public static readonly string tutorial_RandomPilot2nd = "UI/Tutorial/Tutorial_RandomPilot2nd";
    public static readonly string tutorial_ColorSlot = "UI/Tutorial/Tutorial_ColorSlot";
    public static readonly string tutorial_SwitchEffect = "UI/Tutorial/Tutorial_SwitchEffect";
    public static readonly string tutorial_EnemyLoad = "UI/Tutorial/Tutorial_EnemyLoad";
    public static readonly string tutorial_PowerAdded = "UI/Tutorial/Tutorial_PowerAdded";
    public static readonly string tutorial_Overclock = "UI/Tutorial/Tutorial_Overclock";
    public static readonly string tutorial_Triangle = "UI/Tutorial/Tutorial_Triangle";
    public static readonly string tutorial_Use = "UI/Tutorial/Tutorial_Use";
    public static readonly string tutorial_LoadFull = "UI/Tutorial/Tutorial_LoadFull";
    public static readonly string tutorial_Charge = "UI/Tutorial/Tutorial_Charge";
    public static readonly string tutorial_TriColor = "UI/Tutorial/Tutorial_TriColor";
    public static readonly string tutorial_Sum = "UI/Tutorial/Tutorial_Sum";
    public static readonly string tutorial_Times = "UI/Tutorial/Tutorial_Times";
    public static readonly string tutorial_Disturb = "UI/Tutorial/Tutorial_Disturb";
    //赏金界面
    public static readonly string corePanel = "UI/Wanted/CorePanel";
    /// <summary>
    /// The wanted screens live under UI/Wanted; most are complete prefab paths.
    /// </summary>
    public static readonly string encounterEventPanel = "UI/Wanted/EncounterEventPanel";
    public static readonly string battleChoicePanel = "UI/Wanted/BattleChoicePanel";
    public static readonly string wantedPanel = "UI/Wanted/WantedPanel";
    public static readonly string wantedPanelBattleEventChoice = "UI/Wanted/WantedPanelBattleEventChoice";
    public static readonly string testTimerPanel = "UI/Wanted/TestTimerPanel";

    public static readonly string wantedProcessChangePanel = "UI/Wanted/WantedProcessChangePanel";
    public static readonly string wantedProcessChangeInfo = "UI/Wanted/WantedProcessChangeInfo";
    public static readonly string rewardTag = "UI/Wanted/RewardTag";

    public static readonly string bountyPanel = "UI/Wanted/BountyPanel";
    public static readonly string processOverPanel = "UI/Wanted/ProcessOverPanel";
    public static readonly string processOverUnlockPanel = "UI/Wanted/ProcessOverUnlockPanel";
    public static readonly string processOverEnemyWanted = "UI/Wanted/ProcessOverEnemyWanted";
    public static readonly string vacationEventPanel = "UI/Wanted/VacationEventPanel";
    public static readonly string vacationButtonPanel = "UI/Wanted/VacationButton";
    public static readonly string bountyEventPanel = "UI/Wanted/BountyEventPanel";
    public static readonly string vacationBountyEventButton = "UI/Wanted/VacationBountyEventButton";

    public static readonly string pilotHoverInfoPanel = "UI/Wanted/PilotHoverInfoPanel";
    /// <summary>
    /// This ends in an underscore, not a slash, so it is a name stem. A suffix has to be added
    /// before it names an asset, giving "UI/Wanted/VacationMaps/VacationMap_" + suffix.
    /// </summary>
    public static readonly string vacationMap_ = "UI/Wanted/VacationMaps/VacationMap_";
    public static readonly string vacationShipImageDot = "UI/Wanted/VacationShipImageDot";
    //selectunitpanel
    public static readonly string dragImage = "UI/Inventory/DragImage";//选择要替换的初始格
    public static readonly string selectedMark = "UI/Inventory/SelectedMark";//星星
    public static readonly string selectUnitPanel = "UI/Inventory/SelectUnitPanel"; //选择单元预览界面
    public static readonly string changeUnitPanel = "UI/Inventory/ChangeUnitPanel"; //替换单元界面
    public static readonly string treasurePanel = "UI/Inventory/TreasurePanel";
    public static readonly string choicePanel = "UI/Inventory/ChoicePanel"; //选项价格单元
    public static readonly string shopPanel = "UI/Inventory/ShopPanel"; //商店界面
    //Inventory
    public static readonly string inventoryPanel = "UI/Inventory/InventoryPanel"; //库存界面
    public static readonly string loadLimitSlot = "UI/Inventory/LoadLimitSlot";
    //人物出场界面
    public static readonly string monologuePanel = "UI/Logue/MonologuePanel";
    public static readonly string monologue = "UI/Logue/Monologue";
    //Items预制体
    public static readonly string itemCell = "UI/Item/ItemCell"; //物品格子
    public static readonly string itemTreasureCell = "UI/Item/ItemTreasureCell"; //物品格子(宝物版)
    public static readonly string itemTalentCell = "UI/Item/ItemTalentCell"; //物品格子(天赋版)
    public static readonly string treasureCell = "UI/Item/TreasureCell"; //物品格子
    public static readonly string showCasePowerText = "UI/Item/ShowCasePowerText"; //飞船图片介绍上的子弹帮助
    public static readonly string itemCellsamll = "UI/Item/ItemCell_small"; //物品格子
    public static readonly string unitCell = "UI/Item/UnitCell"; //单元胶囊格子
    public static readonly string priceTag = "UI/Item/PriceTag";
    public static readonly string bountyCell = "UI/Item/BountyCell";
    public static readonly string bountyUnitCell = "UI/Item/BountyUnitCell";
    public static readonly string itemPowerEmpty = "UI/Item/ItemPowerEmpty"; //废弃子弹展示
    public static readonly string itemPower = "UI/Item/ItemPower"; //玩家子弹展示
    public static readonly string itemPowerColor = "UI/Item/ItemPowerColor"; //玩家子弹展示(带颜色版)
    public static readonly string itemTipsPanel = "UI/Item/ItemTipsPanel"; //Tips提示
    public static readonly string itemTipsPanelEvent = "UI/Item/ItemTipsPanelEvent"; //Tips提示(事件版)
    public static readonly string itemTips = "UI/Item/ItemTips"; //Tip条目
    public static readonly string itemTipsCommon = "UI/Item/ItemTipsCommon"; //Tip条目
    public static readonly string itemTipsTalent = "UI/Item/ItemTipsTalent"; //Tip条目天赋
    public static readonly string itemTipsTalentRandom = "UI/Item/ItemTipsTalentRandom"; //Tip条目天赋
    public static readonly string itemTipsBattleEvent = "UI/Item/ItemTipsBattleEvent"; //Tip条目
    public static readonly string itemTipsAchievement = "UI/Item/ItemTipsAchievement"; //Tip条目成就
    public static readonly string itemUnitSlot = "UI/Item/ItemUnitSlot";
    /// <summary>
    /// powerPreview and powerPreviewOverNum differ only in their final segment.
    /// </summary>
    public static readonly string powerPreview = "UI/Item/PreviewPower";//预览父类
    public static readonly string powerPreviewOverNum = "UI/Item/PreviewPowerOverNum";//预览父类
    public static readonly string powerOrderShowNum = "UI/Item/PowerOrderShowNum";//右下角子弹序号
    //战斗预制体
    public static readonly string powerPostionHolder = "UI/Battle/PowerPostionHolder";//子弹占位符
    /// <summary>
    /// The flow prefabs here are single assets, apart from colorSlotFlow_, which is a stem.
    /// </summary>
    public static readonly string damageFlow = "UI/Battle/DamageFlow";//伤害
    public static readonly string healFlow = "UI/Battle/HealFlow";
    public static readonly string textFlow = "UI/Battle/TextFlow";
    public static readonly string breakTextFlow = "UI/Battle/BreakTextFlow";
    public static readonly string shieldFlow = "UI/Battle/ShieldFlow";
    public static readonly string moveFlow = "UI/Battle/MoveFlow";
    public static readonly string exchangeFlow = "UI/Battle/ExchangeFlow";
    /// <summary>
    /// Ends in an underscore, so a suffix must be appended before loading, in the same way as
    /// vacationMap_.
    /// </summary>
    public static readonly string colorSlotFlow_ = "UI/Battle/ColorSlotFlow_";
    public static readonly string textFlowSpecial = "UI/Battle/TextFlowSpecial";//带渐显背景的文字
    public static readonly string worldText = "UI/Battle/WorldText";//世界文字
    public static readonly string worldTextResult = "UI/Battle/WorldTextResult";
    public static readonly string battlePanel = "UI/Battle/BattlePanel";//战斗UI
    public static readonly string shipHPBarPanel = "UI/Battle/HPBarPanel";//战斗时的顶部血条

    /// <summary>
    /// The exchange entries are a pair: a base prefab and a cell prefab, both in UI/Battle.
    /// </summary>
    public static readonly string breakCell = "UI/Battle/BreakCell";//战斗时过载显示
    public static readonly string noticeCell = "UI/Battle/NoticeCell";
    public static readonly string exchangeCellBase = "UI/Battle/ExchangeCellBase";//战斗时兑换隐藏显示
    public static readonly string exchangeCell = "UI/Battle/ExchangeCell";//战斗时兑换隐藏显示
    public static readonly string colorSlotListCell = "UI/Battle/ColorSlotListCell";

    public static readonly string moveCell = "UI/Battle/ShipBaseMoveCell"; //战斗时玩家船移动显示
    public static readonly string moveCellEnemy = "UI/Battle/ShipEnemyMoveCell"; //战斗时敌方船移动显示
    public static readonly string monsterYell = "UI/Battle/MonsterYell"; //战斗时怪物频繁攻击时怒吼
    public static readonly string shipDirPanel = "UI/Battle/ShipDirPanel"; //战斗时玩家SHIFT启动时方向显示界面
    public static readonly string touchIClickPanel = "UI/Battle/TouchIClickPanel"; //iPad进行格子设计时的触摸操控界面

    /// <summary>
    /// Battle message and result prefabs are complete paths used as they stand.
    /// </summary>
    public static readonly string shipMessagePanel = "UI/Battle/ShipMessagePanel";//战斗时玩家区域的准备和状态提示
    public static readonly string shipMessageHoverPanel = "UI/Battle/ShipMessageHoverPanel";
    public static readonly string shipTipsPanel = "UI/Battle/ShipTipsPanel";//战斗时玩家子弹的提示
    public static readonly string battleTipsWin = "UI/Battle/BattleTipsWin";//战斗时的胜利提示
    public static readonly string battleTipsLose = "UI/Battle/BattleTipsLose";
    public static readonly string battleEnemyTurn = "UI/Battle/BattleEnemyTurn";
    public static readonly string battlePlayerTurn = "UI/Battle/BattlePlayerTurn";

    //选项技能怪物机器人列表
    public static readonly string optionContents = "Scprits/EncounterEvent/OptionContents/";

    //材质
    public static readonly string dissvoleRamp = "Material/Common/DissvoleRamp_Unit";

    //描边
    //UI
    public static readonly string outlineUI = "Material/Outline/2DOutlineUI";
    /// <summary>
    /// The UI and world-space outline materials are parallel sets, told apart only by the "UI" in
    /// the asset name.
    /// </summary>
    public static readonly string outlineWhiteUI = "Material/Outline/2DOutlineWhiteUI";
    //world space
    public static readonly string outline = "Material/Outline/2DOutline";
    public static readonly string outlineWhite = "Material/Outline/2DOutlineWhite";
    public static readonly string outlineOringe = "Material/Outline/2DOutlineOringe";
    //荧光单元卡的描边颜色
    public static readonly string outlineUnitUI = "Material/Outline/Unit/2DOutlineUnitUI";
    /// <summary>
    /// Each Unit outline has a NoSlot twin in a sibling folder whose asset name ends in "_NoSlot".
    /// </summary>
    public static readonly string outlineUnit = "Material/Outline/Unit/2DOutlineUnit";
    public static readonly string outlineUnitOringe = "Material/Outline/Unit/2DOutlineUnitOringe";
    public static readonly string outlineUnitOringeLighter = "Material/Outline/Unit/2DOutlineUnitOringeLighter";
    public static readonly string outlineUnitEquiptBlue = "Material/Outline/Unit/2DOutlineUnitEquiptBlue";
    public static readonly string outlineUnitEquiptRed = "Material/Outline/Unit/2DOutlineUnitEquiptRed";
    public static readonly string outlineUnitEquiptYellow = "Material/Outline/Unit/2DOutlineUnitEquiptYellow";
    public static readonly string outlineUnitUINoSlot = "Material/Outline/UnitNoSlot/2DOutlineUnitUI_NoSlot";
    public static readonly string outlineUnitNoSlot = "Material/Outline/UnitNoSlot/2DOutlineUnit_NoSlot";
    public static readonly string outlineUnitOringeNoSlot = "Material/Outline/UnitNoSlot/2DOutlineUnitOringe_NoSlot";
    public static readonly string outlineUnitOringeLighterNoSlot = "Material/Outline/UnitNoSlot/2DOutlineUnitOringeLighter_NoSlot";
    public static readonly string outlineUnitEquiptBlueNoSlot = "Material/Outline/UnitNoSlot/2DOutlineUnitEquiptBlue_NoSlot";
    public static readonly string outlineUnitEquiptRedNoSlot = "Material/Outline/UnitNoSlot/2DOutlineUnitEquiptRed_NoSlot";
    public static readonly string outlineUnitEquiptYellowNoSlot = "Material/Outline/UnitNoSlot/2DOutlineUnitEquiptYellow_NoSlot";
    //光效
    public static readonly string lit = "Material/Light/Lit";
    public static readonly string unlit = "Material/Light/Unlit";
    public static readonly string oriColor = "Material/Light/OriColor";
    public static readonly string hdrLight_1 = "Material/Light/HDRLight_1";
    public static readonly string hdrLight_1_5 = "Material/Light/HDRLight_1_5";
    public static readonly string hdrLight_2 = "Material/Light/HDRLight_2";
    public static readonly string hdrPowerIntensity = "Material/Light/HDRLightIntensity";
    public static readonly string translucence = "Material/Light/Translucence";
    //飞船视觉材质
    public static readonly string dissvole = "Material/Ship/Dissvole";
    public static readonly string dissvole_WorldSpace = "Material/Ship/Dissvole_WorldSpace";
    public static readonly string dissvole_Ship = "Material/Ship/DissvoleShip";
    public static readonly string dissvole_ShipRamp = "Material/Ship/DissvoleRampWorldSpace_Ship";
    public static readonly string laserMaterial = "Material/Ship/Laser";
    public static readonly string laserToonMaterial = "Material/Ship/LaserToon";
    public static readonly string laserToonOutMaterial = "Material/Ship/LaserToonOut";
    /// <summary>
    /// power, powerCat and powerCatPaw end in an underscore, so each is a stem that needs a suffix
    /// before it names a material.
    /// </summary>
    public static readonly string power = "Material/Ship/Power_";
    public static readonly string powerCat = "Material/Ship/PowerCat_";
    public static readonly string powerCatPaw = "Material/Ship/PowerCatPaw_";
    public static readonly string slotglow = "Material/Ship/SlotGlow";
    public static readonly string warpMaterial = "Material/Ship/WarpSpeed";
    /// <summary>
    /// Another underscore stem, like power above.
    /// </summary>
    public static readonly string disturbMaterial_ = "Material/Ship/SlotDisturb_";
    public static readonly string shockWaveSpriteMaterial = "Material/Ship/ShockWaveSprite";
    //单位视觉材质
    public static readonly string createUnit_Builder = "Material/Unit/CreateUnit_Builder";
    public static readonly string createUnit_Math = "Material/Unit/CreateUnit_Math";

    public static readonly string destroyUnitPreview = "Material/Unit/UnitDestroyPreview";
    //宝物描边
    public static readonly string outlineTreasureWhite = "Material/Outline/2DOutlineUITreasureWhite";
    /// <summary>
    /// White, Blue and Purple line up with the slot prefabs and with the colour-reset materials
    /// that follow.
    /// </summary>
    public static readonly string outlineTreasureBlue = "Material/Outline/2DOutlineUITreasureBlue";
    public static readonly string outlineTreasurePurple = "Material/Outline/2DOutlineUITreasurePurple";
    //重置色彩
    public static readonly string colorReset_TreasureHover = "Material/ColorReset/ColorReset_Treasure";
    /// <summary>
    /// These three match the outline colours above, one material per colour.
    /// </summary>
    public static readonly string treasureWhite = "Material/ColorReset/TreasureWhite";
    public static readonly string treasureBlue = "Material/ColorReset/TreasureBlue";
    public static readonly string treasurePurple = "Material/ColorReset/TreasurePurple";

    //图片
    public static readonly string alpha = "Sprites/Common/alpha";//透明图片
    /// <summary>
    /// alpha and backgroundslot are single sprites inside the same folder that spriteCommon points
    /// to.
    /// </summary>
    public static readonly string backgroundslot = "Sprites/Common/slot_background";//格子底图
    //普通图片（新加类型后，在 SpriteCommon 里也要补充）
    public static readonly string spriteCommon = "Sprites/Common/";
    /// <summary>
    /// Sprite and icon folders end in '/', so GetNameWithPath on them returns an empty string; call
    /// it on a full asset path instead.
    /// </summary>
    public static readonly string spriteUnits = "Sprites/Units/";
    public static readonly string spriteUI = "Sprites/UI/";
    public static readonly string eventTags = "Sprites/EventTags/";
    //Icon
    public static readonly string iconCommon = "Sprites/Icon/Common/";
    /// <summary>
    /// The icon folders are siblings under Sprites/Icon, and bountyEventIcon above is another of
    /// them.
    /// </summary>
    public static readonly string iconOther = "Sprites/Icon/Other/";
    public static readonly string iconEffect = "Sprites/Icon/Effect/";
    public static readonly string iconTalent = "Sprites/Icon/Talent/";
    public static readonly string iconBattleEvent = "Sprites/Icon/BattleEvent/";
    //UI
    public static readonly string vacationStar_ = "Sprites/UI/UI_vacation_star/star";//星星
    //舰船赏金图片
    public static readonly string spriteWanted = "Sprites/Ships/";
    //成就图标
    public static readonly string spriteAchievement = "Sprites/Achievement/";
    //默认头像
    public static readonly string pilotDefaultHead = "Sprites/Head/pilot_random";
    //面板提示
    public static readonly string hover = "Sprites/UI/UI_panel_hover";
    /// <summary>
    /// The three hover sprites share the UI sprite folder; only their file names differ.
    /// </summary>
    public static readonly string hover_small2 = "Sprites/UI/UI_panel_hover_no_frame";
    public static readonly string hover_unit = "Sprites/UI/UI_panel_hover_unit";
}

//-------------------BaseClassP：管理类------------------

#region Singleton

//单例基类
//提供静态初始化方法
public class Singleton<T> where T : new()
{
    /// <summary>
    /// Lock object used only on the creation path; reads after creation take no lock.
    /// </summary>
    private static readonly object locker = new object();

    /// <summary>
    /// Static fields of a generic class are separate for each T, so Singleton&lt;TimeManager&gt;
    /// and any other Singleton&lt;X&gt; hold independent instances.
    /// </summary>
    private static T instance;

    /// <summary>
    /// Builds the object lazily on first use and returns the same one from then on. Call it as a
    /// method, for example TimeManager.Instance().
    /// </summary>
    public static T Instance()
    {
        // Fast path: once instance is set, callers return without locking.
        if (instance == null)
        {
            lock (locker)
            {
                // Checked again inside the lock. If two threads both saw null, the second to enter
                // finds the first one's object and does not create another.
                if (instance == null)
                {
                    // Uses the public parameterless constructor required by the new() constraint.
                    // If that constructor throws, instance stays null and the next call tries
                    // again.
                    instance = new T();
                }
            }
        }
        return instance;
    }
}

//单例基类，继承自mo，在用于控制mo的单例类中，需要继承这个基类
//需要在场景中添加gameobject，并把这个mo挂上去
//提供静态初始化方法
public class SingletonMono<T> : MonoBehaviour where T : MonoBehaviour
{
    /// <summary>
    /// Unity calls Awake once for each component. GetComponent&lt;T&gt; finds the T on the same
    /// GameObject, which is the subclass itself when T is that subclass. Until such a component has
    /// woken, Instance is null. If two objects carry it, the one that wakes last overwrites the
    /// field. A subclass that declares its own Awake stops this one from running, which leaves
    /// Instance null.
    /// </summary>
    private void Awake()
    {
        instance = this.GetComponent<T>();
    }

    private static readonly object locker = new object();
    /// <summary>
    /// One field per closed type T, as in Singleton&lt;T&gt;.
    /// </summary>
    private static T instance;

    /// <summary>
    /// The getter only reads the field and never creates anything. After the GameObject is
    /// destroyed, the field still holds the reference, and Unity's overloaded == then reports it as
    /// null.
    /// </summary>
    public static T Instance
    {
        get { return instance; }
    }
}

//与上面的单例区别在于：这个是自动创建需要单例的mo的游戏对象，非常适合service
public class SingletonAutoMono<T> : MonoBehaviour where T : MonoBehaviour
{
    /// <summary>
    /// Kept per T. It is filled only by Instance(), never by the component's own code here.
    /// </summary>
    private static T instance;

    /// <summary>
    /// Creates a hidden host object on first use, so no scene setup is needed. Every later call
    /// returns the same component.
    /// </summary>
    public static T Instance()
    {
        // Because T is constrained to MonoBehaviour, this comparison uses Unity's overloaded
        // equality. A destroyed instance therefore counts as null, and a fresh object is built.
        if (instance == null)
        {
            GameObject obj = new GameObject();

            // typeof(T).ToString() gives the type's full name, including any namespace, so the
            // object is easy to find in the hierarchy.
            obj.name = typeof(T).ToString();

            // The new GameObject is a root object, so DontDestroyOnLoad applies to it. It then
            // survives scene loads until it is destroyed explicitly.
            DontDestroyOnLoad(obj);
            // AddComponent runs T's Awake before it returns, so the field is still null during
            // that Awake.
            instance = obj.AddComponent<T>();
        }

        return instance;
    }
}

#endregion

/// <summary>
/// Not a MonoBehaviour; the tween it starts is driven by DOTween's own update loop, not by this
/// object.
/// </summary>
public class TimeManager : Singleton<TimeManager>
{
    /// <summary>
    /// Only the latest tween is kept, and it is the one killed when a new call arrives.
    /// </summary>
    private DG.Tweening.Tween tween;
    /// <summary>
    /// Sets the game speed to initScale times Define.timeScale at once, then puts it back to
    /// Define.timeScale after lastTime. For example, SetTimeScale(0.2f, 0.5f, Ease.Linear) slows
    /// play to a fifth and restores it when the tween completes.
    /// </summary>
    public void SetTimeScale(float initScale, float lastTime, Ease ease)
    {
        if (tween != null)
        {
            // Kill without arguments does not run OnComplete. The earlier restore is dropped, so
            // it cannot snap time back in the middle of the new slowdown.
            tween.Kill();
        }
        // Takes effect immediately. With Define.timeScale 1 and initScale 0.3, the game runs at
        // 0.3 speed.
        Time.timeScale = initScale * Define.timeScale;
        // This local is captured by the getter and setter lambdas. It exists only so the tween has
        // something to animate from 0 to 1.
        float value = 0;
        // DOTween tweens use scaled time by default, so lastTime counts in slowed time. initScale
        // 0.5 with lastTime 1 takes about two real seconds. With initScale 0, scaled time does not
        // advance, and the restore waits for another call. The ease reshapes the value over time
        // but not the completion time.
        tween = DOTween.To(() => value, (end) => value = end, 1, lastTime).SetEase(ease).OnComplete(() =>
        {
            // Restores to Define.timeScale, not to whatever scale was set before this call.
            Time.timeScale = 1 * Define.timeScale;
        });
    }
}
