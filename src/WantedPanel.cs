/*
 * Shows one bounty target before battle and starts it. Awake looks up the named child widgets;
 * Init fills them from a Wanted and an optional boss-fight record, builds key-unit cells and
 * reward tags, and stores the callback that starts the battle. Show plays the bounty music and
 * sets the refresh button from the stored Wanted. Clicking enter may first ask for confirmation
 * when the ship still has room for an inventory unit; clicking refresh spends a reroll and asks
 * either the wanted manager or the boss-fight history panel for a new target.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Lean.Localization;
using DG.Tweening;
using Tool.Database;
using Utils;
using System;
using System.Collections.Generic;

public class WantedPanel : BasePanel
{
    /// <summary>
    /// Target set by Init; EnterTheBattle passes its enemy data and battle event id to the
    /// callback, and ActiveRefreshButton checks its enemy ID.
    /// </summary>
    private Wanted wanted;

    public Transform unitBase;
    public Transform backgroundBase;

    private TextMeshProUGUI crimeName;
    private TextMeshProUGUI ship;

    private TextMeshProUGUI dangerText;
    private TextMeshProUGUI shipDes;

    private Image image;
    private Image image_1;
    private Image image_2;
    private Image image_3;

    private LayoutGroup rewardContent;

    /// <summary>
    /// Callback that starts the fight; while it is null, entering battle does nothing.
    /// </summary>
    private Action<DataEnemyShip, int> enterBattle;

    private TextMeshProUGUI keyUnitTextLack;

    // 刷新按钮
    public ButtonExtension refreshButton;

    protected override void Awake()
    {
        base.Awake();
        crimeName = GetController<TextMeshProUGUI>("CrimeName");
        ship = GetController<TextMeshProUGUI>("Ship");

        dangerText = GetController<TextMeshProUGUI>("Danger");
        shipDes = GetController<TextMeshProUGUI>("ShipDes");


        image = GetController<Image>("Image");
        image_1 = GetController<Image>("Image_1");
        image_2 = GetController<Image>("Image_2");
        image_3 = GetController<Image>("Image_3");

        // The reward area is looked up as a GridLayoutGroup and kept through its LayoutGroup base
        // type.
        rewardContent = GetController<GridLayoutGroup>("RewardContent");

        refreshButton = GetController<ButtonExtension>("RefreshButton");

        keyUnitTextLack = GetController<TextMeshProUGUI>("KeyUnitTextLack");
    }

    /// <summary>
    /// Fills the panel for one target. When bossFight is given, only the key units come from it;
    /// every other field comes from wanted.enemyData.
    /// </summary>
    public void Init(Wanted wanted, Action<DataEnemyShip, int> enterBattle, DataBossFight bossFight = null)
    {
        this.wanted = wanted;
        this.enterBattle = enterBattle;

        DataEnemyShip dataEnemyShip = wanted.enemyData;

        crimeName.text = LeanLocalization.GetTranslationText(dataEnemyShip.PilotName);
        ship.text = LeanLocalization.GetTranslationText(dataEnemyShip.Name);

        // Enemy ID 999 gets its own danger text, its own reward tag and a hidden refresh button.
        bool isLanyi = false;
        if (dataEnemyShip.ID == 999)
        {
            isLanyi = true;
        }
        else
        {
            isLanyi = false;
        }

        // 获得危险度
        string dangerString = LeanLocalization.GetTranslationText("WantedPanel/Danger/Low");
        // EnemyType 0, 1 and 2 map to low, mid and high danger; any other value keeps the low text
        // set above.
        int dataEnemyShipType = dataEnemyShip.EnemyType;
        switch (dataEnemyShipType)        {
            case 0:
                dangerString = LeanLocalization.GetTranslationText("WantedPanel/Danger/Low");
                break;
            case 1:
                dangerString = LeanLocalization.GetTranslationText("WantedPanel/Danger/Mid");
                break;
            case 2:
                dangerString = LeanLocalization.GetTranslationText("WantedPanel/Danger/High");
                break;
        }
        // Checked after the switch so that ID 999 overrides whatever type it has.
        if (isLanyi)        {
            dangerString = LeanLocalization.GetTranslationText("WantedPanel/Danger/Final");
        }

        // 关键机体
        if (bossFight==null)        {
            CreateKeyUnits(dataEnemyShip);
        }
        else        {
            CreateKeyUnitsBossFight(bossFight);
        }

        dangerText.text = dangerString;

        shipDes.text = LeanLocalization.GetTranslationText(dataEnemyShip.Des);

        // The first three images share one sprite; the fourth loads the same name with a "_glow"
        // suffix and is disabled when no such sprite loads.
        image.sprite = Mods.ModUtils.LoadSprite(dataEnemyShip.modID, dataEnemyShip.Image, FilePath.spriteWanted);
        image_1.sprite = image.sprite;
        image_2.sprite = image.sprite;
        image_3.sprite = Mods.ModUtils.LoadSprite(dataEnemyShip.modID, dataEnemyShip.Image+"_glow", FilePath.spriteWanted);
        if (image_3.sprite ==null)        {
            image_3.enabled = false;
        }

        // 奖励物品预览
        Transform rewardTagParent = rewardContent.transform;
        // Clears tags from an earlier Init so repeated calls don't stack them.
        rewardTagParent.DeleteChildren();

        // One tag per reward present, in this order; a target with star coins and a treasure
        // choice shows two tags, StarCoin then TreasureChoice.
        if (wanted.rewardStarCoin>0)
        {
            CreateRewardTag(rewardTagParent, RewardTag.StarCoin);
        }

        if (wanted.move > 0)
        {
            CreateRewardTag(rewardTagParent, RewardTag.Move);
        }

        if (wanted.treasureIDs.Count > 0)
        {
            CreateRewardTag(rewardTagParent,RewardTag.Treasure);
        }
        if (wanted.treasureChoiceIDs.Count>0)
        {
            CreateRewardTag(rewardTagParent, RewardTag.TreasureChoice);
        }
        if (wanted.unitChoiceIDs.Count>0)
        {
            CreateRewardTag(rewardTagParent, RewardTag.UnitChoice);
        }
        if (wanted.expansion)
        {
            CreateRewardTag(rewardTagParent, RewardTag.Expansion);
        }
        if (wanted.corePoint>0)
        {
            CreateRewardTag(rewardTagParent, RewardTag.Material);
        }
        if (wanted.extraDays>0)
        {
            CreateRewardTag(rewardTagParent, RewardTag.ExtraDays);
        }
        if (wanted.repaire)
        {
            CreateRewardTag(rewardTagParent, RewardTag.Restore);
        }
        // A legend reward shows the Final tag for ID 999 and the Legend tag otherwise.
        if (wanted.legend)
        {
            if (isLanyi)            {
                CreateRewardTag(rewardTagParent, RewardTag.Final);
            }
            else            {
                CreateRewardTag(rewardTagParent, RewardTag.Legend);
            }
        }
        // Hides the reward area when no tag was made and shows it again otherwise.
        if (rewardTagParent.transform.childCount==0)        {
            rewardTagParent.gameObject.SetActive(false);
        }
        else        {
            rewardTagParent.gameObject.SetActive(true);
        }

        // Raised only after every widget is filled, so listeners see the finished panel.
        Singleton<EventCenter>.Instance().EventTrigger(EventName.wantedInit);
    }

    protected override void OnClick(string btnName)
    {
        if (btnName == "EnterBattle")
        {
            // limit is the load capacity still free: a load limit of 10 with 7 already used gives
            // 3.
            int limit = Singleton<ShipDatasManager>.Instance().currentPlayerShipData.shipLoadLimit - Singleton<ShipDatasManager>.Instance().currentPlayerShipData.GetShipUnitsEquiptLimits();
            bool warn = false;
            // The warning is considered only when room is left, the inventory holds units, the
            // ship has an empty cell and the double-check setting is on.
            if (limit > 0 && Singleton<ItemManager>.Instance().itemUnits.Count > 0 && Singleton<ShipDatasManager>.Instance().currentPlayerShipData.GetEmptyShipCells().Count != 0 && Define.systemValue.doubleCheckBattle)
            {
                foreach (var item in Singleton<ItemManager>.Instance().itemUnits)
                {
                    // Warns when any inventory unit fits the free capacity; with limit 3, a unit
                    // needing 2 triggers it and one needing 4 doesn't.
                    if (item.unitData.GetEquiptLimit() <= limit)
                    {
                        warn = true;
                        break;
                    }
                }

                if (warn)
                {
                    Singleton<UIManager>.Instance().ShowPanel<CheckConfirmPanel>(FilePath.checkConfirmPanel, UI_Layer.Overlay, panel =>
                    {
                        // EnterTheBattle is handed to the confirm panel, and the return skips the
                        // direct start below.
                        panel.Init(LeanLocalization.GetTranslationText("WantedPanel/CheckInfo"), EnterTheBattle, true, null, true);
                    });
                    return;
                }
            }

            EnterTheBattle();
        }
        else if (btnName == "RefreshButton")
        {
            // With no rerolls left the click does nothing and no reroll is spent.
            if (Define.defineValue.enemyWantedRerollCount<=0)            {
                return;
            }

            Define.defineValue.enemyWantedRerollCount--;
            // Outside successive boss fights the wanted manager rerolls the target; during them
            // the reroll goes to the boss-fight history panel, and only while it is open and
            // active.
            if (Singleton<WantedManager>.Instance().wantedProcess.onBossSuccessive == false)            {
                Singleton<WantedManager>.Instance().RerollWanted();
            }
            else            {
                var panel = Singleton<UIManager>.Instance().GetPanel<HistoryBossFight>(FilePath.historyBossFight);
                if (panel != null && panel.gameObject.activeInHierarchy)                {
                    panel.ReRandomCurrentEnemyShip();
                }
            }
        }
    }

    //方便lanyi
    public void ActiveRefreshButton()
    {
        // Reads wanted.enemyData, so it needs a target set by Init. The button is hidden with no
        // rerolls left or for enemy ID 999.
        if (Define.defineValue.enemyWantedRerollCount <= 0 || wanted.enemyData.ID == 999)
        {
            refreshButton.gameObject.SetActive(false);
        }
        else
        {
            refreshButton.gameObject.SetActive(true);
        }
    }

    private void EnterTheBattle()
    {
        if (enterBattle != null)
        {
            // Hides the panel first, then passes the enemy data and the battle event id stored on
            // this Wanted.
            Hide();
            enterBattle.Invoke(wanted.enemyData, wanted.battleEventID);
        }
    }

    public override void Show()
    {
        base.Show();
        // The bounty music plays only while the run is still going.
        if (Singleton<WantedManager>.Instance().wantedProcess!=null &&
            Singleton<WantedManager>.Instance().wantedProcess.processStatus==WantedProcessStatus.Continue)        {
            Singleton<AudioManager>.Instance().PlayBackgroundMusic(FilePath.music + "Wanted");
        }
        // Sets the button each time the panel opens, from the current reroll count and target.
        ActiveRefreshButton();

    }
    private void CreateKeyUnits(DataEnemyShip enemyData)
    {
        int lv = 0;
        // The key-unit set follows the highest advance damage flag: lv3 is checked first, so with
        // lv1 and lv3 both set it uses level 3.
        if (Singleton<WantedManager>.Instance().wantedProcess.processAdvance.advance_damage_lv3) lv = 3;
        else if (Singleton<WantedManager>.Instance().wantedProcess.processAdvance.advance_damage_lv2) lv = 2;
        else if (Singleton<WantedManager>.Instance().wantedProcess.processAdvance.advance_damage_lv1) lv = 1;

        List<UnitData> unitDatas = new List<UnitData>();
        if (lv == 0)
        {
            // Each level reads its own ID array with the level array of the same suffix; a null ID
            // array returns without touching existing cells or the lack text.
            if (enemyData.KeyUnitIDs == null)
            {
                return;
            }

            for (int i = 0; i < enemyData.KeyUnitIDs.Length; i++)
            {
                unitDatas.Add(new UnitData(enemyData.KeyUnitIDs[i], enemyData.KeyUnitLVs[i]));
            }
        }
        else if (lv == 1)
        {
            if (enemyData.KeyUnitIDs_1 == null)
            {
                return;
            }

            for (int i = 0; i < enemyData.KeyUnitIDs_1.Length; i++)
            {
                unitDatas.Add(new UnitData(enemyData.KeyUnitIDs_1[i], enemyData.KeyUnitLVs_1[i]));
            }
        }
        else if (lv == 2)
        {
            if (enemyData.KeyUnitIDs_2 == null)
            {
                return;
            }

            for (int i = 0; i < enemyData.KeyUnitIDs_2.Length; i++)
            {
                unitDatas.Add(new UnitData(enemyData.KeyUnitIDs_2[i], enemyData.KeyUnitLVs_2[i]));
            }
        }
        else if (lv == 3)
        {
            if (enemyData.KeyUnitIDs_3 == null)
            {
                return;
            }

            for (int i = 0; i < enemyData.KeyUnitIDs_3.Length; i++)
            {
                unitDatas.Add(new UnitData(enemyData.KeyUnitIDs_3[i], enemyData.KeyUnitLVs_3[i]));
            }
        }

        // An empty but non-null array still gets here and ends with the lack text shown.
        CreateKeyUnitByList(unitDatas);
    }

    /// <summary>
    /// Same as the level-0 path of CreateKeyUnits, but reading the boss-fight record.
    /// </summary>
    private void CreateKeyUnitsBossFight(DataBossFight enemyData)
    {
        List<UnitData> unitDatas = new List<UnitData>();

        if (enemyData.KeyUnitIDs == null)
        {
            return;
        }

        for (int i = 0; i < enemyData.KeyUnitIDs.Length; i++)
        {
            unitDatas.Add(new UnitData(enemyData.KeyUnitIDs[i], enemyData.KeyUnitLVs[i]));
        }

        CreateKeyUnitByList(unitDatas);
    }

    private void CreateKeyUnitByList(List<UnitData> unitDatas)
    {
        // Clears cells from an earlier call before building one cell per unit.
        unitBase.DeleteChildren();
        for (int i = 0; i < unitDatas.Count; i++)
        {
            var unitCell = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.unitCell).AddComponent<ShowCaseUnitCell>();
            unitCell.transform.SetParent(unitBase, false);
            // The cell and its text get the UtilsClass.oneXnega scale, while the star mark's scale
            // is set back to Vector3.one after Refresh.
            unitCell.transform.localScale = Utils.UtilsClass.oneXnega;
            unitCell.GetComponentInChildren<TextMeshProUGUI>().transform.localScale = Utils.UtilsClass.oneXnega;
            unitCell.autoSelect = false;
            unitCell.Refresh(unitDatas[i],true);
            unitCell.itemCell.starMark.transform.localScale = Vector3.one;
        }

        // The lack text shows exactly when no key unit was built.
        if (unitDatas.Count==0)        {
            keyUnitTextLack.gameObject.SetActive(true);
        }
        else        {
            keyUnitTextLack.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Builds one tag: the icon comes from Wanted.GetSpriteByTag and the hover description key from
    /// GetRewardTagByName.
    /// </summary>
    private void CreateRewardTag(Transform father,RewardTag rewardTag)    {
        GameObject rewardTagObj = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.rewardTag);
        rewardTagObj.transform.SetParent(father, false);
        rewardTagObj.transform.localScale = Vector3.one;
        rewardTagObj.GetComponent<Image>().sprite = Wanted.GetSpriteByTag(rewardTag);
        rewardTagObj.GetComponent<SelectableExtension>().SetDes(GetRewardTagByName(rewardTag),false);
    }

    /// <summary>
    /// Maps a tag to its localization key; RestoreHalf shares the Restore key.
    /// </summary>
    private string GetRewardTagByName(RewardTag tag)    {
        string des = null;
        switch (tag)        {
            case RewardTag.StarCoin:
                des = "CommonTips/RewardTag/StarCoin";
                break;
            case RewardTag.Treasure:
                des = "CommonTips/RewardTag/Treasure";
                break;
            case RewardTag.TreasureChoice:
                des = "CommonTips/RewardTag/TreasureChoice";
                break;
            case RewardTag.UnitChoice:
                des = "CommonTips/RewardTag/UnitChoice";
                break;
            case RewardTag.Expansion:
                des = "CommonTips/RewardTag/Expansion";
                break;
            case RewardTag.Material:
                des = "CommonTips/RewardTag/Material";
                break;
            case RewardTag.Restore:
                des = "CommonTips/RewardTag/Restore";
                break;
            case RewardTag.Legend:
                des = "CommonTips/RewardTag/Legend";
                break;
            case RewardTag.Final:
                des = "CommonTips/RewardTag/Final";
                break;
            case RewardTag.Move:
                des = "CommonTips/RewardTag/Move";
                break;
            case RewardTag.RestoreHalf:
                des = "CommonTips/RewardTag/Restore";
                break;
            default:
                break;
        }
        return des;
    }
}
