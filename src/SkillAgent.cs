/*
 * Defines battle skills for ship units. Each one reacts to a hook interface or an EventCenter
 * event by loading power or energy into its own unit, adding or removing buffs, or editing a
 * selection list in place. Most hooks come in pairs. The live method changes state and usually
 * calls SkillTextFlow. Its Preview twin repeats the same checks but calls the preview variants
 * (LoadPowerPreview, CreatePowerPreview, AddBuffPreview, preview sources) and shows no skill text.
 * Listeners added in InitBattleSkill are removed in RemoveBattleSkill with the same method groups,
 * and range-effect methods only pass each affected unit to the caller's action.
 */
using System.Collections.Generic;
using UnityEngine;

///列车炮
public class Skill_LineCannon : ShipUnitSkill, ISelectLineColUnits, ISelectLineColCells
{
    /// <summary>
    /// Runs when a column-cell selection is built for a skill owned by this unit's side. It appends
    /// this unit's own cell, so the column also reaches it wherever it sits. The Contains check
    /// keeps the cell from being listed twice when it already lies in that column. Skills from the
    /// other side leave the list untouched, and X is not read.
    /// </summary>
    public void OnSelectColCells(List<ShipCell> cells, BattleSkill skill, int X)
    {
        if (this.shipUnitController.shipController.playerflag != skill.isPlayer)
            return;
        if (!cells.Contains(this.shipUnitController.shipCell))
            cells.Add(this.shipUnitController.shipCell);
    }

    /// <summary>
    /// Adds this unit to a column unit selection only if Check finds every listed unit on this
    /// unit's side and the requested tag mask includes this unit's tag. An empty list passes Check,
    /// so the unit is then added on the tag match alone. X is not read.
    /// </summary>
    public void OnSelectColUnits(List<ShipUnitController> units, ShipUnitTag tag, BattleSkill skill, int X)
    {
        if (!this.Check(units))
            return;
        if (!units.Contains(this.shipUnitController) && tag.HasFlag(this.shipUnitController.shipUnitTag))
            units.Add(this.shipUnitController);
    }

    /// <summary>
    /// Row counterpart of OnSelectColCells, with the same side test and duplicate guard; Y is not
    /// read.
    /// </summary>
    public void OnSelectLineCells(List<ShipCell> cells, BattleSkill skill, int Y)
    {
        if (this.shipUnitController.shipController.playerflag != skill.isPlayer)
            return;
        if (!cells.Contains(this.shipUnitController.shipCell))
            cells.Add(this.shipUnitController.shipCell);
    }

    /// <summary>
    /// Row counterpart of OnSelectColUnits, with the same side check, tag test and duplicate guard;
    /// Y is not read.
    /// </summary>
    public void OnSelectLineUnits(List<ShipUnitController> units, ShipUnitTag tag, BattleSkill skill, int Y)
    {
        if (!this.Check(units))
            return;
        if (!units.Contains(this.shipUnitController) && tag.HasFlag(this.shipUnitController.shipUnitTag))
            units.Add(this.shipUnitController);
    }

    /// <summary>
    /// Returns false at the first listed unit whose ship playerflag differs from this unit's ship,
    /// and true otherwise, including for an empty list. The side here comes from the ships, not
    /// from the selecting skill.
    /// </summary>
    private bool Check(List<ShipUnitController> units)
    {
        foreach (ShipUnitController unit in units)
        {
            if (unit.shipController.playerflag != this.shipUnitController.shipController.playerflag)
                return false;
        }
        return true;
    }
}

