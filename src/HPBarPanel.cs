/*
 * Shows a ship's HP and shield bars with their numeric text, plus a coloured line of pending
 * damage. Init finds the sliders by name, places the panel under the ship and subscribes
 * UpdateTotal to the refreshText event. UpdateTotal recomputes the raw totals: total,
 * previewTotal, shieldHeal and, for enemies, the break counts. Every frame UpdateBar splits those
 * totals between shield and HP with DamagePreview, rewrites the damage text only when values
 * change, and tweens the effect sliders with DOTween. Factory methods spawn child cells into the
 * chosen layout group, and static helpers let other code ask about predicted death and break
 * counts.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class HPBarPanel : BasePanel
{
    /// <summary>
    /// Filled by SetColorSlotCell; each call appends further cells.
    /// </summary>
    public System.Collections.Generic.List<ColorSlotCell> colorSlotCells = new System.Collections.Generic.List<ColorSlotCell>();
    public ShipMoveCell shipMoveCell;
    public NoticeCell noticeCell;
    public ExchangeCell exchangeCell;

    private HorizontalLayoutGroup layOut;
    public Slider hpSlider;
    private Slider hpSliderEffect;
    public Slider shieldSlider;
    private Slider shieldSliderEffect;
    private ShipData shipData;
    private TextMeshProUGUI hptext;
    public TextMeshProUGUI shieldtext;
    private TextMeshProUGUI damagetext;
    public BreakCell breakCell;

    private ShipBaseController shipController;

    /// <summary>
    /// Running tweens; a non-null value means an animation is in progress, and a new one is not
    /// started until it completes.
    /// </summary>
    private Tween shield;
    private Tween hp;

    /// <summary>
    /// -1 marks "not yet read"; UpdateBar replaces it with the real shield on its first frame.
    /// </summary>
    private int lastDataCurrentShield = -1;

    private int total;
    private int totalLast;
    private int previewTotal;
    private int previewTotalLast;

    public int totalBreakCount;
    private int totalBreakCountLast;
    private int previewTotalBreakCount;
    private int previewTotalBreakCountLast;

    private int shieldHeal;
    private int shieldHealLast;


    public int hpDamageTotal;
    public int hpDamageTotalLast;
    public int hpDamageTotalBarShow;

    public int shieldDamageTotal;
    public int shieldDamageTotalLast;
    public int shieldDamageTotalBarShow;
    public UIAAHideController hideController;

    public void Init(ShipBaseVisual shipVisual, ShipData shipData, ShipBaseController shipController)
    {

        // Links the visual back to this panel, so that the static IsDeadPreview and
        // CurrentBreakCountPreview can reach it through a ship controller.
        shipVisual.barPanel = this;

        this.shipData = shipData;
        this.shipController = shipController;
        hpSlider = GetController<Slider>("HPBar");
        hpSliderEffect = GetController<Slider>("HPBarEffect");
        hptext = GetController<TextMeshProUGUI>("HPText");
        damagetext = GetController<TextMeshProUGUI>("DamageText");
        // Player ships use the right-side group and the others use the left. layOut becomes the
        // parent for cells added by SetBreak, SetNoticeEnable and SetMoveCell, so Init must run
        // before those.
        if (shipController.playerflag)
        {

            layOut = GetController<HorizontalLayoutGroup>("BarRightContent");
            layOut.gameObject.SetActive(true);

        }
        else
        {
            layOut = GetController<HorizontalLayoutGroup>("BarLeftContent");
            layOut.gameObject.SetActive(true);
        }

        hpSlider.maxValue = shipData.maxHP;
        hpSlider.value = shipData.currentHP;

        shieldSlider = GetController<Slider>("ShieldBar");
        shieldSliderEffect = GetController<Slider>("ShieldBarEffect");
        shieldtext = GetController<TextMeshProUGUI>("ShieldText");
        shieldSlider.maxValue = shipData.maxShield;
        shieldSlider.value = shipData.currentShield;

        hpSliderEffect.maxValue = shipData.maxHP;
        hpSliderEffect.value = shipData.currentHP;

        // Anchors the panel at the world position of the ship's centre grid cell, offset 0.5 right
        // and 3 down.
        transform.position = shipData.grid.GetWorldPosition(shipData.GetShipCenter().x, shipData.GetShipCenter().y) + new Vector3(0.5f, -3, 0);

        hpSliderEffect.maxValue = shipData.maxHP;
        hpSliderEffect.value = shipData.currentHP;

        SetText();

        EventCenter.Instance().AddEventListener(EventName.refreshText, UpdateTotal);

    }

    private void Update()
    {
        // Reads the maxValue that UpdateBar wrote in the previous frame, so a change of maxShield
        // shows or hides the bar one frame later.
        if (shieldSlider.maxValue == 0 && shieldSlider.gameObject.activeInHierarchy)
        {
            shieldSlider.gameObject.SetActive(false);
        }
        else if (shieldSlider.maxValue != 0)
        {
            shieldSlider.gameObject.SetActive(true);
        }

        UpdateBar();
    }

    private void OnDestroy()
    {
        EventCenter.Instance().RemoveEventListener(EventName.refreshText, UpdateTotal);
    }

    private void SetText()
    {
        hptext.text = $"{shipData.currentHP}/{shipData.maxHP}";
        if (shipData.maxShield != 0)
        {
            shieldtext.text = $"{shipData.currentShield}/{shipData.maxShield}";
        }
        else
        {
            // With no shield capacity the text is left empty instead of showing "0/0".
            shieldtext.text = RareColor.emptyString; ;
        }


    }

    /// <summary>
    /// 刷新预览显示; 刷新护盾显示
    /// </summary>
    private void UpdateTotal()
    {
        // Every refresh starts from zero, so no total carries over from an earlier preview.
        total = 0;
        previewTotal = 0;
        totalBreakCount = 0;
        hpDamageTotal = 0;
        shieldDamageTotal = 0;

        shieldHeal = 0;
        //刷新条

        if (BattleManager.Instance().turnStatus == TurnStatus.TurnCaculateEnd || BattleManager.Instance().turnStatus == TurnStatus.TurnCaculate)
        {
            damagetext.text = RareColor.emptyString;
            damagetext.text = RareColor.emptyString;
            if (breakCell != null)
            {
                breakCell.breakcounttext.text = RareColor.emptyString;
            }
            totalLast = 0;
            previewTotalLast = 0;
            return;
        }

        // Only ShipController carries the preview fields read below; other controllers keep every
        // total at zero.
        if (!(this.shipController is ShipController))
        {
            return;
        }

        var shipController = this.shipController as ShipController;
        // Example: currentShield 8, maxShield 10 and a preview heal of 5 give 13 > 10, so
        // shieldHeal is clamped to 2. A damagePreview of 4 becomes previewTotal -4.
        if (PreviewManager.Instance().isPreviewing)
        {
            total = DamageTotal(shipData);
            if (shipController.shieldHealPreview != null)
            {
                if (shipController.shieldHealPreview.Value > 0)
                {
                    if (shipController.shieldHealPreview.Value + shipController.shipData.currentShield > shipController.shipData.maxShield)
                    {
                        shieldHeal = shipController.shipData.maxShield - shipController.shipData.currentShield;
                    }
                    else
                    {
                        shieldHeal = shipController.shieldHealPreview.Value;
                    }
                }
            }
            if (shipController.damagePreview != null)
            {
                if (shipController.damagePreview.Value > 0)
                {
                    previewTotal = -shipController.damagePreview.Value;
                }
            }
        }
        else
        {
            total = DamageTotal(shipData);
        }

        // Before calculation the damage text is cleared and, for enemies, the break text too.
        // Zeroing the Last values makes UpdateBar rewrite the break text once the counts become
        // non-zero.
        if (BattleManager.Instance().turnStatus == TurnStatus.TurnCaculatePre)
        {
            damagetext.text = RareColor.emptyString;
            if (this.shipController is EnemyShipController)
            {
                breakCell.breakcounttext.text = RareColor.emptyString;
                totalBreakCountLast = 0;
                previewTotalBreakCountLast = 0;
            }
            return;
        }
        // In a break turn only the break notice is shown. Otherwise the count text is shown, and
        // the preview notice appears when the predicted break loss reaches breakCount.
        if (this.shipController is EnemyShipController)
        {
            CurrentBreakCount(shipController);
            if (breakCell != null && breakCell.breakSystem != null)
            {
                if (breakCell.breakSystem.breakTurn)
                {
                    if (breakCell.breakNoticeText != null)
                        breakCell.breakNoticeText.gameObject.SetActive(true);
                    if (breakCell.breakNoticePreviewText != null)
                        breakCell.breakNoticePreviewText.gameObject.SetActive(false);
                    if (breakCell.breakcounttext != null)
                        breakCell.breakcounttext.gameObject.SetActive(false);
                }
                else
                {
                    if (breakCell.breakNoticeText != null)
                        breakCell.breakcounttext.gameObject.SetActive(true);
                    if (breakCell.breakNoticeText != null)
                        breakCell.breakNoticeText.gameObject.SetActive(false);
                    // Uses previewTotalBreakCountLast, the value UpdateBar stored in the previous
                    // frame. Example: -(-3 + -2) = 5 against breakCount 5 shows the notice.
                    if (-(totalBreakCount + previewTotalBreakCountLast) >= breakCell.breakSystem.breakCount.Value)
                    {
                        if (breakCell.breakNoticePreviewText != null)
                            breakCell.breakNoticePreviewText.gameObject.SetActive(true);
                    }
                    else
                    {
                        if (breakCell.breakNoticePreviewText != null)
                            breakCell.breakNoticePreviewText.gameObject.SetActive(false);
                    }
                }
            }

        }
    }

    /// <summary>
    /// Splits a negative total between shield and HP, and a positive total yields no damage.
    /// Example: total -7 with shield 5 gives shieldDamage -5 and hpDamage -2. Total -3 gives
    /// shieldDamage -3 and hpDamage 0. If shield plus total is exactly 0, the whole shield is lost
    /// and hpDamage is 0.
    /// </summary>
    public static int DamagePreview(int total, int currentShield, out int hpDamage, out int shieldDamage)
    {
        if (total < 0)
        {
            if (currentShield + total > 0)
            {
                shieldDamage = total;
                hpDamage = 0;
            }
            else
            {
                shieldDamage = -currentShield;
                hpDamage = total - shieldDamage;
            }
        }
        else
        {
            shieldDamage = 0;
            hpDamage = 0;
        }
        return total;
    }

    /// <summary>
    /// Applies previewTotal first, which only fills the Total outputs and lowers the shield left
    /// over, then applies total. The plain outputs hold total's share alone, while the Total
    /// outputs hold both.
    /// </summary>
    public static int DamagePreview(int total, int previewTotal, int currentShield, out int hpDamage, out int hpDamageTotal, out int shieldDamage, out int shieldDamageTotal)
    {
        hpDamage = 0;
        hpDamageTotal = 0;
        shieldDamage = 0;
        shieldDamageTotal = 0;

        //先判断预览
        if (previewTotal < 0)
        {
            if (currentShield + previewTotal > 0)
            {
                shieldDamageTotal = previewTotal;
                currentShield += previewTotal;
            }
            else
            {
                shieldDamageTotal = -currentShield;
                hpDamageTotal = previewTotal + currentShield;
                currentShield = 0;
            }
        }
        //再判断总量
        if (total < 0)
        {
            if (currentShield + total > 0)
            {
                shieldDamage += total;
                shieldDamageTotal += total;
                hpDamage = 0;
                hpDamageTotal = 0;
            }
            else
            {
                shieldDamage = -currentShield;
                shieldDamageTotal += -currentShield;
                hpDamage = total - shieldDamage;
                hpDamageTotal += (total - shieldDamage);
            }
        }
        return total;
    }

    /// <summary>
    /// 正为加血，返回值是负为受到伤害，正为回血
    /// </summary>
    public static int DamageTotal(ShipData shipData)
    {
        // Negative means damage. Example: previews of 3 and 2 plus extras totalling 4 return -9.
        // The shipData argument only selects which battle ship, player or enemy, is summed.
        var a = 0;
        if (shipData is PlayerShipData)
        {
            BattleManager.Instance().GetPlayerDamagedTotal();
            foreach (var w in BattleManager.Instance().playerShip.staticDamagePreviews)
            {
                a -= w.Value;
            }
            foreach (var w in BattleManager.Instance().playerShip.staticDamagePreviewsExtra)
            {
                a -= w.GetTotal();
            }
        }
        else
        {
            BattleManager.Instance().GetEnemyDamagedTotal();
            foreach (var w in BattleManager.Instance().enemyShip.staticDamagePreviews)
            {
                a -= w.Value;
            }
            foreach (var w in BattleManager.Instance().enemyShip.staticDamagePreviewsExtra)
            {
                a -= w.GetTotal();
            }
        }
        return a;
    }

    public static bool IsDeadByTotalDamageTurnEnd(ShipController target)
    {
        var a = 0;
        // Each extra is added once for every turn-end preview in its sources, so an extra that
        // lists two of them counts twice.
        foreach (var w in target.staticDamagePreviewsTurnEnd)
        {
            a += w.Value;
            foreach (var src in target.staticDamagePreviewsExtra)
            {
                if (src.sources.Contains(w))
                {
                    a += src.val;
                }
            }

        }
        // Reaching HP counts as death. Example: previews 3 and 4 plus an extra of 2 sum to 9, and
        // currentHP 9 returns true.
        if (a < target.shipData.currentHP)
        {
            return false;
        }
        return true;
    }

    public static bool IsDeadPreview(ShipController shipController)
    {
        return shipController.shipVisual.barPanel.IsDeadPreview();
    }

    /// <summary>
    /// 预览状态下查看 hp+护盾 值必须在>0,如果到了0或者负数，则返回死亡
    /// </summary>
    public bool IsDeadPreview()
    {
        // Overwrites the public hpDamageTotal and shieldDamageTotal fields, which UpdateBar
        // recomputes on the next frame.
        hpDamageTotal = 0;
        shieldDamageTotal = 0;
        // Example: total -4, previewTotal -3, shield 2 gives hpDamageTotal -5; with currentHP 5
        // this leaves 0, so the ship counts as dead.
        DamagePreview(total+previewTotal, shipData.currentShield+shieldHeal, out hpDamageTotal, out shieldDamageTotal);
        if (hpDamageTotal+ shipData.currentHP>0)
        {
            return false;
        }
        return true;
    }

    public void  CurrentBreakCount(ShipController shipController)
    {
        if (!(shipController is EnemyShipController))
        {
            return;
        }
        totalBreakCount = 0;
        previewTotalBreakCount = 0;

        // Both branches read the same battle total; previewing only adds the negated
        // breakDamagePreview, e.g. 3 becomes -3.
        if (PreviewManager.Instance().isPreviewing)
        {
            totalBreakCount= BattleManager.Instance().GetEnemyBreakCountTotal();
            if(shipController.breakDamagePreview!=null)
            { 
                if (shipController.breakDamagePreview.Value > 0)
                {
                    previewTotalBreakCount = -shipController.breakDamagePreview.Value;
                }
            }

        }
        else
        {
            totalBreakCount = BattleManager.Instance().GetEnemyBreakCountTotal();
        }

        // During a break turn both counts restart at zero, but the static break previews below are
        // still subtracted.
        if (BattleManager.Instance().enemyShip.breakSystem.breakTurn)
        {
            totalBreakCount = 0;
            previewTotalBreakCount = 0;
        }

        foreach (var w in BattleManager.Instance().enemyShip.staticBreakCountPreviews)
        {
            totalBreakCount -= w.Value;
        }
    }

    /// <summary>
    /// 破坏度预览用，负数为破坏度事件减少
    /// </summary>
    public static int CurrentBreakCountPreview(ShipController shipController)
    {
        if (!(shipController is EnemyShipController))
        {
            return 0;
        }
        var bar = (shipController as EnemyShipController).shipVisual.barPanel;
        // Sum of the current and preview break counts; negative means the break count would fall.
        return bar.totalBreakCount + bar.previewTotalBreakCount;
    }

    /// <summary>
    /// 设置显示值
    /// </summary>
    private void UpdateBar()
    {
        //护盾
        shieldSlider.maxValue = shipData.maxShield;
        shieldSliderEffect.maxValue = shipData.maxShield;

        //hp
        hpSlider.maxValue = shipData.maxHP;
        hpSliderEffect.maxValue = shipData.maxHP;

        // The first frame adopts the current shield as the baseline, so no drain animation plays
        // when the bar first appears.
        if (lastDataCurrentShield == -1) lastDataCurrentShield = shipData.currentShield;

        //预览
        hpDamageTotal = 0;
        hpDamageTotalBarShow = 0;
        shieldDamageTotal = 0;
        shieldDamageTotalBarShow = 0;
        // Outputs are cross-wired: hpDamageTotal and shieldDamageTotal receive total's share only,
        // which feeds the text, while the BarShow fields include the preview and drive the slider
        // gaps.
        DamagePreview(total, previewTotal, shipData.currentShield + shieldHeal, out hpDamageTotal, out hpDamageTotalBarShow, out shieldDamageTotal, out shieldDamageTotalBarShow);
        // The text is rebuilt only when a shown value differs from the previous frame's value.
        if (hpDamageTotal != hpDamageTotalLast || shieldDamageTotal != shieldDamageTotalLast || previewTotal != previewTotalLast || shieldHeal != shieldHealLast)
        {
            // Segment order is shield heal, preview total, shield damage, then uncoloured HP
            // damage. Example: heal 2, preview -4, shield -3 and HP -1 produce four segments, with
            // the first three coloured.
            if (shieldHeal > 0)
            {
                damagetext.text = RareColor.GetColorForm(RareColor.previewShieldHealColor, RareColor.addString + shieldHeal);
            }
            else
            {
                damagetext.text = RareColor.emptyString;
            }
            if (previewTotal < 0)
            {
                damagetext.text += RareColor.GetColorForm(RareColor.previewHPDamgedCountColor, previewTotal.ToString());
            }
            else if (previewTotal > 0)
            {
                damagetext.text += RareColor.GetColorForm(RareColor.previewHPDamgedCountColor, RareColor.addString + previewTotal);
            }
            if (shieldDamageTotal < 0)
                damagetext.text += RareColor.GetColorForm(RareColor.shieldDamageColor, shieldDamageTotal.ToString());
            else if (shieldDamageTotal > 0)
            {
                damagetext.text += RareColor.GetColorForm(RareColor.shieldDamageColor, RareColor.addString + shieldDamageTotal);
            }
            if (hpDamageTotal < 0)
                damagetext.text += hpDamageTotal;
            else if (hpDamageTotal > 0)
            {
                damagetext.text += RareColor.addString + hpDamageTotal;
            }
        }

        // Unlike the damage text, breakCell is used here without a null check.
        if (totalBreakCountLast != totalBreakCount || previewTotalBreakCountLast != previewTotalBreakCount)
        {
            if (previewTotalBreakCount < 0)
            {
                breakCell.breakcounttext.text = RareColor.GetColorForm(RareColor.previewBreakCountColor, previewTotalBreakCount.ToString());
            }
            else
            {
                breakCell.breakcounttext.text = RareColor.emptyString;
            }
            if (totalBreakCount < 0)
                breakCell.breakcounttext.text += totalBreakCount;
        }


        // Stored after the comparisons above, so the next frame detects changes against this
        // frame.
        totalBreakCountLast = totalBreakCount;
        previewTotalBreakCountLast = previewTotalBreakCount;

        totalLast = total;
        previewTotalLast = previewTotal;
        shieldHealLast = shieldHeal;

        hpDamageTotalLast = hpDamageTotal;
        shieldDamageTotalLast = shieldDamageTotal;

        SetText();




        // A changed shield snaps the main slider to the new value and tweens the effect slider
        // from the old value over one second. Example: 10 to 6 tweens a difference of 4 down to 0,
        // so the effect slider moves from 10 to 6.
        if (shipData.currentShield != lastDataCurrentShield)
        {
            if (shield == null)
            { 
                float data = lastDataCurrentShield - shipData.currentShield;
                float pre = shipData.currentShield;
                shieldSlider.value = shipData.currentShield;
                shield = DOTween.To(() => data, end => data = end, 0, 1)
               .OnUpdate(() =>
               {
                   shieldSliderEffect.value = pre + data;
               }
               )
              .OnComplete(() =>
              {
                  // lastDataCurrentShield updates only here, so the idle branch below stays out of
                  // the way while the tween runs.
                  UpdateTotal();
                  shield = null;
                  shieldSlider.value = shipData.currentShield + shieldHeal;
                  lastDataCurrentShield = shipData.currentShield;
              });
            }
        }
        else
        {
            if (shield == null)
            {
                lastDataCurrentShield = shipData.currentShield;
                // When idle, the gap between the effect slider (shield plus heal) and the main
                // slider (shield plus negative bar damage) shows the predicted change. Example:
                // shield 5 with -4 puts the main slider at 1.
                shieldSliderEffect.value = shipData.currentShield + shieldHeal;
                shieldSlider.value = shipData.currentShield + shieldDamageTotalBarShow;
            }
        }
        // Only a drop animates. Example: effect at 20 and HP 14 tweens a difference of 6 down to
        // 0. Heals fall into the else branch and snap at once.
        if (shipData.currentHP < hpSliderEffect.value)
        {
            
            if (hp == null)
            {
                var data = hpSliderEffect.value - shipData.currentHP;
                float pre = shipData.currentHP;
                hpSlider.value = shipData.currentHP;
                hp = DOTween.To(() => data, end => data = end, 0, 1)
                .OnUpdate(() =>
            {
                hpSliderEffect.value = pre + data;
            }
          )
          .OnComplete(() =>
          {
              UpdateTotal();
              hp = null;
              hpSlider.value = shipData.currentHP;
          });
            }
            
        }
        else
        {
            if (hp == null)
            {
                hpSliderEffect.value = shipData.currentHP;
                // hpDamageTotalBarShow is zero or negative, so the main slider sits below the
                // effect slider by the predicted HP loss.
                hpSlider.value = shipData.currentHP + hpDamageTotalBarShow;

            }
        }
    }



    /// <summary>
    /// 创建BreakCell
    /// </summary>
    public void SetBreak(BreakSystem breakSystem)
    {
        var cell = ResourcesManager.Instance().Load<GameObject>(FilePath.breakCell);
        breakCell = cell.GetComponent<BreakCell>();
        // Passing false keeps the prefab's local layout, so the cell fits into the layout group.
        breakCell.transform.SetParent(layOut.transform, false);
        breakCell.transform.localScale = Vector3.one;
        breakCell.Init(breakSystem);
    }

    /// <summary>
    /// 创建NoticeCell
    /// </summary>
    public void SetNoticeEnable()
    {
        // Created once; later calls reactivate the same cell. The enemyNotice event fires either
        // way.
        if(noticeCell == null)
        {
            var cell = ResourcesManager.Instance().Load<GameObject>(FilePath.noticeCell);
            noticeCell = cell.GetComponent<NoticeCell>();
            noticeCell.transform.SetParent(layOut.transform, false);
            noticeCell.transform.localScale = Vector3.one;
            noticeCell.Init();
        }
        else
        {
            noticeCell.gameObject.SetActive(true);
            noticeCell.Enable();
        }

        EventCenter.Instance().EventTrigger(EventName.enemyNotice);
    }

    public void SetMoveCell(ShipController shipContoller)
    {
        if (shipContoller.playerflag)
        {
            var moveCell = ResourcesManager.Instance().Load<GameObject>(FilePath.moveCell);
            shipMoveCell = moveCell.GetComponent<ShipMoveCell>();
        }
        else
        {
            var moveCell = ResourcesManager.Instance().Load<GameObject>(FilePath.moveCellEnemy);
            // The enemy prefab's component is stored in the ShipMoveCell field, so
            // ShipMoveCellEnemy must be assignable to it.
            shipMoveCell = moveCell.GetComponent<ShipMoveCellEnemy>();
        }

        shipMoveCell.transform.SetParent(layOut.transform, false);
        shipMoveCell.transform.localScale = Vector3.one;

        shipMoveCell.Init(shipContoller);
    }

    public void SetExchangeCell(ShipController shipContoller)
    {

        var cell = ResourcesManager.Instance().Load<GameObject>(FilePath.exchangeCellBase);

        exchangeCell = cell.GetComponent<ExchangeCell>();

        // Parented beside the HP slider instead of into layOut, and given this panel's shipData.
        exchangeCell.transform.SetParent(hpSlider.transform.parent, false);
        exchangeCell.transform.localScale = Vector3.one;

        exchangeCell.Init(shipData, shipContoller);
    }

    public void SetColorSlotCell(ShipController shipContoller)
    {

        var cell = ResourcesManager.Instance().Load<GameObject>(FilePath.colorSlotListCell);

        // All ColorSlotCell components under the spawned object are collected and initialised,
        // however many the prefab holds.
        ColorSlotCell[] colorSlotComponents = cell.GetComponentsInChildren<ColorSlotCell>();

        cell.transform.SetParent(hpSlider.transform.parent, false);
        cell.transform.localScale = Vector3.one;
        foreach (var c in colorSlotComponents)
        {
            colorSlotCells.Add(c);
            c.Init(shipData, shipContoller);
        }

    }

    public void Fade()
    {
        hideController.Hide();


    }


}
