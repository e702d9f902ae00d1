/*
 * Records one step of a three-step choice under keys 1710, 1711 and 1712. A step is allowed only
 * if some ship unit still matches every choice made so far.
 */
using Tool.Database;

public class OC_SetDicValue_1710 : OptionContent
{
    public override bool Check()
    {
        // A value of -1 means no preference and is always allowed.
        if (args[1]==-1)
        {
            return true;
        }
        int need1 = -1;
        int need2 = -1;
        int need3 = -1;
        // Earlier steps are read back with GetDicValue, so key 1712 sees the values stored for
        // 1710 and 1711. Any other key fails.
        switch (args[0])
        {
            case 1710:
                need1 = args[1];
                need2 = -1;
                need3 = -1;
                break;
            case 1711:
                need1 = GetDicValue(1710);
                need2 = args[1];
                need3 = -1;
                break;
            case 1712:
                need1 = GetDicValue(1710);
                need2 = GetDicValue(1711);
                need3 = args[1];
                break;
            default:
                return false;
        }
        return RandomTypes.RandomByShipUnitByRandomTypeFunc(RandomRareLimit.Null, RandomUnitLimit.Null, 2, null, delegate (DataShipUnit dataShipUnit) 
        {
            int p = dataShipUnit.PowerSlot.Length;
            // need1 is the unit Type. need2 is the power slot band: 2 means two or more, 1 exactly
            // one, 0 none. need3 of 2 requires rare above 0, and -1 skips a test. For example, a
            // stored 1710=3 with args {1711, 1} needs a Type 3 unit with one power slot.
            if (need1==dataShipUnit.Type|| need1 == -1)
            {
                if ((need2==2&&p>=2)||(need2==1&&p==1)|| (need2 == 0 && p == 0) ||  need2 == -1)
                {
                    if ((need3 == 2&&dataShipUnit.Rare>0) || need3 != 2)
                    {
                        return true;
                    }
                }
            }
            return false;
        }, null) != null;
    }
    public override void Do()
    {
        SetDicValue(args[0], args[1]);
    }
}
