using System;
using Mods;

namespace SettingMod
{
    /// <summary>
    /// A mod whose one setting the game's mod settings panel edits and its config.json keeps.
    /// </summary>
    public class SettingMod : UserMod
    {
        [Serializable]
        public class Config
        {
            [BoolField("Hard Mode")]
            public bool hardMode;
        }

        public Config config = new Config();
    }
}
