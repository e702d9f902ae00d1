using System;
using System.Collections.Generic;

namespace Tool.Database
{
    /// <summary>
    /// Serializable ship unit record, one row per ID and Lv; Type 1 is a cannon, any other a support unit.
    /// </summary>
    [Serializable]
    public class DataShipUnit
    {
        public int ID;

        public int Lv;

        public string Name;

        public string Description;

        public int Rare;

        public int Type;

        public int[] Genera;

        public int[] Tags;

        public Dictionary<string, int> Propertys;

        public int[] Args;

        public int[] PowerSlot;

        public int EquiptLimit;

        public string SkillPath;

        public string SkillName;

        public string SpritePath;

        public string ModPath;

        public int GainType;

        public int[] Pros;

        public int UnlockLV;

        public bool InGame;

        public int WeightOffset;

        public int CountOffset;

        public string modID;

        public string nameInMod;
    }
}
