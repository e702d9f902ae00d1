using System;

namespace Tool.Database
{
    /// <summary>
    /// Serializable reward record of a phase: the enemy tier drawn there and what a win gives.
    /// </summary>
    [Serializable]
    public class DataReward
    {
        public int ID;

        public int Phase;

        public int EnemyPhaseType;

        public int EeventGroupPhase;

        public string BackgroundPath;

        public int StarCoin;

        public bool Choice;

        public bool TreasureChoice;

        public bool Treasure;

        public int Move;

        public bool Repair;

        public bool Legend;

        public bool Expansion;

        public int Weight;

        public string modID;

        public string nameInMod;
    }
}
