using System;

namespace Tool.Database
{
    /// <summary>
    /// Serializable tutorial record: the tutorial page a keyword links to.
    /// </summary>
    [Serializable]
    public class DataTutorial
    {
        public int ID;

        public int LinkKeywordID;

        public string SlotName;

        public string modID;

        public string nameInMod;
    }
}
