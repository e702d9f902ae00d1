/*
 * Adjusts the same powerInitNum value by args[0], refusing a negative result.
 */
using UnityEngine;

public class OC_PowerInitTurnNum : OptionContent
{
    public override bool Check()
    {
        if (Define.defineValue.powerInitNum + args[0] < 0)
        {
            return false;
        }

        return true;
    }

    public override void Do()
    {
        Define.defineValue.powerInitNum += args[0];
    }
}
