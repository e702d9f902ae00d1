using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using HarmonyLib;

namespace Mods
{
    /// <summary>
    /// One active mod. A mod's DLL declares one subclass of it (ModManager creates it and sets
    /// assembly, info and harmony before OnLoad); a mod without code gets a plain UserMod.
    /// Settings live in a public field named config whose fields carry the ModSettings attributes;
    /// they are kept in the mod folder's config.json.
    /// </summary>
    public class UserMod
    {
        /// <summary>
        /// The mod's metadata from mod.json and the saved mod settings.
        /// </summary>
        public ModMetaInfo info;
        /// <summary>
        /// The Harmony instance of this mod, keyed on its modID.
        /// </summary>
        public Harmony harmony;
        /// <summary>
        /// The DLL that declares this class; null for a mod without code.
        /// </summary>
        public Assembly assembly;

        public string modID => info.modID;

        /// <summary>
        /// The mod's folder, where config.json and its files are.
        /// </summary>
        public string path => info.path;

        private string configPath => Path.Combine(path, "config.json");

        /// <summary>
        /// Runs once when the mod is activated at startup. Loads the settings, then applies every
        /// Harmony patch class of the mod's DLL; an override that calls base.OnLoad keeps both.
        /// </summary>
        public virtual void OnLoad()
        {
            LoadModSettings();
            if (assembly != null)
            {
                harmony.PatchAll(assembly);
            }
        }

        /// <summary>
        /// Runs after every active mod has loaded, with the list of all of them.
        /// </summary>
        public virtual void OnAllModsLoad(List<UserMod> mods)
        {
        }

        /// <summary>
        /// Reads config.json into the config object, over its default values; without the file
        /// the defaults stay. Also undoes unsaved edits made in the settings panel.
        /// </summary>
        public void LoadModSettings()
        {
            FieldInfo field = GetConfigField();
            if (field == null) return;
            object config = Activator.CreateInstance(field.FieldType);
            if (File.Exists(configPath))
            {
                JsonUtility.FromJsonOverwrite(File.ReadAllText(configPath), config);
            }
            field.SetValue(this, config);
        }

        /// <summary>
        /// Writes the config object to config.json.
        /// </summary>
        public void SaveModSettings()
        {
            FieldInfo field = GetConfigField();
            if (field == null) return;
            File.WriteAllText(configPath, JsonUtility.ToJson(field.GetValue(this), true));
        }

        /// <summary>
        /// Puts the default values back in the config object; the file is written only by
        /// SaveModSettings.
        /// </summary>
        public void ResetModSettings()
        {
            FieldInfo field = GetConfigField();
            if (field == null) return;
            field.SetValue(this, Activator.CreateInstance(field.FieldType));
        }

        /// <summary>
        /// The field ModSettings reads the settings from: a public field named config.
        /// </summary>
        private FieldInfo GetConfigField()
        {
            return GetType().GetField("config", BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public);
        }

        public override string ToString()
        {
            return info == null ? GetType().Name : info.ToString();
        }
    }
}
