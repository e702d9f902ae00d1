/*
 * Loads args[0] of extra power into this unit when its countdown fires. Countdown progress appears
 * through mod parts named 1 up to the countdown limit, and a Text part shows args[0].
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class Skill_CountDownPower : ShipUnitSkill,ICountDown, IPlayerTurn
{
    private List<GameObject> list = new List<GameObject>();

    private Buff_CountDown buff_CountDown;
    private TextMeshPro text;

    public override void InitControllerAfter()
    {
        base.InitControllerAfter();

        buff_CountDown = GetBuff<Buff_CountDown>();
        // Parts are collected from 1 upward. The first missing part ends the method, which skips
        // the hiding loop and the text setup.
        for (int i = 1; i <= buff_CountDown.countLimit.Value; i++)
        {
            GameObject num = FindModPartByName(i.ToString());
            if (num == null)
            {
                return;
            }
            list.Add(num);
        }
        
        for (int i = 0; i < list.Count; i++)
        {
            list[i].SetActive(false);
        }
        text = FindModPartComponentByName<TextMeshPro>("Text");
        if (text != null)
        {
            text.text = args[0].ToString();
        }
    }

    public void OnCountDown()
    {
        shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]), false);
        SkillTextFlow();
    }

    public void OnPlayerTurn()
    {
        SwitchCount();
    }

    private void SwitchCount()
    {
        // index is the number of marks to show: the limit minus the current count, with 0 treated
        // as full. For example, limit 3 with count 1 shows two marks, and count 3 gives 0, so all
        // three show.
        int index = buff_CountDown.countLimit.Value - buff_CountDown.count.Value;
        if (index==0)
        {
            index = buff_CountDown.countLimit.Value;
        }
        for (int i = 0; i < list.Count; i++)
        {
            if (i < index)
            {
                list[i].SetActive(true);
            }
            else
            {
                list[i].SetActive(false);
            }
        }
    }
}
