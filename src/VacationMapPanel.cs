/*
 * Lays out and reveals the vacation event map. Init or Refresh binds each unfinished event to the
 * button at the same index, then decides which buttons show a tag and which stay unknown. It
 * places them into three layers of slots taken from VacationMapPanelPos. It reveals them with a
 * scan sweep, or after a short delay when restoring a saved vacation. Chosen tags and slot indexes
 * are written into each EventGroupItem as showID and posIndex, which lets a restore rebuild the
 * same map. VacationEventPanel reads buttons and showButtons to count days and find events still
 * in reach.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Lean.Localization;
using Mods;
using Tool.Database;
using UnityEngine;
using UnityEngine.UI;
using Utils;

public class VacationMapPanel : BasePanel
{
    public VacationShipPath vacationShipPath;
    /// <summary>
    /// Fixed pool; event i always uses buttons[i], so the pool must be at least as long as the
    /// event list.
    /// </summary>
    public List<VacationButtonPanel> buttons = new List<VacationButtonPanel>();
    /// <summary>
    /// Buttons bound to unfinished events this round; after a first set SetPos leaves it sorted by
    /// required days.
    /// </summary>
    public List<VacationButtonPanel> showButtons = new List<VacationButtonPanel>();
    public List<VacationMapPanelPos> locations = new List<VacationMapPanelPos>();
    /// <summary>
    /// Scratch list of buttons whose events have no tag yet, reused by Init and Refresh.
    /// </summary>
    List<VacationButtonPanel> temp = new List<VacationButtonPanel>();
    private int showNum;
    public List<GameObject> infos;
    public ScanRotate scan;
    public UIAAHideController rightContent;
    public Canvas titleContent;
    protected override void Awake()
    {
        base.Awake();
        titleContent.sortingLayerName = "UI";
    }
    /// <summary>
    /// firstSet rolls new tags and positions and plays the sweep; otherwise tags come from each
    /// item's saved showID and positions from its saved posIndex.
    /// </summary>
    public void Init(List<GameObject> infos, EventGroup eventGroup, bool firstSet)
    {
        this.infos = infos;
        foreach (GameObject info in infos)
        {
            info.SetActive(false);
        }
        rightContent.gameObject.SetActive(false);
        showButtons.Clear();
        for (int i = 0; i < buttons.Count; i++)
        {
            buttons[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < eventGroup.events.Count; i++)
        {
            // Finished events leave their button hidden; a missing data record is only logged and
            // the button is still bound.
            if (!eventGroup.events[i].finished)
            {
                DataEncounterEvents dataEncounterEvents = DataEncounterEventsManager.Instance().GetDataByID(eventGroup.events[i].id);
                if (dataEncounterEvents == null)
                {
                    DebugLog.Log(eventGroup.events[i].id);
                }
                buttons[i].GetComponent<VacationButtonPanel>().Init(eventGroup.events[i], dataEncounterEvents);
                showButtons.Add(buttons[i]);
            }
        }
        scan.gameObject.SetActive(false);
        if (firstSet)
        {
            temp.Clear();
            foreach (VacationButtonPanel showButton in showButtons)
            {
                if (showButton.eventGroupItem.showID == 0)
                {
                    temp.Add(showButton);
                }
            }
            // About half the untagged buttons plus one are revealed, plus extraShowEventNum.
            // Example: 5 untagged gives (int)2.5 + 1 = 3.
            showNum = (int)(temp.Count / 2f) + 1;
            showNum += Define.defineValue.extraShowEventNum;
            if (Singleton<WantedManager>.Instance().wantedProcess.isCusMod && Singleton<WantedManager>.Instance().wantedProcess.cusMod.showAllEvent)
            {
                showNum = temp.Count;
            }
            List<VacationButtonPanel> show = UtilsClass.RandomValues(temp, showNum, "poll_vac");
            foreach (VacationButtonPanel showButton in showButtons)
            {
                // Chosen buttons and those already holding a showID roll a tag from their data;
                // the rest display tag 0.
                if (show.Contains(showButton) || showButton.eventGroupItem.showID != 0)
                {
                    ShowTag(showButton, showButton.data);
                }
                else
                {
                    ShowTag(showButton, 0);
                }
            }
            Singleton<EventCenter>.Instance().EventTrigger(EventName.afterShowTag);
            SetPos(true);
            // The coroutine is hosted by MonoManager, so deactivating this panel does not stop it.
            Singleton<MonoManager>.Instance().StartCoroutine(SetPosAndAni());
        }
        else
        {
            foreach (VacationButtonPanel showButton in showButtons)
            {
                ShowTag(showButton, showButton.eventGroupItem.showID);
            }
            Singleton<EventCenter>.Instance().EventTrigger(EventName.afterShowTag);
            SetPos(false);
            ActiveShowButtons();
        }
        if (vacationShipPath != null)
        {
            vacationShipPath.SetSprite();
        }
    }

    /// <summary>
    /// Matches the first-set path of Init, except the right content is hidden through its
    /// controller instead of switched off, and tags and positions are always rolled anew.
    /// </summary>
    public void Refresh(List<GameObject> infos, EventGroup eventGroup)
    {
        this.infos = infos;
        foreach (GameObject info in infos)
        {
            info.SetActive(false);
        }
        rightContent.Hide();
        showButtons.Clear();
        for (int i = 0; i < buttons.Count; i++)
        {
            buttons[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < eventGroup.events.Count; i++)
        {
            if (!eventGroup.events[i].finished)
            {
                DataEncounterEvents dataEncounterEvents = DataEncounterEventsManager.Instance().GetDataByID(eventGroup.events[i].id);
                if (dataEncounterEvents == null)
                {
                    DebugLog.Log(eventGroup.events[i].id);
                }
                buttons[i].GetComponent<VacationButtonPanel>().Init(eventGroup.events[i], dataEncounterEvents);
                showButtons.Add(buttons[i]);
            }
        }
        scan.gameObject.SetActive(false);
        {
            temp.Clear();
            foreach (VacationButtonPanel showButton in showButtons)
            {
                if (showButton.eventGroupItem.showID == 0)
                {
                    temp.Add(showButton);
                }
            }
            showNum = (int)(temp.Count / 2f) + 1;
            showNum += Define.defineValue.extraShowEventNum;
            if (Singleton<WantedManager>.Instance().wantedProcess.isCusMod && Singleton<WantedManager>.Instance().wantedProcess.cusMod.showAllEvent)
            {
                showNum = temp.Count;
            }
            List<VacationButtonPanel> show = UtilsClass.RandomValues(temp, showNum, "poll_vac");
            foreach (VacationButtonPanel showButton in showButtons)
            {
                if (show.Contains(showButton) || showButton.eventGroupItem.showID != 0)
                {
                    ShowTag(showButton, showButton.data);
                }
                else
                {
                    ShowTag(showButton, 0);
                }
            }
            Singleton<EventCenter>.Instance().EventTrigger(EventName.afterShowTag);
            SetPos(true);
            Singleton<MonoManager>.Instance().StartCoroutine(SetPosAndAni());
        }

    }

    /// <summary>
    /// Saves after the frame in which SetPos stored slot indexes and ShowTag stored tags, then
    /// waits 0.4 s before the sweep.
    /// </summary>
    IEnumerator SetPosAndAni()
    {
        yield return StaticTool.waitForEndOfFrame;
        Singleton<SaveManager>.Instance().Save();
        yield return StaticTool.WaitForSeconds(0.4f);
        ActiveShowButtonsAni();
    }
    /// <summary>
    /// Current reveal tween; KillTween stops it so a new reveal never runs alongside an old one.
    /// </summary>
    Tween sacnTween;
    void KillTween()
    {
        if (sacnTween != null)
        {
            sacnTween.Kill();
            sacnTween = null;
        }
    }
    private void OnDisable()
    {
        scan.gameObject.SetActive(false);
    }
    /// <summary>
    /// Sweeps val from 0 to 360 degrees over 0.6 of the scan's time. On each update a button
    /// appears once val passes its localAngle and stays switched off before that. The first reveal
    /// registers this panel for controller selection, and the right content appears past 300
    /// degrees.
    /// </summary>
    void ActiveShowButtonsAni()
    {
        KillTween();
        rightContent.Hide();
        scan.gameObject.SetActive(false);
        // Switched off then on so the scan object is re-enabled even when it was already active.
        scan.gameObject.SetActive(true);
        Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "vacation");
        float val = 0f;
        bool showContent = false;
        bool showed = false;
        sacnTween = DOTween.To(() => val, (end) => val = end, 360f, 0.6f * scan.time).OnUpdate(() =>
        {
            foreach (VacationButtonPanel showButton in showButtons)
            {
                if (showButton.localAngle <= val && !showButton.eventGroupItem.finished)
                {
                    showButton.hideController.Show();
                    if (!showed)
                    {
                        showed = true;
                        Singleton<UIControllerManager>.Instance().CheckAutoSelectable(this);
                        Singleton<UIControllerManager>.Instance().SignInSelectableBasePanel(this);
                    }
                }
                else
                {
                    showButton.gameObject.SetActive(false);
                }
            }
            if (val > 300f && !showContent)
            {
                showContent = true;
                rightContent.Show();
            }
            if (!show)
            {
                Singleton<UIControllerManager>.Instance().ResetTrySelectDelay();
            }
        });
    }
    /// <summary>
    /// Restore path with no sweep: a 0.6 s tween serves as a delay, then each button shows or hides
    /// by its finished flag, followed by the right content and controller selection.
    /// </summary>
    void ActiveShowButtons()
    {
        KillTween();
        scan.gameObject.SetActive(false);
        float val = 0f;
        sacnTween = DOTween.To(() => val, (end) => val = end, 1f, 0.6f).OnComplete(() =>
        {
            foreach (VacationButtonPanel showButton in showButtons)
            {
                if (showButton.eventGroupItem != null)
                {
                    if (showButton.eventGroupItem.finished)
                    {
                        showButton.hideController.Hide();
                    }
                    else
                    {
                        showButton.hideController.Show();
                    }
                }
            }
            rightContent.Show();
            Singleton<UIControllerManager>.Instance().CheckAutoSelectable(this);
            Singleton<UIControllerManager>.Instance().SignInSelectableBasePanel(this);
        });
    }
    /// <summary>
    /// First set: sort by required days, shuffle each layer's slots and split the count over three
    /// layers, with any remainder going to the first layers. Example: 7 buttons give 7 / 3 = 2 each
    /// and 7 % 3 = 1 extra, so the layers get 3, 2, 2.
    /// </summary>
    void SetPos(bool isFirsetSet)
    {
        if (isFirsetSet)
        {
            showButtons.Sort((b, target) =>
            {
                return b.data.Days.CompareTo(target.data.Days);
            });

            foreach (VacationMapPanelPos vacationMapPanelPos in locations)
            {
                vacationMapPanelPos.Shuffle();
            }
            int good = showButtons.Count / 3;
            List<int> setCountInLayer = new List<int>();
            for (int i = 0; i < 3; i++)
            {
                setCountInLayer.Add(good);
            }
            for (int i = 0; i < showButtons.Count % 3; i++)
            {
                setCountInLayer[i]++;
            }
            // Keys are slot transforms and values are (layer, slot index); this needs at least
            // three locations, each with enough slots for its share.
            Dictionary<Transform, Vector2Int> settingPos = new Dictionary<Transform, Vector2Int>();
            for (int layer = 0; layer < 3; layer++)
            {
                for (int i = 0; i < setCountInLayer[layer]; i++)
                {
                    settingPos.Add(locations[layer].GetPosByIndex(i), new Vector2Int(layer, locations[layer].GetIndexByIndex(i)));
                }
            }
            int index = 0;
            // Buttons take slots in the dictionary's enumeration order. localAngle comes from the
            // slot parent's z rotation and sets when the sweep reveals the button, and posIndex is
            // stored for restores.
            foreach (KeyValuePair<Transform, Vector2Int> pair in settingPos)
            {
                showButtons[index].transform.position = pair.Key.transform.position;
                showButtons[index].localAngle = pair.Key.transform.parent.localRotation.eulerAngles.z;
                showButtons[index].eventGroupItem.SetPosIndex(pair.Value);
                index++;
            }
        }
        else
        {
            // Restore: each button goes back to its saved layer and slot, which must still exist
            // in locations.
            foreach (VacationButtonPanel showButton in showButtons)
            {
                int layerIndex = showButton.eventGroupItem.posIndex.x;
                int posIndex = showButton.eventGroupItem.posIndex.y;
                showButton.transform.position = locations[layerIndex].pos[posIndex].transform.position;
                showButton.localAngle = locations[layerIndex].pos[posIndex].transform.parent.localRotation.eulerAngles.z;
            }
        }
    }
    /// <summary>
    /// Filters the data tags through the player ship's skill, picks one with its own random key,
    /// stores it as showID and shows its icon and legend entry; infos needs an entry at every tag
    /// value. Events with no tags show the Unknown icon and legend 0 and keep their showID.
    /// </summary>
    public void ShowTag(VacationButtonPanel vacationButton, DataEncounterEvents dataEncounterEvents)
    {
        if (dataEncounterEvents.Tags.Length != 0)
        {
            List<int> keys = dataEncounterEvents.Tags.ToList();
            Singleton<ShipDatasManager>.Instance().currentPlayerShipData.shipSkill.FilterEventTags(ref keys);
            int randIndex = UtilsClass.RandomRange(0, keys.Count, "poll_vac_tag");
            vacationButton.eventGroupItem.showID = keys[randIndex];
            vacationButton.RefreshTag(EncounterEvent.GetSpriteByTag((EncounterEventTag)keys[randIndex]));
            infos[keys[randIndex]].gameObject.SetActive(true);
        }
        else
        {
            vacationButton.RefreshTag(EncounterEvent.GetSpriteByTag(EncounterEventTag.Unknown));
            infos[0].gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Restore overload: shows the icon and legend for a stored tag without rolling.
    /// </summary>
    public void ShowTag(VacationButtonPanel vacationButton, int showID)
    {
        vacationButton.RefreshTag(EncounterEvent.GetSpriteByTag((EncounterEventTag)showID));
        infos[showID].gameObject.SetActive(true);
    }
}
