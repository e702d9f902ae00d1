/*
 * Grants args[0] clues. It is available only while the wanted process continues, has the final
 * hidden boss advance, and stays within the clue limit.
 */
using System;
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


public class OC_GetClue : OptionContent
{
    public override bool Check()
    {
        // The first two tests hide the option; the limit test only fails it.
        if (WantedManager.Instance().wantedProcess.processStatus != WantedProcessStatus.Continue)
        {
            option.isHide = true;
            return false;
        }

        if (!WantedManager.Instance().wantedProcess.processAdvance.advance_finalhideboss)
        {
            option.isHide = true;
            return false;
        }
        
        // With 4 clues, args[0] = 2 and a limit of 5, 6 > 5 fails.
        if (WantedManager.Instance().wantedProcess.clues.Count + args[0] > Define.clueLimit)
        {
            return false;
        }

        return true;
    }

    public override void Do()
    {
        WantedManager.Instance().AddClue(args[0]);
    }
}
