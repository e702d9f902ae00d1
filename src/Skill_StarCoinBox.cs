/*
 * Each loss event adds args[0] extra coins to the current wanted, when there is one. It also
 * raises num by args[0] and shows the new num on the unit's text. The text starts at num.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
public class Skill_StarCoinBox : ShipUnitSkill, ILose
{

    TextMeshPro text;

    public override void InitControllerAfter()
    {
        text = this.FindModPartComponentByName<TextMeshPro>("Text");
        if (text != null)
            text.text = num.Value.ToString();
    }

    public void OnLose(DamageMaker damageMaker)
    {
        // The wanted process and its current wanted may both be absent, in which case only num
        // grows.
        if (Singleton<WantedManager>.Instance().wantedProcess != null && Singleton<WantedManager>.Instance().wantedProcess.currentWanted != null)
        {
            Singleton<WantedManager>.Instance().wantedProcess.currentWanted.AddExtraCoinItem(args[0]);
        }

        num.Value += args[0];

        if (text != null)
            text.text = num.Value.ToString();

        SkillTextFlow();

    }



}
