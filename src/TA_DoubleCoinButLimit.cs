/*
 * Caps the coin total and doubles every coin gain. On process init, the coin limit becomes
 * args[0], and star coins already above it are set down to the limit. While the normal skill is
 * active, each addCoinPre event has its amount doubled in place.
 */
using UnityEngine.Events;
public class TA_DoubleCoinButLimit : TalentSkill, IProcessInited
{
    public void OnProcessInited()
    {
        Define.defineValue.coinLimit = args[0];
        // The wanted process can be absent at init; in that case only the limit is set.
        if (Singleton<WantedManager>.Instance().wantedProcess != null)
        {
            if (Singleton<WantedManager>.Instance().wantedProcess.starCoin > Define.defineValue.coinLimit)
            {
                Singleton<WantedManager>.Instance().wantedProcess.SetCoin(Define.defineValue.coinLimit);
            }
        }
    }

    public override void InitNormalSkill()
    {
        base.InitNormalSkill();
        Singleton<EventCenter>.Instance().AddEventListener<DynamicValue<int>>(EventName.addCoinPre, OnAddCoin);
    }

    public override void RemoveNormalSkill()
    {
        base.RemoveNormalSkill();
        Singleton<EventCenter>.Instance().RemoveEventListener<DynamicValue<int>>(EventName.addCoinPre, OnAddCoin);
    }

    public void OnAddCoin(DynamicValue<int> addNum)
    {
        // The amount lives in a shared DynamicValue, so doubling it here, e.g. 7 to 14, changes
        // the value the event sender reads back.
        addNum.Value += addNum.Value;
        Blink();
    }
}
