using System;

namespace Tool.Database
{
    /// <summary>
    /// Serializable pilot record: the pilot's own talent, random talent slots and monologue class.
    /// </summary>
    [Serializable]
    public class DataPilot
    {
        public int ID;

        public string PilotName;

        public string PilotTitle;

        public string PilotDes;

        public string Sprite;

        public int Race;

        public int Talent;

        public int RandomSlotNum;

        public string PilotMonologue;

        public int UnlockLv;

        public bool InGame;

        public int[] Pros;

        public string modID;

        public string nameInMod;
    }
}
