using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Lean.Localization;
using HarmonyLib;
using Utils;
using LitJson;
using LitJson.Extensions;
using Steamworks;
using System.IO.Compression;
using TMPro;

namespace Mods
{
    /// <summary>
    /// 模组的配置信息
    /// </summary>
    public class ModMetaInfo
    {
        /// <summary>
        /// The absolute path to the content directory
        /// </summary>
        public string path;
        /// <summary>
        /// Name of the mod (unique ID)
        /// </summary>
        public string modID;
        /// <summary>
        /// The name displayed in the mod panel
        /// </summary>
        public string displayName;
        /// <summary>
        /// The mod description displayed in the mod panel
        /// </summary>
        public string description;
        /// <summary>
        /// The mod version
        /// </summary>
        public string version;
        /// <summary>
        /// The name of the mod author
        /// </summary>
        public string author;
        /// <summary>
        /// Whether the mod will be loaded at the startup
        /// </summary>
        public bool active;
        /// <summary>
        /// The loading order on startup (does not apply to mods newly downloaded from the Workshop)
        /// </summary>
        public int order;
        /// <summary>
        /// The timestamp (seconds since 1970/1/1 GMT) since last update on Steam Workshop (0 if not applicable)
        /// </summary>
        public uint timestamp;
        /// <summary>
        /// Whether this is a dev version, which always take the precedent against Steam updates
        /// </summary>
        public bool is_dev;
        /// <summary>
        /// Mod ID on Steam Workshop, 0 otherwise. Should only be written by the ModManager class.
        /// </summary>
        [JsonIgnore]
        public ulong publishID;
        /// <summary>
        /// For serialization purpose.
        /// </summary>
        public string publishID_str { get => publishID.ToString(); set => ulong.TryParse(value, out publishID); }
        /// <summary>
        /// Updates the loaded mod info with the values from this saved mod info
        /// </summary>
        /// <param name="mod"></param>
        public void ApplyTo(ModMetaInfo mod)
        {
            // Saved settings only carry state the player or the Workshop controls; display fields
            // such as name, version and path always come from the freshly read mod.json.
            if (mod == null) return;
            mod.active = this.active;
            mod.order = this.order;
            mod.timestamp = this.timestamp;
            mod.publishID = this.publishID;
        }
        public override string ToString()
        {
            return string.Format("{0} at {1} (publishID = {2})", modID, path, publishID);
        }
    }

    /// <summary>
    /// 模组管理器
    /// </summary>
    class ModManager : Singleton<ModManager>
    {
        /// <summary>
        /// All mod folders and the settings file live under the persistent data directory, so they
        /// survive reinstalling the game and are per-user.
        /// </summary>
        private string mod_path => Path.Combine(Application.persistentDataPath, "Mods");
        public string buffer_path => Path.Combine(mod_path, "UploadBuffer");
        public string steam_mod_path => Path.Combine(mod_path, "Steam");
        private string local_mod_path => Path.Combine(mod_path, "Local");
        private string dev_mod_path => Path.Combine(mod_path, "Dev");
        private string mod_settings_path => Path.Combine(mod_path, "mod_settings.json");
        /// <summary>
        /// The saved mod metadata from file. They may differ from loaded mods when new local or Steam mods are loaded.
        /// </summary>
        private Dictionary<string, ModMetaInfo> savedModInfo;
        /// <summary>
        /// Loaded mods in all sources
        /// </summary>
        private Dictionary<string, ModMetaInfo> loadedModInfo = new Dictionary<string, ModMetaInfo>();
        /// <summary>
        /// Set to true when all modinfo is guaranteed to be unique. Write from savedModInfo from then on.
        /// </summary>
        private bool lazySaveInfo = true;
        /// <summary>
        /// Mods shown in the mod panel
        /// </summary>
        public List<ModMetaInfo> Mods = new List<ModMetaInfo>();
        /// <summary>
        /// Lookup of ModMetaInfo (A subset of savedModInfo)
        /// </summary>
        private Dictionary<ulong, ModMetaInfo> steamIDLookup = new Dictionary<ulong, ModMetaInfo>();
        /// <summary>
        /// Activated mods
        /// </summary>
        public List<UserMod> activeMods = new List<UserMod>();
        /// <summary>
        /// Tips for Steam Mods
        /// </summary>
        public string tipInstalled = "";
        public string tipUpdated = "";
        public string tipUploaded = "";
        public string tipUninstalled = "";

