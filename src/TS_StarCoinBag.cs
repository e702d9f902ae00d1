/*
 * Gaining this treasure adds args[0] coins to the wanted process through AddCoin, once per copy
 * gained.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TS_StarCoinBag : TreasureSkill, IAdd
{
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (this.itemTreasure == itemTreasure)
        {
            Singleton<WantedManager>.Instance().wantedProcess.AddCoin(args[0]);
        }
    }
}
