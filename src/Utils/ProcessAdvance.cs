namespace Utils
{
    /// <summary>
    /// The difficulty (advance level 0-9) a run is played at. Each level keeps the rules of the
    /// levels below it and adds its own; the flags are worked out once from lv and saved with the
    /// run.
    /// </summary>
    public class ProcessAdvance
    {
        public int lv;

        /// <summary>
        /// 1: enemies use their ShipDataPath_1 layouts.
        /// </summary>
        public bool advance_damage_lv1;
        /// <summary>
        /// 2: the ship starts the run 8 HP down.
        /// </summary>
        public bool advance_hurtInStart;
        /// <summary>
        /// 3: shop prices are 20% higher.
        /// </summary>
        public bool advance_shopPriceHigher;
        /// <summary>
        /// 4: enemies have their HP_1 hit points.
        /// </summary>
        public bool advance_hp;
        /// <summary>
        /// 5: enemies use their ShipDataPath_2 layouts.
        /// </summary>
        public bool advance_damage_lv2;
        /// <summary>
        /// 6: the repair reward repairs half.
        /// </summary>
        public bool advance_halfrepair;
        /// <summary>
        /// 7: enemies have their BreakCount_1 break limit.
        /// </summary>
        public bool advance_break;
        /// <summary>
        /// 8: enemies use their ShipDataPath_3 layouts, and an extra boss (4001) comes before the last
        /// fight.
        /// </summary>
        public bool advance_damage_lv3;
        public bool advance_extraboss;
        /// <summary>
        /// 9: the final boss is hidden behind clues.
        /// </summary>
        public bool advance_finalhideboss;

        public ProcessAdvance()
        {
        }

        public ProcessAdvance(int lv)
        {
            this.lv = lv;
            advance_damage_lv1 = lv >= 1;
            advance_hurtInStart = lv >= 2;
            advance_shopPriceHigher = lv >= 3;
            advance_hp = lv >= 4;
            advance_damage_lv2 = lv >= 5;
            advance_halfrepair = lv >= 6;
            advance_break = lv >= 7;
            advance_damage_lv3 = lv >= 8;
            advance_extraboss = lv >= 8;
            advance_finalhideboss = lv >= 9;
        }
    }
}
