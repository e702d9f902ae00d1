/*
 * Keeps a frame marker on the first treasure cell once the pilot has a TA_Nitpick talent and the
 * treasure count has reached that talent's limit, and lets a click rotate the first treasure to
 * the back of the list. Awake and several events call SetFrame to decide whether the frame shows
 * and where. LateUpdate then keeps the frame on the chosen cell each frame. OnDestroy removes the
 * same listeners that Awake added.
 */
using System;
using UnityEngine;

public class ES_Nitpick : EffectSwitch
{
    public Transform frame;
    private TreasureCell target;

    protected override void Awake()
    {
        base.Awake();

        SetFrame();

        Singleton<EventCenter>.Instance().AddEventListener(EventName.reOver, SetFrame);
        Singleton<EventCenter>.Instance().AddEventListener(EventName.bannerShow, SetFrame);
        Singleton<EventCenter>.Instance().AddEventListener<ItemTreasure>(EventName.addTreasure, SetFrame);
        Singleton<EventCenter>.Instance().AddEventListener(EventName.talentTrigger + 50052.ToString(), SetFrame);
    }

    private void LateUpdate()
    {
        // Checks run cheapest first. A hidden frame, a missing or destroyed target, or a target
        // that is inactive in the hierarchy all leave the frame where it is.
        if (!frame.gameObject.activeSelf)
            return;
        if (target == null)
            return;
        if (target.gameObject == null)
            return;
        if (!target.gameObject.activeInHierarchy)
            return;
        frame.transform.position = target.transform.position;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.reOver, SetFrame);
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.bannerShow, SetFrame);
        Singleton<EventCenter>.Instance().RemoveEventListener<ItemTreasure>(EventName.addTreasure, SetFrame);
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.talentTrigger + 50052.ToString(), SetFrame);
    }

    /// <summary>
    /// Matches the ItemTreasure-typed addTreasure event and ignores the treasure it receives.
    /// </summary>
    private void SetFrame(ItemTreasure t)
    {
        SetFrame();
    }

    private void SetFrame()
    {
        // While the banner panel is not open, the frame's visibility and target are left
        // unchanged.
        if (Singleton<UIManager>.Instance().GetPanel<BannerPanel>(FilePath.bannerPanel) == null)
            return;
        // -1 marks "no TA_Nitpick talent". If several are present, the last one in the list sets
        // the limit.
        int limit = -1;
        foreach (var t in Singleton<ShipDatasManager>.Instance().currentPilotData.talentSkills)
        {
            if (t is TA_Nitpick)
                limit = (t as TA_Nitpick).GetLimit();
        }
        if (limit == -1)
        {
            frame.gameObject.SetActive(false);
            return;
        }
        // Example: with limit 3, three treasures put the frame on treasures[0]'s cell and two
        // treasures hide it. When hidden here, target keeps its old value, but LateUpdate skips it
        // because the frame is inactive.
        if (Singleton<ItemManager>.Instance().treasures.Count >= limit)
        {
            target = Singleton<ItemManager>.Instance().treasures[0].treasureCell;
            if (target == null)
            {
                frame.gameObject.SetActive(false);
                return;
            }
            else
            {
                frame.gameObject.SetActive(true);
                frame.transform.position = target.transform.position;
            }
        }
        else
            frame.gameObject.SetActive(false);
    }

    protected override void Click()
    {
        // Rotating a list of zero or one treasures would change nothing, so the click does
        // nothing.
        if (Singleton<ItemManager>.Instance().treasures.Count <= 1)
            return;
        // Moves the first treasure to the end, so [A, B, C] becomes [B, C, A].
        var t = Singleton<ItemManager>.Instance().treasures[0];
        Singleton<ItemManager>.Instance().treasures.RemoveAt(0);
        Singleton<ItemManager>.Instance().treasures.Add(t);
        // Other listeners redraw the treasures first; SetFrame then moves the frame to the new
        // first cell.
        Singleton<EventCenter>.Instance().EventTrigger(EventName.refreshTreasure);
        SetFrame();
    }
}
