/*
 * Turns power loaded into this unit into a power one higher in the same colors. When the result
 * passes nine, it shows a capped-point tip until the tutorial's counter reaches three.
 */
using UnityEngine;

public class Skill_SmallPush : ShipUnitSkill, IPowerLoaded
{
    public void OnPowerLoaded(PowerData powerData)
    {
        // Only loads into this skill's own unit are handled.
        if(powerData.shipUnitController != shipUnitController)
        {
            return;
        }
        CreatePower(powerData.power + 1, powerData.GetFromPowerColors());
        SkillTextFlow();

        // Example: a loaded 9 gives 10, which passes this check, while a loaded 8 gives exactly 9
        // and does not.
        if (powerData.power + 1 > 9)
        {
            Tutorial tutorial = Singleton<TutorialManager>.Instance().GetTutorial(FilePath.tutorial_SmallPushOverNine);
            if(tutorial != null)
            {
                if (!tutorial.isOver)
                {
                    Singleton<UIManager>.Instance().ShowTips("Notice/MaxPointTitle");
                    tutorial.count++;
                    // Each showing bumps the counter, and reaching three ends the tutorial.
                    if (tutorial.count >= 3)
                    {
                        tutorial.SetOver();
                    }
                }
            }
        }
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }
        CreatePowerPreview(powerData.power + 1, powerData.GetFromPowerColors());
    }
}
