/*
 * Runs one ship in battle: it builds a power-line container for each grid row, sets up the ship
 * visual and listens for preview and heal events. Each action has a real path and a preview path.
 * The real path (OnMove, TakeDamage, RemoveUnit) changes shipData, the scene and the units. The
 * preview path (OnMovePreview, TakeDamagePreview, RemoveUnitPreview) works on copied counters and
 * tracking lists, which the preview-end handlers reset or undo. The listeners added in
 * InitController and InitPreview are removed in OnDestroy. Death runs once, guarded by the dying
 * flag, and ends in a delayed dissolve of the ship body.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering.Universal;
using UnityEngine.VFX;
using UnityEngine.UI;
using Utils;


public class ShipController : ShipBaseController
{
    public ShipVisual shipVisual;

    #region 预览
    /// <summary>
    /// Created on first use by SignDamagePreview and added to for each previewed hit. At preview
    /// end it is set to zero rather than discarded, so the same object is kept for the next
    /// preview.
    /// </summary>
    public DynamicValue<int> damagePreview = null;
    public DynamicValue<int> shieldHealPreview = null;
    public DynamicValue<int> breakDamagePreview = null;
    /// <summary>
    /// Copies of the shipData values, taken at each previewStart. The preview methods change these
    /// by ref, so several previewed hits in one preview build on each other instead of each
    /// starting from the real values.
    /// </summary>
    public int previewCurrentShield;
    public int previewCurrentHP;
    public int previewCurrentMove;
    public int previewCurrentExchange;
    public List<LaserController> laserControllers = new List<LaserController>();
    public List<DynamicValue<int>> staticDamagePreviews = new List<DynamicValue<int>>();
    public List<DynamicValue<int>> staticDamagePreviewsTurnEnd = new List<DynamicValue<int>>();
    public List<StaticDamagePreviewExtra> staticDamagePreviewsExtra = new List<StaticDamagePreviewExtra>();
    public List<DynamicValue<int>> staticDamagePreviewsLines = new List<DynamicValue<int>>();
    public List<DynamicValue<int>> staticBreakCountPreviews = new List<DynamicValue<int>>();
    /// <summary>
    /// Copied from shipData.colorSlotListBattle both when a preview starts and when it ends.
    /// </summary>
    public List<int> previewColorSlotList = new List<int>();
    #endregion

    #region Move
    /// <summary>
    /// Killed at the start of every OnMove, so a new move starts from wherever the ship currently
    /// is rather than from the end of the old tween.
    /// </summary>
    private Tween moveTween;
    private Vector3 targetPosition;
    /// <summary>
    /// Units added or removed during a start preview. OnStartPreviewOver destroys the added ones
    /// and puts the removed ones back, then clears both lists.
    /// </summary>
    public List<ShipUnitController> shipUnitControllersAdd = new List<ShipUnitController>();
    public List<ShipUnitController> shipUnitControllersRemove = new List<ShipUnitController>();
    /// <summary>
    /// Net number of rows the grids have been shifted by OnMovePreview since the last
    /// OnMovePreviewEnd, which shifts them back by the negative of this value.
    /// </summary>
    public int previewMoveDir;
    #endregion

    /// <summary>
    /// Keyed by grid row, from 0 to grid.height - 1, as filled in InitController.
    /// </summary>
    public Dictionary<int, PowerDataLineContainer> powerDataLineContainers = new Dictionary<int, PowerDataLineContainer>();
    /// <summary>
    /// One entry per unit. SignInUnitSetDataLine keeps the first container registered for a unit
    /// and ignores later ones.
    /// </summary>
    public Dictionary<ShipUnitController, PowerDataLineContainer> unitSetDataLine = new Dictionary<ShipUnitController, PowerDataLineContainer>();

    public override void InitController(ShipData shipData)
    {
        base.InitController(shipData);

        // Cleared before refilling because Dictionary.Add throws on a duplicate row key if the
        // controller is initialised again.
        powerDataLineContainers.Clear();
        for (int i = 0; i < shipData.grid.height; i++)
        {
            powerDataLineContainers.Add(i, new PowerDataLineContainer(this, i));
        }
        isDead = false;

        SetShipVisual();
        InitPreview();

        // Removed again in OnDestroy.
        EventCenter.Instance().AddEventListener<ShipData, int>(EventName.hpHealed, HealEffect);
    }
    public override void SetShipVisual()
    {
        shipVisual = new ShipVisual(this, shipData);
        shipVisual.shipMod.InitLaser(this);

        if (shipVisual.shipMod.movingTrailSpotFather != null)
        {
            shipVisual.shipMod.movingTrailSpotFather.gameObject.SetActive(true);
        }
    }
    public void MoveCDReady()
    {
        GetComponentInChildren<ShipMoveCell>().MoveReset();
    }
    /// <summary>
    /// y is a row offset. The battle grid for this side and the ship's own grid are both shifted at
    /// once, and the transform then tweens to the new centre over 0.5 s. The moved and movedAfter
    /// events fire right away, before the tween ends, while the power display events wait until it
    /// completes.
    /// </summary>
    public void OnMove(int y)
    {
        moveTween?.Kill();
        // A controller that is neither a player nor an enemy subclass still shifts its own grid
        // below, but skips the battle grid.
        if (this is PlayerShipController)
        {
            BattleManager.Instance().AdjustPlaperGridPosition(y);
        }
        else if (this is EnemyShipController)
        {
            BattleManager.Instance().AdjustEnemyGridPosition(y);
        }

        shipData.grid.SetGridWorldPosition(0, y);

        targetPosition = shipData.grid.GetWorldPosition(shipData.shipCenter.x, shipData.shipCenter.y);
        moveTween = transform.DOMove(targetPosition, 0.5f)
        .SetEase(Ease.InOutQuad)
        .OnComplete(() =>
        {
            EventCenter.Instance().EventTrigger(EventName.updatePowerShow);
            EventCenter.Instance().EventTrigger(EventName.afterUpdatePowerShow);
        });

        EventCenter.Instance().EventTrigger<ShipController, int>(EventName.moved, this, y);
        EventCenter.Instance().EventTrigger<ShipController, int>(EventName.movedAfter, this, y);
        // The sound is chosen by the ship's side, not by the sign of y.
        if (playerflag)
        {
            AudioManager.Instance().PlaySound(FilePath.sound + "Ship_Move_Left");
        }
        else
        {
            AudioManager.Instance().PlaySound(FilePath.sound + "Ship_Move_Right");
        }
    }
    /// <summary>
    /// Shifts the grids exactly as OnMove does but does not tween the ship. Instead, a shadow is
    /// moved by the running total. Example: calls with 1 and then 1 leave previewMoveDir at 2, the
    /// grids two rows down, and the shadow offset by 2.
    /// </summary>
    public void OnMovePreview(int y)
    {
        previewMoveDir += y;

        if (this is PlayerShipController)
        {
            BattleManager.Instance().AdjustPlaperGridPosition(y);
        }
        if (this is EnemyShipController)
        {
            BattleManager.Instance().AdjustEnemyGridPosition(y);
        }

        shipData.grid.SetGridWorldPosition(0, y);

        shipVisual.shipMod.MoveShadowByDir(previewMoveDir);
        EventCenter.Instance().EventTrigger<ShipController, int>(EventName.movedPreview, this, y);
        EventCenter.Instance().EventTrigger<ShipController, int>(EventName.movedAfterPreview, this, y);
    }
    /// <summary>
    /// Undoes all preview moves in a single shift. With previewMoveDir 2, both grids are adjusted
    /// by -2. When the total is 0, no shift is made, but the shadow tween is still cleared.
    /// </summary>
    public void OnMovePreviewEnd()
    {
        if (previewMoveDir != 0)
        {
            if (this is PlayerShipController)
            {
                BattleManager.Instance().AdjustPlaperGridPosition(-previewMoveDir);
            }
            if (this is EnemyShipController)
            {
                BattleManager.Instance().AdjustEnemyGridPosition(-previewMoveDir);
            }
            shipData.grid.SetGridWorldPosition(0, -previewMoveDir);
        }

        previewMoveDir = 0;

        shipVisual.shipMod.ClearMoveShadowTween();
    }

    /// <summary>
    /// The parameter is unused. It is there so the method matches the previewStart event, and
    /// InitPreview calls it with null.
    /// </summary>
    private void SetPreviewOnStart(ShipUnitController shipUnitController)
    {
        previewCurrentHP = shipData.currentHP;
        previewCurrentShield = shipData.currentShield;
        previewCurrentMove = shipData.currentMove;
        previewCurrentExchange = shipData.currentExchange;

        previewColorSlotList.Clear();
        foreach (var item in shipData.colorSlotListBattle)
        {
            previewColorSlotList.Add(item);
        }
    }
    /// <summary>
    /// Does not reset the preview HP, shield, move or exchange counters. Those are copied again at
    /// the next previewStart.
    /// </summary>
    private void ClearPreviewOnEnd()
    {
        if (damagePreview != null) damagePreview.Value = 0;
        if (shieldHealPreview != null) shieldHealPreview.Value = 0;
        if (breakDamagePreview != null) breakDamagePreview.Value = 0;

        previewColorSlotList.Clear();
        foreach (var item in shipData.colorSlotListBattle)
        {
            previewColorSlotList.Add(item);
        }
    }
    public void SignDamagePreview(int damage)
    {
        if (damagePreview == null)
        {
            damagePreview = new DynamicValue<int>(0);
        }
        // Adds the value returned by TakeDamagePreview, which is the sum of what the shipData
        // preview setters return for shield and HP.
        damagePreview.Value += TakeDamagePreview(damage);
    }
    public void SignShieldHealPreview(int heal)
    {
        if (shieldHealPreview == null)
        {
            shieldHealPreview = new DynamicValue<int>(0);
        }
        // heal is replaced by the value returned from the setter, which also updates
        // previewCurrentShield.
        heal = shipData.SetCurrentShield_BattlePreview(ref previewCurrentShield, heal);
        shieldHealPreview.Value += heal;
    }
    /// <summary>
    /// Passes the damage to the EnemyShipController's break system for its own preview count, then
    /// adds the raw, unadjusted damage to the running total.
    /// </summary>
    public void SignBreakDamagePreview(int damage)
    {
        if (breakDamagePreview == null)
        {
            breakDamagePreview = new DynamicValue<int>(0);
        }
        (this as EnemyShipController).breakSystem.BreakCountPreview(damage);
        breakDamagePreview.Value += damage;
    }
    #region SetPreview
    private void InitPreview()
    {
        // Takes a first snapshot so the preview counters hold real values before any previewStart
        // event fires.
        SetPreviewOnStart(null);

        EventCenter.Instance().AddEventListener(EventName.previewEnd, ClearPreviewOnEnd);
        EventCenter.Instance().AddEventListener<ShipUnitController>(EventName.previewStart, SetPreviewOnStart);
    }
    #endregion
    #region ContainerCommon
    public ShipUnitController FindShipUnitController(Vector3 worldPosition)
    {
        // Returns null when the position has no cell or the cell holds no unit.
        ShipCell shipCell = shipData.grid.GetContent(worldPosition);

        if (shipCell == null || shipCell.shipUnitController == null)
        {
            return null;
        }

        return shipCell.shipUnitController;
    }
    /// <summary>
    /// Walks every cell of the grid and matches on the unit's own coor.y, not on the cell being
    /// visited.
    /// </summary>
    public List<ShipUnitController> FindShipUnitControllerByLine(int y)
    {
        List<ShipUnitController> shipUnitControllers = new List<ShipUnitController>();

        shipData.grid.TraversalGridContent((shipCell) =>
        {
            if (shipCell.shipUnitController != null)
            {
                if (shipCell.shipUnitController.coor.y == y)
                {
                    shipUnitControllers.Add(shipCell.shipUnitController);
                }
            }
        });

        return shipUnitControllers;
    }
    #endregion
    #region UnitControl

    /// <summary>
    /// Shield absorbs damage first, then HP. Example: shield 5, damage 8 gives delta -3 and
    /// damageLeft 3, so the shield is changed by -5 and HP by -3, and the two setter results are
    /// summed into power. With shield 5 and damage 5, delta is 0, so the else branch drains the
    /// shield, HP is left alone, and the death checks still run.
    /// </summary>
    public int TakeDamage(int damage, bool checkDead = true)
    {
        int delta = shipData.currentShield - damage;
        int damageLeft = damage - shipData.currentShield;

        int power = 0;
        if (damage > 0)
        {
            // After the shake, the body is put back at local zero so repeated shakes don't drift
            // it.
            body.DOShakePosition(0.3f, 0.2f, 10).OnComplete(() => body.transform.localPosition = Vector3.zero);
        }

        //舰盾处理
        if (shipData.currentShield > 0)
        {
            if (delta > 0)//舰盾足够
            {
                // A hit fully absorbed by the shield returns here, so isDead is not updated and no
                // dead check runs.
                return shipData.SetCurrentShield_Battle(-damage);
            }
            else//舰盾不足
            {
                power += shipData.SetCurrentShield_Battle(shipData.currentShield * -1);
            }
        }

        //船体处理
        if (damageLeft > 0)//催毁之
        {
            power += shipData.SetHP_Battle(-damageLeft);
        }

        //死亡标记
        if (shipData.currentHP <= 0)
        {
            isDead = true;
        }

        // Passing false lets a caller apply several hits and run the battle-wide dead check once
        // afterwards.
        if (checkDead)
        {
            BattleManager.Instance().DeadCheck();
            BattleManager.Instance().DeadEndEffect();
        }
        return power;
    }

    /// <summary>
    /// Same shield-then-HP split as TakeDamage, but against the preview counters, with no shake and
    /// no death handling.
    /// </summary>
    private int TakeDamagePreview(int damage)
    {
        int delta = previewCurrentShield - damage;
        int damageLeft = damage - previewCurrentShield;

        int result = 0;

        //舰盾处理
        if (previewCurrentShield > 0)
        {
            if (delta > 0)//舰盾足够
            {
                return shipData.SetCurrentShield_BattlePreview(ref previewCurrentShield, -damage);
            }
            else//舰盾不足
            {
                result += shipData.SetCurrentShield_BattlePreview(ref previewCurrentShield, -previewCurrentShield);
            }
        }

        //船体处理
        if (damageLeft > 0)//催毁之
        {
            result += shipData.SetHP_BattlePreview(ref previewCurrentHP, -damageLeft);
        }

        return result;
    }
    #endregion
    #region Dead
    /// <summary>
    /// The deadCheck event fires before isDead is read. The method returns true only on the call
    /// that starts the death sequence; later calls see dying and return false.
    /// </summary>
    public bool DeadCheck(int hitSide = 0)
    {
        EventCenter.Instance().EventTrigger<ShipController, ShipData>(EventName.deadCheck, this, shipData);

        if (isDead)
        {
            if (dying)
            {
                return false;
            }
            dying = true;
            float duration = Define.shipDestroyTime;

            // Detached from the ship so it can drift on its own path while the ship rotates. It is
            // destroyed after twice the destroy time.
            shipCanvas.transform.SetParent(null);
            Destroy(shipCanvas.gameObject, duration * 2);
            EventCenter.Instance().EventTrigger<ShipController>(EventName.shipDead, this);

            //动画显示(暂定）
            float z = 0;
            // The side of the final hit sets the tilt: negative gives -6 to -3 degrees, positive
            // gives 3 to 6, and 0 gives -3 to 3.
            if (hitSide < 0)//左
            {
                z = UtilsClass.SystemRandom(-6f, -3f);
            }
            else if (hitSide > 0)//右
            {
                z = UtilsClass.SystemRandom(3f, 6f);
            }
            else
            {
                z = UtilsClass.SystemRandom(-3f, 3f);
            }
            transform.
                DORotate(new Vector3(0, 0, z), duration)
                .SetEase(Ease.InCubic);

            //设置各类canvas的行为
            if (playerflag)
            {
                // The player ship drifts left and the enemy ship right, and the opposing ship's
                // bar panel fades.
                BattleManager.Instance().enemyShip.shipVisual.barPanel.Fade();
                shipCanvas.transform.
                    DOMove(transform.position + Vector3.left, duration);
                transform.DOMove(transform.position + Vector3.left, duration);
            }
            else
            {
                BattleManager.Instance().playerShip.shipVisual.barPanel.Fade();
                shipCanvas.transform.
                    DOMove(transform.position + Vector3.right, duration);
                transform.DOMove(transform.position + Vector3.right, duration);
            }

            //音效
            AudioManager.Instance().PlaySound(FilePath.sound + "Flyby/Flyby_Afterbattle");
            // Called by name after 0.2 s, so the string must match the DissolveEffect method.
            Invoke("DissolveEffect", 0.2f);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Hides the engine particle and any active laser charge effects, spawns the destroy VFX scaled
    /// by the ship's height in cells, then dissolves the body. The body is destroyed when the
    /// dissolve tween finishes.
    /// </summary>
    private void DissolveEffect()
    {
        if (shipVisual.shipMod.particle != null)
        {
            shipVisual.shipMod.particle.gameObject.SetActive(false);
        }

        foreach (var laser in laserControllers)
        {
            if (laser.chargeEffect.activeSelf)
            {
                laser.chargeEffect.gameObject.SetActive(false);
            }
        }

        VisualEffect shipDestroy = UIManager.Instance().VFXEffect("ShipDestroy", transform.position + Define.cellSizeCenterOffset, 2).GetComponent<VisualEffect>();
        shipDestroy.SetInt("ShipScale", shipData.shipSize.y);
        shipDestroy.GetComponent<VisualEffect>().SetInt("ShipScale", shipData.shipSize.y);
        shipVisual.barPanel.Fade();

        if (playerflag)
        {
            AudioManager.Instance().PlaySound(FilePath.sound + "Battle/ShipCollapse");
        }

        // A random index is appended to the ramp path to pick one of several dissolve materials.
        int dissolveIndex = UtilsClass.SystemRandom(1, 5);
        DissvoleGameObject(body.gameObject, Materials.CreateMaterial(FilePath.dissvole_ShipRamp + dissolveIndex), Define.shipDestroyTime);
    }

    /// <summary>
    /// Removes the listeners added in InitController and InitPreview, so a destroyed ship gets no
    /// more preview or heal events.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        transform.DOKill();
        shipData.grid.ClearListener();

        #region set damage preview
        EventCenter.Instance().RemoveEventListener(EventName.previewEnd, ClearPreviewOnEnd);
        EventCenter.Instance().RemoveEventListener<ShipUnitController>(EventName.previewStart, SetPreviewOnStart);
        #endregion
        EventCenter.Instance().RemoveEventListener<ShipData, int>(EventName.hpHealed, HealEffect);
    }
    #endregion
    #region LogicArrange
    /// <summary>
    /// CloneUp returning null means no upgrade exists, and nothing changes. Otherwise, slot powers
    /// whose from is set are removed first. If the skill's upgradeAction returns true, it has
    /// handled the upgrade and the rebuild below is skipped.
    /// </summary>
    public void UpgradeUnit(UnitData unitData, Vector2Int coor)
    {
        UnitData newUnitData = UnitData.CloneUp(unitData);
        if (newUnitData == null)
        {
            return;
        }

        ShipCell shipCell = shipData.grid.GetContent(coor.x, coor.y);
        ShipUnitController unit = shipCell.shipUnitController;
        foreach (var powerData in unit.GetLoadedPowerData())
        {
            if (powerData.from != null)
            {
                unit.RemoveSlotPower(powerData);
            }
        }
        if (unit != null)
        {
            if (unit.skill.upgradeAction != null)//特殊的升级效果
            {
                bool end = unit.skill.upgradeAction.Invoke();
                if (end)
                {
                    return;
                }
            }
            unit.skill.RemoveListener();
        }
        // Rebuild order: new data, new skill, old slots unsubscribed and cleared together with the
        // cache, slots rebuilt, visual refreshed, the skill initialised in three stages, and
        // finally the cell's data updated so that grid and unit match.
        unit.unitData = newUnitData;
        unit.AddSkill();
        unit.unitSlots.ForEach(slot => slot.RemoveListener());
        unit.unitSlots.Clear();
        unit.unitSlotsChache.Clear();
        unit.InitShipUnitSlot();
        unit.shipUnitVisual.RefreshShipUnitVisual(unit, unit.shipController.playerflag);
        unit.skill.OnInitController(unit);
        unit.skill.InitControllerAfter();
        unit.skill.OnInitProperty(true);
        shipCell.unitData = newUnitData;

        ShipBaseVisual.EquiptVFX(shipCell);
    }

    /// <summary>
    /// Returns early for null or for a unit already being destroyed, so a unit can be removed only
    /// once. The cell is unlinked right away so grid lookups see it as empty. The components are
    /// destroyed at the end of the frame, and the GameObject after the 0.5 s dissolve.
    /// </summary>
    public void RemoveUnit(ShipUnitController shipUnitController)
    {
        if (shipUnitController == null)
        {
            return;
        }
        if (shipUnitController.destroying)
        {
            return;
        }

        EventCenter.Instance().EventTrigger<ShipUnitController>(EventName.destroyUnit, shipUnitController);


        GameObject gameObject = shipUnitController.gameObject;

        shipUnitController.shipCell.shipUnitController = null;
        shipUnitController.shipCell.obj = null;
        shipData.grid.GetContent(shipUnitController.coor.x, shipUnitController.coor.y).EquipShipUnitIgnoreLimit(null);
        shipUnitControllers.Remove(shipUnitController);
        shipUnitController.destroying = true;
        // Started on MonoManager, so the coroutine does not depend on this ship's GameObject
        // staying active.
        MonoManager.Instance().StartCoroutine(RemoveNextFrame(shipUnitController));

        DissvoleGameObject(gameObject, Materials.CreateMaterial(FilePath.dissvoleRamp), 0.5f);

        EventCenter.Instance().EventTrigger<ShipUnitController>(EventName.destroyUnitAfter, shipUnitController);
    }
    /// <summary>
    /// Unlinks the unit from its cell and from the unit list but keeps its GameObject and
    /// components. It shows the destroy preview and records the unit in shipUnitControllersRemove
    /// so OnStartPreviewOver can put it back.
    /// </summary>
    public void RemoveUnitPreview(ShipUnitController shipUnitController)
    {
        if (shipUnitController == null)
        {
            return;
        }
        EventCenter.Instance().EventTrigger<ShipUnitController>(EventName.destroyUnitPreview, shipUnitController);

        GameObject gameObject = shipUnitController.gameObject;
        shipUnitController.shipCell.obj = null;
        shipUnitController.shipCell.shipUnitController = null;
        shipUnitControllers.Remove(shipUnitController);

        DestroyPreviewOn(shipUnitController);
        shipUnitControllersRemove.Add(shipUnitController);

        EventCenter.Instance().EventTrigger<ShipUnitController>(EventName.destroyUnitAfterPreview, shipUnitController);
    }
    /// <summary>
    /// A missing cell is ignored. The unit, if any, is removed before the cell's visual is
    /// destroyed and its status set to None.
    /// </summary>
    public void DestroyCell(Vector2Int coor)
    {
        ShipCell shipCell = shipData.grid.GetContent(coor.x, coor.y);
        if (shipCell == null)
        {
            return;
        }
        if (shipCell.shipUnitController != null)
        {
            RemoveUnit(shipCell.shipUnitController);
        }

        shipVisual.DestroyCell(shipCell);
        shipCell.shipCellStatus = ShipCellStatus.None;
    }
    /// <summary>
    /// Destroy here removes components (slot visuals, skill handler, unit visual and the
    /// controller), not the unit's GameObject. Any error is logged and then rethrown.
    /// </summary>
    protected void RemoveUnitHandle(ShipUnitController shipUnitController)
    {
        try
        {
            shipUnitController.destroyed = true;
            shipUnitController.skill.RemoveListener();

            foreach (ShipUnitSlot shipUnitSlot in shipUnitController.unitSlots)
            {
                Destroy(shipUnitSlot.slotVisual);
            }
            if (shipUnitController.shipUnitSkillActiveHandler != null)
            {
                Destroy(shipUnitController.shipUnitSkillActiveHandler);
            }
            Destroy(shipUnitController.shipUnitVisual);
            Destroy(shipUnitController);
        }
        catch (Exception)
        {
            DebugLog.LogError("Destroy Error");
            throw;
        }
    }
    private IEnumerator RemoveNextFrame(ShipUnitController shipUnitController)
    {
        foreach (var unitSlot in shipUnitController.unitSlots)
        {
            // Slot visuals are marked off right away, one frame before their components are
            // destroyed.
            unitSlot.slotVisual.off = true;
        }
        yield return StaticTool.waitForEndOfFrame;
        RemoveUnitHandle(shipUnitController);
    }
    #endregion
    #region DestroyPreview
    public void DestroyPreviewOn(ShipUnitController target)
    {
        target.shipUnitVisual.shipUnitMod.DestroyPreviewOn();
    }
    public void DestroyPreviewOff(ShipUnitController target)
    {
        target.shipUnitVisual.shipUnitMod.DestroyPreviewOff();
    }
    #endregion
    #region Dissolv
    /// <summary>
    /// All sprites and UI images share the one dissolve material. Particles, VFX and text are
    /// hidden and 2D lights are switched off. The material's _Process runs from 0 to 1 over
    /// dissolveTime, and target is then destroyed unless it has already been destroyed.
    /// </summary>
    private void DissvoleGameObject(GameObject target, Material dissvole, float dissolveTime)
    {
        foreach (var spriteRenderer in target.GetComponentsInChildren<SpriteRenderer>())
        {
            spriteRenderer.material = dissvole;
        }

        foreach (var fx in target.GetComponentsInChildren<ParticleSystem>())
        {
            fx.gameObject.SetActive(false);
        }

        foreach (var vfs in target.GetComponentsInChildren<VisualEffect>())
        {
            vfs.gameObject.SetActive(false);
        }

        foreach (var textPro in target.GetComponentsInChildren<TextMeshProUGUI>())
        {
            textPro.gameObject.SetActive(false);
        }
        foreach (var textPro in target.GetComponentsInChildren<TextMeshPro>())
        {
            textPro.gameObject.SetActive(false);
        }

        foreach (var light2d in target.GetComponentsInChildren<Light2D>())
        {
            light2d.enabled = false;
        }
        foreach (var image in target.GetComponentsInChildren<Image>())
        {
            image.material = dissvole;
        }

        Materials.SetFloat(dissvole, "_Process", 0, 1, dissolveTime, Ease.Linear, () =>
        {
            if (target != null)
            {
                Destroy(target);
            }
        });
    }
    #endregion
    #region методы
    /// <summary>
    /// Order matters. The units are moved first, using the old coordinates. Then the two array
    /// slots are swapped using the indices of those same old coordinates, and only after that are
    /// coor and shadowDir swapped. Example: cells at (0,1) and (2,1) trade array slots, and each
    /// cell object takes the other's coordinates, keeping its own unit.
    /// </summary>
    public void Exchange(Vector2Int coor, Vector2Int targetCoor)
    {
        ShipCell cell = shipData.grid.GetContent(coor.x, coor.y);
        ShipCell targetCell = shipData.grid.GetContent(targetCoor.x, targetCoor.y);
        ExchangeUnitPos(shipData, cell, targetCell);
        UtilsClass.Swap(ref shipData.grid.gridArray[shipData.grid.GetIndex(cell.coor.x, cell.coor.y)], ref shipData.grid.gridArray[shipData.grid.GetIndex(targetCell.coor.x, targetCell.coor.y)]);

        UtilsClass.Swap(ref cell.coor, ref targetCell.coor);
        UtilsClass.Swap(ref cell.shadowDir, ref targetCell.shadowDir);
        cell.RefreshUnitShadow();
        targetCell.RefreshUnitShadow();
        if (cell.obj != null) UIManager.Instance().VFXUIEffect("UI_Exchange", cell.obj.transform.position);
        if (targetCell.obj != null) UIManager.Instance().VFXUIEffect("UI_Exchange", targetCell.obj.transform.position);
    }

    /// <summary>
    /// When both cells hold an object, their local positions are swapped. Otherwise, the single
    /// object present is moved to the centre of the other cell (the grid position plus half a
    /// cell). When neither cell holds one, nothing moves.
    /// </summary>
    public static void ExchangeUnitPos(ShipData shipData, ShipCell cell, ShipCell targetCell)
    {
        if (cell.obj != null && targetCell.obj != null)
        {
            Vector3 preTransformVector3 = cell.obj.transform.localPosition;
            Vector3 targetTransformVector3 = targetCell.obj.transform.localPosition;
            cell.obj.transform.localPosition = targetTransformVector3;
            targetCell.obj.transform.localPosition = preTransformVector3;
        }
        else
        {
            Vector3 preTransformVector3 = shipData.grid.GetWorldPosition(cell.coor.x, cell.coor.y) + Define.halfCell;
            Vector3 targetTransformVector3 = shipData.grid.GetWorldPosition(targetCell.coor.x, targetCell.coor.y) + Define.halfCell;
            if (cell.obj != null)
            {
                cell.obj.transform.position = targetTransformVector3;
            }
            if (targetCell.obj != null)
            {
                targetCell.obj.transform.position = preTransformVector3;
            }
        }
    }
    #endregion
    #region OnStartPreview

    public void SignInUnitSetDataLine(ShipUnitController shipUnitController, PowerDataLineContainer unitLineContainer)
    {
        if (!unitSetDataLine.ContainsKey(shipUnitController))
        {
            unitSetDataLine.Add(shipUnitController, unitLineContainer);
        }
    }
    public void SignOutUnitSetDataLine(ShipUnitController shipUnitController)
    {
        unitSetDataLine.Remove(shipUnitController);
    }

    /// <summary>
    /// The parameter is unused. The method only starts fresh tracking lists for a new start
    /// preview.
    /// </summary>
    protected void OnStartPreviewStart(ShipUnitController shipUnitController)
    {
        shipUnitControllersAdd.Clear();
        shipUnitControllersRemove.Clear();
    }
    /// <summary>
    /// Preview-added units are destroyed and preview-removed units restored, with their destroy
    /// preview switched off. This leaves the grid and the unit list as they were before the
    /// preview.
    /// </summary>
    protected void OnStartPreviewOver(ShipUnitController shipUnitController)
    {
        foreach (var item in shipUnitControllersAdd)
        {
            RemoveUnitPreviewAdd(item);
        }
        shipUnitControllersAdd.Clear();
        foreach (var item in shipUnitControllersRemove)
        {
            AddUnitPreivewRemove(item);
            DestroyPreviewOff(item);
        }
        shipUnitControllersRemove.Clear();
    }
    /// <summary>
    /// Destroys the unit's components at once, with no dissolve and without raising the destroyUnit
    /// events.
    /// </summary>
    protected void RemoveUnitPreviewAdd(ShipUnitController shipUnitController)
    {
        if (shipUnitController == null)
        {
            return;
        }

        shipData.grid.GetContent(shipUnitController.coor.x, shipUnitController.coor.y).EquipShipUnitIgnoreLimit(null);
        shipUnitControllers.Remove(shipUnitController);
        RemoveUnitHandle(shipUnitController);
    }
    /// <summary>
    /// Relinks the unit and its cell both ways, marks the cell Equipped and adds the unit back to
    /// the list. The unit is parented under the ship's second child (index 1), so this depends on
    /// the order of the ship's children.
    /// </summary>
    protected void AddUnitPreivewRemove(ShipUnitController shipUnitController)
    {
        if (shipUnitController == null)
        {
            return;
        }
        ShipCell shipCell = shipData.grid.GetContent(shipUnitController.coor.x, shipUnitController.coor.y);

        shipUnitController.transform.parent = transform.GetChild(1);
        shipUnitController.gameObject.SetActive(true);
        ShipBaseVisual.SetShipCellLocalTransform(shipUnitController.gameObject, shipData, shipCell.coor.x * 1f + shipCell.GetGrid().cellSizeCenterOffset.x, shipCell.coor.y * 1f + shipCell.GetGrid().cellSizeCenterOffset.y);
        shipCell.obj = shipUnitController.gameObject;
        shipCell.shipUnitController = shipUnitController;
        shipCell.shipCellStatus = ShipCellStatus.Equipped;
        shipCell.unitData = shipUnitController.unitData;
        shipUnitController.shipCell = shipCell;

        shipUnitControllers.Add(shipUnitController);
    }
    #endregion
    #region OnStartLogic
    /// <summary>
    /// Returns null for a row outside 0 to height - 1, or when the container's GetCaculateResult is
    /// false.
    /// </summary>
    public PowerDataLineContainer GetPowerDataLineContainerByY(int y)
    {
        if (powerDataLineContainers.ContainsKey(y) && powerDataLineContainers[y].GetCaculateResult())
        {
            return powerDataLineContainers[y];
        }
        return null;
    }
    #endregion
}
