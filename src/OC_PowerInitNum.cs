/*
 * Adds args[0] to the global powerInitNum value, refusing a negative result.
 */
using UnityEngine;

public class OC_PowerInitNum : OptionContent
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
