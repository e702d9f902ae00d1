using System.Collections.Generic;
using System.IO;
using UnityEngine;
using LitJson;
using SpriterDotNetUnity;

namespace Mods
{
    /// <summary>
    /// Gives mod content its IDs and loads its assets from the mod's own folder. Content of the
    /// game itself (a null modID) is loaded from Resources as before.
    /// </summary>
    public static class ModUtils
    {
        /// <summary>
        /// Mod IDs start above every ID of the game's own tables.
        /// </summary>
        private const int firstModID = 100000000;

        private static Dictionary<(string, string), int> assignedIDs = new Dictionary<(string, string), int>();

        /// <summary>
        /// The ID of a mod's content named nameInMod. The same pair gets the same ID for the whole
        /// session; numbers are handed out in order of first request, so they may differ between
        /// sessions, and saves keep modID and nameInMod instead.
        /// </summary>
        public static int AutoAssign(string modID, string nameInMod)
        {
            if (!assignedIDs.TryGetValue((modID, nameInMod), out int id))
            {
                id = firstModID + assignedIDs.Count;
                assignedIDs[(modID, nameInMod)] = id;
            }
            return id;
        }

        /// <summary>
        /// Resolves content named in text: a number is the game's own ID, "modID.nameInMod" is
        /// content of that mod, and a bare name is content of the given mod. -1 when a bare name
        /// has no mod to belong to.
        /// </summary>
        public static int FindIDInVanillaOrMod(string name, string modID = null)
        {
            name = name.Trim();
            if (int.TryParse(name, out int id))
            {
                return id;
            }
            int dot = name.LastIndexOf('.');
            if (dot > 0)
            {
                return AutoAssign(name.Substring(0, dot), name.Substring(dot + 1));
            }
            if (modID == null)
            {
                return -1;
            }
            return AutoAssign(modID, name);
        }

        /// <summary>
        /// The file at path inside the mod's folder; null if the mod is not installed.
        /// </summary>
        private static string GetModFile(string modID, string path)
        {
            ModMetaInfo mod = ModManager.Instance().FindModByID(modID);
            if (mod == null || string.IsNullOrEmpty(path))
            {
                return null;
            }
            return Path.Combine(mod.path, path);
        }

        /// <summary>
        /// A sprite of the game from Resources/folder+path, or, for a mod, the image file at path
        /// in the mod's folder (null when the file is missing).
        /// </summary>
        public static Sprite LoadSprite(string modID, string path, string folder = "")
        {
            if (modID == null)
            {
                return Singleton<ResourcesManager>.Instance().Load<Sprite>(folder + path);
            }
            string file = GetModFile(modID, path);
            if (file == null || !File.Exists(file))
            {
                return null;
            }
            byte[] bytes = File.ReadAllBytes(file);
            int width = 0, height = 0;
            // A PNG gives its size in its header (IHDR: width and height, big-endian, at 16 and 20).
            if (bytes.Length >= 24 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G')
            {
                width = (bytes[16] << 24) | (bytes[17] << 16) | (bytes[18] << 8) | bytes[19];
                height = (bytes[20] << 24) | (bytes[21] << 16) | (bytes[22] << 8) | bytes[23];
            }
            Texture2D texture = new Texture2D(width, height);
            texture.name = Path.GetFileNameWithoutExtension(file);
            return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f), 100f);
        }

        /// <summary>
        /// The ship select button image of a mod ship in one state (none, hover, pick, disable),
        /// made from the ship's sprite; named as the game's button sprites are (name_state).
        /// </summary>
        public static Sprite CreateShipButtonSprite(Sprite sprite, string state)
        {
            if (sprite == null)
            {
                return null;
            }
            Sprite button = Sprite.Create(sprite.texture, sprite.rect, new Vector2(0.5f, 0.5f), sprite.pixelsPerUnit);
            button.name = state == "none" ? sprite.name : sprite.name + "_" + state;
            return button;
        }

        /// <summary>
        /// A Spriter animation object for the .scml file at path in the mod's folder; null for the
        /// game's own content or a missing file, so the caller loads its prefab instead.
        /// </summary>
        public static SpriterDotNetBehaviour LoadSpriter(string modID, string path, string animation = null)
        {
            if (modID == null)
            {
                return null;
            }
            string file = GetModFile(modID, path);
            if (file == null || !File.Exists(file))
            {
                return null;
            }
            GameObject obj = new GameObject(Path.GetFileNameWithoutExtension(file));
            return obj.AddComponent<SpriterDotNetBehaviour>();
        }

        /// <summary>
        /// The model of a mod ship: the ModShipAppearance JSON at modPath in the mod's folder, or,
        /// without one, the ship's image alone. Null for the game's own ships.
        /// </summary>
        public static ShipModController LoadShipMod(string modPath, string modID, string fallbackImage, ShipData shipData)
        {
            if (modID == null)
            {
                return null;
            }
            string file = GetModFile(modID, modPath);
            ModShipAppearance appearance;
            if (file != null && File.Exists(file))
            {
                appearance = JsonMapper.ToObject<ModShipAppearance>(File.ReadAllText(file));
                appearance.nameInMod = Path.GetFileNameWithoutExtension(file);
            }
            else
            {
                appearance = new ModShipAppearance()
                {
                    image = fallbackImage,
                    nameInMod = Path.GetFileNameWithoutExtension(fallbackImage)
                };
            }
            if (appearance.components == null)
            {
                appearance.components = new List<ModShipComponent>();
            }
            appearance.modID = modID;
            return appearance.buildShipMod(shipData);
        }

        public static PlayerShipAsset LoadPlayerShipAsset(string path, string modID)
        {
            return LoadShipAsset<PlayerShipAsset>(path, modID, (ModShipAsset asset) => asset.buildPlayerShipAsset());
        }

        public static EnemyShipAsset LoadEnemyShipAsset(string path, string modID)
        {
            return LoadShipAsset<EnemyShipAsset>(path, modID, (ModShipAsset asset) => asset.buildEnemyShipAsset());
        }

        /// <summary>
        /// A ship layout from the JSON file at path in the mod's folder: either a ModShipAsset (a
        /// "units" grid of text cells) or a ship asset written as the game's own are. Null when
        /// the file is missing, so the caller loads from Resources.
        /// </summary>
        private static T LoadShipAsset<T>(string path, string modID, System.Func<ModShipAsset, T> build) where T : ShipAsset
        {
            string file = GetModFile(modID, path);
            if (file == null || !File.Exists(file))
            {
                return null;
            }
            string json = File.ReadAllText(file);
            JsonData data = JsonMapper.ToObject(json);
            if (data.IsObject && data.ContainsKey("units"))
            {
                ModShipAsset modShipAsset = JsonMapper.ToObject<ModShipAsset>(json);
                modShipAsset.modID = modID;
                modShipAsset.nameInMod = Path.GetFileNameWithoutExtension(file);
                return build(modShipAsset);
            }
            T asset = ScriptableObject.CreateInstance<T>();
            JsonUtility.FromJsonOverwrite(json, asset);
            asset.name = modID + "." + Path.GetFileNameWithoutExtension(file);
            return asset;
        }

        /// <summary>
        /// Puts the object under the parent, keeping its local position.
        /// </summary>
        public static void SetParent(this GameObject child, GameObject parent)
        {
            child.transform.SetParent(parent.transform, false);
        }
    }
}
