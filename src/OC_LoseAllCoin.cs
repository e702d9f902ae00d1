/*
 * Empties the wanted process's star coins when the option is chosen.
 */
using UnityEngine;

public class OC_LoseAllCoin : OptionContent
{
    public override void Do()
    {
        Singleton<WantedManager>.Instance().wantedProcess.ClearCoin();
    }
}
