/*
 * Creates power at the end of turn calculation when every cannon slot's loaded and empty data came
 * from white energy. OnTurnCaculate sets trigger before scanning and leaves it false on the first
 * failing source. OnTurnCaculateEnd consumes the result.
 */
using UnityEngine;
using Tool.Database;

public class TS_OnlyLoadWhite : TreasureSkill, ITurnCaculate, ITurnCaculateEnd
{
    bool trigger = false;

    /// <summary>
    /// trigger stays true only if no cannon slot holds loaded or empty data that did not come from
    /// white energy.
    /// </summary>
    public void OnTurnCaculate() 
    {
        // Cleared before scanning, so each early return leaves it false.
        trigger = false;
        foreach (var item in GetShipCannons()) 
        {
            foreach (var slot in item.unitSlots) 
            {
                // A null powerData passes, and a ship with no cannons passes the whole scan and
                // sets trigger to true.
                if (slot.powerData != null && !slot.powerData.GetFromPowerColors().HasColor(PowerColor.White)) 
                {
                    return;
                }

                if(slot.emptyDatas.Count > 0)
                {

                    foreach (var e in slot.emptyDatas)
                    {
                        if (e != null && !e.GetFromPowerColors().HasColor(PowerColor.White))
                        {
                            return;
                        }

                    }
                }
                    
            }
        }
        trigger = true;
        
    }

    public void OnTurnCaculateEnd() {

        if (trigger)
        {
            // Cleared so a second end call without a new calculation creates nothing.
            trigger = false;
            CreatePower();
            Blink();
        }

    }


}
