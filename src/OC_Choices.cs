/*
 * Offers a pick from randomly generated units. Check builds the candidate list and keeps it in
 * datas, so it must run before Do. Do hangs the option until the choice window calls back, moves
 * the jump target when nothing was chosen, then ends the event and saves.
 */
using System;
using System.Collections.Generic;
using Lean.Localization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using Tool.Database;
using Utils;
using TMPro;
using DG.Tweening;
using Random = UnityEngine.Random;
using SRandom = System.Random;
using Febucci.UI;


public class OC_Choices : OptionContent
{
    private List<UnitData> datas;

    public override bool Check()
    {
        // The count is unitChoiceNum + args[0] - 2, so a choice number of 3 with args[0] = 1 asks
        // for 2 units; args[2] and args[3] are cast to the rare and unit limits.
        datas = RandomTypes.RandomByChoicesByRandomType(Define.defineValue.unitChoiceNum + args[0] - 2,
            (RandomRareLimit) args[2], (RandomUnitLimit) args[3],0, null, "key_" + GetType().Name);
        //需要特判, 攻击 + arg0 大于要生成的最大装备数时, 会生成0个装备
        if (datas.Count == 0)
        {
            return false;
        }

        return true;
    }

    public override void Do()
    {
        option.isHangUp = true;
        // args[1] is handed to the window as is; the true argument and the null are passed through
        // unchanged.
        WantedManager.Instance().ShowChioces(datas, args[1], null, (chosen) =>
        {
            //如果失败且长度不为2, 就跳过一个选项
            if (chosen == false)
            {
                if (jumpID.Length == 2)
                {
                    option.jumpID = jumpID[1];
                }
                else
                {
                    option.jumpID++;
                }
            }

            ToEventOver();
            ExtraSave();
        }, true);
    }
}