///互通联系
public class Skill_LineOtherAddedSelfAdded : ShipUnitSkill, IPowerAddedAdd, IPowerAddedRemove
{
    /// <summary>
    /// Runs when another unit on the same side gains added power, and makes this unit load args[0]
    /// of added power too. Units sharing this unit's unitData.id are skipped. That excludes this
    /// unit itself and also any other unit of the same type.
    /// </summary>
    public void OnPowerAddedAdd(PowerData powerData, int add)
    {
        if (!IsSameFlag(powerData.shipUnitController))
            return;
        if (powerData.shipUnitController.unitData.id == this.shipUnitController.unitData.id)
            return;
        // The event's add amount is not used. With args[0] = 2 this unit gains 2 whether the other
        // unit gained 1 or 5.
        this.shipUnitController.LoadPower(new PowerData(PowerDataType.PowerAdded, args[0]), false);
        this.SkillTextFlow();
    }
    /// <summary>
    /// Preview mirror of OnPowerAddedAdd with the same side and id filters, using LoadPowerPreview
    /// and no skill text.
    /// </summary>
    public void OnPowerAddedAddPreview(PowerData powerData, int add)
    {
        if (!IsSameFlag(powerData.shipUnitController))
            return;
        if (powerData.shipUnitController.unitData.id == this.shipUnitController.unitData.id)
            return;
        this.shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerAdded, args[0]));
    }

    /// <summary>
    /// On a removal of added power from another same-side unit of a different type, this unit also
    /// loads args[0] as PowerAdded. The value passed is the same positive args[0] as on an add, and
    /// the removed amount is not read.
    /// </summary>
    public void OnPowerAddedRemove(PowerData powerData, int remove)
    {
        if (!IsSameFlag(powerData.shipUnitController))
            return;
        if (powerData.shipUnitController.unitData.id == this.shipUnitController.unitData.id)
            return;
        this.shipUnitController.LoadPower(new PowerData(PowerDataType.PowerAdded, args[0]), false);
        this.SkillTextFlow();
    }

    /// <summary>
    /// Preview mirror of OnPowerAddedRemove with the same filters.
    /// </summary>
    public void OnPowerAddedRemovePreview(PowerData powerData, int remove)
    {
        if (!IsSameFlag(powerData.shipUnitController))
            return;
        if (powerData.shipUnitController.unitData.id == this.shipUnitController.unitData.id)
            return;
        this.shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerAdded, args[0]));
    }
}

///跨越
public class Skill_Link : ShipUnitSkill, IRangeEffectUnit
{
    /// <summary>
    /// At controller init the unit marks itself with Buff_Link. OnRangeEffectUnit on any unit with
    /// this skill finds the others through that same buff.
    /// </summary>
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        shipUnitController.AddBuff<Buff_Link>();
        this.SkillTextFlow();
    }
    /// <summary>
    /// Reports every other unit on the ship that carries Buff_Link; this unit itself is skipped.
    /// </summary>
    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        foreach (ShipUnitController unit in this.GetShipUnits())
        {
            if (unit == this.shipUnitController)
                continue;
            if (unit.GetBuff<Buff_Link>() != null)
                action(unit);
        }
    }
}

///相同说客
public class Skill_LinkOtherHandPower : ShipUnitSkill, IPowerLoaded, IRangeEffectUnit
{
    /// <summary>
    /// Runs when this unit itself loads power that came from a power with a controller. Every unit
    /// on the ship with this unit's unitData.id then loads args[0] energy in the source power's
    /// colours. This unit is included, because its own id matches.
    /// </summary>
    public void OnPowerLoaded(PowerData powerData)
    {
        if (this.shipUnitController != powerData.shipUnitController)
            return;
        // Loads whose source has no powerController do not trigger the spread.
        if (powerData.from.powerController == null)
            return;
        foreach (ShipUnitController unit in this.GetShipUnits())
        {
            if (unit.unitData.id == this.shipUnitController.unitData.id)
                unit.LoadEnergy(new EnergyData(args[0], powerData.GetFromPowerColors()), null, true);
        }
        // Called once after the loop, however many same-id units received energy.
        this.SkillTextFlow();
    }
    /// <summary>
    /// Preview mirror: the same source and id checks, with LoadEnergyPreview on each matching unit.
    /// </summary>
    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (this.shipUnitController != powerData.shipUnitController)
            return;
        if (powerData.from.powerController == null)
            return;
        foreach (ShipUnitController unit in this.GetShipUnits())
        {
            if (unit.unitData.id == this.shipUnitController.unitData.id)
                unit.LoadEnergyPreview(new EnergyData(args[0], powerData.GetFromPowerColors()), null);
        }
    }
    /// <summary>
    /// Lists the same-id units other than this one, which are the extra receivers of OnPowerLoaded.
    /// </summary>
    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        foreach (ShipUnitController unit in this.GetShipUnits())
        {
            if (unit == this.shipUnitController)
                continue;
            if (unit.unitData.id == this.shipUnitController.unitData.id)
                action(unit);
        }
    }
}

