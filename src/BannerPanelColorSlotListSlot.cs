/*
 * Shows, in three labels, how many entries of a ship's color slot list equal 1, 2 and 3, and
 * follows the battle or normal list through EventCenter events. Awake subscribes and OnDestroy
 * unsubscribes the same handlers. Battle events point colorSlotList at the current player ship's
 * colorSlotListBattle, and normal events point it at the given ship's colorSlotList. Both paths
 * end in RefreshNums, which recounts and then updates only the labels whose count changed.
 * colorSlotList, shipData and the previous counts are shared by all handlers and by Init.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class BannerPanelColorSlotListSlot : MonoBehaviour
{
    private List<int> colorSlotList;
    private ShipData shipData;

    /// <summary>
    /// Counts of the values 1, 2 and 3 in colorSlotList from the latest RefreshNums; no other value
    /// is counted.
    /// </summary>
    private int num_1;
    private int num_2;
    private int num_3;
    /// <summary>
    /// Values last written to the labels. They start at 0, so a count of 0 on the first refresh
    /// leaves that label's text as it was set in the editor.
    /// </summary>
    private int num_1pre;
    private int num_2pre;
    private int num_3pre;

    public TextMeshProUGUI slot_Text_1;
    public TextMeshProUGUI slot_Text_2;
    public TextMeshProUGUI slot_Text_3;
    public Image image_1;
    public Image image_2;
    public Image image_3;


    private void Awake()
    {
        Singleton<EventCenter>.Instance().AddEventListener<int>(EventName.colorSlotListAdd_battle, OnBattle);
        Singleton<EventCenter>.Instance().AddEventListener<int>(EventName.colorSlotListSub_battle, OnBattle);
        Singleton<EventCenter>.Instance().AddEventListener<ShipData, int, int>(EventName.colorSlotListAdd_normal,
            OnNormal);
        Singleton<EventCenter>.Instance().AddEventListener<ShipData, int, int>(EventName.colorSlotListSub_normal,
            OnNormal);

        // The parameterless battleInit and battleClear events reach the same handlers through the
        // overloads below.
        Singleton<EventCenter>.Instance().AddEventListener(EventName.battleInit, OnBattle);
        Singleton<EventCenter>.Instance().AddEventListener(EventName.battleClear, OnNormal);
    }

    private void OnDestroy()
    {
        Singleton<EventCenter>.Instance().RemoveEventListener<int>(EventName.colorSlotListAdd_battle, OnBattle);
        Singleton<EventCenter>.Instance().RemoveEventListener<int>(EventName.colorSlotListSub_battle, OnBattle);
        Singleton<EventCenter>.Instance().RemoveEventListener<ShipData, int, int>(
            EventName.colorSlotListAdd_normal, OnNormal);
        Singleton<EventCenter>.Instance().RemoveEventListener<ShipData, int, int>(
            EventName.colorSlotListSub_normal, OnNormal);

        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.battleInit, OnBattle);
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.battleClear, OnNormal);
    }

    private void OnBattle()
    {
        OnBattle(0);
    }

    private void OnNormal()
    {
        // battleClear switches back to the current player ship's normal list; the handler never
        // reads the 0 and 1 arguments.
        OnNormal((ShipData)Singleton<ShipDatasManager>.Instance().currentPlayerShipData, 0, 1);
    }

    private void OnBattle(int num)
    {
        // The int carried by the battle events is ignored; the ship always comes from
        // ShipDatasManager.
        shipData = Singleton<ShipDatasManager>.Instance().currentPlayerShipData;
        colorSlotList = shipData.colorSlotListBattle;
        RefreshNums();
    }

    private void OnNormal(ShipData shipData, int num, int offset)
    {
        this.shipData = shipData;
        colorSlotList = shipData.colorSlotList;
        RefreshNums();
    }


    public void Init(ShipData shipData)
    {
        this.shipData = shipData;
        // An existing list is kept, so a battle list chosen by an event before Init is not
        // replaced by the normal list.
        if (colorSlotList == null) colorSlotList = shipData.colorSlotList;
        RefreshNums();
    }

    /// <summary>
    /// Needs colorSlotList and shipData to be set first. Example: [1, 1, 2, 3, 0] gives 2, 1 and 1,
    /// and the 0 matches no case.
    /// </summary>
    public void RefreshNums()
    {
        num_1 = 0;
        num_2 = 0;
        num_3 = 0;
        foreach (var color in colorSlotList)
        {
            switch (color)
            {
                case 1:
                    num_1++;
                    break;
                case 2:
                    num_2++;
                    break;
                case 3:
                    num_3++;
                    break;
            }
        }

        // ReferenceEquals tells the battle list apart from the normal one. With the shared pool
        // flag set, every label shows the total, so the example gives 2 + 1 + 1 = 4 for all three;
        // num_2 and num_3 copy num_1 after it already holds the sum.
        if (Define.defineValue.sharedPool && ReferenceEquals(colorSlotList, shipData.colorSlotListBattle))
        {
            num_1 = num_1 + num_2 + num_3;
            num_2 = num_1;
            num_3 = num_1;
        }

        // Only a changed count rewrites its label and plays the text effect, so repeated refreshes
        // with equal counts stay silent.
        if (num_1pre != num_1)
        {
            slot_Text_1.text = num_1.ToString();
            num_1pre = num_1;
            Singleton<UIManager>.Instance().TextEffectIn(slot_Text_1.gameObject);
        }

        if (num_2pre != num_2)
        {
            slot_Text_2.text = num_2.ToString();
            num_2pre = num_2;
            Singleton<UIManager>.Instance().TextEffectIn(slot_Text_2.gameObject);
        }

        if (num_3pre != num_3)
        {
            slot_Text_3.text = num_3.ToString();
            num_3pre = num_3;
            Singleton<UIManager>.Instance().TextEffectIn(slot_Text_3.gameObject);
        }
    }
}