        // debug setting 
        public string language_override_from = "English";
        // debug setting
        public Dictionary<string, string> autocomplete_translations = new Dictionary<string, string>();
        // debug setting
        public Dictionary<string, string> anonymous_translations = new Dictionary<string, string>();

        /// <summary>
        /// Runs once per singleton; if the settings file is absent or unreadable, savedModInfo
        /// starts empty, so every mod loads inactive with order int.MaxValue.
        /// </summary>
        public ModManager()
        {
            if (!Directory.Exists(mod_path))
            {
                Directory.CreateDirectory(mod_path);
            }
            // read the setting file
            if (File.Exists(mod_settings_path))
            {
                try
                {
                    string json = File.ReadAllText(mod_settings_path);
                    savedModInfo = JsonMapper.ToObject<Dictionary<string, ModMetaInfo>>(json);
                }
                catch
                {
                    Debug.LogWarning("Mod settings file exists but failed to read. All mods disabled.");
                }
            }
            if (savedModInfo == null)
            {
                savedModInfo = new Dictionary<string, ModMetaInfo>();
            }
            // Rebuilds the Workshop lookup from saved data so cached Steam copies can be reloaded
            // before any Steam callback arrives.
            foreach (var kvp in savedModInfo)
            {
                if (kvp.Value.publishID != 0)
                {
                    steamIDLookup[kvp.Value.publishID] = kvp.Value;
                }
            }
        }

        public void RefreshModUpdateTips()
        {
            // Tips are held back during startup loading and only shown once OnAllModsLoad has
            // cleared lazySaveInfo; the tip strings keep accumulating until then.
            if (lazySaveInfo) return;
            StringBuilder sb = new StringBuilder();
            if (!string.IsNullOrEmpty(tipUploaded))
                sb.Append(LeanLocalization.GetTranslationText("ModPanel/Tips/Uploaded") + tipUploaded);
            if (!string.IsNullOrEmpty(tipInstalled))
                sb.Append(LeanLocalization.GetTranslationText("ModPanel/Tips/Installed") + tipInstalled);
            if (!string.IsNullOrEmpty(tipUpdated))
                sb.Append(LeanLocalization.GetTranslationText("ModPanel/Tips/Updated") + tipUpdated);
            if (!string.IsNullOrEmpty(tipUninstalled))
                sb.Append(LeanLocalization.GetTranslationText("ModPanel/Tips/Uninstalled") + tipUninstalled);
            // Nothing pending, so no empty dialog is opened.
            if (sb.Length == 0) return;
            UIManager.Instance().ShowPanel<CheckConfirmPanel>(FilePath.checkConfirmPanel, UI_Layer.Overlay, (CheckConfirmPanel panel) =>
            {
                panel.Init(sb.ToString(), () =>
                {
                    // Tips are cleared only when the player confirms, so a
                    // dismissed-by-other-means dialog keeps them for the next refresh.
                    tipInstalled = tipUpdated = tipUploaded = tipUninstalled = "";
                }, false);
            });
        }

        /// <summary>
        /// Returns a ModMetaInfo that match the given modID. Null if not found.
        /// </summary>
        /// <param name="modID"></param>
        /// <returns></returns>
        public ModMetaInfo FindModByID(string modID)
        {
            return loadedModInfo.GetValueOrDefault(modID);
        }

