using System;
using System.IO;
using UnityEngine;
using Steamworks;
using Mods;
using Utils;

/// <summary>
/// The Steam Workshop side of the mods: reads the Workshop copies of the mods into ModManager,
/// uploads a mod and opens an item's page. A SingletonAutoMono, so the pending Steam call results
/// of an upload outlive the panel that started it.
/// </summary>
public class SteamUGCAPI : SingletonAutoMono<SteamUGCAPI>
{
    private CallResult<CreateItemResult_t> createItemResult;
    private CallResult<SubmitItemUpdateResult_t> submitItemUpdateResult;

    /// <summary>
    /// Installs or updates the Workshop copy of each Steam mod (the folders under Mods/Steam are
    /// named by publish ID) and removes the ones no longer subscribed. Returns false when no
    /// Workshop copy can be read (no Steam client), so ModManager loads its cached copies.
    /// </summary>
    public bool CheckAllSteamMods()
    {
        if (!SteamManager.Initialized)
        {
            return false;
        }
        ModManager manager = ModManager.Instance();
        if (!Directory.Exists(manager.steam_mod_path))
        {
            Directory.CreateDirectory(manager.steam_mod_path);
        }
        foreach (string dir in Directory.GetDirectories(manager.steam_mod_path))
        {
            if (!ulong.TryParse(Path.GetFileName(dir), out ulong publishID))
            {
                continue;
            }
            PublishedFileId_t item = new PublishedFileId_t(publishID);
            EItemState state = (EItemState)SteamUGC.GetItemState(item);
            if ((state & EItemState.k_EItemStateSubscribed) == 0)
            {
                manager.UninstallMod(item);
                continue;
            }
            if ((state & EItemState.k_EItemStateInstalled) != 0
                && SteamUGC.GetItemInstallInfo(item, out ulong sizeOnDisk, out string folder, 1024, out uint timestamp))
            {
                manager.InstallAndLoadSteamMod(item, folder, timestamp);
            }
            else
            {
                // Still downloading: the cached copy is used till the next launch.
                manager.InstallAndLoadSteamMod(item, null, 0);
            }
        }
        return true;
    }

    /// <summary>
    /// Uploads the mod folder as a Workshop item, creating the item first when the mod has no
    /// publish ID. onSuccess gets the item's ID; onFail gets the Steam result code.
    /// </summary>
    public void UpdateMod(ModMetaInfo info, Action<PublishedFileId_t> onSuccess, Action<int> onFail)
    {
        if (!SteamManager.Initialized)
        {
            onFail((int)EResult.k_EResultNoConnection);
            return;
        }
        // Steam reads the content folder while the upload runs, so it reads a copy and the mod
        // folder stays free to change.
        string content = Path.Combine(ModManager.Instance().buffer_path, info.modID);
        if (Directory.Exists(content))
        {
            Directory.Delete(content, true);
        }
        UtilsClass.CopyDirectory(info.path, content, true);

        if (info.publishID != 0)
        {
            SubmitItemUpdate(new PublishedFileId_t(info.publishID), info, content, onSuccess, onFail);
            return;
        }
        createItemResult = CallResult<CreateItemResult_t>.Create((CreateItemResult_t param, bool bIOFailure) =>
        {
            if (bIOFailure)
            {
                onFail((int)EResult.k_EResultIOFailure);
            }
            else if (param.m_eResult != EResult.k_EResultOK)
            {
                onFail((int)param.m_eResult);
            }
            else
            {
                SubmitItemUpdate(param.m_nPublishedFileId, info, content, onSuccess, onFail);
            }
        });
        createItemResult.Set(SteamUGC.CreateItem(SteamUtils.GetAppID(), EWorkshopFileType.k_EWorkshopFileTypeCommunity));
    }

    private void SubmitItemUpdate(PublishedFileId_t item, ModMetaInfo info, string content, Action<PublishedFileId_t> onSuccess, Action<int> onFail)
    {
        UGCUpdateHandle_t handle = SteamUGC.StartItemUpdate(SteamUtils.GetAppID(), item);
        SteamUGC.SetItemTitle(handle, info.displayName);
        SteamUGC.SetItemDescription(handle, info.description);
        SteamUGC.SetItemContent(handle, content);
        submitItemUpdateResult = CallResult<SubmitItemUpdateResult_t>.Create((SubmitItemUpdateResult_t param, bool bIOFailure) =>
        {
            if (bIOFailure)
            {
                onFail((int)EResult.k_EResultIOFailure);
            }
            else if (param.m_eResult != EResult.k_EResultOK)
            {
                onFail((int)param.m_eResult);
            }
            else
            {
                onSuccess(item);
            }
        });
        // The mod's version is the change note.
        submitItemUpdateResult.Set(SteamUGC.SubmitItemUpdate(handle, info.version));
    }

    /// <summary>
    /// Opens the Workshop page of the item.
    /// </summary>
    public void OpenItemURL(ulong publishID)
    {
        Application.OpenURL("https://steamcommunity.com/sharedfiles/filedetails/?id=" + publishID);
    }
}
