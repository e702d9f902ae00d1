/*
 * Shows predicted power and colors for an energy without touching the energy itself, raising
 * preview-specific events. The power setter ignores writes unless showPower is set, and otherwise
 * clamps like EnergyData. Refresh overwrites every field at once, copying the colors into this
 * object's own PowerColors. The default constructor leaves powerColors null, so Refresh must run
 * before any color method is called. The color methods choose up or down events against the
 * highest color, and the add methods report newly accepted colors in one event.
 */
using System.Collections.Generic;

public class EnergyDataPreview
{
    public bool showPower;
    public bool showPowerColor;
    private int _power;

    public int power
    {
        get { return _power; }
        set
        {
            // With showPower false, assignments are dropped silently and no event fires.
            if (!showPower)
            {
                return;
            }

            if (_power == value)
                return;
            if (value < 1)
                value = 1;
            if (value > Define.powerLimit)
                value = Define.powerLimit;
            if (value > _power)
            {
                _power = value;
                Singleton<EventCenter>.Instance().EventTrigger<EnergyDataPreview>(EventName.powerPointUpPreview, this);
            }
            else
            {
                _power = value;
                Singleton<EventCenter>.Instance().EventTrigger<EnergyDataPreview>(EventName.powerPointDownPreview, this);
            }
        }
    }
    public PowerColors powerColors;
    public EnergyData energyData;

    public EnergyDataPreview()
    {
        showPower = false;
        showPowerColor = false;
        energyData = null;
    }

    public EnergyDataPreview(bool showPower, bool showPowerColor, EnergyData energyData, int power, PowerColor powerColor)
    {
        Refresh(showPower, showPowerColor, energyData, power, new PowerColors(powerColor));
    }

    public EnergyDataPreview(bool showPower, bool showPowerColor, EnergyData energyData, int power, PowerColors powerColors)
    {
        Refresh(showPower, showPowerColor, energyData, power, powerColors);
    }

    /// <summary>
    /// Power is written to the backing field, so neither showPower nor events apply here. Limit
    /// then clamps it. Example: power 0 becomes 1.
    /// </summary>
    public void Refresh(bool showPower, bool showPowerColor, EnergyData energyData, int power, PowerColors powerColors)
    {
        this.showPower = showPower;
        this.showPowerColor = showPowerColor;
        this.energyData = energyData;
        _power = power;
        SetColors(powerColors);
        Limit();
    }

    private void SetColors(PowerColors target)
    {
        // The existing PowerColors object is reused when present, so any holder of that reference
        // sees the new colors.
        if (powerColors == null)
        {
            powerColors = new PowerColors();
        }
        powerColors.colorList.Clear();
        // Colors are copied one by one, duplicates included, so later edits to target don't reach
        // this preview.
        foreach (PowerColor color in target.colorList)
        {
            powerColors.colorList.Add(color);
        }
    }

    public void Limit()
    {
        if (_power < 1)
            _power = 1;
        if (_power > Define.powerLimit)
            _power = Define.powerLimit;
    }

    /// <summary>
    /// Unlike SetColorTo, the result of PowerColors.SetColor isn't checked. The event follows from
    /// the comparison with the highest color alone.
    /// </summary>
    public void SetColor(PowerColor powerColor)
    {
        if (powerColor > powerColors.GetHighestColor())
        {
            powerColors.SetColor(powerColor);
            Singleton<EventCenter>.Instance().EventTrigger<EnergyDataPreview>(EventName.powerColorUpPreview, this);
        }
        else if (powerColor < powerColors.GetHighestColor())
        {
            powerColors.SetColor(powerColor);
            Singleton<EventCenter>.Instance().EventTrigger<EnergyDataPreview>(EventName.powerColorDownPreview, this);
        }
    }

    public void SetColorTo(PowerColor old, PowerColor powerColor)
    {
        // The event fires only when PowerColors.SetColorTo reports a change. A color equal to the
        // highest does nothing.
        if (powerColor > powerColors.GetHighestColor())
        {
            if (powerColors.SetColorTo(old, powerColor))
            {
                Singleton<EventCenter>.Instance().EventTrigger<EnergyDataPreview>(EventName.powerColorUpPreview, this);
            }
        }
        else if (powerColor < powerColors.GetHighestColor())
        {
            if (powerColors.SetColorTo(old, powerColor))
            {
                Singleton<EventCenter>.Instance().EventTrigger<EnergyDataPreview>(EventName.powerColorDownPreview, this);
            }
        }
    }

    public void AddColor(PowerColor powerColor)
    {
        List<PowerColor> changed = new List<PowerColor>();
        if (powerColors.AddColor(powerColor))
        {
            changed.Add(powerColor);
        }
        if (changed.Count > 0)
        {
            Singleton<EventCenter>.Instance().EventTrigger<EnergyDataPreview, List<PowerColor>>(EventName.powerColorAddPreview, this, changed);
        }
    }

    public void AddColors(PowerColors powerColors)
    {
        List<PowerColor> changed = new List<PowerColor>();
        // Each accepted color is collected so that a single powerColorAddPreview event carries all
        // of them.
        foreach (PowerColor powerColor in powerColors.colorList)
        {
            if (this.powerColors.AddColor(powerColor))
            {
                changed.Add(powerColor);
            }
        }
        if (changed.Count > 0)
        {
            Singleton<EventCenter>.Instance().EventTrigger<EnergyDataPreview, List<PowerColor>>(EventName.powerColorAddPreview, this, changed);
        }
    }
}
