/*
 * Each time this unit is loaded with power, it covers one random opposing unit on the opposite
 * line with a mist effect. Effects are pooled in mists, and the VFX bool "Open" marks an entry as
 * in use. results maps each misted unit to its effect so the same unit is not picked twice.
 * OnTurnCaculate closes every mist and clears results. While any mist is open, a move by the other
 * side makes this unit yell. RemoveListener destroys the whole pool.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.VFX;
using Utils;

public class Skill_Mist : ShipUnitSkill,ITurnCaculate, IPowerLoaded, IRangeEffectUnit,IMove
{
    /// <summary>
    /// Pool of mist effects; an entry whose "Open" is false is free for reuse.
    /// </summary>
    public List<VisualEffect> mists = new List<VisualEffect>();

    /// <summary>
    /// Opposing units misted since the last OnTurnCaculate, each paired with its effect.
    /// </summary>
    public Dictionary<ShipUnitController, VisualEffect> results = new Dictionary<ShipUnitController, VisualEffect>();

    #region 逻辑
    public void OnTurnCaculate()
    {
        foreach (var item in mists)
        {
            // Closed rather than destroyed, so SetMist can reuse the entry next turn.
            item.SetBool("Open",false);
            item.transform.GetChild(0).gameObject.SetActive(false);
        }
        results.Clear();
    }

    /// <summary>
    /// 设置迷雾
    /// </summary>
    public VisualEffect SetMist(Vector3 pos)
    {
        VisualEffect mist=null;
        // The first closed effect is reused. A new one is loaded only when all are open, so the
        // pool grows to the most mists open at once.
        foreach (var item in mists)
        {
            if (!item.GetBool("Open"))
            {
                mist=item;
                break;
            }
        }
        if (mist == null)
        {
            mist = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.mist).GetComponentInChildren<VisualEffect>();
            mists.Add(mist);
        }
        mist.transform.position = pos;
        mist.SetBool("Open", true);
        mist.transform.GetChild(0).gameObject.SetActive(true);
        return mist;
    }

    #endregion

    #region 监听器
    public override void RemoveListener()
    {
        base.RemoveListener();
        ClearMist();
    }
    #endregion

    #region 其他
    public void ClearMist()
    {
        foreach (var item in mists)
        {
            if (item != null)
            {
                // The parent is destroyed because each effect was taken from the children of its
                // loaded prefab.
                Singleton<MonoManager>.Instance().Destroy(item.transform.parent.gameObject);
            }

        }
        mists.Clear();
    }

    #endregion

    public void OnPowerLoaded(PowerData powerData)
    {
        if(powerData.shipUnitController != shipUnitController)
        {
            return;
        }
        List<ShipUnitController> shipUnitControllers = GetOppositeShipUnitsByLine(OppositeShipY());
        // Candidates are the line's units that are not already misted; choose is null-checked
        // below.
        List<ShipUnitController> copy = new List<ShipUnitController>();
        foreach (var shipUnitController in shipUnitControllers)
        {
            if(!results.ContainsKey(shipUnitController))
                copy.Add(shipUnitController);
        }
        ShipUnitController choose = copy.GetRandom("key_" + GetType().Name);
        if (choose == null)
        {
            return;
        }
        else
        {
            results.Add(choose, SetMist(choose.transform.position));
            SkillTextFlow();
        }
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {

    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        // Does nothing outside battle.
        if (!Singleton<BattleManager>.Instance().inBattle)
            return;
        foreach (var shipUnit in GetOppositeShipUnitsByLine(OppositeShipY()))
        {
            action.Invoke(shipUnit);
        }
    }

    public void OnMove(ShipController shipController, int y)
    {
        // Moves by a ship with the same flag are ignored; only the other side's moves trigger the
        // yell.
        if (IsSameFlag(shipController))
        {
            return; 
        }
        foreach (var item in mists)
        {
            if (item.GetBool("Open"))
            {
                Yell(new string[] { "CustomYell/304_1", "CustomYell/304_2" });
                return;
            }
        }
    }

    public void OnMovePreview(ShipController shipController, int y)
    {
        
    }
}
