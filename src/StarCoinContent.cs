/*
 * Event options that change the star coin balance held by WantedManager's wantedProcess. Most
 * Check methods return true at once when Define.defineValue.creditCard is set, and otherwise fail
 * when the change would leave the balance below zero. Do sends a positive amount to AddCoin and
 * any other amount, negated, to CostCoin. OC_StarCoin_1720 and OC_StarCoin_520 also read and write
 * global dictionary values stored under those numbers.
 */
using System.Collections.Generic;
using UnityEngine;
using Lean.Localization;
using Utils;

public class OC_StarCoin : OptionContent
{
    public override bool Check()
    {
        if (Define.defineValue.creditCard)
        {
            return true;
        }
        // E.g. a balance of 30 and an args[0] of -50 sum to -20, so Check fails.
        if (Singleton<WantedManager>.Instance().wantedProcess.starCoin + args[0] < 0)
            return false;
        return true;
    }
    public override void Do()
    {
        AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText("Event/StarCoin"));
        if (args[0] > 0)
        {
            Singleton<WantedManager>.Instance().wantedProcess.AddCoin(args[0]);
        }
        else
        {
            // An args[0] of 0 also lands here, as CostCoin(0).
            Singleton<WantedManager>.Instance().wantedProcess.CostCoin(-args[0]);
        }
    }
}

public class OC_StarCoinRandom : OptionContent
{
    public override void Do()
    {
        // The draw uses args[0] and args[1] as bounds and a key built from the class name. Only a
        // positive result is added, but the number is shown either way.
        int star = UtilsClass.RandomRange(args[0], args[1], "key_" + GetType().Name);
        AddNextDesTranslatedRalace(star.ToString());
        if (star > 0)
        {
            Singleton<WantedManager>.Instance().wantedProcess.AddCoin(star);
        }
    }
}

public class OC_StarCoinDouble : OptionContent
{
    public override bool Check()
    {
        if (Define.defineValue.creditCard)
        {
            return true;
        }
        if (Singleton<WantedManager>.Instance().wantedProcess.starCoin < 0)
            return false;
        return true;
    }
    public override void Do()
    {
        AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText("Event/StarCoin"));
        // Adding the current balance doubles it, and a negative balance is charged by its
        // magnitude; e.g. -10 becomes CostCoin(10).
        int star = Singleton<WantedManager>.Instance().wantedProcess.starCoin;
        if (star > 0)
        {
            Singleton<WantedManager>.Instance().wantedProcess.AddCoin(star);
        }
        else
        {
            Singleton<WantedManager>.Instance().wantedProcess.CostCoin(-star);
        }
    }
}

public class OC_StarCoinByCurrentInventoryItems : OptionContent
{
    public override bool Check()
    {
        if (Define.defineValue.creditCard)
        {
            return true;
        }
        if (Singleton<WantedManager>.Instance().wantedProcess.starCoin + Singleton<ItemManager>.Instance().itemUnits.Count * args[0] < 0)
            return false;
        return true;
    }
    public override void Do()
    {
        AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText("Event/StarCoin"));
        // E.g. 4 item units and an args[0] of -5 give -20, which CostCoin receives as 20.
        int c = Singleton<ItemManager>.Instance().itemUnits.Count * args[0];
        if (c > 0)
        {
            Singleton<WantedManager>.Instance().wantedProcess.AddCoin(c);
        }
        else
        {
            Singleton<WantedManager>.Instance().wantedProcess.CostCoin(-c);
        }
    }
}

public class OC_StarCoinByRaceLimit : OptionContent
{
    public override void OnOptionInit(ref string des)
    {
        base.OnOptionInit(ref des);
        // args[1] goes to CheckRace after the base setup, while the coin amount stays in args[0].
        CheckRace(args[1]);
    }

    public override bool Check()
    {
        if (Define.defineValue.creditCard)
        {
            return true;
        }
        if (Singleton<WantedManager>.Instance().wantedProcess.starCoin + args[0] < 0)
            return false;
        return true;
    }
    public override void Do()
    {
        AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText("Event/StarCoin"));
        if (args[0] > 0)
        {
            Singleton<WantedManager>.Instance().wantedProcess.AddCoin(args[0]);
        }
        else
        {
            Singleton<WantedManager>.Instance().wantedProcess.CostCoin(-args[0]);
        }
    }
}

public class OC_StarCoinLose : OptionContent
{
    public override bool Check()
    {
        if (Define.defineValue.creditCard)
        {
            return true;
        }
        // Here args[0] is the amount taken, so the sign is the reverse of OC_StarCoin: 20 costs 20
        // coins and -20 adds 20.
        if (Singleton<WantedManager>.Instance().wantedProcess.starCoin - args[0] < 0)
        {
            return false;
        }
        return true;
    }
    public override void Do()
    {
        AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText("Event/StarCoin"));
        if (-args[0] > 0)
        {
            Singleton<WantedManager>.Instance().wantedProcess.AddCoin(-args[0]);
        }
        else
        {
            Singleton<WantedManager>.Instance().wantedProcess.CostCoin(args[0]);
        }
    }
}

public class OC_StarCoin_1720 : OptionContent
{
    private UnitData unitData;
    public override bool Check()
    {
        // The credit card exemption covers only this coin test; the global list and the unit
        // lookup below still decide the result.
        if (Singleton<WantedManager>.Instance().wantedProcess.starCoin - args[0] < 0 && !Define.defineValue.creditCard)
        {
            return false;
        }

        List<int> list = GetDicListValueGlobal(1720);
        if (list == null || list.Count == 0)
        {
            return false;
        }

        // The first id stored under 1720 picks the unit, unitData keeps the GetUnit result, and
        // Check fails when that result is null.
        int id = list[0];
        unitData = GetUnit(id);

        if (unitData != null)
        {
            return true;
        }


        return false;
    }
    public override void Do()
    {
        if (-args[0] > 0)
        {
            Singleton<WantedManager>.Instance().wantedProcess.AddCoin(-args[0]);
        }
        else
        {
            Singleton<WantedManager>.Instance().wantedProcess.CostCoin(args[0]);
        }

        // This runs after the coin change, using key 1720 and 0, the same key whose first entry
        // Check read.
        RemoveDicListValueGlobal(1720, 0);
    }
}

public class OC_StarCoin_520 : OptionContent
{
    int cost;
    int times;
    public override void OnOptionInit(ref string des)
    {
        times = GetDicValueGlobal(520);
        // -1 is treated as unset and is replaced by 0 in the global store.
        if (times == -1)
        {
            times = 0;
            SetDicValueGlobal(520, times);
        }
        cost = args[0];
        // The cost doubles once per earlier use; e.g. an args[0] of 10 with times at 3 gives 80,
        // and that value replaces index 0 of the description.
        for (int i = 0; i < times; i++)
        {
            cost *= 2;
        }
        ReplayceIndex(0, ref des, cost.ToString());
    }
    public override bool Check()
    {
        if (Define.defineValue.creditCard)
        {
            return true;
        }
        if (Singleton<WantedManager>.Instance().wantedProcess.starCoin - cost < 0)
            return false;
        return true;
    }
    public override void Do()
    {
        // The counter is raised and saved before charging, so the next setup doubles again. This
        // Do still charges the cost computed at init.
        times++;
        SetDicValueGlobal(520, times);
        Singleton<WantedManager>.Instance().wantedProcess.CostCoin(cost);

        AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText("Event/StarCoin"));
    }
}
