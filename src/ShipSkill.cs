/*
 * Base class for ship skills: it holds the integer args that subclasses read and binds the
 * controller before the battle skill starts. It offers empty banner panel, HP bar and event tag
 * hooks for subclasses to override.
 */
using System.Collections.Generic;
using UnityEngine;
public class ShipSkill : BattleSkill
{
    public List<int> args;
    public virtual void OnInitController(ShipController shipController)
    {
        // The controller is stored first so it is already set when InitBattleSkill runs.
        this.shipController = shipController;
        InitBattleSkill();
    }
    public virtual void AddListener()
    {
        InitNormalSkill();
    }
    public virtual void RemoveListener()
    {
        RemoveBattleSkill();
    }
    /// <summary>
    /// 飞船死亡时执行，移除事件监听
    /// </summary>
    public virtual void Remove()
    {
        RemoveListener();
        // Listeners are removed before the normal skill.
        RemoveNormalSkill();
    }
    public virtual void InitBannerPanel(BannerPanel panel)
    {
    }
    public virtual void InitHPBar(PlayerShipController shipController, HPBarPanel hpBarPanel)
    {
    }
    /// <summary>
    /// 事件筛选
    /// </summary>
    public virtual void FilterEventTags(ref List<int> tags)
    {
    }
}
