/*
 * Shows the player ship's attribute cores and colour cores as two rows of slots, and lets the
 * player spend coins to reroll how attribute points are spread. The static Refresh sorts both
 * weight lists in place and requests pooled items under powerBase and powerColorBase. It pads each
 * row with empty placeholders to at least five slots and moves those placeholders to the end. When
 * Refresh gets a target, it only queues the changed power or colour flag in static lists;
 * LateUpdate then plays the effect on matching items and empties the queues. OnClick handles the
 * "ResetPoint" button by replacing every core with a randomly chosen distribution of the same
 * total.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 核心面板
/// </summary>
public class CorePanel : BasePanel
{
    /// <summary>
    /// Item and placeholder lists kept for the panel's lifetime and handed to the static Refresh
    /// along with the parent transforms, so the creation helpers work on the same lists each time.
    /// </summary>
    private List<ItemPower> itemPowers = new List<ItemPower>();
    private List<ItemPowerColor> itemPowerColors = new List<ItemPowerColor>();
    private List<GameObject> itemPowerEmptys = new List<GameObject>();
    private List<GameObject> itemPowerColorEmptys = new List<GameObject>();

    //属性核心
    public Transform powerBase;
    //色彩核心
    public Transform powerColorBase;

    //刷新属性特效2
    private static List<int> refreshPointList = new List<int>();
    //刷新颜色特效2
    private static List<PowerColorsFlag> refreshColorList = new List<PowerColorsFlag>();

    public Button resetPoint;

    protected override void Awake()
    {
        base.Awake();
        Init();
    }

    public override void Show()
    {
        base.Show();
        // If the core-panel tutorial is unfinished, the panel hides itself right after showing,
        // but the reset button and the slots are still refreshed below.
        if (!Singleton<TutorialManager>.Instance().IsTutorialOver(FilePath.tutorial_CorePanel))
        {
            Hide();
        }
        RefreshResetPoint();
        Refresh();
    }

    /// <summary>
    /// The reset button is shown or hidden by the global define flag; SetActive further down only
    /// changes its interactable state while it is shown.
    /// </summary>
    public void RefreshResetPoint()
    {
        if (Define.defineValue.resetPoint)
        {
            resetPoint.gameObject.SetActive(true);
        }
        else
        {
            resetPoint.gameObject.SetActive(false);
        }
    }

    public void Refresh(object target = null)
    {
        // Uses the current player ship's weight lists with this panel's containers and pools;
        // target is passed on so the change effect can be queued.
        Refresh(Singleton<ShipDatasManager>.Instance().currentPlayerShipData.powerWeights, Singleton<ShipDatasManager>.Instance().currentPlayerShipData.powerColorWeights, powerBase, powerColorBase, itemPowers, itemPowerEmptys, itemPowerColors, itemPowerColorEmptys, target);
    }

    // 初始化核心数据，加载核心属性和核心颜色
    private void Init()
    {
        // Slots are built once on Awake, and every item's newEffect is then switched off so the
        // items present at start don't show as new.
        Refresh();
        foreach (var item in itemPowers)
        {
            item.newEffect.SetActive(false);
        }
        foreach (var item in itemPowerColors)
        {
            item.newEffect.SetActive(false);
        }
    }

    /// <summary>
    /// 刷新属性核心和颜色核心
    /// </summary>
    public static void Refresh(List<PowerWeight> powerWeights, List<PowerColorWeight> powerColorWeights, Transform powerBase, Transform powerColorBase, List<ItemPower> itemPowers, List<GameObject> itemPowerEmptys, List<ItemPowerColor> itemPowerColors, List<GameObject> itemPowerColorEmptys,object target = null)
    {
        //### 之前为随机顺序的排列，被点了重置点后，顺序会打乱，现改为按照属性大小排序
        powerWeights.Sort((p1, p2) => p1.power.CompareTo(p2.power));
        // Colour weights are ordered by the powerColors value's own CompareTo; both sorts reorder
        // the ship data lists themselves, not copies.
        powerColorWeights.Sort((p1, p2) => p1.powerColors.CompareTo(p2.powerColors));

        // Both rows get the same slot count: the larger list size, but never below five. With 3
        // powers and 7 colours, num is 7, so the power row gets 3 items plus 4 empties and the
        // colour row gets 7 items; with 2 and 1, each row gets 5 slots.
        int num = 0;
        int count = powerWeights.Count;
        int count2 = powerColorWeights.Count;
        if (count < count2)
        {
            num = count2;
        }
        else
        {
            num = count;
        }
        if(num < 5)
        {
            num = 5;
        }

        // Every child is hidden before the loops request slots, so anything not requested in this
        // pass stays hidden.
        Utils.UtilsClass.HideChildren(powerBase);
        Utils.UtilsClass.HideChildren(powerColorBase);
        for (int i = 0; i < num; i++)
        {
            if (i >= count)
            {
                Utils.UtilsClass.CreateGameObjectByLowUse(itemPowerEmptys, powerBase, FilePath.itemPowerEmpty);

            }
            else
            {
                // Copied into a local so the callback captures this iteration's value; the
                // for-loop variable i is one shared variable and would hold a later value if the
                // callback ran after the loop moved on.
                int power = powerWeights[i].power;
                Utils.UtilsClass.CreateResourcesByLowUse<ItemPower>(itemPowers, powerBase, FilePath.itemPower,
                    item =>
                    {
                        item.Refresh(power);
                    }
                    );
            }
        }

        for (int i = 0; i < num; i++)
        {
            if (i >= count2)
            {
                Utils.UtilsClass.CreateGameObjectByLowUse(itemPowerColorEmptys, powerColorBase, FilePath.itemPowerEmpty);
            }
            else
            {
                var powerColors = powerColorWeights[i].powerColors;
                Utils.UtilsClass.CreateResourcesByLowUse<ItemPowerColor>(itemPowerColors, powerColorBase, FilePath.itemPowerColor,
                    item =>
                    {
                        item.Refresh(powerColors);
                    }
                    );
            }
        }
        //由于Utils.UtilsClass.HideChildren(powerBase);导致空图片不在末尾，修复此问题
        for (int i = 0; i < itemPowerEmptys.Count; i++)
        {
            // This runs over the whole placeholder list, hidden entries included.
            itemPowerEmptys[i].transform.SetAsLastSibling();
        }
        for (int i = 0; i < itemPowerColorEmptys.Count; i++)
        {
            itemPowerColorEmptys[i].transform.SetAsLastSibling();
        }

        // The target only queues a highlight; the effect itself plays in LateUpdate. The queues
        // are static, so every CorePanel and every caller of this static method share them. A
        // target of any other type is ignored.
        if(target != null)
        {
            if(target is PowerWeight)
            {
                refreshPointList.Add((target as PowerWeight).power);
            }
            else if(target is PowerColorWeight)
            {
                refreshColorList.Add((target as PowerColorWeight).powerColors.GetPowerColorsFlag());
            }
        }
    
    }

    private void LateUpdate()
    {
        // Items are walked from last to first, and each match removes one queued occurrence. With
        // queue [3] and item powers 2, 3, 3, only the last item with power 3 plays its effect. The
        // final Clear drops entries that matched no item, so nothing carries over to later frames.
        if(refreshPointList.Count > 0)
        {
            for (int i = itemPowers.Count - 1; i >= 0; i--)
            {
                if (refreshPointList.Contains(itemPowers[i].power))
                {
                    itemPowers[i].Effect();
                    refreshPointList.Remove(itemPowers[i].power);
                }
            }
            refreshPointList.Clear();
        }
        if (refreshColorList.Count > 0)
        {
            for (int i = itemPowerColors.Count - 1; i >= 0; i--)
            {
                if (refreshColorList.Contains(itemPowerColors[i].powerColors.GetPowerColorsFlag()))
                {
                    itemPowerColors[i].Effect();
                    refreshColorList.Remove(itemPowerColors[i].powerColors.GetPowerColorsFlag());
                }
            }
            refreshColorList.Clear();
        }
    }

    /// <summary>
    /// Changes only the reset button's interactable flag, and only while the button is shown.
    /// </summary>
    public void SetActive(bool status)
    {
        if (!resetPoint.gameObject.activeSelf)
        {
            return;
        }
        if (status)
        {
            resetPoint.interactable = true;
        }
        else
        {
            resetPoint.interactable = false;
        }
    }

    protected override void OnClick(string btnName)
    {
        if (btnName == "ResetPoint")
        {
            // Two coins are charged first; if CostCoin reports failure, a tip is shown and the
            // cores stay unchanged.
            if (!Singleton<WantedManager>.Instance().wantedProcess.CostCoin(2))
            {
                Singleton<UIManager>.Instance().ShowTips("Talent/CoinNoEnough");
                return;
            }

            #region 获取总属性点数的可分配结果，随机其中一种给予玩家
            //获取总属性点数
            int allPowerCount = 0;
            // Sums all points and counts the cores; cores 2, 3, 4 give a total of 9 and a count of
            // 3.
            int powerCount = 0;
            foreach(var item in Singleton<ShipDatasManager>.Instance().currentPlayerShipData.powerWeights)
            {
                allPowerCount += item.power;
                powerCount++;
            }
            //获取所有属性加点的可能性
            //### 之前最大数为powerCount，会导致冒险属性白给  ，现改为9
            List<List<int>> list = Utils.UtilsClass.RandomNumByRangeAndTotalAndNum(1, 9, allPowerCount, powerCount, 20, true, "poll_energypoints");
            //检测当前属性点是否在所有分配可能性的列表中，若在，移除该可能性
            //### 防止出现原属性也有可能被扣除
            int indexNum = -1;
            List<int> nowCoreList = new List<int>();
            foreach (var item in Singleton<ShipDatasManager>.Instance().currentPlayerShipData.powerWeights)
            {
                nowCoreList.Add(item.power);
            }
            // Finds the first candidate that equals the current cores value by value in the same
            // order and removes it, so that exact sequence can't be drawn again. With current
            // cores [2, 3, 4], the candidate [2, 3, 4] is removed but [4, 3, 2] is kept.
            foreach (var item in list)
            {
                for(int i = 0; i < item.Count; i ++)
                {
                    if(item[i] != nowCoreList[i])
                    {
                        break;
                    }
                    if(i == item.Count - 1)
                    {
                        indexNum = list.IndexOf(item);
                        break;
                    }
                }
                if (indexNum != -1)
                {
                    break;
                }
            }
            if (indexNum != -1)
            {
                list.RemoveAt(indexNum);
            }

            // No candidates left: returns without changing the cores.
            if(list.Count == 0)
            {
                return;
            }
            //随机获取某种属性点配置
            List<int> result = Utils.UtilsClass.GetRandom(list, "poll_energypoints");
            if(result.Count == 0)
            {
                return;
            }
            #endregion

            #region 重新根据随机到的属性配置赋予玩家核心属性
            //清空核心
            Singleton<ShipDatasManager>.Instance().currentPlayerShipData.ClearCore();

            // Each value of the chosen distribution becomes a new power weight, added in the
            // list's order.
            foreach (var item in result)
            {
                Singleton<ShipDatasManager>.Instance().currentPlayerShipData.AddPowerWeight(item);
            }

            #endregion
        }
    }
}