///蓝色创造
public class Skill_LoadBlueCreateWhite : ShipUnitSkill, IPowerLoaded
{
    /// <summary>
    /// Creates one white power when this unit loads power whose source colours include blue; other
    /// colours alongside blue do not matter.
    /// </summary>
    public void OnPowerLoaded(PowerData powerData)
    {
        if (powerData.shipUnitController != this.shipUnitController)
            return;
        if (!powerData.GetFromPowerColors().HasColor(PowerColor.Blue))
            return;
        this.CreatePower(PowerColor.White);
        this.SkillTextFlow();
    }
    /// <summary>
    /// Preview mirror using CreatePowerPreview.
    /// </summary>
    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != this.shipUnitController)
            return;
        if (!powerData.GetFromPowerColors().HasColor(PowerColor.Blue))
            return;
        this.CreatePowerPreview(PowerColor.White);
    }
}

///满槽临时
public class Skill_LoadFullOncePower : ShipUnitSkill, ILoadFull
{
    /// <summary>
    /// When the unit's slots fill, it loads args[0] of extra power and raises the last slot's
    /// rarity by one. The base-class once flag gates this: nothing happens while once.Value is
    /// false. Indexing with Count - 1 needs at least one slot.
    /// </summary>
    public void OnLoadFull()
    {
        if (!once.Value)
            return;
        this.shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]), false);

        // Example: with 3 slots and the last one at rare 1, index 2 is taken and SetRare(2) is
        // called.
        ShipUnitSlot slot = this.shipUnitController.unitSlots[this.shipUnitController.unitSlots.Count - 1];
        slot.SetRare(slot.rare + 1);
        this.SkillTextFlow();
    }
    /// <summary>
    /// Reads oncePreview instead of once. SetRarePreview is given the live rare plus one, so the
    /// preview always starts from the current live rarity.
    /// </summary>
    public void OnLoadFullPreview()
    {
        if (!oncePreview.Value)
            return;
        this.shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
        ShipUnitSlot slot = this.shipUnitController.unitSlots[this.shipUnitController.unitSlots.Count - 1];
        slot.SetRarePreview(slot.rare + 1);
    }
}

///失去改变
public class Skill_LoadLoseAddedButNine : ShipUnitSkill, ILoadPower, IPowerLoaded
{
    /// <summary>
    /// Rewrites any power about to be loaded into this unit to args[1], whatever its original
    /// value. With args[1] = 5, a 3 is loaded as 5.
    /// </summary>
    public void OnLoadPower(PowerData powerData)
    {
        if (powerData.shipUnitController != this.shipUnitController)
            return;
        powerData.power = args[1];
    }
    /// <summary>
    /// Also overwrites powerData.power directly, like the live hook.
    /// </summary>
    public void OnLoadPowerPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != this.shipUnitController)
            return;
        powerData.power = args[1];
    }
    /// <summary>
    /// Each completed load on this unit then costs it args[0] of added power, passed as a negative
    /// PowerAdded value. With args[0] = 1 it loads -1.
    /// </summary>
    public void OnPowerLoaded(PowerData powerData)
    {
        if (powerData.shipUnitController != this.shipUnitController)
            return;
        this.shipUnitController.LoadPower(new PowerData(PowerDataType.PowerAdded, -args[0]), false);
        this.SkillTextFlow();
    }

    /// <summary>
    /// Preview mirror, loading the same negative added power through LoadPowerPreview.
    /// </summary>
    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != this.shipUnitController)
            return;
        this.shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerAdded, -args[0]));
    }
}

///相同传递
public class Skill_LoadNoneHandFailLoadSame : ShipUnitSkill, IRangeEffectUnit
{
    /// <summary>
    /// Listens for energy that overflowed a unit's slots, in both live and preview form. Because
    /// these are global events, the handlers filter by side and unit type themselves.
    /// </summary>
    public override void InitBattleSkill()
    {
        base.InitBattleSkill();
        Singleton<EventCenter>.Instance().AddEventListener<
            EnergyData,
            ShipUnitController>(EventName.energyLoadSlotOver, this.InfoOver);
        Singleton<EventCenter>.Instance().AddEventListener<
            EnergyData,
            ShipUnitController>(EventName.energyLoadSlotOverPreview, this.InfoOverPreview);
    }
    /// <summary>
    /// Unsubscribes the same two handlers, so they stop firing once the skill is removed.
    /// </summary>
    protected override void RemoveBattleSkill()
    {
        base.RemoveBattleSkill();
        Singleton<EventCenter>.Instance().RemoveEventListener<
            EnergyData,
            ShipUnitController>(EventName.energyLoadSlotOver, this.InfoOver);
        Singleton<EventCenter>.Instance().RemoveEventListener<
            EnergyData,
            ShipUnitController>(EventName.energyLoadSlotOverPreview, this.InfoOverPreview);
    }
    /// <summary>
    /// Reacts to energy that failed to load into another same-side unit of a different type. It
    /// only fires when that energy did not come from a power (powerController is null) and loadSucc
    /// is false. In that case this unit loads the same amount and colours into itself.
    /// </summary>
    private void InfoOver(EnergyData energyData, ShipUnitController target)
    {
        if (!this.IsSameFlag(target))
            return;
        if (energyData.powerController != null)
            return;
        if (target.unitData.id == this.shipUnitController.unitData.id)
            return;
        if (energyData.energyDataLoadInfo.loadSucc)
            return;
        // Builds a new EnergyData from the failed energy's power and a PowerColors made from its
        // colours, instead of passing the event's object on.
        this.shipUnitController.LoadEnergy(new EnergyData(energyData.power, new PowerColors(energyData.powerColors)), null, true);
        this.SkillTextFlow();
    }

