using System;
using System.Collections.Generic;
using Lean.Localization;

/// <summary>
/// One power source in a unit's PowerDataContainer: energy loaded into a slot (Power), extra power
/// that upgrades the total without counting as an upgrade (PowerExtra), or added power that does
/// count as one (PowerAdded). The value lives in _power; each getter reports it only for its own
/// type, so a PowerExtra source adds to powerExtra and reads 0 as power. A func, when set, replaces
/// the stored value on read.
/// </summary>
public class PowerData : ICloneable
{
    public PowerDataType powerDataType;
    public int _power;

    public Func<PowerData, int> powerFunc;
    public Func<PowerData, int> powerExtraFunc;
    public Func<PowerData, int> powerAddedFunc;

    /// <summary>
    /// The energy this source was loaded from; null for power made by code.
    /// </summary>
    public EnergyData from;
    /// <summary>
    /// The slot it sits in; null for power that is not in a slot.
    /// </summary>
    public ShipUnitSlot slot;
    public ShipUnitController shipUnitController;

    /// <summary>
    /// Cleared from its slot at the clearLoad event.
    /// </summary>
    public bool isClearBySlot = true;
    /// <summary>
    /// Survives one clear; the clear resets it.
    /// </summary>
    public bool endTurn;
    /// <summary>
    /// Made by a skill as a copy of other power, so that skill does not trigger on it again.
    /// </summary>
    public bool isExtra;
    /// <summary>
    /// Given by an aura of another unit; a cloned container does not copy it.
    /// </summary>
    public bool isFromAuraEffect;

    /// <summary>
    /// Power from loaded energy.
    /// </summary>
    public PowerData(int power)
    {
        powerDataType = PowerDataType.Power;
        _power = power;
    }

    public PowerData(PowerDataType powerDataType, int power)
    {
        this.powerDataType = powerDataType;
        _power = power;
    }

    public int power
    {
        get
        {
            if (powerDataType != PowerDataType.Power)
            {
                return 0;
            }
            if (powerFunc != null)
            {
                return powerFunc(this);
            }
            return _power;
        }
        set
        {
            _power = value;
        }
    }

    public int powerExtra
    {
        get
        {
            if (powerDataType != PowerDataType.PowerExtra)
            {
                return 0;
            }
            if (powerExtraFunc != null)
            {
                return powerExtraFunc(this);
            }
            return _power;
        }
    }

    public int powerAdded
    {
        get
        {
            if (powerDataType != PowerDataType.PowerAdded)
            {
                return 0;
            }
            if (powerAddedFunc != null)
            {
                return powerAddedFunc(this);
            }
            return _power;
        }
    }

    /// <summary>
    /// The colours of the energy it came from; a colourless set for power made by code.
    /// </summary>
    public PowerColors GetFromPowerColors()
    {
        if (from == null)
        {
            return new PowerColors();
        }
        return from.powerColors;
    }

    /// <summary>
    /// False only while the energy it came from is still being loaded.
    /// </summary>
    public bool IsLoadOver()
    {
        if (from == null || from.energyDataLoadInfo == null)
        {
            return true;
        }
        return from.energyDataLoadInfo.loadOver;
    }

    /// <summary>
    /// A shallow copy: the clone shares from, slot, the funcs and the owner until the caller
    /// repoints them.
    /// </summary>
    public object Clone()
    {
        return MemberwiseClone();
    }

    /// <summary>
    /// The translated colour name in its rarity colour, e.g. the text of "Tips/Blue" in blue.
    /// </summary>
    public static string GetPowerColorDes(PowerColor powerColor)
    {
        return RareColor.GetColorFormByRare((int)powerColor - 1, LeanLocalization.GetTranslationText("Tips/" + powerColor.ToString()));
    }

    /// <summary>
    /// The colour names joined with "/", highest first, e.g. "Purple/White".
    /// </summary>
    public static string GetPowerColorDes(PowerColors powerColors)
    {
        List<PowerColor> colors = new List<PowerColor>(powerColors.colorList);
        colors.Sort((c1, c2) => c2.CompareTo(c1));
        List<string> des = new List<string>();
        foreach (PowerColor color in colors)
        {
            des.Add(GetPowerColorDes(color));
        }
        return string.Join("/", des);
    }
}