        /// <summary>
        /// Loads mods from the given root directory into this.Mods.
        /// </summary>
        /// <param name="root">Path of the root directory containing mod folders. </param>
        /// <param name="postprocess">Post processing action on mod info</param>
        public void LoadAllModsFromDirectory(string root, Action<ModMetaInfo> postprocess = null)
        {
            // A missing root is created rather than treated as an error, so the first launch
            // yields an empty, valid folder layout.
            if (!Directory.Exists(root))
            {
                Directory.CreateDirectory(root);
            }
            DirectoryInfo rootInfo = new DirectoryInfo(root);
            List<DirectoryInfo> subDirInfo = rootInfo.GetDirectories().ToList();
            foreach (DirectoryInfo info in subDirInfo)
            {
                var modInfo = LoadSingleMod(info.FullName);
                // Folders without a usable mod.json or with an empty modID are skipped silently;
                // LoadSingleMod has already logged why.
                if (modInfo == null || modInfo.modID == null || modInfo.modID.Length == 0) continue;
                // Post-processing runs before the duplicate check, so is_dev or publishID is set
                // even on an entry that is then discarded.
                postprocess?.Invoke(modInfo);
                // First source wins: dev mods are loaded before Steam and local ones, so a dev
                // copy shadows any later mod with the same modID.
                if (loadedModInfo.ContainsKey(modInfo.modID))
                {
                    // if the mod already exists
                    Debug.LogWarning("Duplicate mod " + modInfo.modID + " at " + loadedModInfo[modInfo.modID].path + " and " + modInfo.path + ". The latter is not loaded.");
                    continue;
                }
                this.Mods.Add(modInfo);
                loadedModInfo[modInfo.modID] = modInfo;
            }
        }

        /// <summary>
        /// Installs a mod with the given Steam Workshop publish ID and loads its metadata.
        /// </summary>
        /// <param name="item">The item object from Steam Workshop callback.</param>
        /// <param name="source">The directory to load files from. (Null if do not copy files).</param>
        /// <param name="timestamp">Timestamp of the Workshop update. (0 if do not update).</param>
        public void InstallAndLoadSteamMod(PublishedFileId_t item, string source, uint timestamp)
        {
            // Each Workshop item is installed into a folder named after its numeric publish ID,
            // which is also how UninstallMod recognises ownership.
            string path = Path.Combine(steam_mod_path, item.m_PublishedFileId.ToString());
            bool new_install = false;
            ModMetaInfo lastMod = null;
            // A null source means reload the already-installed cached copy without touching files.
            if (source != null)
            {
                // prevent loading invalid item
                if (item == PublishedFileId_t.Invalid || !Directory.Exists(source)) return;
                lastMod = steamIDLookup.GetValueOrDefault(item.m_PublishedFileId, null);
                if (lastMod == null)
                {
                    new_install = true;
                }
                else
                {
                    // Steam mods are not updated till next restart if already loaded
                    if (activeMods.Select(m => m.path).Contains(path))
                    {
                        Debug.Log("Trying to update a mod that is already loaded. Delayed till next launch.");
                        return;
                    }
                    // Reinstalls only when the newer Workshop timestamp beats the saved one and
                    // the saved entry points at this same install folder.
                    if (lastMod.path == path && lastMod.timestamp < timestamp)
                    {
                        new_install = true;
                    }
                }
                // Deleting the folder would lose the user's config.json, so it is parked in
                // mod_path/tmp.json across the copy and moved back afterwards, replacing any
                // config shipped in the new files.
                if (new_install)
                {
                    // Keep the mod config if it already exists
                    string lastConfigPath = Path.Combine(path, "config.json");
                    string tmpConfigPath = Path.Combine(mod_path, "tmp.json");
                    bool lastConfigExisted = File.Exists(lastConfigPath);
                    if (lastConfigExisted)
                    {
                        if (File.Exists(tmpConfigPath)) File.Delete(tmpConfigPath);
                        File.Move(lastConfigPath, tmpConfigPath);
                    }
                    // Copy the files from the source directory
                    if (Directory.Exists(path)) Directory.Delete(path, true);
                    UtilsClass.CopyDirectory(source, path, true);
                    if (lastConfigExisted && File.Exists(tmpConfigPath))
                    {
                        if (File.Exists(lastConfigPath)) File.Delete(lastConfigPath);
                        File.Move(tmpConfigPath, lastConfigPath);
                    }
                    Debug.Log($"Installed mod. (publishID = {item})");
                }
            }

            // Load metadata
            if (!Directory.Exists(path)) return;
            var modInfo = LoadSingleMod(path);
            if (modInfo == null || modInfo.modID == null || modInfo.modID.Length == 0) return;
            modInfo.publishID = item.m_PublishedFileId;
            // A zero timestamp means no Workshop update info, so the value restored from saved
            // settings is kept.
            if (timestamp != 0) modInfo.timestamp = timestamp;

            // Tip for mod updates / installations
            ModMetaInfo oldMod = loadedModInfo.GetValueOrDefault(modInfo.modID, null);
            // A dev copy with the same modID always stays the loaded one; the Workshop copy is
            // still on disk but not listed.
            if (oldMod != null && oldMod.is_dev)
            {
                // Never overwrite dev version
                return;
            }
            if (oldMod != null)
            {
                Mods.Remove(oldMod);
            }
            Mods.Add(modInfo);
            loadedModInfo[modInfo.modID] = modInfo;
            // The lookup is repointed to the fresh ModMetaInfo so later uninstalls and updates
            // find the object actually shown in the panel.
            steamIDLookup[item.m_PublishedFileId] = modInfo;

            // mod actually updated
            if (new_install)
            {
                // lastMod null means the item had no saved entry, so this counts as a first
                // install rather than an update.
                if (lastMod == null)
                {
                    tipInstalled += modInfo.displayName + "\n";
                }
                else
                {
                    tipUpdated += modInfo.displayName + "\n";
                }
                RefreshModUpdateTips();
            }

            // During startup savedModInfo is still the old file contents; saving then would drop
            // mods not yet loaded, so writes wait until OnAllModsLoad.
            if (!lazySaveInfo)
            {
                SaveModMetaInfo();
            }
        }