    /// <summary>
    /// Preview mirror of InfoOver with the same four checks, using LoadEnergyPreview.
    /// </summary>
    private void InfoOverPreview(EnergyData energyData, ShipUnitController target)
    {
        if (!this.IsSameFlag(target))
            return;
        if (energyData.powerController != null)
            return;
        if (target.unitData.id == this.shipUnitController.unitData.id)
            return;
        if (energyData.energyDataLoadInfo.loadSucc)
            return;
        this.shipUnitController.LoadEnergyPreview(new EnergyData(energyData.power, new PowerColors(energyData.powerColors)), null);
    }
    /// <summary>
    /// Reports every unit on the ship whose unitData.id differs from this unit's, matching the id
    /// filter in InfoOver.
    /// </summary>
    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        foreach (ShipUnitController unit in this.GetShipUnits())
        {
            if (unit.unitData.id != this.shipUnitController.unitData.id)
                action(unit);
        }
    }
}

///炮塔充能
public class Skill_LoadNoneHandSelfAdd : ShipUnitSkill, IPowerLoaded, IRangeEffectUnit
{
    /// <summary>
    /// Runs whenever a same-side cannon loads power whose source has no powerController, and gives
    /// this unit args[0] extra power. There is no self check, so a load into this unit counts when
    /// it is itself tagged Cannon.
    /// </summary>
    public void OnPowerLoaded(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
            return;
        if (powerData.from.powerController != null)
            return;
        // Uses an exact != comparison, not HasFlag, so a tag that combines Cannon with other flags
        // does not match.
        if (powerData.shipUnitController.shipUnitTag != ShipUnitTag.Cannon)
            return;
        this.shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]), false);
        this.SkillTextFlow();
    }
    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
            return;
        if (powerData.from.powerController != null)
            return;
        if (powerData.shipUnitController.shipUnitTag != ShipUnitTag.Cannon)
            return;
        // Preview mirror; same three checks before LoadPowerPreview.
        this.shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
    }

    /// <summary>
    /// Reports all cannons from GetShipCannons, the same group that can trigger OnPowerLoaded.
    /// </summary>
    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        foreach (ShipUnitController unit in GetShipCannons())
        {
            action(unit);
        }
    }
}

///充能槽
public class Skill_LoadPowerSlotNum : ShipUnitSkill, IPowerLoaded
{
    /// <summary>
    /// After this unit loads power, it gains extra power equal to its current slot count, so 4
    /// slots give +4. With no slots nothing is loaded and no text shows.
    /// </summary>
    public void OnPowerLoaded(PowerData powerData)
    {
        if (powerData.shipUnitController != this.shipUnitController)
            return;
        int v = this.shipUnitController.unitSlots.Count;
        if (v > 0)
        {
            this.shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, v), false);
            this.SkillTextFlow();
        }
    }
    /// <summary>
    /// Preview mirror, reading the same live slot count.
    /// </summary>
    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != this.shipUnitController)
            return;
        int v = this.shipUnitController.unitSlots.Count;
        if (v > 0)
        {
            this.shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, v));
        }
    }
}

