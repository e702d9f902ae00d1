/*
 * At battle start it sets an overclock count offset of -1 on the Buff_Overclock of every unit
 * whose skill implements IOverclock. Its range method highlights those same units.
 */
using Tool.Database;
using UnityEngine;
/// <summary>
        /// 全部火炮降低一个超频上限
        /// </summary>
        public class TS_OverclockLowerLimit : TreasureSkill,IBattleStart,IRangeEffectUnit
    {
        public void OnBattleStart()
        {

            foreach (var item in GetShipUnits())
            {
                if(item.skill is IOverclock)
                {
                    item.GetBuff<Buff_Overclock>().SetCountOffset(-1);
                }
            }
            // Blinks even when no unit qualified.
            Blink();
        }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        foreach (var item in GetShipUnits())
        {
            if (item.skill is IOverclock)
            {
                action(item);
            }
        }
    }
}
