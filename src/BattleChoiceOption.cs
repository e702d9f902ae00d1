/*
 * Base class for one battle choice. Init stores the table row and its Args and grabs the current
 * player and enemy ships. OnOptionInit builds the display text through InitDes, CheckOption
 * records whether the option can be chosen, and Do applies it; subclasses override these, along
 * with Check and CheckOptionReplace. The grid helpers scan those ships for units, cannons,
 * supports, empty cells or one row of units. The row helpers also broadcast selectLineUnits with
 * the list they built.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 选项，有固定格式的选项，如a:2 b:2
/// </summary>
public class BattleChoiceOption
{
    public int id;
    /// <summary>
    /// BattleChoice使用数值
    /// </summary>
    public int[] args;

    /// <summary>
    /// title and des are filled by InitDes from translated table text; des is then edited in place
    /// by the Replayce helpers.
    /// </summary>
    public string title;
    public string des;
    /// <summary>
    /// 选项的价值判断
    /// </summary>
    public int weight = 100;
    /// <summary>
    /// 选项能否选中的检查结果
    /// </summary>
    public bool check = true;
    public BattleChoiceGroup group;
    protected ShipController player;
    protected ShipController enemy;
    /// <summary>
    /// The row handed to Init; InitDes reads its Title and Des keys, so InitDes cannot run before
    /// Init.
    /// </summary>
    private Tool.Database.DataBattleChoiceOption data;

    /// <summary>
    /// Dummy skill sent with selectLineUnits. It is created on first use and reused, and its
    /// isPlayer flag is set again on every call because player and enemy helpers share it.
    /// </summary>
    private BattleSkill fake;

    /// <summary>
    /// Must run before the grid helpers or InitDes: it supplies the row, args, group and ship
    /// references they read. Calling SetPlayerAndEnemyTarget here also empties items.
    /// </summary>
    public virtual void Init(BattleChoiceGroup group, Tool.Database.DataBattleChoiceOption data)
    {
        this.data = data;
        args = data.Args;
        this.group = group;
        SetPlayerAndEnemyTarget();
    }



    /// <summary>
    /// 有时候跨关，就需要重新获取船
    /// </summary>
    public virtual void SetPlayerAndEnemyTarget()
    {
        // Clearing here means item info recorded with SignItemInfo is dropped whenever the ships
        // are fetched again.
        items.Clear();
        player = Singleton<BattleManager>.Instance().playerShip;
        enemy = Singleton<BattleManager>.Instance().enemyShip;

    }

    /// <summary>
    /// 初始化选项的title和des
    /// </summary>
    public void InitDes()
    {
        // string.Format takes object arguments, so each int is boxed. With args {2, 3}, a
        // translated text "gain {0}, lose {1}" becomes "gain 2, lose 3".
        object[] objs = Array.ConvertAll(args, item => (object)item);
        // A failure, such as a {2} placeholder when only two args exist, is logged with the option
        // id and rethrown, so the caller still sees it.
        try
        {
            title = Lean.Localization.LeanLocalization.GetTranslationText(data.Title);
            des = string.Format(Lean.Localization.LeanLocalization.GetTranslationText(data.Des), objs);
            des = RareColor.ReplayceNumColor(des,RareColor.treasureNumColor);
        }
        catch (Exception)
        {
            Debug.LogError("BOC :" + id);
            throw;
        }
    }

    public virtual void AddListener()
    {
        // Subscriptions must be balanced by RemoveListener. OnBattleClear does that, so by default
        // the option hears only the next battleClear.
        Singleton<EventCenter>.Instance().AddEventListener(EventName.battleClear, OnBattleClear);

    }

    public virtual void RemoveListener()
    {
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.battleClear, OnBattleClear);

    }

    /// <summary>
    /// An override that skips this base call leaves the option subscribed to battleClear.
    /// </summary>
    public virtual void OnBattleClear()
    {
        RemoveListener();
    }

    /// <summary>
    /// 调用，减去严重不符合条件的
    /// </summary>
    public void CheckOption()
    {
        // Stores the overridable Check result in check so later code can read the flag without
        // calling Check again; the base Check always passes.
        if (!Check())
        {
            check = false;
        }
        else
        {
            check = true;
        }
    }


    /// <summary>
    /// 在BattleChoiceOption的时候弹出，初始化数据，如拿走一个船格子等
    /// </summary>    
    public virtual void OnOptionInit()
    {
        // The Replayce helpers below edit des, so they need this, or InitDes, to have run first.
        InitDes();
    }

    /// <summary>
    /// 在这个轮次，选项有无被替换的可能
    /// </summary>
    /// <param name="valuedOptions">选项大池子可选选项</param>
    /// <returns>替不替换</returns>
    public virtual bool CheckOptionReplace(ref List<BattleChoiceOption> valuedOptions)
    {
        // Base options are never replaced. valuedOptions is passed by ref, so an override can
        // alter the caller's pool or swap in another list.
        return false;
    }

    public List<Item> items = new List<Item>();

    /// <summary>
    /// 物品信息
    /// </summary>
    protected void SignItemInfo(Item item)
    {
        items.Add(item);
    }


    /// <summary>
    /// 选项能否选中
    /// </summary>
    public virtual bool Check()
    {
        return true;
    }


    /// <summary>
    /// 按下后结算
    /// </summary>
    public virtual void Do()
    {

    }



    /// <summary>
    /// 格式化文本，替换文本
    /// </summary>
    /// <param name="index">文本中的{x}</param>
    /// <param name="content">替换为的内容</param>
    /// <returns></returns>
    protected bool ReplayceIndex(int index, string content)
    {
        // Markers use square brackets, such as [1], so they pass through string.Format in InitDes
        // untouched and are filled here later. Every occurrence is replaced; false means the
        // marker was absent and des is unchanged.
        if (des.Contains("[" + index.ToString() + "]"))
        {
            des = des.Replace("[" + index.ToString() + "]", content);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Same as above, but content is wrapped by RareColor.GetColorForm with the color's RGB hex;
    /// the alpha channel is dropped by ToHtmlStringRGB.
    /// </summary>
    protected bool ReplayceIndex(int index, string content, Color color)
    {
        if (des.Contains("[" + index.ToString() + "]"))
        {
            string result = RareColor.GetColorForm(ColorUtility.ToHtmlStringRGB(color), content);
            des = des.Replace("[" + index.ToString() + "]", result);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Matches any literal substring instead of a numbered marker; Replayce("X", "5") turns every X
    /// in des into 5.
    /// </summary>
    protected bool Replayce(string ori, string content)
    {
        if (des.Contains(ori))
        {
            des = des.Replace(ori, content);
            return true;
        }
        return false;
    }
    protected bool Replayce(string ori, string content, Color color)
    {
        if (des.Contains(ori))
        {
            string result = RareColor.GetColorForm(ColorUtility.ToHtmlStringRGB(color), content);
            des = des.Replace(ori, result);
            return true;
        }
        return false;
    }
    #region 通用工具

    /// <summary>
    /// 获得玩家船只单元
    /// </summary>
    /// <returns></returns>
    public List<ShipUnitController> GetPlayerShipUnits()
    {
        // Visits each grid cell and keeps the unit standing on it; cells with no unit are skipped.
        List<ShipUnitController> shipUnits = new List<ShipUnitController>();
        //取整艘船可用的coor
        player.shipData.grid.TraversalGridContent((shipCell) =>
        {
            if (shipCell.shipUnitController != null)
            {
                shipUnits.Add(shipCell.shipUnitController);
            }
        });
        return shipUnits;
    }
    /// <summary>
    /// 获得玩家船只炮
    /// </summary>
    /// <returns></returns>
    public List<ShipUnitController> GetPlayerShipCannons()
    {
        List<ShipUnitController> shipUnits = new List<ShipUnitController>();
        //取整艘船可用的coor
        player.shipData.grid.TraversalGridContent((shipCell) =>
        {
            // Same scan, keeping only units tagged Cannon; the support helper below filters on
            // Support instead.
            if (shipCell.shipUnitController != null&& shipCell.shipUnitController.shipUnitTag==ShipUnitTag.Cannon)
            {
                shipUnits.Add(shipCell.shipUnitController);
            }
        });
        return shipUnits;
    }
    /// <summary>
    /// 获得玩家船只辅助支援
    /// </summary>
    /// <returns></returns>
    public List<ShipUnitController> GetPlayerShipSupports()
    {
        List<ShipUnitController> shipUnits = new List<ShipUnitController>();
        //取整艘船可用的coor
        player.shipData.grid.TraversalGridContent((shipCell) =>
        {
            if (shipCell.shipUnitController != null && shipCell.shipUnitController.shipUnitTag == ShipUnitTag.Support)
            {
                shipUnits.Add(shipCell.shipUnitController);
            }
        });
        return shipUnits;
    }
    /// <summary>
    /// 获得敌人船只单元
    /// </summary>
    /// <returns></returns>
    public List<ShipUnitController> GetEnemyShipUnits()
    {
        // Enemy counterparts of the player helpers. They read the enemy reference from the last
        // SetPlayerAndEnemyTarget call.
        List<ShipUnitController> shipUnits = new List<ShipUnitController>();
        //取整艘船可用的coor
        enemy.shipData.grid.TraversalGridContent((shipCell) =>
        {
            if (shipCell.shipUnitController != null)
            {
                shipUnits.Add(shipCell.shipUnitController);
            }
        });
        return shipUnits;
    }
    /// <summary>
    /// 获得敌人船只炮
    /// </summary>
    /// <returns></returns>
    public List<ShipUnitController> GetEnemyShipCannons()
    {
        List<ShipUnitController> shipUnits = new List<ShipUnitController>();
        //取整艘船可用的coor
        enemy.shipData.grid.TraversalGridContent((shipCell) =>
        {
            if (shipCell.shipUnitController != null && shipCell.shipUnitController.shipUnitTag == ShipUnitTag.Cannon)
            {
                shipUnits.Add(shipCell.shipUnitController);
            }
        });
        return shipUnits;
    }
    /// <summary>
    /// 获得敌人船只辅助支援
    /// </summary>
    /// <returns></returns>
    public List<ShipUnitController> GetEnemyShipSupports()
    {
        List<ShipUnitController> shipUnits = new List<ShipUnitController>();
        //取整艘船可用的coor
        enemy.shipData.grid.TraversalGridContent((shipCell) =>
        {
            if (shipCell.shipUnitController != null && shipCell.shipUnitController.shipUnitTag == ShipUnitTag.Support)
            {
                shipUnits.Add(shipCell.shipUnitController);
            }
        });
        return shipUnits;
    }
    /// <summary>
    /// 获得玩家船只空格
    /// </summary>
    /// <returns></returns>
    public List<ShipCell> GetPlayerEmptyShipCells()
    {
        List<ShipCell> shipCells = new List<ShipCell>();
        //取整艘船可用的coor
        player.shipData.grid.TraversalGridContent((shipCell) =>
        {
            // Empty means a cell that is in use and holds no unit; cells marked None are left
            // out.
            if (shipCell.shipCellStatus != ShipCellStatus.None&& shipCell.shipUnitController == null)
            {
                shipCells.Add(shipCell);
            }
        });
        return shipCells;
    }
    /// <summary>
    /// 获得敌人船只空格
    /// </summary>
    /// <returns></returns>
    public List<ShipCell> GetEnemyEmptyShipCells()
    {
        // Uses the same rule as the player version: a cell counts only if its status is not None
        // and it holds no unit.
        List<ShipCell> shipCells = new List<ShipCell>();
        //取整艘船可用的coor
        enemy.shipData.grid.TraversalGridContent((shipCell) =>
        {
            if (shipCell.shipCellStatus != ShipCellStatus.None && shipCell.shipUnitController == null)
            {
                shipCells.Add(shipCell);
            }
        });
        return shipCells;
    }


    /// <summary>
    /// 获得敌人某条线上的单元
    /// </summary>
    /// <returns></returns>
    public List<ShipUnitController> GetEnemyLineUnits(int y)
    {
        List<ShipUnitController> shipUnits = new List<ShipUnitController>();
        //取整艘船可用的coor
        enemy.shipData.grid.TraversalGridContent((shipCell) =>
        {
            if (shipCell.shipUnitController != null)
            {
                // This keeps every unit on row y, and the event is sent with NoLimit.
                if (shipCell.shipUnitController.coor.y == y)
                {
                    shipUnits.Add(shipCell.shipUnitController);
                }
            }
        });

        // The dummy skill is created once. isPlayer false tells listeners that the listed units
        // belong to the enemy ship.
        if (fake==null)
        {
            fake= new BattleSkill();
        }
        fake.isPlayer = false;
        // Listeners receive the same list object that is returned, so units they add or remove
        // show up in the caller's result. The tag says which kinds were wanted, and y gives the
        // row.
        Singleton<EventCenter>.Instance().EventTrigger<List<ShipUnitController>,ShipUnitTag, BattleSkill, int>(EventName.selectLineUnits,shipUnits, ShipUnitTag.NoLimit, fake,y);
        return shipUnits;
    }

    /// <summary>
    /// 获得敌人某条线上的炮
    /// </summary>
    /// <returns></returns>
    public List<ShipUnitController> GetEnemyLineCannons(int y)
    {
        List<ShipUnitController> shipUnits = new List<ShipUnitController>();
        //取整艘船可用的coor
        enemy.shipData.grid.TraversalGridContent((shipCell) =>
        {
            if (shipCell.shipUnitController != null)
            {
                // This keeps only cannons on row y; the Cannon tag is also passed through the event.
                if (shipCell.shipUnitController.coor.y == y && shipCell.shipUnitController.shipUnitTag == ShipUnitTag.Cannon)
                {
                    shipUnits.Add(shipCell.shipUnitController);
                }
            }
        });

        if (fake == null)
        {
            fake = new BattleSkill();
        }
        fake.isPlayer = false;
        // Unlike the all-units variant, this sends the Cannon tag, matching the filter above.
        Singleton<EventCenter>.Instance().EventTrigger<List<ShipUnitController>, ShipUnitTag, BattleSkill, int>(EventName.selectLineUnits, shipUnits, ShipUnitTag.Cannon, fake, y);
        return shipUnits;
    }


    /// <summary>
    /// 获得玩家某条线上的单元
    /// </summary>
    /// <returns></returns>
    public List<ShipUnitController> GetPlayerLineUnits(int y)
    {
        List<ShipUnitController> shipUnits = new List<ShipUnitController>();
        //取整艘船可用的coor
        player.shipData.grid.TraversalGridContent((shipCell) =>
        {
            if (shipCell.shipUnitController != null)
            {
                if (shipCell.shipUnitController.coor.y == y)
                {
                    shipUnits.Add(shipCell.shipUnitController);
                }
            }
        });


        if (fake == null)
        {
            fake = new BattleSkill();
        }
        // Same broadcast as the enemy version, but marked as the player's ship and sent with
        // NoLimit.
        fake.isPlayer = true;
        Singleton<EventCenter>.Instance().EventTrigger<List<ShipUnitController>, ShipUnitTag, BattleSkill, int>(EventName.selectLineUnits, shipUnits, ShipUnitTag.NoLimit, fake, y);
        return shipUnits;
    }



    /// <summary>
    /// 启动当前选项所有单元炮弹类型范围作用
    /// </summary>
    public void RangeEffectOn()
    {
        // Only options implementing IRangeEffectUnit or IRangeEffectCell hand themselves to the
        // RangeEffectManager; any other option does nothing here.
        if (this is IRangeEffectUnit || this is IRangeEffectCell)
        {
            Singleton<RangeEffectManager>.Instance().SetRangeEffect(this);
        }
    }
    /// <summary>
    /// 通用取消
    /// </summary>
    public void RangeEffectOff()
    {
        if (this is IRangeEffectUnit || this is IRangeEffectCell)
        {
            // Clears whatever range effect the manager currently holds, not only one this option
            // set.
            Singleton<RangeEffectManager>.Instance().ClearRangeEffect();
        }
    }
    #endregion
}