//末地炮台
public class Skill_LoadSameSelfAddPower : ShipUnitSkill, IPowerLoadedAfter, IRangeEffectSelfUnit
{
    /// <summary>
    /// Hooks the ship-unit and cannon queries and the direction, column and row selections. For
    /// this unit's side, each handler moves this unit to the front of the result list, changing
    /// that list in place.
    /// </summary>
    public override void InitBattleSkill()
    {
        base.InitBattleSkill();
        Singleton<EventCenter>.Instance().AddEventListener<List<ShipUnitController>, bool>(EventName.getShipUnits, Get);
        Singleton<EventCenter>.Instance().AddEventListener<List<ShipUnitController>, bool>(EventName.getShipCannons, Get);
        Singleton<EventCenter>.Instance().AddEventListener<
            List<ShipUnitController>,
            ShipUnitTag,
            ShipUnitController,
            Vector2Int[]>(EventName.selectDirUnits, GetDir);
        Singleton<EventCenter>.Instance().AddEventListener<List<ShipUnitController>, ShipUnitTag, BattleSkill, int>(EventName.selectColUnits, GetColLine);
        Singleton<EventCenter>.Instance().AddEventListener<List<ShipUnitController>, ShipUnitTag, BattleSkill, int>(EventName.selectLineUnits, GetColLine);

    }
    protected override void RemoveBattleSkill()
    {
        base.RemoveBattleSkill();
        Singleton<EventCenter>.Instance().RemoveEventListener<List<ShipUnitController>, bool>(EventName.getShipUnits, Get);
        Singleton<EventCenter>.Instance().RemoveEventListener<List<ShipUnitController>, bool>(EventName.getShipCannons, Get);
        Singleton<EventCenter>.Instance().RemoveEventListener<
            List<ShipUnitController>,
            ShipUnitTag,
            ShipUnitController,
            Vector2Int[]>(EventName.selectDirUnits, GetDir);
        Singleton<EventCenter>.Instance().RemoveEventListener<List<ShipUnitController>, ShipUnitTag, BattleSkill, int>(EventName.selectColUnits, GetColLine);
        Singleton<EventCenter>.Instance().RemoveEventListener<List<ShipUnitController>, ShipUnitTag, BattleSkill, int>(EventName.selectLineUnits, GetColLine);
    }
    /// <summary>
    /// Handles getShipUnits and getShipCannons. When the query is for this skill's side and the
    /// list already holds this unit, the unit is moved to index 0; it is never added when absent.
    /// Example: [A, B, self] becomes [self, A, B].
    /// </summary>
    private void Get(List<ShipUnitController> list, bool player)
    {
        if (player != this.isPlayer)
            return;
        if (!list.Contains(this.shipUnitController))
            return;
        list.Remove(this.shipUnitController);
        list.Insert(0, this.shipUnitController);
    }

    /// <summary>
    /// Same reordering for direction selections, taking the side from the target unit's ship flag;
    /// tag and dirs are not read.
    /// </summary>
    private void GetDir(List<ShipUnitController> list, ShipUnitTag tag, ShipUnitController target, Vector2Int[] dirs)
    {
        if (target.shipController.playerflag != this.isPlayer)
            return;
        if (!list.Contains(this.shipUnitController))
            return;
        list.Remove(this.shipUnitController);
        list.Insert(0, this.shipUnitController);
    }

    /// <summary>
    /// Same reordering for column and row selections, taking the side from the selecting skill.
    /// </summary>
    private void GetColLine(List<ShipUnitController> list, ShipUnitTag tag, BattleSkill b, int n)
    {
        if (b.isPlayer != this.isPlayer)
            return;
        if (!list.Contains(this.shipUnitController))
            return;
        list.Remove(this.shipUnitController);
        list.Insert(0, this.shipUnitController);
    }

