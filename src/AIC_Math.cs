/*
 * Drives one enemy ship's visuals. It lights point and base sprites for each unit of its own that
 * is created, and dims them again when that unit is destroyed. When the battle is initialised it
 * replays a fly-in and a space-break effect. InitBattleSkill subscribes seven events, builds the
 * sprite maps and laser list, and sets up the yell bubble; RemoveBattleSkill unsubscribes the same
 * seven events and destroys the space-break object. Units and sprites are linked by child names
 * made of Point_ or Buttom_ followed by the unit's coordinate text.
 */
using DG.Tweening;
using System.Collections.Generic;
using Tool.Database;
using UnityEngine;
using Utils;

public class AIC_Math : AIController, IDestroyUnitAfter
{
    /// <summary>
    /// Created in BattleInited. Each new one destroys the previous one, so at most one exists at a
    /// time.
    /// </summary>
    GameObject spaceBreak;
    public override void InitBattleSkill()
    {
        base.InitBattleSkill();
        Singleton<EventCenter>.Instance().AddEventListener(EventName.battleInited, BattleInited);
        Singleton<EventCenter>.Instance().AddEventListener<ShipController>(EventName.shipDead, ShipDead);
        Singleton<EventCenter>.Instance().AddEventListener<ShipUnitController>(EventName.enemyCreateUnit, EnemyCreate);
        Singleton<EventCenter>.Instance().AddEventListener<ShipUnitController>(EventName.destroyUnitAfter, OnDestroyUnitAfter);
        Singleton<EventCenter>.Instance().AddEventListener<ShipUnitController>(EventName.destroyUnitAfterPreview, OnDestroyUnitAfterPreview);
        Singleton<EventCenter>.Instance().AddEventListener<BattleChoiceOption>(EventName.battleChoiceChoosen, OptionChoice);
        Singleton<EventCenter>.Instance().AddEventListener(EventName.resetShipPos, ResetShipPos);
        // Each child is keyed by its own name, so two children with the same name would make
        // Dictionary.Add throw. Every sprite starts disabled until EnemyCreate enables it.
        var points = shipController.shipVisual.shipMod.transform.Find("ship_math_group").Find("points");
        for (int i = 0; i < points.childCount; i++)
        {
            var point = points.GetChild(i);
            var effect = point.GetComponent<Effect_SpriteAlphaOnOff>();
            this.points.Add(point.name, effect);
            effect.Disable();
        }
        var buttoms = shipController.shipVisual.shipMod.transform.Find("ship_math_group").Find("buttoms");
        for (int i = 0; i < buttoms.childCount; i++)
        {
            var buttom = buttoms.GetChild(i);
            var effect = buttom.GetComponent<Effect_SpriteAlphaOnOff>();
            this.buttoms.Add(buttom.name, effect);
            effect.Disable();
        }
        // Collects every laser skin path except IDs 1030 and 1031. The list is given to the ship
        // model here and again on each resetShipPos event.
        foreach (var skin in DataLaserSkinManager.Instance().GetDataList())
        {
            if (skin.ID != 1030 && skin.ID != 1031)
                lasers.Add(FilePath.laserSkin + skin.Path);
        }
        shipController.shipVisual.shipMod.SetRandomLaserForMath(lasers);


        // The bubble is created once, parented to the ship canvas and hidden. After that, this
        // method only repositions it and swaps its image to the UI_battle_dialog_purple sprite.
        if (monsterYell == null)
        {
            monsterYell = ResourcesManager.Instance().Load<GameObject>(FilePath.monsterYell);
            monsterYell.transform.SetParent(shipController.shipCanvas.transform, false);
            monsterYell.gameObject.SetActive(false);
        }
        // x is the negated ship centre x, at height 2. For example, a centre x of 3 places the
        // bubble at (-3, 2, 0).
        monsterYell.transform.localPosition = new Vector3(-shipData.GetShipCenter().x, 2, 0);
        monsterYell.GetComponentInChildren<UnityEngine.UI.Image>().sprite = ResourcesManager.Instance().Load<Sprite>(FilePath.spriteUI + "UI_battle_dialog_purple");
    }