        /// <summary>
        /// Uninstalls a steam mod with the given ID if the path matches
        /// </summary>
        /// <param name="item"></param>
        public void UninstallMod(PublishedFileId_t item)
        {
            var desc = steamIDLookup.GetValueOrDefault(item.m_PublishedFileId, null);
            string path = Path.Combine(steam_mod_path, item.m_PublishedFileId.ToString());
            // Only removes a mod whose loaded path is the Workshop folder for this ID; a dev or
            // local mod with the same publish ID is left untouched.
            if (desc == null || desc.path != path) return;
            steamIDLookup.Remove(item.m_PublishedFileId);
            if (savedModInfo.ContainsKey(desc.modID))
            {
                savedModInfo.Remove(desc.modID);
            }
            Mods.Remove(desc);
            loadedModInfo.Remove(desc.modID);
            if (!lazySaveInfo) SaveModMetaInfo();
            // tip
            tipUninstalled += desc.displayName + "\n";
            RefreshModUpdateTips();
        }

        /// <summary>
        /// Reads all mod metadata.
        /// </summary>
        public void LoadAllMods()
        {
            // load all dev mods, skipping the check for Steam mods
            LoadAllModsFromDirectory(dev_mod_path, (ModMetaInfo mod) =>
            {
                mod.is_dev = true;
                mod.active = true;
            });
            // load all available Steam workshop mods
            if (!SingletonAutoMono<SteamUGCAPI>.Instance().CheckAllSteamMods())
            {
                // if no remote copies available, load the local cached copy.
                steamIDLookup.Select(kvp => kvp.Key).ToList().ForEach((publish_id) => InstallAndLoadSteamMod(new PublishedFileId_t(publish_id), null, 0));
            }
            // load all local mods
            LoadAllModsFromDirectory(local_mod_path, (ModMetaInfo mod) =>
            {
                // Local mods never carry a Workshop ID, even if saved settings gave them one.
                mod.publishID = 0;
            });
            // sort them by load order
            Mods.Sort((ModMetaInfo mod1, ModMetaInfo mod2) => mod1.order.CompareTo(mod2.order));
        }
        /// <summary>
        /// Save metadata to settings file
        /// </summary>
        public void SaveModMetaInfo()
        {
            File.WriteAllText(mod_settings_path, JsonMapper.ToJson(savedModInfo));
        }
        /// <summary>
        /// Activate all loaded mods.
        /// Must be called in order of loading.
        /// </summary>
        public void PatchAllMods()
        {
            // Iterates the sorted Mods list, so patch order follows the load order field.
            foreach (var info in Mods)
            {
                var key = info.modID;
                // Any exception below disables just this mod and the loop moves on to the next.
                if (!info.active) continue;
                try
                {
                    UserMod userMod = null;
                    // check if any UserMod is declared
                    foreach (var file in Directory.GetFiles(info.path, "*.dll"))
                    {
                        // Every DLL in the mod folder is loaded and scanned; a type-load failure
                        // in any of them aborts the whole mod via the catch.
                        var asm = Assembly.LoadFile(file);
                        foreach (var type in asm.GetTypes())
                        {
                            if (type != null && typeof(UserMod).IsAssignableFrom(type))
                            {
                                if (userMod != null)
                                {
                                    // Exactly one UserMod subclass is allowed per mod across all
                                    // its DLLs, since only one instance can own the mod's info and
                                    // Harmony id.
                                    throw new Exception(string.Format("Multiple classes inheriting UserMod detected in mod: {0}. Aborted.", info));
                                }
                                userMod = Activator.CreateInstance(type) as UserMod;
                                userMod.assembly = asm;
                            }
                        }
                    }
                    // otherwise create a plain one
                    if (userMod == null)
                    {
                        // Mods without code still get a UserMod so they appear in activeMods and
                        // take part in OnAllModsLoad.
                        userMod = new UserMod();
                    }
                    userMod.info = info;
                    if (userMod.harmony == null)
                    {
                        // A Harmony instance keyed on the modID is created only if OnLoad's owner
                        // did not already supply one.
                        userMod.harmony = new Harmony(userMod.modID);
                    }
                    userMod.OnLoad();
                    activeMods.Add(userMod);
                    Debug.Log(string.Format("Patched: {0}", userMod));
                }
                catch (Exception e)
                {
                    Debug.LogWarning(string.Format("Error patching mod: {0}. Mod disabled.", info));
                    Debug.LogWarning(e.ToString());
                    loadedModInfo[key].active = false;
                }
            }
            Debug.Log(string.Format("Patched {0} of {1} mods.", activeMods.Count, loadedModInfo.Count));
        }

