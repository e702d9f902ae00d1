using System;

namespace Tool.Database
{
    /// <summary>
    /// Serializable keyword record: the marked word, its text colour and sprite.
    /// </summary>
    [Serializable]
    public class DataKeyWord
    {
        public int ID;

        public string KeyWord;

        public string Des;

        public string Image;

        public string ImageGroup;

        public string Color;

        public string modID;

        public string nameInMod;
    }
}
