/*
 * One row of the enemy ship table, which DataLoader.Load fills for DataEnemyShipManager, which
 * looks rows up by ID or filters them by InGame. A non-empty modID replaces the table's ID with
 * the one ModUtils.AutoAssign gives.
 */
using System;

namespace Tool.Database
{
    /// <summary>
    /// Serializable enemy ship record; EnemyType 0 normal, 1 elite, 2 boss; EnemyPhaseType matches DataReward.EnemyPhaseType.
    /// </summary>
    [Serializable]
    public class DataEnemyShip
    {
        /// <summary>
        /// For a mod row, this holds the assigned ID after loading, and that is the ID GetDataByID
        /// matches.
        /// </summary>
        public int ID;

        public string Name;

        public string Des;

        public string Image;

        public string PilotName;

        public int EnemyType;

        public int EnemyPhaseType;

        public int UnlockLV;

        public bool InGame;

        public int[] OnlyPro;

        public string ShipDataPath;

        public string ShipDataPath_1;

        public string ShipDataPath_2;

        public string ShipDataPath_3;

        /// <summary>
        /// An empty cell loads as 0; any other text must parse as an int, or loading the table
        /// throws.
        /// </summary>
        public int HP;

        public int HP_1;

        public int BreakCount;

        public int BreakCount_1;

        public int[] KeyUnitIDs;

        public int[] KeyUnitIDs_1;

        public int[] KeyUnitIDs_2;

        public int[] KeyUnitIDs_3;

        public int[] KeyUnitLVs;

        public int[] KeyUnitLVs_1;

        public int[] KeyUnitLVs_2;

        public int[] KeyUnitLVs_3;

        public string BackgroundPath;

        public string StartYell;

        public string WinYell;

        public string EndYell;

        public string ModPath;

        public string modID;

        public string nameInMod;
    }
}