        /// <summary>
        /// Invokes UserMod.OnAllModsLoad on active mods
        /// </summary>
        public void OnAllModsLoad()
        {
            foreach (UserMod userMod in activeMods)
            {
                if (userMod.harmony == null)
                {
                    userMod.harmony = new Harmony(userMod.modID);
                }
                try
                {
                    // Each mod receives the full active list, including mods disabled by earlier
                    // failures in this loop, since the list is never pruned here.
                    userMod.OnAllModsLoad(activeMods);
                }
                catch (Exception e)
                {
                    Debug.LogWarning(string.Format("An error occured during OnAllModsLoad: {0}. Mod disabled.", userMod));
                    Debug.LogWarning(e.ToString());
                    userMod.info.active = false;
                }
            }

            // Caution: Various single-language translations fixes
            this.MissingTranslationAutoComplete();

            // assuming the mod list is loaded, only add new mods from now on
            lazySaveInfo = false;
            // From here on the loaded set is the saved set: both names refer to the same
            // dictionary, so later installs and removals are persisted by SaveModMetaInfo.
            savedModInfo = loadedModInfo;
            // Rebuilt so the lookup points at loaded objects rather than the stale ones read from
            // file.
            steamIDLookup.Clear();
            foreach (var kvp in savedModInfo)
            {
                if (kvp.Value.publishID != 0)
                {
                    steamIDLookup[kvp.Value.publishID] = kvp.Value;
                }
            }
            SaveModMetaInfo();
            Debug.Log("All mods are load.");
        }

