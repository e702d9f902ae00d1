/*
 * Keeps up to three colour shields on this unit, one per power colour, and each colour is tracked
 * by a real flag and a preview flag. Power of a colour loaded into this unit raises that colour's
 * shield. Power loaded into an opposing unit on the opposite line takes down the matching shields.
 * While any shield flag is set, a damaged-replace callback returning 0 is registered on this
 * unit's row container, and it is removed once none remain. Clearing loads drops every real
 * shield, and the end of preview switches all preview looks off.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.VFX;

public class Skill_ColorShield : ShipUnitSkill,IClearLoadEnd,ILoadPower,IPreviewEnd,IRangeEffectSelfUnit
{
    /// <summary>
    /// Static, so every instance of this skill shares it. It counts shields raised minus shields
    /// lost since the last clear, and when a loss brings it to 0 it is pushed on to -1 as the yell
    /// plays.
    /// </summary>
    static int hasShieldInTurnStart = 0;
    /// <summary>
    /// The order of entries is the shield order. Each effect method returns early unless exactly
    /// three entries are present, because they index this list by colour slot.
    /// </summary>
    List<VisualEffect> shields = new List<VisualEffect>();
    /// <summary>
    /// The slot index is the colour's integer value minus one, so colours with values 1, 2 and 3
    /// use slots 0, 1 and 2.
    /// </summary>
    private List<DynamicValue<bool>> loadedColor = new List<DynamicValue<bool>>();
    /// <summary>
    /// Preview counterpart of loadedColor, paired with it slot by slot during init.
    /// </summary>
    private List<DynamicValue<bool>> loadedColorPreview = new List<DynamicValue<bool>>();
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        loadedColor.Add(new DynamicValue<bool>(false));
        loadedColor.Add(new DynamicValue<bool>(false));
        loadedColor.Add(new DynamicValue<bool>(false));
        loadedColorPreview.Add(new DynamicValue<bool>(false));
        loadedColorPreview.Add(new DynamicValue<bool>(false));
        loadedColorPreview.Add(new DynamicValue<bool>(false));
        // Registers each real flag with its preview flag as a pair. Both lists must already hold
        // three entries before this loop.
        for (int i = 0; i < 3; i++)
        {
            SignInDynamicValuePair(loadedColor[i], loadedColorPreview[i]);
        }
    }
    public override void InitControllerAfter()
    {
        base.InitControllerAfter();
        shields.Add(FindModPartComponentByName<VisualEffect>("Shield_1"));
        shields.Add(FindModPartComponentByName<VisualEffect>("Shield_2"));
        shields.Add(FindModPartComponentByName<VisualEffect>("Shield_3"));
        // A shield effect that was not found is dropped here. That leaves fewer than three, which
        // turns every shield visual into a no-op.
        shields.RemoveAll(s => s == null);
        foreach (VisualEffect item in shields)
        {
            item.SetBool("Trigger", false);
            item.SetBool("Preview", false);
        }
    }

    /// <summary>
    /// Resets all three real flags and the shared counter. RefreshReplace then removes the callback
    /// if none of the flags it checks is set.
    /// </summary>
    public void OnClearLoadEnd()
    {
        for (int i = 0; i < 3; i++)
        {
            loadedColor[i].Value = false;
            HideEffect(i);
        }
        hasShieldInTurnStart = 0;
        RefreshReplace();
    }

    private void ShowEffect(int order)
    {
        if (shields.Count != 3)
        {
            return;
        }
        else
        {
            shields[order].SetBool("Trigger", true);
            RefreshPos();
        }
    }
    private void LoadPreviewEffect(int order)
    {
        if (shields.Count != 3)
        {
            return;
        }
        else
        {
            shields[order].SetBool("Preview", true);

        }
    }

    private void HideEffect(int order)
    {
        if (shields.Count != 3)
        {
            return;
        }
        else
        {
            shields[order].SetBool("Trigger", false);
            shields[order].SetBool("Preview", false);

        }
    }

    /// <summary>
    /// Places every shield whose Trigger is on along local x, starting at -0.8 and stepping by 0.25
    /// in list order. For example, two active shields sit at -0.8 and -1.05.
    /// </summary>
    private void RefreshPos()
    {
        List<Transform> havedShield = new List<Transform>();
        foreach (var item in shields)
        {
            if (item.GetBool("Trigger"))
            {
                havedShield.Add(item.transform);
            }
        }
        for (int i = 0; i < havedShield.Count; i++)
        {
            havedShield[i].transform.localPosition = new Vector3(-0.8f - i * 0.25f, 0, 0);
        }
        
    }

    /// <summary>
    /// Registered while a shield flag is set; it returns 0 whatever its inputs are.
    /// </summary>
    private int DamagedReplace(PowerDataLineContainer powerDataLineContainer,int result)
    {
        return 0;
    }
    /// <summary>
    /// Checks the preview flags while previewing and the real flags otherwise. If any is set it
    /// adds the callback to the container for this unit's row (coor.y); otherwise it removes it.
    /// </summary>
    private void RefreshReplace()
    {
        bool findColor = false;
        if (PreviewManager.Instance().isPreviewing)
        {

            for (int i = 0; i < 3; i++)
            {
                if (loadedColorPreview[i].Value)
                {
                    findColor = true;
                    break;
                }
            }
           
        }
        else
        {
            for (int i = 0; i < 3; i++)
            {
                if (loadedColor[i].Value)
                {
                    findColor = true;
                    break;
                }
            }
           
        }
        if (findColor)
        {
            GetPowerDataLineContainer(this.shipUnitController.coor.y).AddDamagedReplaces(DamagedReplace);
        }
        else
        {
            GetPowerDataLineContainer(this.shipUnitController.coor.y).RemoveDamagedReplaces(DamagedReplace);
        }
    }


    public void OnLoadPower(PowerData powerData)
    {
        // For a load into this unit, each listed colour without a shield raises it, shows it,
        // counts up and refreshes. A colour listed twice raises its shield only once.
        if (powerData.shipUnitController == this.shipUnitController)
        {
            foreach (var item in powerData.GetFromPowerColors().colorList)
            {
                int order = ((int)item) - 1;
                if (!loadedColor[order].Value)
                {
                    loadedColor[order].Value =true;
                    ShowEffect(order);
                    this.SkillTextFlow();
                    hasShieldInTurnStart++;
                    RefreshReplace();


                }
            }
        }
        else if (!IsSameFlag(powerData.shipUnitController) && GetOppositeShipUnitsByLine(OppositeShipY()).Contains(powerData.shipUnitController))
        {
            // Reached for loads into an opposing unit on the opposite line. Each listed colour
            // whose real shield is up loses it.
            foreach (var item in powerData.GetFromPowerColors().colorList)
            {
                int order = ((int)item) - 1;
                if (loadedColor[order].Value)
                {
                    loadedColor[order].Value = false;
                    HideEffect(order);
                    hasShieldInTurnStart--;
                    RefreshReplace();

                    // The yell plays only when the shared count lands exactly on 0, and the extra
                    // decrement moves it to -1.
                    if (hasShieldInTurnStart == 0)
                    {
                        hasShieldInTurnStart--;
                        Yell("CustomYell/305_1", "CustomYell/305_2");

                    }

                }
            }

        }
    }

    /// <summary>
    /// Only opposing loads are handled in preview. A set preview flag is cleared, its Preview look
    /// is switched on, and the callback is re-evaluated.
    /// </summary>
    public void OnLoadPowerPreview(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController) && GetOppositeShipUnitsByLine(OppositeShipY()).Contains(powerData.shipUnitController))
        {
            foreach (var item in powerData.GetFromPowerColors().colorList)
            {
                int order = ((int)item) - 1;
                if (loadedColorPreview[order].Value)
                {
                    loadedColorPreview[order].Value = false;
                    LoadPreviewEffect(order);
                    RefreshReplace();

                }
            }
        }
    }

    /// <summary>
    /// Switches off every Preview look and then re-evaluates the callback for the current mode.
    /// </summary>
    public void OnPreviewEnd()
    {
        for (int i = 0; i < shields.Count; i++)
        {
            shields[i].SetBool("Preview", false);
        }
        RefreshReplace();


    }

    /// <summary>
    /// Reports nothing outside battle. In battle it passes every opposing unit on the opposite
    /// line, which are the same units whose loads take shields down.
    /// </summary>
    public void OnRangeEffectSelfUnit(Action<ShipUnitController> action)
    {
        if (!BattleManager.Instance().inBattle)
        {
            return;
        }
        foreach (ShipUnitController shipUnitController in GetOppositeShipUnitsByLine(OppositeShipY()))
        {
            action(shipUnitController);
        }

    }
}
