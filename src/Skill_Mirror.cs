/*
 * Deals args[0] damage to the opposing ship at the end of each turn's calculation, unless the
 * opposing ship has a unit with loaded slots at the mirrored column of the opposite line.
 * CheckMirror decides this for both the real resolution and the preview, and it also switches the
 * red and green parts to show the result. While canPreview is set, OnUpdater recomputes
 * damagePreview every update. Because damagePreview is registered in the opposing controller's
 * staticDamagePreviews, the predicted hit is included there. The same refresh places a mark at the
 * unit's position reflected across world x = 0.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Skill_Mirror : ShipUnitSkill,IUpdater, IEnemyTurnEnd,  ITurnCaculateEnd,  IPlayerTurnEnd, IBattleStart
{
    [CopyThis]
    DynamicValue<int> damagePreview = new DynamicValue<int>(0);
    ShipController op;
    GameObject mark;
    /// <summary>
    /// Set by OnBattleStart and OnPlayerTurnEnd, cleared by OnEnemyTurnEnd. It gates both the
    /// per-update preview and MarkOn.
    /// </summary>
    bool canPreview;

    GameObject red;
    GameObject green;

    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        // op is cached so RemoveListener can unregister the same preview value later; it stays
        // null if this method never ran.
        op = OppositeController();
        op.staticDamagePreviews.Add(damagePreview);
        damagePreview.callback = UpdataOnce;
    }
    public override void InitControllerAfter()
    {
        base.InitControllerAfter();
        red = FindModPartByName("red");
        green = FindModPartByName("green");
    }
    public override void RemoveListener()
    {
        base.RemoveListener();
        if(op != null)
        {
            op.staticDamagePreviews.Remove(damagePreview);
        }
    }

    #region 逻辑

    public void OnEnemyTurnEnd()
    {
        canPreview = false;
        if(mark != null)
        {
            mark.gameObject.SetActive(false);
        }
    }

    public void OnTurnCaculateEnd()
    {
        // 镜像有正对行ShipUnit，且有大于0弹药，动作还原
        if (!CheckMirror())
        {
            // Runs only when no mirrored loaded unit was found, so a loaded unit at the mirrored
            // column cancels the hit for this turn.
            new DamageMaker(op, shipController, args[0]).Damage();
            SkillTextFlow();
        }
    }

    /// <summary>
    /// 镜像有正对行ShipUnit，且有大于0弹药
    /// </summary>
    /// <returns></returns>
    private bool CheckMirror()
    {
        List<ShipCell> shipCells = op.shipData.GetShipCellsByLine(OppositeShipY());
        // Mirrored column: the sum of both ship centers minus this unit's x. Example: both centers
        // at x 3 and this unit at x 1 gives x = 5.
        int x = op.shipData.shipCenter.x + shipData.shipCenter.x - shipUnitController.coor.x;
        // While previewing, planned loads count through GetLoadedSlotNumPreview; otherwise only
        // actual loaded slots count.
        if (Singleton<PreviewManager>.Instance().isPreviewing)
        {
            foreach (var shipCell in shipCells)
            {
                if (shipCell.shipUnitController != null && shipCell.shipUnitController.coor.x == x && shipCell.shipUnitController.GetLoadedSlotNumPreview() > 0)
                {
                    if (red != null)
                    {
                        red.SetActive(false);
                    }
                    if (green != null)
                    {
                        green.SetActive(true);
                    }
                    return true;

                }
            }
        }
        else
        {
            foreach (var shipCell in shipCells)
            {
                if (shipCell.shipUnitController != null && shipCell.shipUnitController.coor.x == x && shipCell.shipUnitController.GetLoadedSlotNum() > 0)
                {
                    if (red != null)
                    {
                        red.SetActive(false);
                    }
                    if (green != null)
                    {
                        green.SetActive(true);
                    }
                    return true;

                }
            }
        }
        // Reached only when no match was found: red is shown, green hidden and false returned.
        if (red != null)
        {
            red.SetActive(true);
        }
        if (green != null)
        {
            green.SetActive(false);
        }
        return false;



    }

    void UpdataOnce() // damagePreview
    {
        Singleton<EventCenter>.Instance().EventTrigger(EventName.afterUpdatePowerShow);
    }

    #endregion
    #region mark/预判
    public void OnUpdater()
    {
        if(canPreview)
            DamagePreview();
    }

    void DamagePreview()
    {
        // The preview also drops to 0 when the own ship is already predicted dead.
        if (!CheckMirror()&&!HPBarPanel.IsDeadPreview(shipController))
        {
            damagePreview.Value = args[0];
            MarkOn();
        }
        else
        {
            damagePreview.Value = 0;
            MarkOff();
        }
    }

    void LoadMark()
    {
        if (mark == null)
        {
            // The mark is loaded once and then reused, parented to this unit so it is destroyed
            // with it.
            mark = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.mirror_mark);
            mark.transform.SetParent(shipUnitController.transform);
            mark.transform.localScale = Vector3.one;
        }
        mark.gameObject.SetActive(true);
        Vector3 cellPos = shipData.grid.GetWorldPosition(shipUnitController.coor.x, shipUnitController.coor.y) + Define.halfCell;
        // Negating x places the mark mirrored across world x = 0 from this unit's cell center.
        mark.transform.position = new Vector3(-cellPos.x, cellPos.y, cellPos.z);
    }

    public void MarkOn()
    {
        if (!canPreview) return;
        LoadMark();

        mark.gameObject.SetActive(true);
        // Child 0 is shown when damage is predicted and child 1 when it is not (see MarkOff).
        mark.transform.GetChild(0).gameObject.SetActive(true);
        mark.transform.GetChild(1).gameObject.SetActive(false);
    }
    public void MarkOff()
    {
        LoadMark();

        mark.transform.GetChild(0).gameObject.SetActive(false);
        mark.transform.GetChild(1).gameObject.SetActive(true);
    }

    #endregion

    public void OnBattleStart()
    {
        canPreview = true;
    }

    public void OnPlayerTurnEnd()
    {
        canPreview = true;
    }
}
