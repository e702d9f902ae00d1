/*
 * Builds a localized summary of the current wanted process's custom-mode settings and writes it
 * into a TextMeshPro label on a UI canvas. Show asks for a rebuild only when a wanted process
 * exists. RefreshCusModInfo reads the process's cusMod and adds one translated line for each
 * boolean option that is on. It then adds a line for each numeric or list setting that differs
 * from the fixed value it is compared with, or shows a single "no change" message if no line was
 * added.
 */
using Lean.Localization;
using TMPro;
using UnityEngine;

public class CusModInfoRefresher : BasePanel
{
    /// <summary>
    /// Rewritten completely on each refresh, so any text assigned to it elsewhere is lost on the
    /// next call.
    /// </summary>
    public TextMeshProUGUI cusModInfo;
    private Canvas canvas;

    protected override void Awake()
    {
        base.Awake();
        // The Canvas must be on this same GameObject; order 10 on the "UI" layer draws it above
        // canvases on that layer with a lower order.
        canvas = GetComponent<Canvas>();
        canvas.sortingLayerName = "UI";
        canvas.sortingOrder = 10;
    }

    public override void Show()
    {
        base.Show();
        // RefreshCusModInfo reads wantedProcess without a null check, so this guard is what keeps
        // Show from failing; other callers need the same guarantee.
        if (Singleton<WantedManager>.Instance().wantedProcess != null)
        {
            RefreshCusModInfo();
        }
    }

