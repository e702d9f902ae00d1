using System.Collections.Generic;
using Lean.Localization;
using Mods;
using Steamworks;
using Tool.Database;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;

/// <summary>
/// The start: the object scene 0 holds. Its Awake lays out the rest of the scene (camera, global
/// volume and light, localization, font order), then loads the tables, the saves and the mods,
/// applies the saved language and settings, starts the managers and opens the studio splash,
/// which hands over to the launcher panel.
/// </summary>
public class Launcher : MonoBehaviour
{
    /// <summary>
    /// The languages by SystemValue.languageIndex, named as the localization's languages and the
    /// LanguageCommon/&lt;name&gt; phrases are. Indexes 0 and 2 are the Chinese ones (LauncherPanel
    /// opens the Chinese wiki for them).
    /// </summary>
    public static Dictionary<int, string> languageDic = new Dictionary<int, string>()
    {
        { 0, "Chinese" },
        { 1, "English" },
        { 2, "ChineseTraditional" },
        { 3, "Japanese" },
    };

    /// <summary>The language of the shipped table, used where a phrase is missing.</summary>
    private const int defaultLanguageIndex = 1;

    private void Awake()
    {
        CreateScene();

        // 数据表
        DataAchievementManager.Instance();
        DataBattleChoiceOptionManager.Instance();
        DataBattleEventManager.Instance();
        DataBossFightManager.Instance();
        DataEncounterEventsManager.Instance();
        DataEnemyShipManager.Instance();
        DataEventGroupManager.Instance();
        DataKeyWordManager.Instance();
        DataLaserSkinManager.Instance();
        DataPilotManager.Instance();
        DataRewardManager.Instance();
        DataShipManager.Instance();
        DataShipUnitManager.Instance();
        DataTalentManager.Instance();
        DataTreasureManager.Instance();
        DataTutorialManager.Instance();

        // 存档
        Singleton<SaveManager>.Instance().Init();
        Singleton<SaveManager>.Instance().LoadSystemData();
        Singleton<SaveManager>.Instance().LoadPermanentData();

        // 模组
        Singleton<ModManager>.Instance().LoadAllMods();
        Singleton<ModManager>.Instance().PatchAllMods();
        Singleton<ModManager>.Instance().OnAllModsLoad();

        // 语言
        if (!languageDic.ContainsKey(Define.systemValue.languageIndex))
        {
            Define.systemValue.languageIndex = defaultLanguageIndex;
        }
        TMP_FontSequnce.instance.RefreshOrder(Define.systemValue.languageIndex);
        LeanLocalization.SetCurrentLanguageAll(languageDic[Define.systemValue.languageIndex]);

        // 设置
        AudioListener.volume = Define.systemValue.mainAudioNum / 100f;
        QualitySettings.vSyncCount = Define.systemValue.vSyncCount;
        Application.targetFrameRate = Define.systemValue.targetFrameRate;
        Define.isHandheld = SteamManager.Initialized && SteamUtils.IsSteamRunningOnSteamDeck();

        // 管理器
        Singleton<ScreenManager>.Instance().Init();
        Singleton<UIControllerManager>.Instance().Init();
        Singleton<BackgroundManager>.Instance().Init();
        Singleton<DragManager>.Instance().Init();

        Singleton<UIManager>.Instance().ShowPanel<StudioPanel>(FilePath.studioPanel, UI_Layer.Overlay);
    }

    /// <summary>
    /// What the scene holds besides this object and UIManager's UI root: the main camera, the
    /// global post-processing volume with the effects the warp and clue screens drive, the global
    /// 2D light, the localization with its languages and the shipped table, and the font order.
    /// </summary>
    private void CreateScene()
    {
        GameObject cameraObj = new GameObject("Main Camera");
        cameraObj.tag = "MainCamera";
        Camera camera = cameraObj.AddComponent<Camera>();
        camera.orthographic = true;
        camera.orthographicSize = Define.CameraSize();
        cameraObj.transform.position = new Vector3(0, 0, -10);

        Volume volume = new GameObject("Global Volume").AddComponent<Volume>();
        volume.isGlobal = true;
        volume.profile.Add<Bloom>();
        volume.profile.Add<ChromaticAberration>();
        volume.profile.Add<LensDistortion>();
        volume.profile.Add<SplitToning>();
        Define.volume = volume;

        Define.globalLight = new GameObject("Global Light 2D").AddComponent<Light2D>();

        LeanLocalization localization = new GameObject("LeanLocalization").AddComponent<LeanLocalization>();
        localization.DefaultLanguage = languageDic[defaultLanguageIndex];
        foreach (string language in languageDic.Values)
        {
            localization.AddLanguage(language);
            TextAsset table = Resources.Load<TextAsset>("Localization/" + language);
            if (table != null && !string.IsNullOrEmpty(table.text))
            {
                localization.AddSource(language, table);
            }
        }

        new GameObject("TMP_FontSequnce").AddComponent<TMP_FontSequnce>();
    }
}
