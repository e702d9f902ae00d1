using System;

namespace Tool.Database
{
    /// <summary>
    /// Serializable ship record: a hull the player can pick, with its layout asset, stats, core weights and bounty events.
    /// </summary>
    [Serializable]
    public class DataShip
    {
        public int ID;

        public string Name;

        public string Des;

        public string Image;

        public string ButtonIcon;

        public string ShadowSprite;

        public string VacationShipImage;

        public int UnlockLV;

        public bool InGame;

        public int HP;

        public int Move;

        public string ShipDataPath;

        public string ShipSkill;

        public int[] Args;

        public int[] PowerCoreWeight;

        public int[] PowerColorWeight;

        public int[] BountyEvents;

        public string ModPath;

        public string modID;

        public string nameInMod;
    }
}