    public void RefreshCusModInfo()
    {
        var cusMod = Singleton<WantedManager>.Instance().wantedProcess.cusMod;
        // A null cusMod leaves the previous text and the active state untouched.
        if (cusMod == null)
        {
            return;
        }

        // Activates the panel even when this is called directly rather than through Show.
        gameObject.SetActive(true);

        // Clears the previous summary so each call rebuilds it from scratch instead of appending
        // to old lines.
        cusModInfo.text = null;

        // Each enabled flag adds one translated line ending in a newline; the order of these
        // checks sets the line order.
        if (cusMod.noRandomTalent)
        {
            cusModInfo.text += LeanLocalization.GetTranslationText("CusMod/NoRandomTalent")+"\n";
        }
        if (cusMod.noRe)
        {
            cusModInfo.text += LeanLocalization.GetTranslationText("CusMod/NoRe")+"\n";
        }
        if (cusMod.noPreview)
        {
            cusModInfo.text += LeanLocalization.GetTranslationText("CusMod/NoPreview")+"\n";
        }
        if (cusMod.noBE)
        {
            cusModInfo.text += LeanLocalization.GetTranslationText("CusMod/NoBE")+"\n";
        }
        if (cusMod.noCoinAfterBattle)
        {
            cusModInfo.text += LeanLocalization.GetTranslationText("CusMod/NoCoinAfterBattle")+"\n";
        }
        if (cusMod.noMoveAfterBattle)
        {
            cusModInfo.text += LeanLocalization.GetTranslationText("CusMod/NoMoveAfterBattle")+"\n";
        }
        if (cusMod.noRepairAfterBattle)
        {
            cusModInfo.text += LeanLocalization.GetTranslationText("CusMod/NoRepairAfterBattle")+"\n";
        }
        if (cusMod.initOneHP)
        {
            cusModInfo.text += LeanLocalization.GetTranslationText("CusMod/InitOneHP")+"\n";
        }
        if (cusMod.hitSelfEveryTurn)
        {
            cusModInfo.text += LeanLocalization.GetTranslationText("CusMod/HitSelfEveryTurn")+"\n";
        }
        if (cusMod.selectRandomTalent)
        {
            cusModInfo.text += LeanLocalization.GetTranslationText("CusMod/SelectRandomTalent")+"\n";
        }
        if (cusMod.repair)
        {
            cusModInfo.text += LeanLocalization.GetTranslationText("CusMod/Repair")+"\n";
        }
        if (cusMod.showAllEvent)
        {
            cusModInfo.text += LeanLocalization.GetTranslationText("CusMod/ShowAllEvent")+"\n";
        }
        if (cusMod.eliteUnitChoice)
        {
            cusModInfo.text += LeanLocalization.GetTranslationText("CusMod/EliteUnitChoice")+"\n";
        }
        if (cusMod.initCreditCard)
        {
            cusModInfo.text += LeanLocalization.GetTranslationText("CusMod/InitCreditCard")+"\n";
        }
        #region 敌人数量
        // Any of the three counts differing from 2, 1 and 1 adds one generic line; the actual
        // numbers are not shown.
        if (cusMod.enemyNumNormal != 2 || cusMod.enemyNumElite != 1 || cusMod.enemyNumBoss != 1)
        {
            cusModInfo.text += LeanLocalization.GetTranslationText("CusMod/EnemyNums_mod")+"\n";
        }
        #endregion 敌人数量
        #region 敌人顺序
        // Checking Count first keeps the indexing below in range; for example [0,0,1,2] adds
        // nothing, while [0,1,0,2] or a 3-item list adds the line.
        if (cusMod.enemyOrder.Count != 4)
        {
            cusModInfo.text +=LeanLocalization.GetTranslationText("CusMod/EnemyOrder_mod")+"\n";
        }
        else if (cusMod.enemyOrder[0] != 0 || cusMod.enemyOrder[1] != 0 || cusMod.enemyOrder[2] != 1 || cusMod.enemyOrder[3] != 2)
        {
            cusModInfo.text += LeanLocalization.GetTranslationText("CusMod/EnemyOrder_mod")+"\n";
        }
        #endregion 敌人顺序
        #region 精英配置限制
        // Reported when this flag is false.
        if (!cusMod.onlyFirstEliteLoadLimit)
        {
            cusModInfo.text += LeanLocalization.GetTranslationText("CusMod/EnemyEliteLoadLimitChanged")+"\n";
        }
        #endregion 精英配置限制
        #region 悬赏事件
        // Compared against shop and repair on and upgrade off; any other combination adds one
        // line.
        if (!cusMod.bountyEvent_shop || !cusMod.bountyEvent_repair || cusMod.bountyEvent_upgrade)
        {
            cusModInfo.text += LeanLocalization.GetTranslationText("CusMod/BountyEventChanged")+"\n";
        }
        #endregion 悬赏事件
        #region 假期天数
        if (cusMod.vacationDays != 0)
        {
            // Signed form: vacationDays 2 shows "+2", while -1 shows "-1".
            cusModInfo.text += RefreshText("CusMod/VacationDays", cusMod.vacationDays, true)+"\n";
        }
        #endregion 假期天数
        #region 商店价格
        if (cusMod.shopPrice != 0)
        {
            cusModInfo.text += RefreshText("CusMod/ShopPrice", cusMod.shopPrice, true)+"\n";
        }
        #endregion 商店价格
        #region 初始币数
        if (cusMod.initCoin != 12)
        {
            // The coin count is shown as a plain number, with no sign added.
            cusModInfo.text += RefreshText("CusMod/InitCoin", cusMod.initCoin, false)+"\n";
        }
        #endregion 初始币数
        #region 开场能量
        if (cusMod.energyTurnFirst != 4)
        {
            cusModInfo.text += RefreshText("CusMod/EnergyTurnFirst", cusMod.energyTurnFirst, false)+"\n";
        }
        #endregion 开场能量
        #region 每回合能量
        if (cusMod.energyTurn != 3)
        {
            cusModInfo.text += RefreshText("CusMod/EnergyTurn", cusMod.energyTurn, false)+"\n";
        }
        #endregion 每回合能量
        #region 敌人的生命
        if (cusMod.enemyHP != 100)
        {
            cusModInfo.text += RefreshText("CusMod/EnemyHP", cusMod.enemyHP, false)+"\n";
        }
        // Only when no line was appended; the message replaces the empty text.
        if (string.IsNullOrEmpty(cusModInfo.text))
        {
            cusModInfo.text = LeanLocalization.GetTranslationText("CusMod/NoChange");
        }
        #endregion 敌人的生命
    }
    /// <summary>
    /// Uses the translation as a format string with the value in {0}. With isAdd, 0 gives "0", 5
    /// gives "+5" and -3 stays -3; without it, the raw float is passed.
    /// </summary>
    private string RefreshText(string baseString, float val, bool isAdd)
    {
        return string.Format(LeanLocalization.GetTranslationText(baseString),isAdd? (val == 0 ? (object)0 : (val > 0 ? ("+" + val) : (object)val)) : val);
    }
}