    protected override void RemoveBattleSkill()
    {
        base.RemoveBattleSkill();
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.battleInited, BattleInited);
        Singleton<EventCenter>.Instance().RemoveEventListener<ShipController>(EventName.shipDead, ShipDead);
        Singleton<EventCenter>.Instance().RemoveEventListener<ShipUnitController>(EventName.enemyCreateUnit, EnemyCreate);
        Singleton<EventCenter>.Instance().RemoveEventListener<ShipUnitController>(EventName.destroyUnitAfter, OnDestroyUnitAfter);
        Singleton<EventCenter>.Instance().RemoveEventListener<ShipUnitController>(EventName.destroyUnitAfterPreview, OnDestroyUnitAfterPreview);
        Singleton<EventCenter>.Instance().RemoveEventListener<BattleChoiceOption>(EventName.battleChoiceChoosen, OptionChoice);
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.resetShipPos, ResetShipPos);
        if (spaceBreak != null)
            Object.DestroyImmediate(spaceBreak);
    }

    /// <summary>
    /// Any chosen battle option, whatever it is, yells one of six lines, subject to the shared yell
    /// lock.
    /// </summary>
    void OptionChoice(BattleChoiceOption op)
    {
        Yell("CustomYell/999_1", "CustomYell/999_2", "CustomYell/999_3", "CustomYell/999_4", "CustomYell/999_5", "CustomYell/999_6");
    }

    /// <summary>
    /// Child name to on/off effect, filled in InitBattleSkill and looked up by unit coordinate.
    /// </summary>
    Dictionary<string, Effect_SpriteAlphaOnOff> points = new Dictionary<string, Effect_SpriteAlphaOnOff>();
    Dictionary<string, Effect_SpriteAlphaOnOff> buttoms = new Dictionary<string, Effect_SpriteAlphaOnOff>();
    List<string> lasers = new List<string>();

    /// <summary>
    /// Only units for which IsSameFlag is true count. For a unit whose coordinate text is C, it
    /// enables Point_C and Buttom_C if those children exist; missing keys are skipped.
    /// </summary>
    void EnemyCreate(ShipUnitController target)
    {
        if (!IsSameFlag(target)) return;
        UnitCreateEffect(target, FilePath.createUnit_Math);
        if (points.ContainsKey("Point_" + target.coor.ToString()))
        {
            points["Point_" + target.coor.ToString()].Enable();
        }
        if (buttoms.ContainsKey("Buttom_" + target.coor.ToString()))
        {
            buttoms["Buttom_" + target.coor.ToString()].Enable();
        }
    }

    /// <summary>
    /// Mirror of EnemyCreate: it disables the same two sprites for a destroyed unit.
    /// </summary>
    public void OnDestroyUnitAfter(ShipUnitController target)
    {
        if (!IsSameFlag(target)) return;
        if (points.ContainsKey("Point_" + target.coor.ToString()))
        {
            points["Point_" + target.coor.ToString()].Disable();
        }
        if (buttoms.ContainsKey("Buttom_" + target.coor.ToString()))
        {
            buttoms["Buttom_" + target.coor.ToString()].Disable();
        }
    }

    public void OnDestroyUnitAfterPreview(ShipUnitController target)
    {
        return;
    }

    /// <summary>
    /// Kills the ship's tweens and stops any running battle-begin coroutine. It then places the
    /// ship shipInitOffset + 1 to the right of its enemy position and, after a 1-second delay,
    /// moves it back over 1.7 seconds. When the move completes it restarts BattleBegin as a new
    /// coroutine, so only that coroutine runs.
    /// </summary>
    void BattleInited()
    {
        shipController.transform.DOKill();
        if (Singleton<BattleManager>.Instance().enumerator != null)
            MonoManager.Instance().StopCoroutine(Singleton<BattleManager>.Instance().enumerator);
        Vector3 originPos = Singleton<BattleManager>.Instance().GetEnemyPos();
        shipController.transform.position = originPos;
        shipController.transform.position = originPos + new Vector3(Singleton<BattleManager>.Instance().shipInitOffset + 1f, 0, 0);
        shipController.transform.DOMove(originPos, 1.7f).SetDelay(1).OnComplete(() =>
        {
            Singleton<BattleManager>.Instance().enumerator = Singleton<BattleManager>.Instance().BattleBegin();
            MonoManager.Instance().StartCoroutine(Singleton<BattleManager>.Instance().enumerator);
        });
        if (spaceBreak != null)
            Object.DestroyImmediate(spaceBreak);
        // The new effect's _Process is set to 0, then tweened from startValue with 0.68, 2.25 and
        // OutSine. At the same time the main camera shakes for 2 seconds at strength 0.04 without
        // fading, and chromatic aberration is applied.
        spaceBreak = ResourcesManager.Instance().Load<GameObject>(FilePath.effectUnit + "SpaceBreakWithCodeRain");
        var material = spaceBreak.GetComponent<SpriteRenderer>().material;
        material.SetFloat(MaterialName._Process, 0f);
        float startValue = 0f;
        material.DOKill();
        Materials.SetFloat(material, MaterialName._Process, startValue, 0.68f, 2.25f, Ease.OutSine);
        Singleton<UIManager>.Instance().mainCamera.transform.DOShakePosition(2, 0.04f, 25, 90, false, false);
        UtilsClass.PostProcessingChromaticAberration(0.5f, 2);
    }

    /// <summary>
    /// Both branches start _Process from its current value. The target is 0 when this AI's own ship
    /// dies and 1 when any other ship dies, passed with 3 and 2 respectively.
    /// </summary>
    void ShipDead(ShipController shipController)
    {
        if (shipController == this.shipController)
        {
            if (spaceBreak != null)
            {
                var mat = spaceBreak.GetComponent<SpriteRenderer>().material;
                float origionProcess = mat.GetFloat(MaterialName._Process);
                Materials.SetFloatDelay(mat, MaterialName._Process, origionProcess, 0, 3, 0.5f, Ease.InCubic);
            }
        }
        else
        {
            if (spaceBreak != null)
            {
                var mat = spaceBreak.GetComponent<SpriteRenderer>().material;
                float origionProcess = mat.GetFloat(MaterialName._Process);
                Materials.SetFloatDelay(mat, MaterialName._Process, origionProcess, 1, 2, 0.5f, Ease.InCubic);
            }
        }
    }

    /// <summary>
    /// Re-randomises the lasers from the list built in InitBattleSkill.
    /// </summary>
    public void ResetShipPos()
    {
        shipController.shipVisual.shipMod.SetRandomLaserForMath(lasers);  
    }
}
