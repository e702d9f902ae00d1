/*
 * Costs move that doubles each time this option is taken, tracked by the global counter under key
 * 520.
 */
using UnityEngine;

public class OC_Move_520 : OptionContent
{
    int cost;
    int times;

    public override void OnOptionInit(ref string des)
    {
        times = GetDicValueGlobal(520);
        // -1 means the counter was never set, so it is started at 0 and saved.
        if (times == -1)
        {
            times = 0;
            SetDicValueGlobal(520, times);
        }

        cost = args[0];
        // cost = args[0] × 2^times; for example, args[0] = 2 after 3 uses costs 16.
        for (int i = 0; i < times; i++)
        {
            cost = cost * 2;
        }

        ReplayceIndex(0, ref des, cost.ToString());

    }

    public override bool Check()
    {
        if (Singleton<ShipDatasManager>.Instance().currentPlayerShipData.currentMove - cost < 0)
        {
            return false;
        }

        return true;
    }

    public override void Do()
    {
        // The increment is saved at once, so the next init shows the doubled cost.
        times += 1; //运行次数加一
        SetDicValueGlobal(520, times);
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.SetMove_Normal(-cost);
    }
}