    /// <summary>
    /// Runs when another same-side unit finishes loading power of value p. This unit gains args[0]
    /// extra power once for each match of p it holds: a slot's powerData and each non-null
    /// emptyDatas entry are counted separately. Example: one slot holding 3 plus one emptyDatas
    /// entry of 3, after a 3 is loaded elsewhere, gives two gains. SkillTextFlow runs once if
    /// anything matched.
    /// </summary>
    public void OnPowerLoadedAfter(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
            return;
        if (powerData.shipUnitController == this.shipUnitController)
            return;
        bool flag = false;
        foreach (ShipUnitSlot slot in this.shipUnitController.unitSlots)
        {
            if (slot.powerData != null && slot.powerData.power == powerData.power)
            {
                this.shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]), false);
                flag = true;
            }
            if (slot.emptyDatas.Count > 0)
            {
                foreach (PowerData data in slot.emptyDatas)
                {
                    if (data != null && data.power == powerData.power)
                    {
                        this.shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]), false);
                        flag = true;
                    }
                }
            }
        }
        if (flag)
            this.SkillTextFlow();
    }

    /// <summary>
    /// Also counts preview state. A slot's powerDataPreview is checked only when its live powerData
    /// does not match. Entries in emptyDatas and emptyDatasPreview are each counted in full.
    /// </summary>
    public void OnPowerLoadedAfterPreview(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
            return;
        if (powerData.shipUnitController == this.shipUnitController)
            return;
        foreach (ShipUnitSlot slot in this.shipUnitController.unitSlots)
        {
            if (slot.powerData != null && slot.powerData.power == powerData.power)
            {
                this.shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
            }
            else if (slot.powerDataPreview != null && slot.powerDataPreview.power == powerData.power)
            {
                this.shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
            }
            if (slot.emptyDatas.Count > 0)
            {
                foreach (PowerData data in slot.emptyDatas)
                {
                    if (data != null && data.power == powerData.power)
                    {
                        this.shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
                    }
                }
            }
            if (slot.emptyDatasPreview.Count > 0)
            {
                foreach (PowerData data in slot.emptyDatasPreview)
                {
                    if (data != null && data.power == powerData.power)
                    {
                        this.shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
                    }
                }
            }
        }
    }
    /// <summary>
    /// Reports every unit on the ship other than this one.
    /// </summary>
    public void OnRangeEffectSelfUnit(System.Action<ShipUnitController> action)
    {
        foreach (ShipUnitController unit in this.GetShipUnits())
        {
            if (unit != this.shipUnitController)
                action(unit);
        }
    }
}

///满口加一
public class Skill_LoadWhiteExtra : ShipUnitSkill, IPowerLoaded
{
    public void OnPowerLoaded(PowerData powerData)
    {
        if (powerData.shipUnitController != this.shipUnitController)
            return;
        if (powerData.GetFromPowerColors().HasColor(PowerColor.White))
        {
            this.shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]), false);
            this.SkillTextFlow();
        }
    }
    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != this.shipUnitController)
            return;
        if (powerData.GetFromPowerColors().HasColor(PowerColor.White))
        {
            this.shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
        }
    }
}

