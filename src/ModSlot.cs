/*
 * One row in the mod list. Init binds a mod's meta info, writes the row index into its order and
 * places the row at that sibling index; Up and Down swap adjacent entries in ModManager's shared
 * list, fix both orders and mark ModPanel modified, as the active toggle also does. Uploading
 * locks the upload button on every row until the Steam workshop call reports back, and Update
 * keeps Up and Down in step with the order.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine.UI;
using UnityEngine;
using Mods;
using Steamworks;
using Lean.Localization;
using System.Linq;

public class ModSlot : BasePanel
{
    public TextMeshProUGUI nameText;
    public ModMetaInfo info;
    public ToggleExtension toggleExtension;
    ButtonExtension up, down, setting, uploadButton, subscription;
    /// <summary>
    /// The same list ModManager exposes, which ModPanel sorts by order, so an entry's order is its
    /// index here.
    /// </summary>
    private List<ModMetaInfo> mods;
    /// <summary>
    /// Every row of the panel, shared so one row can lock uploads on all of them and refresh their
    /// buttons.
    /// </summary>
    private List<ModSlot> slots;
    public Sprite uploadSprite, uploadingSprite;

    public Image backImage;
    public Sprite backDark;
    public Sprite backLight;

    protected override void Awake()
    {
        base.Awake();
        toggleExtension = GetController<ToggleExtension>("ModActiveToggle");
        up = GetController<ButtonExtension>("Up");
        down = GetController<ButtonExtension>("Down");
        setting = GetController<ButtonExtension>("ModSetting");
        uploadButton = GetController<ButtonExtension>("ModUploading");
        subscription = GetController<ButtonExtension>("ModSub");
        mods = ModManager.Instance().Mods;
    }

    public void Init(ModMetaInfo info, int order, List<ModSlot> slots)
    {
        this.info = info;
        // Writing the index back keeps order equal to list position after the sort, which Up and
        // Down rely on.
        info.order = order;
        this.slots = slots;

        RefreshNameText();
        RefreshBackground();

        toggleExtension.SetIsOnWithoutNotify(info.active);

        if (info.is_dev)
        {
            uploadButton.gameObject.SetActive(true);
        }
        else
        {
            uploadButton.gameObject.SetActive(false);
        }

        // Opening the workshop page needs a nonzero publish ID, which a successful upload sets.
        subscription.interactable = info.publishID != 0;

        transform.SetSiblingIndex(order);
        RefreshUpDownEnable();

        // The settings button appears only for a mod loaded among the active mods that declares at
        // least one setting.
        var mod = ModManager.Instance().activeMods.Where(mod => mod.modID == info.modID).FirstOrDefault();
        if (mod == null)
        {
            setting.gameObject.SetActive(false);
            return;
        }
        else if (ModSettings.GetModSettings(mod).Count == 0)
        {
            setting.gameObject.SetActive(false);
            return;
        }
        setting.gameObject.SetActive(true);
    }

    private void RefreshNameText()
    {
        if (info.active)
        {
            // Active mods show bright text and inactive ones grey, with the version at 60% size in
            // both.
            nameText.text = $"<color=#E5F4FF>{info.displayName}</color> <size=60%><color=#A1ABB3>{info.version}</color></size>";
        }
        else
        {
            nameText.text = $"<color=#A1ABB3>{info.displayName}</color> <size=60%><color=#5D6266>{info.version}</color></size>";
        }
    }

    private void RefreshBackground()
    {
        if (info.active)
        {
            backImage.sprite = backLight;
        }
        else
        {
            backImage.sprite = backDark;
        }
    }

    /// <summary>
    /// Called on every row when an upload starts and ends, so no row can start a second upload
    /// meanwhile.
    /// </summary>
    public void Lock(bool active)
    {
        uploadButton.interactable = active;
        uploadButton.GetComponent<HoverTipsProperty>().SetDes(active ? "ModPanel/ModUpload" : "ModPanel/ModUploadBlocked");
    }

    protected override void OnClick(string btnName)
    {
        if (btnName == "ModSetting")
        {
            // If the mod is not loaded, the click falls through the later name checks and does
            // nothing.
            var mod = ModManager.Instance().activeMods.Where(a => a.modID == info.modID).FirstOrDefault();
            if (mod != null)
            {
                UIManager.Instance().ShowPanel<ModSettingPanel>(FilePath.modSettingPanel, UI_Layer.Top, (ModSettingPanel panel) =>
                {
                    panel.Init(mod);
                });
                return;
            }
        }
        if (btnName == "ModUploading")
        {
            uploadButton.image.sprite = uploadingSprite;
            slots.ForEach(slt =>
            {
                slt.Lock(false);
            });
            uploadButton.GetComponent<HoverTipsProperty>().SetDes("ModPanel/ModUploading");

            // Both callbacks restore the upload sprite, unlock all rows and reset the tooltip, so
            // a failed upload leaves the panel usable.
            SingletonAutoMono<SteamUGCAPI>.Instance().UpdateMod(info, (PublishedFileId_t successID) =>
            {
                Debug.Log($"Upload successful. ItemID: {successID.m_PublishedFileId}");
                uploadButton.image.sprite = uploadSprite;
                slots.ForEach(slt =>
                {
                    slt.Lock(true);
                });
                uploadButton.GetComponent<HoverTipsProperty>().SetDes("ModPanel/ModUpload");

                // The new item ID enables the subscription button and is saved with the meta info.
                info.publishID = successID.m_PublishedFileId;
                subscription.interactable = info.publishID != 0;
                ModManager.Instance().SaveModMetaInfo();
                ModManager.Instance().tipUploaded += info.displayName;
                ModManager.Instance().RefreshModUpdateTips();
            }, (int errcode) =>
            {
                uploadButton.image.sprite = uploadSprite;
                Debug.Log($"Failed to update. Errcode: {errcode}");
                slots.ForEach(slt =>
                {
                    slt.Lock(true);
                });
                uploadButton.GetComponent<HoverTipsProperty>().SetDes("ModPanel/ModUpload");
                var errMsg = LeanLocalization.GetTranslationText("ModPanel/Tips/Error") + $"{errcode} ({(EResult)errcode})";
                UIManager.Instance().ShowPanel<CheckConfirmPanel>(FilePath.checkConfirmPanel, UI_Layer.Overlay, panel =>
                {
                    panel.Init(errMsg, () =>
                    {
                    }, false);
                });
            });
        }
        else if (btnName == "ModSub")
        {
            SingletonAutoMono<SteamUGCAPI>.Instance().OpenItemURL(info.publishID);
        }
        else if (btnName == "Up")
        {
            // Swaps this mod with the one above; Up is disabled at order 0, so order - 1 stays in
            // range. For order 3, entries 3 and 2 swap, this row moves to sibling 2 and pushes the
            // other row to 3, and both orders are rewritten.
            var order = info.order;
            var mod = mods.ElementAt(order);
            mods[order] = mods.ElementAt(order - 1);
            mods[order - 1] = mod;
            transform.SetSiblingIndex(order - 1);
            // These are the same objects the rows hold, so the neighbouring row sees its new order
            // without being touched.
            mods[order].order = order;
            mods[order - 1].order = order - 1;

            foreach (var slot in slots)
            {
                // Skip placeholder slots
                if (slot.gameObject.activeSelf && slot.info != null)
                {
                    slot.RefreshUpDownEnable();
                }
            }

            var modPanel = UIManager.Instance().GetPanel<ModPanel>(FilePath.modPanel);
            if (modPanel != null)
            {
                modPanel.modified = true;
            }
        }
        else if (btnName == "Down")
        {
            // Mirror of Up; Down is disabled at the last index, so order + 1 stays in range.
            var order = info.order;
            var mod = mods.ElementAt(order);
            mods[order] = mods.ElementAt(order + 1);
            mods[order + 1] = mod;
            transform.SetSiblingIndex(order + 1);
            mods[order].order = order;
            mods[order + 1].order = order + 1;

            foreach (var slot in slots)
            {
                // Skip placeholder slots
                if (slot.gameObject.activeSelf && slot.info != null)
                {
                    slot.RefreshUpDownEnable();
                }
            }

            var modPanel = UIManager.Instance().GetPanel<ModPanel>(FilePath.modPanel);
            if (modPanel != null)
            {
                modPanel.modified = true;
            }
        }
    }

    private void Update()
    {
        // Refreshing every frame keeps the buttons right after another row's move changed this
        // row's order.
        RefreshUpDownEnable();
    }

    private void RefreshUpDownEnable()
    {
        if (info.order == 0)
        {
            up.interactable = false;
        }
        else
        {
            up.interactable = true;
        }

        // Compares against ModManager's count, so with five mods only order 4 disables Down.
        if (info.order == ModManager.Instance().Mods.Count - 1)
        {
            down.interactable = false;
        }
        else
        {
            down.interactable = true;
        }
    }

    protected override void OnValueChanged(string toggleName, bool value)
    {
        if (toggleName == "ModActiveToggle")
        {
            // The new state recolours the row at once and marks the panel modified so closing asks
            // for confirmation.
            info.active = value;
            RefreshBackground();
            RefreshNameText();

            var modPanel = UIManager.Instance().GetPanel<ModPanel>(FilePath.modPanel);
            if (modPanel != null)
            {
                modPanel.modified = true;
            }
        }
    }
}
