/*
 * Puts up to three coloured shields on each row of the enemy ship, and takes a shield down when a
 * player cannon on the facing row loads power of that colour. Each ColorShields instance owns one
 * row: it spawns three visual effects and keeps a real and a preview flag per colour. It listens
 * on the event center for power loading, previews and the end of load clearing. While any shield
 * of its row stands, it registers a damage replacement on that row's power line container, and it
 * unregisters it when none remain. BCO_ColorShield creates one instance per grid row with all
 * three colours, and tears them all down in RemoveListener.
 */
using System.Collections.Generic;
using System.Linq;
using Tool.Database;
using UnityEngine;
using UnityEngine.VFX;

#region 护盾组件
public class ColorShields : IClearLoadEnd, ILoadPower, IPreviewEnd, IPreviewStart
{
    /// <summary>
    /// Enemy ship whose row y this instance guards; the shield effects are spawned under its
    /// transform.
    /// </summary>
    EnemyShipController target;
    List<VisualEffect> shields = new List<VisualEffect>();
    /// <summary>
    /// Real up-or-down state of each shield, indexed by colour value minus one.
    /// </summary>
    List<DynamicValue<bool>> loadedColor = new List<DynamicValue<bool>>();
    /// <summary>
    /// Copy of loadedColor that only preview events change, so a preview can show shields falling
    /// without touching the real state.
    /// </summary>
    List<DynamicValue<bool>> loadedColorPreview = new List<DynamicValue<bool>>();
    /// <summary>
    /// Anchor from which RefreshPos lays out the standing shields.
    /// </summary>
    Vector3 targetPosLocal;
    int y;
    /// <summary>
    /// Skill with isPlayer false, sent with the selectLineUnits event whenever row units are
    /// gathered.
    /// </summary>
    BattleSkill fakeBattleSkill;

