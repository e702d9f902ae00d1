/*
 * Drives the Steam Workshop item lifecycle through SteamUGC: creating an item, uploading its
 * title, description, content and preview, deleting it, and reading its state and local install
 * info. Create, update and delete are asynchronous: each Steam call returns a SteamAPICall_t at
 * once, and a CallResult routes the eventual result to a private handler that logs the outcome. A
 * successful create chains straight into UpdateItem with the new ID. Each ulong overload only
 * wraps the ID in PublishedFileId_t and forwards it. Outcomes are reported only through the Unity
 * log, never returned to callers.
 */
using Steamworks;
using UnityEngine;

namespace Assets.Scripts.Steamworks.NET
{
    internal class SteamTest
    {
        public void CreateItem()
        {
            // The returned handle is only a ticket; the created item's ID arrives later in
            // OnCreateItemResult, once Steam callbacks are dispatched.
            SteamAPICall_t hSteamAPICall = SteamUGC.CreateItem(SteamUtils.GetAppID(), EWorkshopFileType.k_EWorkshopFileTypeCommunity);
            CallResult<CreateItemResult_t>.Create().Set(hSteamAPICall, OnCreateItemResult);
        }
        private void OnCreateItemResult(CreateItemResult_t param, bool bIOFailure)
        {
            // The decision rests on m_eResult alone; bIOFailure is not read here.
            if (param.m_eResult == EResult.k_EResultOK)
            {
                Debug.Log("创建物品成功!ItemID:" + param.m_nPublishedFileId.ToString());
                //创建物品后才能上传物品内容
                UpdateItem(param.m_nPublishedFileId);
            }
            else
            {

                Debug.Log("创建物品失败!Error:" + param.m_eResult);
            }
        }

        public void UpdateItem(ulong uItemID)
        {
            PublishedFileId_t nPublishedFileId = new PublishedFileId_t(uItemID);
            UpdateItem(nPublishedFileId);
        }
        public void UpdateItem(PublishedFileId_t nPublishedFileId)
        {
            // The update handle gathers every change locally, so all setters must run between
            // StartItemUpdate and SubmitItemUpdate; nothing is sent before the submit.
            UGCUpdateHandle_t updateHandle = SteamUGC.StartItemUpdate(SteamUtils.GetAppID(), nPublishedFileId);
            SteamUGC.SetItemTitle(updateHandle, "TestBepInEx");
            SteamUGC.SetItemDescription(updateHandle, "TestBepInExDescription");
            string path = "G:\\work\\tools\\thirdtools\\BepInExBin\\x64\\";
            // SetItemContent takes a folder, not a file; that folder's contents become the item's
            // content.
            bool bSuccessContent = SteamUGC.SetItemContent(updateHandle, path);
            bool bSuccessPreview = SteamUGC.SetItemPreview(updateHandle, "C:\\Users\\ralmero\\Pictures\\Camera Roll\\39589027.png");
            // The second argument is the change note attached to this update.
            SteamAPICall_t hSteamAPICall = SteamUGC.SubmitItemUpdate(updateHandle, "TestItemUpdate");
            CallResult<SubmitItemUpdateResult_t>.Create().Set(hSteamAPICall, OnUpdateItemResult);
        }
        private void OnUpdateItemResult(SubmitItemUpdateResult_t param, bool bIOFailure)
        {
            if (param.m_eResult == EResult.k_EResultOK)
            {
                Debug.Log("更新物品成功!itemID:" + param.m_nPublishedFileId.ToString());

            }
            else
            {
                Debug.Log("更新物品失败!itemID:" + param.m_nPublishedFileId.ToString());
                Debug.Log("更新物品失败!Error:" + param.m_eResult);
            }
        }

        public void DeleteItem(ulong uItemID)
        {
            PublishedFileId_t nPublishedFileId = new PublishedFileId_t(uItemID);
            DeleteItem(nPublishedFileId);
        }
        public void DeleteItem(PublishedFileId_t nPublishedFileId)
        {
            //删除也返回ID
            SteamAPICall_t handle = SteamUGC.DeleteItem(nPublishedFileId);
            // The delete result carries the item ID, which the handler logs on both success and
            // failure.
            CallResult<DeleteItemResult_t>.Create().Set(handle, OnDeleteItemResult);
        }
        private void OnDeleteItemResult(DeleteItemResult_t param, bool bIOFailure)
        {
            if (param.m_eResult == EResult.k_EResultOK)
            {
                Debug.Log("删除物品成功!itemID:" + param.m_nPublishedFileId.ToString());

            }
            else
            {
                Debug.Log("删除物品失败!itemID:" + param.m_nPublishedFileId.ToString());
                Debug.Log("删除物品失败!Error:" + param.m_eResult);
            }
        }

        public void GetItemState(ulong uItemID)
        {
            PublishedFileId_t nPublishedFileId = new PublishedFileId_t(uItemID);
            GetItemState(nPublishedFileId);
        }
        public void GetItemState(PublishedFileId_t nPublishedFileId)
        {
            // The value is a bit mask, so several item states can be set at the same time.
            EItemState nState = (EItemState)(int)SteamUGC.GetItemState(nPublishedFileId);
            Debug.Log("物品状态!itemID:" + nPublishedFileId.ToString() + " state:" + nState.ToString());
        }

        public void GetLocalSubscribedItems(ulong uItemID)
        {
            PublishedFileId_t nPublishedFileId = new PublishedFileId_t(uItemID);
            GetLocalSubscribedItems(nPublishedFileId);
        }

        /// <summary>
        /// Reads the install info of one item (size on disk, folder and timestamp) rather than
        /// listing subscribed items.
        /// </summary>
        public void GetLocalSubscribedItems(PublishedFileId_t nPublishedFileId)
        {
            ulong punSizeOnDisk = 0;
            string pchFolder = "";
            // Sets the buffer length the wrapper allows for the returned folder path.
            uint cchFolderSize = 1024;
            uint punTimeStamp = 0;
            bool nT = SteamUGC.GetItemInstallInfo(nPublishedFileId, out punSizeOnDisk, out pchFolder, cchFolderSize, out punTimeStamp);
            // A false result means no install info is available, so the out values are not logged.
            if (!nT)
            {
                Debug.LogError("物品不存在!itemID:" + nPublishedFileId.ToString());
                return;
            }
            Debug.Log("物品存在!itemID:" + nPublishedFileId.ToString());
            Debug.Log("物品大小!punSizeOnDisk:" + punSizeOnDisk.ToString());
            Debug.Log("物品路径!pchFolder:" + pchFolder);
            Debug.Log("物品时间戳!punTimeStamp:" + punTimeStamp.ToString());
        }
    }
}
