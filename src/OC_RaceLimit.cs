/*
 * After base initialisation, passes this option's args to CheckRace.
 */
using UnityEngine;
using UnityEngine.UI;

public class OC_RaceLimit : OptionContent
{
    public override void OnOptionInit(ref string des)
    {
        base.OnOptionInit(ref des);
        CheckRace(args);
    }
}
