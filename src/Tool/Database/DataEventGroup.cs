using System;

namespace Tool.Database
{
    /// <summary>
    /// Serializable event group record: for a phase, the days of each event to draw and the events banned.
    /// </summary>
    [Serializable]
    public class DataEventGroup
    {
        public int ID;

        public int Phase;

        public int Days;

        public int[] EventDays;

        public int[] BanList;

        public int Weight;

        public string modID;

        public string nameInMod;
    }
}