        /// <summary>
        /// Returns the ModMetaInfo present in the directory path, or null if failed.
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private ModMetaInfo LoadSingleMod(string path)
        {
            if (!Directory.Exists(path))
                return null;
            string json_path = Path.Combine(path, "mod.json");
            if (!File.Exists(json_path))
                return null;
            ModMetaInfo modInfo;
            try
            {
                // mod.json is read as a flat string map; any non-string value makes the whole file
                // fail and the mod is skipped.
                var dict = JsonMapper.ToObject<Dictionary<string, string>>(File.ReadAllText(json_path));
                if (!dict.ContainsKey("modID"))
                {
                    Debug.LogWarning("Load aborted: No modID found in " + json_path);
                    return null;
                }

                modInfo = new ModMetaInfo
                {
                    path = path,
                    modID = dict.GetValueOrDefault("modID", ""),
                    displayName = dict.GetValueOrDefault("displayName", new DirectoryInfo(path).Name),
                    description = dict.GetValueOrDefault("description", ""),
                    version = dict.GetValueOrDefault("version", ""),
                    author = dict.GetValueOrDefault("author", ""),
                    active = false,
                    order = int.MaxValue,
                    timestamp = 0,
                    is_dev = false, // This is re-assigned for Dev mods in LoadAllModsFromDirectory
                    publishID = 0 // This is re-assigned for Steam mods in InstallAndLoadSteamMod
                };
            }
            catch
            {
                Debug.LogWarning("Load aborted: Cannot read Mod file at " + json_path);
                return null;
            }

            // mod setting file
            if (savedModInfo.ContainsKey(modInfo.modID))
            {
                // Saved active, order, timestamp and publishID override the defaults above; dev
                // and Steam post-processing runs after this and can override again.
                savedModInfo[modInfo.modID].ApplyTo(modInfo);
            }

            Debug.Log(string.Format("Loaded mod: {0}", modInfo));
            return modInfo;
        }

        /// <summary>
        /// Returns the key itself so a call can be used inline where a translation key is expected,
        /// with the value used as its text for every language.
        /// </summary>
        public string CreateAnonymousTranslation(string key, string value)
        {
            anonymous_translations[key] = value;
            return key;
        }

