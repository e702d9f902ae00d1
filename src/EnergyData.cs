/*
 * Holds one energy's power, its set of colors, a controller reference and the battle round it was
 * created in, and announces changes through EventCenter. The power setter clamps to
 * 1..Define.powerLimit and raises an up or down event carrying powerController. The color setters
 * compare the new color with the current highest to choose an up or down event, raising it only
 * when PowerColors reports a change. The add methods collect newly added colors and raise a single
 * powerColorAdd event with this instance and that list.
 */
using System.Collections.Generic;

public class EnergyDataLoadInfo
{
    public bool loadable = true;
    public bool emptySlot;
    public bool loadOver;
    public bool colorPass;
    public bool disturbPass;
    public bool loadSucc;
}

public class EnergyData
{
    protected int _power;
    public PowerColors powerColors;
    public PowerController powerController;
    public EnergyDataLoadInfo energyDataLoadInfo;

    /// <summary>
    /// The equality check runs before clamping. Example: power 3 set to 0 clamps to 1 and raises
    /// powerPointDown.
    /// </summary>
    public int power
    {
        get { return _power; }
        set
        {
            if (_power == value)
                return;
            if (value < 1)
                value = 1;
            if (value > Define.powerLimit)
                value = Define.powerLimit;
            if (value > _power)
            {
                _power = value;
                Singleton<EventCenter>.Instance().EventTrigger<PowerController>(EventName.powerPointUp, powerController);
            }
            else
            {
                _power = value;
                Singleton<EventCenter>.Instance().EventTrigger<PowerController>(EventName.powerPointDown, powerController);
            }
        }
    }

    /// <summary>
    /// Constructors store power unclamped. This clamps the backing field directly, without raising
    /// events.
    /// </summary>
    public void Limit()
    {
        if (_power < 1)
            _power = 1;
        if (_power > Define.powerLimit)
            _power = Define.powerLimit;
    }

    public int round = 1;

    public EnergyData(int power = 1, PowerColor powerColor = PowerColor.None)
    {
        _power = power;
        powerColors = new PowerColors(powerColor);
        // Records the battle round current when the energy is created.
        round = Singleton<BattleManager>.Instance().round;
    }

    public EnergyData(int power = 1, PowerColors powerColors = null)
    {
        _power = power;
        this.powerColors = powerColors;
        // A null argument becomes a fresh set containing only None.
        if (this.powerColors == null)
        {
            this.powerColors = new PowerColors(PowerColor.None);
        }
        round = Singleton<BattleManager>.Instance().round;
    }

    public void SetColor(PowerColor powerColor)
    {
        // A color equal to the current highest matches neither branch, so nothing is changed and
        // no event fires.
        if (powerColor > powerColors.GetHighestColor())
        {
            if (powerColors.SetColor(powerColor))
            {
                Singleton<EventCenter>.Instance().EventTrigger<PowerController>(EventName.powerColorUp, powerController);
            }
        }
        else if (powerColor < powerColors.GetHighestColor())
        {
            if (powerColors.SetColor(powerColor))
            {
                Singleton<EventCenter>.Instance().EventTrigger<PowerController>(EventName.powerColorDown, powerController);
            }
        }
    }

    public void SetColorTo(PowerColor old, PowerColor powerColor)
    {
        if (powerColor > powerColors.GetHighestColor())
        {
            if (powerColors.SetColorTo(old, powerColor))
            {
                Singleton<EventCenter>.Instance().EventTrigger<PowerController>(EventName.powerColorUp, powerController);
            }
        }
        else if (powerColor < powerColors.GetHighestColor())
        {
            if (powerColors.SetColorTo(old, powerColor))
            {
                Singleton<EventCenter>.Instance().EventTrigger<PowerController>(EventName.powerColorDown, powerController);
            }
        }
    }

    public void AddColor(PowerColor powerColor)
    {
        // A list is used so the event has the same shape as the one raised by AddColors.
        List<PowerColor> changed = new List<PowerColor>();
        if (powerColors.AddColor(powerColor))
        {
            changed.Add(powerColor);
        }
        if (changed.Count > 0)
        {
            Singleton<EventCenter>.Instance().EventTrigger<EnergyData, List<PowerColor>>(EventName.powerColorAdd, this, changed);
        }
    }

    public void AddColors(PowerColors powerColors)
    {
        List<PowerColor> changed = new List<PowerColor>();
        // Only colors that PowerColors.AddColor accepts are reported. If none are accepted, no
        // event fires.
        foreach (PowerColor powerColor in powerColors.colorList)
        {
            if (this.powerColors.AddColor(powerColor))
            {
                changed.Add(powerColor);
            }
        }
        if (changed.Count > 0)
        {
            Singleton<EventCenter>.Instance().EventTrigger<EnergyData, List<PowerColor>>(EventName.powerColorAdd, this, changed);
        }
    }

}