    /// <summary>
    /// Must run before ActiveShield. It fills the three flag pairs and spawns ColorShield_0 to
    /// ColorShield_2 with both effect flags off, so list index i always matches effect i.
    /// </summary>
    public void Init(EnemyShipController target, int y, Vector3 targetPosLocal)
    {
        this.target = target;
        this.y = y;
        this.targetPosLocal = targetPosLocal;
        for (int i = 0; i < 3; i++)
        {
            loadedColor.Add(new DynamicValue<bool>(false));
            loadedColorPreview.Add(new DynamicValue<bool>(false));

            VisualEffect instanceVisualEffect = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.effectUnit + "ColorShield_" + i, target.transform).GetComponent<VisualEffect>();
            shields.Add(instanceVisualEffect);
            instanceVisualEffect.SetBool("Trigger", false);
            instanceVisualEffect.SetBool("Preview", false);
        }
        fakeBattleSkill = new BattleSkill();
        fakeBattleSkill.isPlayer = false;
    }

    /// <summary>
    /// Colours must convert to 1, 2 or 3. A colour that is already up is skipped, so repeated
    /// entries raise it once. Listeners are added after the loop even when nothing changed.
    /// </summary>
    public void ActiveShield(List<PowerColor> colorList)
    {
        foreach (var item in colorList)
        {
            int index = (int)item - 1;//动画中以及现在的设计中，护盾分别设计为顺序对应1、2、3个护盾
            if(!loadedColor[index].Value)
            {
                loadedColor[index].Value = true;
                ShowEffect(index);
                RefreshReplace();
            }
        }
        AddListener();
    }

    public void AddListener()
    {
        Singleton<EventCenter>.Instance().AddEventListener(EventName.clearLoadEnd, OnClearLoadEnd);
        Singleton<EventCenter>.Instance().AddEventListener<PowerData>(EventName.loadPower, OnLoadPower);
        Singleton<EventCenter>.Instance().AddEventListener<PowerData>(EventName.loadPowerPreview, OnLoadPowerPreview);
        Singleton<EventCenter>.Instance().AddEventListener<ShipUnitController>(EventName.previewStart, OnPreviewStart);
        Singleton<EventCenter>.Instance().AddEventListener(EventName.previewEnd, OnPreviewEnd);
    }

    /// <summary>
    /// Unhooks all five events, then destroys the shield objects this instance spawned.
    /// </summary>
    public void RemoveListener()
    {
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.clearLoadEnd, OnClearLoadEnd);
        Singleton<EventCenter>.Instance().RemoveEventListener<PowerData>(EventName.loadPower, OnLoadPower);
        Singleton<EventCenter>.Instance().RemoveEventListener<PowerData>(EventName.loadPowerPreview, OnLoadPowerPreview);
        Singleton<EventCenter>.Instance().RemoveEventListener<ShipUnitController>(EventName.previewStart, OnPreviewStart);
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.previewEnd, OnPreviewEnd);

        foreach (var item in shields)
        {
            if (item != null)
                MonoBehaviour.Destroy(item.gameObject);
        }
    }

    /// <summary>
    /// Starts a preview from the real state; the unit being previewed is not used.
    /// </summary>
    public void OnPreviewStart(ShipUnitController shipUnitController)
    {
        for (int i = 0; i < loadedColorPreview.Count; i++)
        {
            loadedColorPreview[i].Value = loadedColor[i].Value;
        }
    }

    /// <summary>
    /// Discards preview changes by copying the real state back, turns off every Preview visual and
    /// recomputes the damage replacement.
    /// </summary>
    public void OnPreviewEnd()
    {
        for (int i = 0; i < loadedColorPreview.Count; i++)
        {
            loadedColorPreview[i].Value = loadedColor[i].Value;
        }
        for (int i = 0; i < shields.Count; i++)
        {
            shields[i].SetBool("Preview", false);
        }
        RefreshReplace();
    }
    /// <summary>
    /// Takes down all three shields at once when load clearing ends.
    /// </summary>
    public void OnClearLoadEnd()
    {
        for (int i = 0; i < 3; i++)
        {
            loadedColor[i].Value = false;
            HideEffect(i);
        }
        RefreshReplace();
    }
    void ShowEffect(int order)
    {
        shields[order].SetBool("Trigger", true);
        RefreshPos();
    }

    void LoadPreviewEffect(int order)
    {
        shields[order].SetBool("Preview", true);
    }

    void HideEffect(int order)
    {
        shields[order].SetBool("Trigger", false);
        shields[order].SetBool("Preview", false);
    }

    /// <summary>
    /// Places standing shields left of the anchor, 0.25 apart, in list order. With shields 0 and 2
    /// up, shield 0 goes to x offset -0.8 and shield 2 to -1.05. It is called only when a shield is
    /// shown.
    /// </summary>
    void RefreshPos()
    {
        List<Transform> trues = new List<Transform>();
        foreach (var item in shields)
        {
            if (item.GetBool("Trigger"))
                trues.Add(item.transform);
        }

        for (int i = 0; i < trues.Count; i++)
        {
            trues[i].transform.localPosition = targetPosLocal + new Vector3(-0.8f - (i * 0.25f), 0);
        }
    }

    /// <summary>
    /// Returns 0 for every input; this is the delegate that RefreshReplace adds to or removes from
    /// the row's container.
    /// </summary>
    int DamagedReplace(PowerDataLineContainer powerDataLineContainer,int result)
    {
        return 0;
    }

    /// <summary>
    /// Reads the preview flags while PreviewManager is previewing and the real flags otherwise. Any
    /// raised flag registers DamagedReplace on row y's container; none raised removes it.
    /// </summary>
    void RefreshReplace()
    {
        bool showShield = false;
        if(Singleton<PreviewManager>.Instance().isPreviewing)
        {
            for (int i = 0; i < 3; i++)
            {
                if (loadedColorPreview[i].Value)
                {
                    showShield = true;
                    break;
                }
            }
        }
        else
        {
            for (int i = 0; i < 3; i++)
            {
                if (loadedColor[i].Value)
                {
                    showShield = true;
                    break;
                }
            }
        }
        

        if(showShield)
        {
            target.powerDataLineContainers[y].AddDamagedReplaces(DamagedReplace);
        }
        else
        {
            target.powerDataLineContainers[y].RemoveDamagedReplaces(DamagedReplace);
        }
    }

    /// <summary>
    /// Only player units count, and only those on the player row facing this shield row. Each
    /// colour of the loaded power that matches a standing shield takes that shield down.
    /// </summary>
    public void OnLoadPower(PowerData powerData)
    {
        if (!powerData.shipUnitController.shipController.playerflag)
            return;
        if (GetOppositeShipUnitsByLine(powerData.shipUnitController.shipData, OppositeShipY(powerData.shipUnitController.shipData))
            .Contains(powerData.shipUnitController))
        {
            var looper = powerData.GetFromPowerColors().colorList.GetEnumerator();
            while (looper.MoveNext())
            {
                // The Count test skips colour values above 3 instead of indexing past the list.
                if (loadedColor.Count > ((int)looper.Current - 1) && loadedColor[(int)looper.Current-1].Value)
                {
                    loadedColor[(int)looper.Current - 1].Value = false;
                    HideEffect((int)looper.Current - 1);
                    RefreshReplace();
                }
            }
        }
    }

    /// <summary>
    /// Preview counterpart of OnLoadPower. It clears only the preview flag and turns the shield's
    /// Preview visual on, leaving the real state untouched.
    /// </summary>
    public void OnLoadPowerPreview(PowerData powerData)
    {
        if (!powerData.shipUnitController.shipController.playerflag)
            return;
        if (GetOppositeShipUnitsByLine(powerData.shipUnitController.shipData, OppositeShipY(powerData.shipUnitController.shipData))
            .Contains(powerData.shipUnitController))
        {
            var looper = powerData.GetFromPowerColors().colorList.GetEnumerator();
            while (looper.MoveNext())
            {
                if (loadedColor.Count > ((int)looper.Current - 1) && loadedColorPreview[(int)looper.Current - 1].Value)
                {
                    loadedColorPreview[(int)looper.Current - 1].Value = false;
                    LoadPreviewEffect((int)looper.Current - 1);
                    RefreshReplace();
                }
            }
        }
    }

    #region Utils
    /// <summary>
    /// 返回炮台对应的y
    /// </summary>
    /// <param name="shipData"></param>
    /// <returns></returns>
    int OppositeShipY(ShipData shipData)
    {
        // Maps row y from the enemy's centre-relative coordinates onto the player grid using both
        // grid offsets. Example: y 2, enemy centre y 1, enemy offset 0, player centre y 3, player
        // offset 1 gives 2 - 1 + 0 + 3 - 1 = 3.
        return y - target.shipData.GetShipCenter().y + Singleton<BattleManager>.Instance().battleEnemyGridOffest + shipData.GetShipCenter().y - Singleton<BattleManager>.Instance().battlePlayerGridOffest;
    }

    /// <summary>
    /// Collects every unit on row y of the given grid. It then passes that same list object through
    /// selectLineUnits, so listeners act on the list that is returned.
    /// </summary>
    protected List<ShipUnitController> GetOppositeShipUnitsByLine(ShipData targetShipData,int y)
    {
        List<ShipUnitController> shipUnits = new List<ShipUnitController>();
        targetShipData.grid.TraversalGridContent((cell => {
            if (cell.shipUnitController != null && cell.coor.y == y)
                shipUnits.Add(cell.shipUnitController);
        }));

        Singleton<EventCenter>.Instance().EventTrigger<List<ShipUnitController>, ShipUnitTag, BattleSkill, int>(EventName.selectLineUnits, shipUnits, ShipUnitTag.NoLimit, fakeBattleSkill, y);

        return shipUnits;
    }
    #endregion
}
#endregion 护盾组件
public class BCO_ColorShield : BattleChoiceOption
{
    List<ColorShields> list = new List<ColorShields>();
    public override void Do()
    {
        //加载各行护盾
        for (int y = 0; y < enemy.shipData.grid.height; y++)
        {
            ColorShields temp = new ColorShields();
            // Row y's anchor is (-1.8, y - 2) plus half a cell, so each row sits one unit above
            // the last.
            temp.Init(enemy as EnemyShipController, y, new Vector3(-1.8f, -2 + y) + Define.halfCell);
            // Every row starts with all three colours up.
            temp.ActiveShield(new List<PowerColor>() { PowerColor.Purple ,PowerColor.Blue ,PowerColor.White , });
            list.Add(temp);
        }
        AddListener();
    }

    /// <summary>
    /// Clears the base listeners, then unhooks and destroys each row's shields and drops them, so a
    /// later Do builds fresh rows.
    /// </summary>
    public override void RemoveListener()
    {
        base.RemoveListener();
        foreach (var item in list)
        {
            if (item != null)
                item.RemoveListener();
        }
        list.Clear();
    }
}
