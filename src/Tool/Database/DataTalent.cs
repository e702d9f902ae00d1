using System;

namespace Tool.Database
{
    /// <summary>
    /// Serializable talent record; Type 1 is a random talent, 2 a pilot's own talent.
    /// </summary>
    [Serializable]
    public class DataTalent
    {
        /// <summary>
        /// The values of Type: 1 a random talent, 2 a pilot's own, 3 a negative one.
        /// </summary>
        public enum talentType
        {
            Random = 1,
            Pilot = 2,
            Negative = 3
        }

        public int ID;

        public string Name;

        public string Des;

        public string Image;

        public int Type;

        public int Rare;

        public string SkillPath;

        public int[] Args;

        public int[] BanEnemyList;

        public int[] TalentBanList;

        public int[] Pros;

        public int WeightOffset;

        public bool InProcess;

        public int UnlockLV;

        public bool InGame;

        public string modID;

        public string nameInMod;
    }
}
