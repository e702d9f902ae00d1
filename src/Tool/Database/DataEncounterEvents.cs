/*
 * One row of the encounter events table, which DataLoader.Load fills for
 * DataEncounterEventsManager. Each public field takes the CSV column of the same name, and a row
 * with a non-empty modID has its ID replaced by ModUtils.AutoAssign(modID, nameInMod).
 */
using System;

namespace Tool.Database
{
    /// <summary>
    /// Serializable encounter event record, several rows per ID (one per option row); OptionScript1..3 name OptionContent classes.
    /// </summary>
    [Serializable]
    public class DataEncounterEvents
    {
        /// <summary>
        /// Shared by all option rows of one event, so GetDataByID yields only the first of them and
        /// GetDataListByID yields all of them.
        /// </summary>
        public int ID;

        public string Name;

        public string Des;

        public int Days;

        public int EventGroup;

        public int[] Genera;

        public int[] Tags;

        public int Rare;

        public string OptionDes;

        public string OptionScript1;

        public int Weight1;

        public int Group1;

        public int[] Args1;

        public int[] Jump1;

        public string OptionScript2;

        public int Weight2;

        public int Group2;

        public int[] Args2;

        public int[] Jump2;

        public string OptionScript3;

        public int Weight3;

        public int Group3;

        public int[] Args3;

        public int[] Jump3;

        public int RaceSpecial;

        public int EnterType;

        public int[] Pros;

        public int[] PilotBanList;

        public int WeightOffset;

        public int UnlockLV;

        /// <summary>
        /// True only for a cell of 1 or true, in any case; any other text loads as false.
        /// </summary>
        public bool InGame;

        public string modID;

        public string nameInMod;
    }
}
