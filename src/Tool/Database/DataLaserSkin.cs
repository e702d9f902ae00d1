using System;

namespace Tool.Database
{
    /// <summary>
    /// Serializable laser skin record; Path is under Prefabs/Effect/Lasers/, CannonHSV is hue (0-360), saturation and value (0-100).
    /// </summary>
    [Serializable]
    public class DataLaserSkin
    {
        public int ID;

        public string Name;

        public string Path;

        public int UnlockLv;

        public int[] CannonHSV;

        public bool InGame;

        public string modID;

        public string nameInMod;
    }
}
