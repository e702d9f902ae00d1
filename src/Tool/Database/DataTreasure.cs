/*
 * When read through DataLoader.Load, each public field takes the CSV column of the same name, and
 * columns with no matching field are skipped.
 */
using System;

namespace Tool.Database
{
    /// <summary>
    /// Serializable treasure record with its pool columns (GainType, Pros, OnlyTalent, AddIn, RemoveOut…).
    /// </summary>
    [Serializable]
    public class DataTreasure
    {
        public int ID;

        public string Name;

        public string Description;

        public int Rare;

        public int[] Genera;

        public int[] Tags;

        public int[] Args;

        public string SkillPath;

        public string SpritePath;

        public int EquiptLimit;

        public bool BattleRelate;

        public int GainType;

        public int[] Pros;

        public int OnlyTalent;

        public int AddIn;

        public int RemoveOut;

        public int WeightOffset;

        public int UnlockLV;

        public bool InGame;

        /// <summary>
        /// When non-empty, the loaded ID is overwritten by ModUtils.AutoAssign(modID, nameInMod).
        /// </summary>
        public string modID;

        public string nameInMod;
    }
}