///孤零零
public class Skill_LonelyCannon : ShipUnitSkill, IUpdater, IAuraBuffSource
{
    /// <summary>
    /// Shown while some other live cannon holds power; loaded once at controller init.
    /// </summary>
    private Sprite normalSprite;
    /// <summary>
    /// Shown while no other live cannon holds power and this skill is a Buff_PowerRate source.
    /// </summary>
    private Sprite activeSprite;

    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        this.normalSprite = Singleton<ResourcesManager>.Instance().Load<Sprite>("Sprites/Units/cannon_solo_star_inactive");
        this.activeSprite = Singleton<ResourcesManager>.Instance().Load<Sprite>("Sprites/Units/cannon_solo_star");
    }
    /// <summary>
    /// Scans the other live cannons, meaning those that are not destroyed or destroying and have a
    /// different unitData.id. If any slot on one of them holds power or has emptyDatas entries,
    /// this skill's Buff_PowerRate source is dropped and the normal sprite is shown. Otherwise the
    /// active sprite is set and the source is added. This runs every update, so AddSource is called
    /// again on each update while no other cannon is loaded.
    /// </summary>
    private void Check()
    {
        bool check = false;
        foreach (ShipUnitController cannon in this.GetShipCannons())
        {
            if (cannon.unitData.id != this.shipUnitController.unitData.id && !cannon.destroyed && !cannon.destroying)
            {
                cannon.UnitsSlotFunc(slot =>
                {
                    if (slot.powerData != null || slot.emptyDatas.Count > 0)
                    {
                        Buff_PowerRate addBuff = this.shipUnitController.GetBuff<Buff_PowerRate>();
                        if (addBuff != null)
                            addBuff.RemoveSource(this);
                        check = true;
                        this.ChangeSprite(this.normalSprite, 0);
                    }
                });
                // check is set inside the lambda and read only after UnitsSlotFunc has visited
                // that cannon's slots. Returning here skips the active branch below.
                if (check)
                    return;
            }
        }
        this.ChangeSprite(this.activeSprite, 0);
        this.shipUnitController.AddBuff<Buff_PowerRate>().AddSource(this);
    }

    /// <summary>
    /// Preview version of Check. It also treats powerDataPreview and emptyDatasPreview entries as
    /// occupied slots, and it only adds or removes preview sources, leaving the sprites unchanged.
    /// </summary>
    private void CheckPreview()
    {
        bool check = false;
        foreach (ShipUnitController cannon in this.GetShipCannons())
        {
            if (cannon.unitData.id != this.shipUnitController.unitData.id && !cannon.destroyed && !cannon.destroying)
            {
                cannon.UnitsSlotFunc(slot =>
                {
                    if (slot.powerData != null || slot.powerDataPreview != null || slot.emptyDatas.Count > 0 || slot.emptyDatasPreview.Count > 0)
                    {
                        Buff_PowerRate removeBuff = this.shipUnitController.GetBuff<Buff_PowerRate>();
                        if (removeBuff != null)
                            removeBuff.RemoveSourcePreview(this);
                        check = true;
                    }
                });
                if (check)
                    return;
            }
        }
        this.shipUnitController.AddBuffPreview<Buff_PowerRate>().AddSourcePreview(this);
    }

    /// <summary>
    /// Does nothing outside an active battle, after the battle is over, or during the BattleEnd and
    /// TurnCaculate phases. In live mode it drops the source once the unit is destroying, otherwise
    /// it runs Check. In preview mode it drops the preview source when the unit is queued in
    /// shipUnitControllersRemove, otherwise it runs CheckPreview.
    /// </summary>
    public void OnUpdater()
    {
        BattleManager battleManager = Singleton<BattleManager>.Instance();
        if (battleManager.battleOver || !battleManager.inBattle)
            return;
        if (battleManager.turnStatus == TurnStatus.BattleEnd || battleManager.turnStatus == TurnStatus.TurnCaculate)
            return;
        if (!Singleton<PreviewManager>.Instance().isPreviewing)
        {
            if (this.shipUnitController.destroying)
            {
                RemoveAllBuffs();
                return;
            }
            this.Check();
        }
        else
        {
            if (this.shipController.shipUnitControllersRemove.Contains(this.shipUnitController))
            {
                this.RemoveAllBuffsPreview();
                return;
            }
            this.CheckPreview();
        }
    }
    /// <summary>
    /// Detaches this skill as a Buff_PowerRate source when the unit has the buff, and does nothing
    /// otherwise.
    /// </summary>
    public void RemoveAllBuffs()
    {
        Buff_PowerRate removeBuff = this.shipUnitController.GetBuff<Buff_PowerRate>();
        if (removeBuff != null)
        {
            removeBuff.RemoveSource(this);
        }
    }
    /// <summary>
    /// Preview counterpart, using RemoveSourcePreview.
    /// </summary>
    public void RemoveAllBuffsPreview()
    {
        Buff_PowerRate removeBuff = this.shipUnitController.GetBuff<Buff_PowerRate>();
        if (removeBuff != null)
        {
            removeBuff.RemoveSourcePreview(this);
        }
    }
}

///死灭尾杀
public class Skill_LoseDoubleAddedPlayer : ShipUnitSkill, ILose, IPowerLoaded, IPlayerTurnInit
{
    /// <summary>
    /// Fires on ILose only if this unit loaded power since the current player turn began, so
    /// num.Value is not 0. The unit then gains added power equal to its current added-power total:
    /// a total of 4 loads another 4, while a total of 0 or less loads nothing.
    /// </summary>
    public void OnLose(DamageMaker damageMaker)
    {
        if (this.num.Value == 0)
            return;
        int v = this.shipUnitController.GetUnitPowerAddedTotal();
        if (v > 0)
        {
            this.shipUnitController.LoadPower(new PowerData(PowerDataType.PowerAdded, v), false);
            this.SkillTextFlow();
        }
    }
    /// <summary>
    /// Clears the load flag at each player-turn start, so only loads made after that can arm
    /// OnLose.
    /// </summary>
    public void OnPlayerTurnInit()
    {
        num.Value = 0;
    }
    /// <summary>
    /// Any load into this unit arms OnLose by setting num to 1; repeated loads keep it at 1.
    /// </summary>
    public void OnPowerLoaded(PowerData powerData)
    {
        if (powerData.shipUnitController == this.shipUnitController)
            num.Value = 1;
    }
    /// <summary>
    /// Leaves num untouched, so previewed loads never arm OnLose.
    /// </summary>
    public void OnPowerLoadedPreview(PowerData powerData)
    {
    }
}

