/*
 * Lists the installed mods as rows and handles the panel's buttons. Refresh sorts ModManager's mod
 * list in place by each entry's order and gives every mod a row whose Init rewrites that order to
 * the row index. Rows reorder and toggle mods and set modified, which the close button reads to
 * ask for confirmation. The restart button saves the mod meta info, launches the current
 * executable again and quits.
 */
using UnityEngine;
using Lean.Localization;
using Steamworks;
using System.Collections.Generic;
using System;
using System.Diagnostics;
using Mods;
using Application = UnityEngine.Application;

public class ModPanel : BasePanel
{
    private List<ModMetaInfo> mods;
    private List<ModSlot> modSlots = new List<ModSlot>();
    public Transform content;

    public bool modified;

    public void Refresh()
    {
        mods = ModManager.Instance().Mods;
        // Sorting in place reorders the same list the rows swap entries in, so list index and
        // order stay equal; orders 2, 0, 1 end up at positions 0, 1, 2.
        mods.Sort((ModMetaInfo mod, ModMetaInfo target) => { return mod.order.CompareTo(target.order); });

        // Rows are hidden first so rows left over from an earlier, longer list stay out of view.
        foreach (var slot in modSlots)
        {
            slot.gameObject.SetActive(false);
        }

        for (int i = 0; i < mods.Count; i++)
        {
            var slot = Utils.UtilsClass.CreateResourcesByLowUse<ModSlot>(modSlots, content, FilePath.modSlot, null);
            slot.Init(mods[i], i, modSlots);
        }
    }

    protected override void OnClick(string btnName)
    {
        if (btnName == "RestartButton")
        {
            ModManager.Instance().SaveModMetaInfo();

            Process.Start(Process.GetCurrentProcess().MainModule.FileName);
            Application.Quit();
        }
        else if (btnName == "CloseButton")
        {
            if (modified)
            {
                // Leaving with changes needs confirming; only the confirm action hides this panel
                // and returns to the launcher.
                UIManager.Instance().ShowPanel<CheckConfirmPanel>(FilePath.checkConfirmPanel, UI_Layer.Overlay, panel =>
                {
                    var content = LeanLocalization.GetTranslationText("ModPanel/Tips/ExitNotice");

                    panel.Init(content, () =>
                    {
                        Hide();
                        UIManager.Instance().ShowPanel<LauncherPanel>(FilePath.launcherPanel, UI_Layer.Bottom);
                    });
                }, false);
            }
            else
            {
                Hide();
                UIManager.Instance().ShowPanel<LauncherPanel>(FilePath.launcherPanel, UI_Layer.Bottom);
            }
        }
        else if (btnName == "EnableAllButton")
        {
            foreach (var slot in modSlots)
            {
                // Skip placeholder slots
                if (slot.gameObject.activeSelf && slot.info != null)
                {
                    slot.toggleExtension.isOn = true;
                }
            }
        }
        else if (btnName == "DisableAllButton")
        {
            foreach (var slot in modSlots)
            {
                if (slot.gameObject.activeSelf && slot.info != null)
                {
                    slot.toggleExtension.isOn = false;
                }
            }
        }
        else if (btnName == "TutorialButton")
        {
            Application.OpenURL("https://modguide.example/");
        }
    }
}