        /// <summary>
        /// 该方法用于允许单语言模组不完全适配多语言时，自动补全缺失的翻译
        /// 
        /// 注意：需在最后一次主动设置currentLanguages后调用，Lean会将当前语言集合更新为预设值
        /// </summary>
        private void MissingTranslationAutoComplete()
        {
            // Set all CurrentTranslations to the specified language
            LeanLocalization.SetCurrentLanguageAll(language_override_from);
            // Translations must be rebuilt after the language switch so CurrentTranslations
            // reflects the override language before gaps are measured.
            LeanLocalization.UpdateTranslations();
            var currentLangs = LeanLocalization.CurrentLanguages.Keys.ToList();

            // Generate specified translations
            var translationMissingFrom = new Dictionary<string, List<string>>();
            foreach (var kvp in LeanLocalization.CurrentTranslations)
            {
                var translation = kvp.Value;
                var existing_langs = translation.Entries.Select(d => d.Language).ToList();

                // Entries that missing in some languages
                var missingInLangs = currentLangs.Where((lang) => !existing_langs.Contains(lang)).ToList();
                foreach (var lang in missingInLangs)
                {
                    if (!translationMissingFrom.ContainsKey(lang)) translationMissingFrom[lang] = new List<string>();
                    translationMissingFrom[lang].Add(translation.Name);
                }
            }

            // Generate anonymous_translations
            foreach (var lang in currentLangs)
            {
                // Anonymous translations are registered as missing in every current language so
                // each gets a CSV line carrying the supplied value.
                foreach (var kvp in anonymous_translations)
                {
                    if (!translationMissingFrom.ContainsKey(lang)) translationMissingFrom[lang] = new List<string>();
                    translationMissingFrom[lang].Add(kvp.Key);
                    autocomplete_translations[kvp.Key] = kvp.Value;
                }
            }

            // No translation needed
            if (translationMissingFrom.Count == 0) return;

            // Generate the translation newly
            var translationCachePath = Path.Combine(dev_mod_path, "TranslationAutoComplete");
            // The cache folder is wiped each run so files for keys that no longer miss
            // translations do not linger.
            if (Directory.Exists(translationCachePath)) Directory.Delete(translationCachePath, true);
            if (!Directory.Exists(translationCachePath)) Directory.CreateDirectory(translationCachePath);
            foreach (var lang in translationMissingFrom.Keys)
            {
                // Create lang directory
                var langPath = Path.Combine(translationCachePath, lang);
                if (!Directory.Exists(langPath)) Directory.CreateDirectory(langPath);

                // Fill with missing translation items
                var file = Path.Combine(langPath, "AutoComplete.csv");
                var fileBuffer = new StringBuilder();
                var firstLine = true;
                foreach (var key in translationMissingFrom[lang])
                {
                    // Keys beginning with "Image" hold objects rather than text, so they cannot go
                    // into CSV; the override language's object is copied directly as a new phrase
                    // entry.
                    if (key.StartsWith("Image"))
                    {
                        // Pictures are treated differently in a translation
                        LeanPhrase phrase = LeanLocalization.Instances[0].transform.GetComponentsInChildren<LeanPhrase>(true).Where((d) => d.name == key).FirstOrDefault();
                        UnityEngine.Object content = phrase == null ? null : phrase.Entries.Where((d) => d.Language == language_override_from).FirstOrDefault()?.Object;
                        if (phrase != null)
                        {
                            phrase.Entries.Add(new LeanPhrase.Entry()
                            {
                                Language = lang,
                                Text = null,
                                Object = content
                            });
                        }
                        continue;
                    }
                    // Falls back first to the anonymous value, then to "Missing_" plus the key;
                    // real newlines become literal \n because a CSV line must stay on one line.
                    string fallback = LeanLocalization.GetTranslationText(key, autocomplete_translations.GetValueOrDefault(key, "Missing_" + key)).Replace("\n", @"\n");
                    // Write to file buffer
                    if (!firstLine)
                    {
                        // Each row is key;"text", separated by newlines with no trailing one;
                        // quotes inside the text are not escaped.
                        fileBuffer.Append("\n" + key + ";\"" + fallback + "\"");
                    }
                    else
                    {
                        fileBuffer.Append(key + ";\"" + fallback + "\"");
                    }
                    firstLine = false;
                }
                // Write file
                File.WriteAllText(file, fileBuffer.ToString(), Encoding.UTF8);
                // Expects a sibling object named CSV(lang) beside the language object; the new CSV
                // source is parented under it.
                var parent = LeanLocalization.CurrentLanguages[lang].transform.parent.Find("CSV(" + lang + ")").gameObject;
                var child = new GameObject("AutoComplete(" + lang + ")")
                {
                    transform = { parent = parent.transform }
                };
                var csvLang = child.AddComponent<LeanLanguageCSV>();
                csvLang.Format = LeanLanguageCSV.FormatType.RawCSV;
                // Cache None with a TextAsset source loads straight from the generated buffer; the
                // file written above is not read back.
                csvLang.Cache = LeanLanguageCSV.CacheType.None;
                csvLang.Source = new TextAsset(fileBuffer.ToString());
                csvLang.Language = lang;
                csvLang.LoadFromSource();
            }
            // A final rebuild makes the added CSV rows and image entries visible in
            // CurrentTranslations.
            LeanLocalization.UpdateTranslations();
        }
    }
}