///动力过载
public class Skill_LoseNextDouble : ShipUnitSkill, IPlayerTurnInit, IPowerLoaded
{
    /// <summary>
    /// Visual part found on the unit's model; it stays null when the model lacks it, and each use
    /// checks for that.
    /// </summary>
    private GameObject effect;
    /// <summary>
    /// Looks the part up after the controller is set up and hides it until the first load.
    /// </summary>
    public override void InitControllerAfter()
    {
        base.InitControllerAfter();
        effect = FindModPartByName("MovingLightByValue_LoseCircuit");
        if (effect != null)
        {
            effect.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// At each player-turn start, hides the effect once GetBuff no longer finds a Buff_PowerRate.
    /// </summary>
    public void OnPlayerTurnInit()
    {
        if (this.GetBuff<Buff_PowerRate>() == null && effect != null)
        {
            effect.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Each own load adds a public source to Buff_PowerRate and shows the effect.
    /// </summary>
    public void OnPowerLoaded(PowerData powerData)
    {
        if (powerData.shipUnitController != this.shipUnitController)
            return;
        this.AddBuff<Buff_PowerRate>().AddSourcePublic();
        SkillTextFlow();
        if (effect != null)
        {
            effect.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Preview adds a public preview source only; the effect visibility is not changed.
    /// </summary>
    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != this.shipUnitController)
            return;
        this.AddBuffPreview<Buff_PowerRate>().AddSourcePublicPreview();
    }
}

///护盾转速
public class Skill_LoseShieldPowerUp : ShipUnitSkill, IShieldDamaged
{
    /// <summary>
    /// Each nonzero shield damage on a ship of this unit's side gives this unit args[0] added
    /// power; hits of value 0 do nothing. The power is still loaded when the turn status is
    /// BattleEnd, but no skill text is shown then.
    /// </summary>
    public void OnShieldDamaged(ShipData shipData, int value)
    {
        if (value != 0)
        {
            if (this.IsSameFlag(shipData))
            {
                this.shipUnitController.LoadPower(new PowerData(PowerDataType.PowerAdded, args[0]), false);
                if (Singleton<BattleManager>.Instance().turnStatus != TurnStatus.BattleEnd)
                    this.SkillTextFlow();
            }
        }
    }
    public void OnShieldDamagedPreview(ShipData shipData, int value)
    {
        if (value != 0)
        {
            if (this.IsSameFlag(shipData))
            {
                this.shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerAdded, args[0]));
            }
        }
    }
}

///读书
public class Skill_Luxun : ShipUnitSkill, IPowerLoading
{
    /// <summary>
    /// During loading into this unit, a new power is created only when the hand holds exactly one
    /// power and that power is the very object this load came from. The test compares references
    /// with powerData.from. With two powers in hand, nothing happens.
    /// </summary>
    public void OnPowerLoading(PowerData powerData)
    {
        if (powerData.shipUnitController != this.shipUnitController)
            return;
        if (Singleton<PowerManager>.Instance().GetHandPowersNum() == 1 &&
            ReferenceEquals(Singleton<PowerManager>.Instance().GetHandPowers()[0], powerData.from))
        {
            this.CreatePower();
            this.SkillTextFlow();
        }
    }
    public void OnPowerLoadingPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != this.shipUnitController)
            return;
        // Maps powerData.from to its preview object through GetPreviewByEnergyData, so the
        // reference check runs against the preview hand. The count still comes from the live
        // GetHandPowersNum.
        if (Singleton<PowerManager>.Instance().GetHandPowersNum() == 1 &&
            ReferenceEquals(Singleton<PowerManager>.Instance().GetHandPowersPreview()[0],
            Singleton<PowerManager>.Instance().GetPreviewByEnergyData(powerData.from)))
        {
            this.CreatePowerPreview();
        }
    }
}

///抛出动力
public class Skill_MovePowerCannon : ShipUnitSkill, IMove
{
    /// <summary>
    /// When this unit's own ship moves, loads args[0] white energy into this unit; moves of other
    /// ships and the y value are ignored.
    /// </summary>
    public void OnMove(ShipController shipController, int y)
    {
        if (shipController != this.shipController)
            return;
        this.shipUnitController.LoadEnergy(new EnergyData(args[0],
                            PowerColor.White), null, true);
        this.SkillTextFlow();
    }

    /// <summary>
    /// Preview mirror using LoadEnergyPreview with the same white energy.
    /// </summary>
    public void OnMovePreview(ShipController shipController, int y)
    {
        if (shipController != this.shipController)
            return;
        this.shipUnitController.LoadEnergyPreview(new EnergyData(args[0],
                            PowerColor.White), null);
    }
}
