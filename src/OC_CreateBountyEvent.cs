/*
 * Adds the bounty event given by args[0] to the wanted process.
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


public class OC_CreateBountyEvent : OptionContent
{
    public override void Do()
    {
        WantedManager.Instance().wantedProcess.AddBountyEvent(args[0]);
    }
}
