/*
 * Lets the player edit a working set of custom-mode settings (a CusMod) and then either save it or
 * start a run with it. Init fills cusModSaveData from Utils.UtilsClass.Clone of the saved
 * settings, or with a new CusMod when none are saved. Show then calls Refresh, which writes every
 * value into its toggle or slider without firing callbacks. After that, the base panel's toggle,
 * slider and click callbacks write user changes straight into that same object. The three
 * enemy-count sliders also resize the enemyOrder list, which is shown as a row of selectable tiles
 * that the move buttons reorder. Init must run before Show, because Refresh and Update return
 * early while cusModSaveData is null.
 */
using Febucci.UI;
using Lean.Localization;
using Steamworks;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CusModPanel : BasePanel
{
    /// <summary>
    /// Working settings object that every handler reads and writes. After SaveToData the save slot
    /// refers to this same object, until ResetToDefault replaces it with a new one.
    /// </summary>
    private CusMod cusModSaveData;
    /// <summary>
    /// Position in cusModSaveData.enemyOrder of the highlighted tile, or -1 when none is selected.
    /// It is reset to -1 whenever the counts change or Refresh runs, because positions in the list
    /// may then shift.
    /// </summary>
    private int currentSelectIndex = -1;

    /// <summary>
    /// Boolean settings. Each toggle is found in Awake by the same name that OnValueChanged
    /// compares against to pick the field it writes.
    /// </summary>
    private ToggleExtension toggle_noRandomTalent;
    private ToggleExtension toggle_noRe;
    private ToggleExtension toggle_noPreview;
    private ToggleExtension toggle_noBE;
    private ToggleExtension toggle_noCoinAfterBattle;
    private ToggleExtension toggle_noMoveAfterBattle;
    private ToggleExtension toggle_noRepairAfterBattle;

    private ToggleExtension toggle_initOneHP;
    private ToggleExtension toggle_hitSelfEveryTurn;
    private ToggleExtension toggle_selectRandomTalent;
    private ToggleExtension toggle_repair;
    private ToggleExtension toggle_showAllEvent;
    private ToggleExtension toggle_eliteUnitChoice;
    private ToggleExtension toggle_initCreditCard;
    private ToggleExtension toggle_bountyEvent_shop;
    private ToggleExtension toggle_bountyEvent_repair;
    private ToggleExtension toggle_bountyEvent_upgrade;

    /// <summary>
    /// Each integer setting has a slider and a label. The label is rewritten through
    /// RefreshSliderText whenever the value changes.
    /// </summary>
    private SliderExtension slider_vacationDays;
    private TextMeshProUGUI text_vacationDays;

    private SliderExtension slider_shopPrice;
    private TextMeshProUGUI text_shopPrice;

    private SliderExtension slider_initCoin;
    private TextMeshProUGUI text_initCoin;

    private SliderExtension slider_energyTurnFirst;
    private TextMeshProUGUI text_energyTurnFirst;

    private SliderExtension slider_energyTurn;
    private TextMeshProUGUI text_energyTurn;

    private SliderExtension slider_enemyHP;
    private TextMeshProUGUI text_enemyHP;

    private SliderExtension slider_enemyNum_normal;
    private TextMeshProUGUI text_enemyNum_normal;

    private SliderExtension slider_enemyNum_elite;
    private TextMeshProUGUI text_enemyNum_elite;

    private SliderExtension slider_enemyNum_boss;
    private TextMeshProUGUI text_enemyNum_boss;

    /// <summary>
    /// Tile objects passed to Utils.UtilsClass.CreateResourcesByLowUse. All of them are deactivated
    /// before each rebuild in RefreshEnemyOrder, so this can hold more entries than enemyOrder
    /// currently has.
    /// </summary>
    private List<EnemyPhaseForCusMod> enemyOrders = new List<EnemyPhaseForCusMod>();
    private HorizontalLayoutGroup enemyOrderContent;

    /// <summary>
    /// Their interactable state is recomputed every frame in Update from currentSelectIndex.
    /// </summary>
    private ButtonExtension indexMoveLeft;
    private ButtonExtension indexMoveRight;

    private ToggleExtension toggle_enemyEliteLoadLimit;

    /// <summary>
    /// Takes the settings stored in the current save data, or a fresh CusMod when that field is
    /// null, so that Refresh has something to display.
    /// </summary>
    public void Init()
    {
        if (Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData().cusModSaveData != null)
        {
            cusModSaveData = Utils.UtilsClass.Clone(Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData().cusModSaveData);
        }
        else
        {
            cusModSaveData = new CusMod();
        }
    }

    /// <summary>
    /// Refresh runs on every Show, so the controls always reflect cusModSaveData and no tile is
    /// selected when the panel opens.
    /// </summary>
    public override void Show()
    {
        base.Show();
        Refresh();
    }

    /// <summary>
    /// Looks up child controls by name. These strings must match the names tested in
    /// OnSliderChanged, OnValueChanged and OnClick, or changes to those controls are never stored.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        toggle_noRandomTalent = GetController<ToggleExtension>("NoRandomTalentToggle");
        toggle_noRe = GetController<ToggleExtension>("NoReToggle");
        toggle_noPreview = GetController<ToggleExtension>("NoPreviewToggle");
        toggle_noBE = GetController<ToggleExtension>("NoBEToggle");
        toggle_noCoinAfterBattle = GetController<ToggleExtension>("NoCoinAfterBattleToggle");
        toggle_noMoveAfterBattle = GetController<ToggleExtension>("NoMoveAfterBattleToggle");
        toggle_noRepairAfterBattle = GetController<ToggleExtension>("NoRepairAfterBattleToggle");

        toggle_initOneHP = GetController<ToggleExtension>("InitOneHPToggle");
        toggle_hitSelfEveryTurn = GetController<ToggleExtension>("HitSelfEveryTurnToggle");
        toggle_selectRandomTalent = GetController<ToggleExtension>("SelectRandomTalentToggle");
        toggle_repair = GetController<ToggleExtension>("RepairToggle");
        toggle_showAllEvent = GetController<ToggleExtension>("ShowAllEventToggle");
        toggle_eliteUnitChoice = GetController<ToggleExtension>("EliteUnitChoiceToggle");
        toggle_initCreditCard = GetController<ToggleExtension>("InitCreditCardToggle");
        toggle_bountyEvent_shop = GetController<ToggleExtension>("BountyEvent_ShopToggle");
        toggle_bountyEvent_repair = GetController<ToggleExtension>("BountyEvent_RepairToggle");
        toggle_bountyEvent_upgrade = GetController<ToggleExtension>("BountyEvent_UpgradeToggle");

        slider_vacationDays = GetController<SliderExtension>("VacationDaysSlider");
        text_vacationDays = GetController<TextMeshProUGUI>("VacationDaysText");

        slider_shopPrice = GetController<SliderExtension>("ShopPriceSlider");
        text_shopPrice = GetController<TextMeshProUGUI>("ShopPriceText");

        slider_initCoin = GetController<SliderExtension>("InitCoinSlider");
        text_initCoin = GetController<TextMeshProUGUI>("InitCoinText");

        slider_energyTurnFirst = GetController<SliderExtension>("TurnEnergyFirstSlider");
        text_energyTurnFirst = GetController<TextMeshProUGUI>("TurnEnergyFirstText");

        slider_energyTurn = GetController<SliderExtension>("TurnEnergySlider");
        text_energyTurn = GetController<TextMeshProUGUI>("TurnEnergyText");

        slider_enemyHP = GetController<SliderExtension>("EnemyHPSlider");
        text_enemyHP = GetController<TextMeshProUGUI>("EnemyHPText");

        slider_enemyNum_normal = GetController<SliderExtension>("NormalEnemySlider");
        text_enemyNum_normal = GetController<TextMeshProUGUI>("NormalEnemyText");

        slider_enemyNum_elite = GetController<SliderExtension>("EliteEnemySlider");
        text_enemyNum_elite = GetController<TextMeshProUGUI>("EliteEnemyText");

        slider_enemyNum_boss = GetController<SliderExtension>("BossEnemySlider");
        text_enemyNum_boss = GetController<TextMeshProUGUI>("BossEnemyText");

        enemyOrderContent = GetController<HorizontalLayoutGroup>("EnemyOrderContent");
        indexMoveLeft = GetController<ButtonExtension>("IndexMoveLeft");
        indexMoveRight = GetController<ButtonExtension>("IndexMoveRight");

        toggle_enemyEliteLoadLimit = GetController<ToggleExtension>("EnemyEliteLoadLimitToggle");
    }

    /// <summary>
    /// Polls the selection each frame to enable the move buttons. For example, with five entries,
    /// index 0 disables only Left, index 4 disables only Right, and with a single entry both stay
    /// off.
    /// </summary>
    void Update()
    {
        if(cusModSaveData == null) return;
        if(currentSelectIndex == -1)
        {
            indexMoveLeft.interactable = false;
            indexMoveRight.interactable = false;
            return;
        }
        if (currentSelectIndex == 0)
        {
            indexMoveLeft.interactable = false;
        }
        else
        {
            indexMoveLeft.interactable = true;
        }
        if(currentSelectIndex == cusModSaveData.enemyOrder.Count - 1)
        {
            indexMoveRight.interactable = false;
        }
        else
        {
            indexMoveRight.interactable = true;
        }
    }

    /// <summary>
    /// Pushes every field of cusModSaveData into the UI. SetIsOnWithoutNotify is used so that
    /// filling the toggles does not send OnValueChanged back into the data.
    /// </summary>
    private void Refresh()
    {
        if (cusModSaveData == null) return;
        currentSelectIndex = -1;

        toggle_noRandomTalent.SetIsOnWithoutNotify(cusModSaveData.noRandomTalent);
        toggle_noRe.SetIsOnWithoutNotify(cusModSaveData.noRe);
        toggle_noPreview.SetIsOnWithoutNotify(cusModSaveData.noPreview);
        toggle_noBE.SetIsOnWithoutNotify(cusModSaveData.noBE);
        toggle_noCoinAfterBattle.SetIsOnWithoutNotify(cusModSaveData.noCoinAfterBattle);
        toggle_noMoveAfterBattle.SetIsOnWithoutNotify(cusModSaveData.noMoveAfterBattle);
        toggle_noRepairAfterBattle.SetIsOnWithoutNotify(cusModSaveData.noRepairAfterBattle);

        toggle_initOneHP.SetIsOnWithoutNotify(cusModSaveData.initOneHP);
        toggle_hitSelfEveryTurn.SetIsOnWithoutNotify(cusModSaveData.hitSelfEveryTurn);
        toggle_selectRandomTalent.SetIsOnWithoutNotify(cusModSaveData.selectRandomTalent);
        toggle_repair.SetIsOnWithoutNotify(cusModSaveData.repair);
        toggle_showAllEvent.SetIsOnWithoutNotify(cusModSaveData.showAllEvent);
        toggle_eliteUnitChoice.SetIsOnWithoutNotify(cusModSaveData.eliteUnitChoice);
        toggle_initCreditCard.SetIsOnWithoutNotify(cusModSaveData.initCreditCard);
        toggle_bountyEvent_shop.SetIsOnWithoutNotify(cusModSaveData.bountyEvent_shop);
        toggle_bountyEvent_repair.SetIsOnWithoutNotify(cusModSaveData.bountyEvent_repair);
        toggle_bountyEvent_upgrade.SetIsOnWithoutNotify(cusModSaveData.bountyEvent_upgrade);

        // Fixed ranges for each slider, for example shop price -50 to 50, enemy HP 75 to 200, and
        // one to three enemies per kind.
        RefreshSlider(slider_vacationDays, -2, 2, true, cusModSaveData.vacationDays);
        RefreshSlider(slider_shopPrice, -50, 50, true, cusModSaveData.shopPrice);
        RefreshSlider(slider_initCoin, 0, 24, true, cusModSaveData.initCoin);
        RefreshSlider(slider_energyTurnFirst, 0, 5, true, cusModSaveData.energyTurnFirst);
        RefreshSlider(slider_energyTurn, 0, 4, true, cusModSaveData.energyTurn);
        RefreshSlider(slider_enemyHP, 75, 200, true, cusModSaveData.enemyHP);
        RefreshSlider(slider_enemyNum_normal, 1, 3, true, cusModSaveData.enemyNumNormal);
        RefreshSlider(slider_enemyNum_elite, 1, 3, true, cusModSaveData.enemyNumElite);
        RefreshSlider(slider_enemyNum_boss, 1, 3, true, cusModSaveData.enemyNumBoss);

        // Reconciles enemyOrder with the three counts just set and rebuilds the tiles before the
        // labels are written.
        RefreshEnemyOrder();

        // Only vacation days and shop price use the signed form, because they are the only ranges
        // here that go below zero.
        RefreshSliderText(text_vacationDays, "CusMod/VacationDays", cusModSaveData.vacationDays, true);
        RefreshSliderText(text_shopPrice, "CusMod/ShopPrice", cusModSaveData.shopPrice, true);
        RefreshSliderText(text_initCoin, "CusMod/InitCoin", cusModSaveData.initCoin, false);
        RefreshSliderText(text_energyTurnFirst, "CusMod/EnergyTurnFirst", cusModSaveData.energyTurnFirst, false);
        RefreshSliderText(text_energyTurn, "CusMod/EnergyTurn", cusModSaveData.energyTurn, false);
        RefreshSliderText(text_enemyHP, "CusMod/EnemyHP", cusModSaveData.enemyHP, false);
        RefreshSliderText(text_enemyNum_normal, "CusMod/EnemyNums_Normal", cusModSaveData.enemyNumNormal, false);
        RefreshSliderText(text_enemyNum_elite, "CusMod/EnemyNums_Elite", cusModSaveData.enemyNumElite, false);
        RefreshSliderText(text_enemyNum_boss, "CusMod/EnemyNums_Boss", cusModSaveData.enemyNumBoss, false);

        toggle_enemyEliteLoadLimit.SetIsOnWithoutNotify(cusModSaveData.onlyFirstEliteLoadLimit);
    }

    /// <summary>
    /// Sets range, whole-number mode and value, with clickSound cleared for the duration and
    /// restored afterwards. The range is applied before the value, so the value is set against the
    /// new bounds.
    /// </summary>
    private void RefreshSlider(SliderExtension slider, float min, float max, bool wholeNumbers, float val)
    {
        string temp = slider.clickSound;
        slider.clickSound = null;
        slider.minValue = min;
        slider.maxValue = max;
        slider.wholeNumbers = wholeNumbers;
        slider.value = val;
        slider.clickSound = temp;
    }

    /// <summary>
    /// Fills the localized template's placeholder. With isAdd, 0 prints as 0, positive values get a
    /// plus sign (shop price 10 gives "+10") and negatives print as they are (-2). Without isAdd
    /// the raw value is used.
    /// </summary>
    private void RefreshSliderText(TextMeshProUGUI text, string baseString, float val, bool isAdd)
    {
        text.text = string.Format(LeanLocalization.GetTranslationText(baseString), isAdd ? val == 0 ? (object)0 : val > 0 ? "+" + val.ToString() : (object)val : (object)val);
    }

    /// <summary>
    /// Stores the slider value truncated to int and refreshes the matching label. The sliders are
    /// whole-number, so the cast does not lose anything.
    /// </summary>
    protected override void OnSliderChanged(string sliderName, float value)
    {
        if(sliderName == "VacationDaysSlider")
        {
            cusModSaveData.vacationDays = (int)value;
            RefreshSliderText(text_vacationDays, "CusMod/VacationDays", value, true);
        }
        if (sliderName == "ShopPriceSlider")
        {
            cusModSaveData.shopPrice = (int)value;
            RefreshSliderText(text_shopPrice, "CusMod/ShopPrice", cusModSaveData.shopPrice, true);
        }
        if (sliderName == "InitCoinSlider")
        {
            cusModSaveData.initCoin = (int)value;
            RefreshSliderText(text_initCoin, "CusMod/InitCoin", cusModSaveData.initCoin, false);
        }
        if (sliderName == "TurnEnergyFirstSlider")
        {
            cusModSaveData.energyTurnFirst = (int)value;
            RefreshSliderText(text_energyTurnFirst, "CusMod/EnergyTurnFirst", cusModSaveData.energyTurnFirst, false);
        }
        if (sliderName == "TurnEnergySlider")
        {
            cusModSaveData.energyTurn = (int)value;
            RefreshSliderText(text_energyTurn, "CusMod/EnergyTurn", cusModSaveData.energyTurn, false);
        }
        if (sliderName == "EnemyHPSlider")
        {
            cusModSaveData.enemyHP = (int)value;
            RefreshSliderText(text_enemyHP, "CusMod/EnemyHP", cusModSaveData.enemyHP, false);
        }
        // A count change can add or remove entries anywhere in enemyOrder, so the selection is
        // cleared before the list and tiles are rebuilt.
        if (sliderName == "NormalEnemySlider")
        {
            cusModSaveData.enemyNumNormal = (int)value;
            currentSelectIndex = -1;
            RefreshEnemyOrder();
            RefreshSliderText(text_enemyNum_normal, "CusMod/EnemyNums_Normal", cusModSaveData.enemyNumNormal, false);
        }
        if (sliderName == "EliteEnemySlider")
        {
            cusModSaveData.enemyNumElite = (int)value;
            currentSelectIndex = -1;
            RefreshEnemyOrder();
            RefreshSliderText(text_enemyNum_elite, "CusMod/EnemyNums_Elite", cusModSaveData.enemyNumElite, false);
        }
        if (sliderName == "BossEnemySlider")
        {
            cusModSaveData.enemyNumBoss = (int)value;
            currentSelectIndex = -1;
            RefreshEnemyOrder();
            RefreshSliderText(text_enemyNum_boss, "CusMod/EnemyNums_Boss", cusModSaveData.enemyNumBoss, false);
        }
    }

    /// <summary>
    /// The Up and Down pairs only move their slider by one step. Updating the stored setting and
    /// its label depends on that change reaching OnSliderChanged.
    /// </summary>
    public void VacationDaysUp()
    {
        slider_vacationDays.value += 1;
    }

    public void VacationDaysDown()
    {
        slider_vacationDays.value -= 1;
    }

    public void ShopPriceUp()
    {
        slider_shopPrice.value += 1;
    }

    public void ShopPriceDown()
    {
        slider_shopPrice.value -= 1;
    }

    public void InitCoinUp()
    {
        slider_initCoin.value += 1;
    }

    public void InitCoinDown()
    {
        slider_initCoin.value -= 1;
    }

    public void EnergyTurnFirstUp()
    {
        slider_energyTurnFirst.value += 1;
    }

    public void EnergyTurnFirstDown()
    {
        slider_energyTurnFirst.value -= 1;
    }

    public void EnergyTurnUp()
    {
        slider_energyTurn.value += 1;
    }

    public void EnergyTurnDown()
    {
        slider_energyTurn.value -= 1;
    }

    public void EnemyHPUp()
    {
        slider_enemyHP.value += 1;
    }

    public void EnemyHPDown()
    {
        slider_enemyHP.value -= 1;
    }

    public void EnemyNumNormalUp()
    {
        slider_enemyNum_normal.value += 1;
    }

    public void EnemyNumNormalDown()
    {
        slider_enemyNum_normal.value -= 1;
    }

    public void EnemyNumEliteUp()
    {
        slider_enemyNum_elite.value += 1;
    }

    public void EnemyNumEliteDown()
    {
        slider_enemyNum_elite.value -= 1;
    }

    public void EnemyNumBossUp()
    {
        slider_enemyNum_boss.value += 1;
    }

    public void EnemyNumBossDown()
    {
        slider_enemyNum_boss.value -= 1;
    }

    /// <summary>
    /// Changes how many entries equal val by offset_. Each added copy is inserted at the last
    /// existing occurrence, keeping copies together, or appended if there is none: adding one 0 to
    /// [0,1,0,2] gives [0,1,0,0,2]. Removals scan from the end, so the last occurrences go first:
    /// offset -2 for 0 on [0,1,0,0,2] gives [0,1,2].
    /// </summary>
    private void OffsetOrder(ref int offset_, int val)
    {
        if(offset_ > 0)
        {
            for (int i = 0; i < offset_; i++)
            {
                bool isInsert = false;
                for (int j = cusModSaveData.enemyOrder.Count - 1; j >= 0; j--)
                {
                    if (cusModSaveData.enemyOrder[j] == val)
                    {
                        cusModSaveData.enemyOrder.Insert(j, val);
                        isInsert = true;
                        break;
                    }
                }
                if (!isInsert)
                {
                    cusModSaveData.enemyOrder.Add(val);
                }
            }
        }
        else if(offset_ < 0)
        {
            // offset_ counts up to zero as matches are removed. If fewer matches exist than asked
            // for, the loop ends with offset_ still negative.
            for (int j = cusModSaveData.enemyOrder.Count - 1; j >= 0; j--)
            {
                if (cusModSaveData.enemyOrder[j] == val)
                {
                    cusModSaveData.enemyOrder.RemoveAt(j);
                    offset_ += 1;
                    if(offset_ == 0)
                    {
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Makes enemyOrder hold exactly enemyNumNormal zeros, enemyNumElite ones and enemyNumBoss
    /// twos, while keeping the order of entries that stay. It then recreates one tile per entry.
    /// </summary>
    private void RefreshEnemyOrder()
    {
        int normal = 0;
        int elite = 0;
        int boss = 0;

        foreach (var item in cusModSaveData.enemyOrder)
        {
            if(item == 0)
            {
                normal++;
            }
            if (item == 1)
            {
                elite++;
            }
            if (item == 2)
            {
                boss++;
            }
        }

        // The target count minus the current count gives the change to apply. For example, three
        // elites wanted with one present gives +2, so two 1s are inserted.
        normal = cusModSaveData.enemyNumNormal - normal;
        elite = cusModSaveData.enemyNumElite - elite;
        boss = cusModSaveData.enemyNumBoss - boss;
        OffsetOrder(ref normal, 0);
        OffsetOrder(ref elite, 1);
        OffsetOrder(ref boss, 2);

        // All pooled tiles are hidden first, so tiles beyond the new list length stay hidden.
        foreach (var item in enemyOrders)
        {
            item.gameObject.SetActive(false);
        }

        for (int i = 0; i < cusModSaveData.enemyOrder.Count; i++)
        {
            // Codes other than 1 or 2 are displayed as normal enemies.
            EnemyType enemyType = EnemyType.Nomal;
            if (cusModSaveData.enemyOrder[i] == 1)
            {
                enemyType = EnemyType.Elite;
            }
            else if(cusModSaveData.enemyOrder[i] == 2)
            {
                enemyType = EnemyType.Boss;
            }
            // Each tile receives its type, its list position and SelectEnemyPhaseForCusMod as its
            // select callback. It is highlighted only if its position matches currentSelectIndex,
            // which keeps a moved entry selected after the rebuild.
            Utils.UtilsClass.CreateResourcesByLowUse(enemyOrders, enemyOrderContent.transform, FilePath.enemyPhaseForCusMod, (enemyPhaseForCusMod) =>
            {
                enemyPhaseForCusMod.Init(enemyType, i, SelectEnemyPhaseForCusMod);
                if (i == currentSelectIndex)
                {
                    enemyPhaseForCusMod.SetSelected();
                }
                else
                {
                    enemyPhaseForCusMod.SetNormal();
                }

            });
        }
    }

    /// <summary>
    /// Records the clicked tile's position and updates the highlight by comparing each tile's index
    /// field, without rebuilding the list.
    /// </summary>
    private void SelectEnemyPhaseForCusMod(int index)
    {
        currentSelectIndex = index;

        foreach (var item in enemyOrders)
        {
            if (item.index == index)
            {
                item.SetSelected();
            }
            else
            {
                item.SetNormal();
            }
        }
    }

    /// <summary>
    /// Swaps the selected entry with the one before it and moves the selection along with it. For
    /// example, [0,1,2] with index 2 becomes [0,2,1] with index 1.
    /// </summary>
    public void IndexMoveLeft()
    {
        if(currentSelectIndex == -1)
        {
            return;
        }
        if (currentSelectIndex > 0)
        {
            int temp = cusModSaveData.enemyOrder[currentSelectIndex];
            int temp2 = cusModSaveData.enemyOrder[currentSelectIndex - 1];
            cusModSaveData.enemyOrder[currentSelectIndex] = temp2;
            cusModSaveData.enemyOrder[currentSelectIndex - 1] = temp;
            currentSelectIndex -= 1;
            RefreshEnemyOrder();
        }
    }

    /// <summary>
    /// Mirror of IndexMoveLeft: swaps with the next entry, so [0,1,2] with index 0 becomes [1,0,2]
    /// with index 1.
    /// </summary>
    public void IndexMoveRight()
    {
        if (currentSelectIndex == -1)
        {
            return;
        }
        if (currentSelectIndex < cusModSaveData.enemyOrder.Count - 1)
        {
            int temp = cusModSaveData.enemyOrder[currentSelectIndex];
            int temp2 = cusModSaveData.enemyOrder[currentSelectIndex + 1];
            cusModSaveData.enemyOrder[currentSelectIndex] = temp2;
            cusModSaveData.enemyOrder[currentSelectIndex + 1] = temp;
            currentSelectIndex += 1;
            RefreshEnemyOrder();
        }
    }

    /// <summary>
    /// Copies a toggle's new state into the field matching its name. Names not listed here are
    /// ignored. The elite load limit toggle writes onlyFirstEliteLoadLimit.
    /// </summary>
    protected override void OnValueChanged(string toggleName, bool value)
    {
        if (toggleName == "NoRandomTalentToggle")
        {
            cusModSaveData.noRandomTalent = value;
        }
        if (toggleName == "NoReToggle")
        {
            cusModSaveData.noRe = value;
        }
        if (toggleName == "NoPreviewToggle")
        {
            cusModSaveData.noPreview = value;
        }
        if (toggleName == "NoBEToggle")
        {
            cusModSaveData.noBE = value;
        }
        if (toggleName == "NoCoinAfterBattleToggle")
        {
            cusModSaveData.noCoinAfterBattle = value;
        }
        if (toggleName == "NoMoveAfterBattleToggle")
        {
            cusModSaveData.noMoveAfterBattle = value;
        }
        if (toggleName == "NoRepairAfterBattleToggle")
        {
            cusModSaveData.noRepairAfterBattle = value;
        }
        if (toggleName == "InitOneHPToggle")
        {
            cusModSaveData.initOneHP = value;
        }
        if (toggleName == "HitSelfEveryTurnToggle")
        {
            cusModSaveData.hitSelfEveryTurn = value;
        }
        if (toggleName == "SelectRandomTalentToggle")
        {
            cusModSaveData.selectRandomTalent = value;
        }
        if (toggleName == "RepairToggle")
        {
            cusModSaveData.repair = value;
        }
        if (toggleName == "ShowAllEventToggle")
        {
            cusModSaveData.showAllEvent = value;
        }
        if (toggleName == "EliteUnitChoiceToggle")
        {
            cusModSaveData.eliteUnitChoice = value;
        }
        if (toggleName == "InitCreditCardToggle")
        {
            cusModSaveData.initCreditCard = value;
        }
        if (toggleName == "BountyEvent_ShopToggle")
        {
            cusModSaveData.bountyEvent_shop = value;
        }
        if (toggleName == "BountyEvent_RepairToggle")
        {
            cusModSaveData.bountyEvent_repair = value;
        }
        if (toggleName == "BountyEvent_UpgradeToggle")
        {
            cusModSaveData.bountyEvent_upgrade = value;
        }
        if (toggleName == "EnemyEliteLoadLimitToggle")
        {
            cusModSaveData.onlyFirstEliteLoadLimit = value;
        }
    }

    protected override void OnClick(string btnName)
    {
        // Hides this panel and opens ship selection with cusModSaveData once the LoadPanel calls
        // back. The current settings go into the run whether or not SaveToData was pressed.
        if (btnName == "Continue")
        {
            Singleton<UIManager>.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay, (loadPanel) =>
            {
                loadPanel.Init(() =>
                {
                    Hide();
                    Singleton<UIManager>.Instance().ShowPanel<ShipSelectPanel>(FilePath.shipSelectPanel, UI_Layer.Bottom, (panel) =>
                    {
                        panel.Init(cusModSaveData);
                    }, false);
                }, 0.4f, 0.3f, 0.2f);
            }, false);
        }
        if (btnName == "CloseButton")
        {
            // Returns to the launcher without writing cusModSaveData to the save data.
            Singleton<UIManager>.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay, (loadPanel) =>
            {
                loadPanel.Init(() =>
                {
                    HideImmediately();
                    Singleton<UIManager>.Instance().ShowPanel<LauncherPanel>(FilePath.launcherPanel, UI_Layer.Bottom, null, false);
                }, 0.25f, 0.25f, 0.2f);
            }, false);
        }
        if (btnName == "SaveToData")
        {
            // Stores this object in the current save data and then persists it with
            // SavePermanentData. Until that happens, edits exist only in this panel.
            Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData().cusModSaveData = cusModSaveData;
            Singleton<UIManager>.Instance().ShowTips(true, LeanLocalization.GetTranslationText("CusMod/SaveToDataTips"));
            Singleton<SaveManager>.Instance().SavePermanentData();
        }
        if (btnName == "ResetToDefault")
        {
            // Replaces the working settings with a new CusMod and redraws the controls. The saved
            // settings stay unchanged until SaveToData.
            cusModSaveData = new CusMod();
            Refresh();
        }
        // Lets the move buttons work through the base panel's click routing as well as by calling
        // the public methods directly.
        if (btnName == "IndexMoveLeft")
        {
            IndexMoveLeft();
        }
        if (btnName == "IndexMoveRight")
        {
            IndexMoveRight();
        }
    }
}
