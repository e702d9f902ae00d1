/*
 * Offers a ship's candidate pilots, each with randomly rolled talents, and records which one the
 * player picks. Init stores the ship and its pilot list and rerolls that list through RandomPilot
 * when it is empty, holds the placeholder pilot among several, or has fewer random talents than
 * the account level now allows. It then fills one PilotPanel per pilot. OnSelectPilot sets or
 * clears saveDataShip.currentPilot and hides or restores the other panels before calling onSelect.
 * RandomPilot appends Pilot entries with weighted talent rolls and saves permanent data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lean.Localization;
using TMPro;
using Tool.Database;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Utils;

public class TalentPanel : BasePanel
{
    SaveDataShip saveDataShip;
    /// <summary>
    /// The caller's list, not a copy: rerolls in Init clear and refill it in place, so the caller
    /// sees the new pilots.
    /// </summary>
    List<Pilot> saveDataShipPilots;

    public List<ContentAniFollower> contentAniFollowers = new List<ContentAniFollower>();
    public List<PilotPanel> pilotPanels = new List<PilotPanel>();
    public Transform followersBase;

    /// <summary>
    /// Called after every selection change in OnSelectPilot; may be null.
    /// </summary>
    System.Action onSelect;
    CusMod cusMod;

    /// <summary>
    /// Set by RefreshSelectedPilotTo and invoked without a null check by ReRefreshAndOnSelectPilot,
    /// so it must be set before that panel callback fires.
    /// </summary>
    System.Action onReselectForSeed;

    public override void Hide()
    {
        base.Hide();
        Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
    }

    /// <summary>
    /// Talent slot buttons are only touched when the custom mode allows picking random talents;
    /// otherwise their interactable state is left as it is.
    /// </summary>
    public void EnableButtons()
    {
        foreach (var panel in pilotPanels)
        {
            panel.selectButton.interactable = true;

            if (cusMod != null && cusMod.selectRandomTalent)
            {
                foreach (var item in panel.GetComponentsInChildren<TalentSlotAndDes>())
                {
                    item.buttonExtension.interactable = true;
                }
            }
        }
    }

    public void DisableButtons()
    {
        foreach (var panel in pilotPanels)
        {
            panel.selectButton.interactable = false;
            if (cusMod != null && cusMod.selectRandomTalent)
            {
                foreach (var item in panel.GetComponentsInChildren<TalentSlotAndDes>())
                {
                    item.buttonExtension.interactable = false;
                }
            }
        }
    }



    public void Init(SaveDataShip saveDataShip, List<Pilot> saveDataShipPilots, System.Action onSelect, CusMod cusMod)
    {
        gameObject.SetActive(true);

        this.saveDataShip = saveDataShip;
        this.saveDataShipPilots = saveDataShipPilots;
        this.onSelect = onSelect;
        this.cusMod = cusMod;

        EnableButtons();

        if (saveDataShipPilots.Count==0)
        {
            RandomPilot(saveDataShip, saveDataShipPilots);
        }
        else
        {
            // Pilot ID 10000 is the placeholder RandomPilot uses when no real pilot qualifies; a
            // list of several pilots that contains it is rolled again.
            if (saveDataShipPilots.Count>1)
            {
                if (saveDataShipPilots.Where(d => d.ID == 10000).Count() > 0)
                {
                    saveDataShipPilots.Clear();
                    RandomPilot(saveDataShip, saveDataShipPilots);
                }
            }

            // If the first pilot was rolled with 0 random talents and the account has since
            // reached randomTalentLimit[0], or with 1 and reached randomTalentLimit[1], the list
            // is rolled again so the new slot count applies.
            int tLV = Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData().totalLV;
            if (saveDataShipPilots[0].randomTalentIDs.Count == 0)
            {
                if (tLV >= Define.randomTalentLimit[0])
                {
                    saveDataShipPilots.Clear();
                    RandomPilot(saveDataShip, saveDataShipPilots);
                }
            }
            else if (saveDataShipPilots[0].randomTalentIDs.Count == 1)
            {
                if (tLV >= Define.randomTalentLimit[1])
                {
                    saveDataShipPilots.Clear();
                    RandomPilot(saveDataShip, saveDataShipPilots);
                }
            }
        }
        // If filling the panels throws, the stored pilots are discarded and a fresh roll is shown
        // instead; an exception from that second attempt is not caught here.
        try
        {
            RefreshPilotPanel(saveDataShipPilots);
        }
        catch (Exception)
        {
            saveDataShipPilots.Clear();
            RandomPilot(saveDataShip, saveDataShipPilots);
            RefreshPilotPanel(saveDataShipPilots);
        }
    }

    public void RefreshPilotPanel()
    {
        RefreshPilotPanel(saveDataShipPilots);
    }

    public void RefreshPilotPanel(List<Pilot> pilots)
    {
        // followersBase stays hidden while panels and their followers are re-initialised, then is
        // shown again; panels beyond the pilot count are hidden along with their followers.
        followersBase.gameObject.SetActive(false);
        for (int i = 0; i < pilotPanels.Count; i++)
        {
            if (pilots.Count > i)
            {
                pilotPanels[i].Init(pilots[i], pilots[i].ID, pilots[i].randomTalentIDs, OnSelectPilot, cusMod);
                
                contentAniFollowers[i].Init(pilotPanels[i].transform);
            }
            else
            {
                pilotPanels[i].gameObject.SetActive(false);
                contentAniFollowers[i].gameObject.SetActive(false);
            }
        }
        followersBase.gameObject.SetActive(true);
    }

    /// <summary>
    /// Replaces only the first active panel's pilot with target and marks it selected; that panel's
    /// button then calls ReRefreshAndOnSelectPilot rather than OnSelectPilot.
    /// </summary>
    public void RefreshSelectedPilotTo(Pilot target, System.Action onReselectForSeed)
    {
        this.onReselectForSeed = onReselectForSeed;
        foreach (var panel in pilotPanels)
        {
            if (panel.gameObject.activeSelf)
            {
                panel.Init(target, target.ID, target.randomTalentIDs, ReRefreshAndOnSelectPilot, cusMod);
                panel.buttonText.text = LeanLocalization.GetTranslationText("TalentPanel/ButtonSelected");
                return;
            }
        }
    }

    /// <summary>
    /// Re-displays the panel holding target, toggling its GameObject off and on so Unity runs its
    /// OnDisable and OnEnable again. Every panel's button label is then set by whether its pilot is
    /// the ship's current pilot, and a match also refreshes the ship select panel's seed text.
    /// </summary>
    public void RefreshTargetPilot(Pilot target)
    {
        foreach (var panel in pilotPanels)
        {
            if (panel.pilot == target)
            {
                panel.Refresh(target.ID, target.randomTalentIDs, cusMod);
                panel.gameObject.SetActive(false);
                panel.gameObject.SetActive(true);
            }
            if (panel.pilot==saveDataShip.currentPilot)
            {
                panel.buttonText.text = LeanLocalization.GetTranslationText("TalentPanel/ButtonSelected");

                var shipPanel = Singleton<UIManager>.Instance().GetPanel<ShipSelectPanel>(FilePath.shipSelectPanel);
                if (shipPanel != null)
                {
                    shipPanel.RefreshSeedText();
                }
            }
            else
            {
                panel.buttonText.text = LeanLocalization.GetTranslationText("TalentPanel/Button");
            }
        }
    }

    void ReRefreshAndOnSelectPilot(int id)
    {
        RefreshPilotPanel(saveDataShip.pilots);
        onReselectForSeed();
    }

    /// <summary>
    /// Acts as a toggle: if any pilot is already chosen, the choice is cleared and hidden panels
    /// for existing pilots return; otherwise the clicked pilot is marked and every other panel and
    /// its follower is hidden.
    /// </summary>
    void OnSelectPilot(int pilotID)
    {
        if (saveDataShip.currentPilot!=null)
        {
            saveDataShip.currentPilot = null;
            //清除
            foreach (var panel in pilotPanels)
            {
                // Only panels whose index has a pilot are re-shown, so unused panels stay hidden.
                if (!panel.gameObject.activeInHierarchy && pilotPanels.IndexOf(panel) < saveDataShipPilots.Count)
                {
                    panel.gameObject.SetActive(true);
                }
                panel.buttonText.text = LeanLocalization.GetTranslationText("TalentPanel/Button");
            }

            if (onSelect!=null)
            {
                onSelect();
            }
        }
        else
        {
            foreach (var panel in pilotPanels)
            {
                if (panel.pilotID == pilotID)
                {
                    panel.buttonText.text = LeanLocalization.GetTranslationText("TalentPanel/ButtonSelected");
                }
                else
                {
                    panel.hideController.Hide();
                    panel.GetComponent<ContentAniFollowerTarget>().follow.gameObject.SetActive(false);
                    panel.buttonText.text = LeanLocalization.GetTranslationText("TalentPanel/Button");
                }
            }

            // With duplicate IDs in the list, the last match becomes the current pilot.
            foreach (var item in saveDataShipPilots)
            {
                if (item.ID == pilotID)
                {
                    saveDataShip.currentPilot = item;
                }
            }

            if (onSelect!=null)
            {
                onSelect();
            }
            return;
        }
    }

    /// <summary>
    /// Clears the current pilot, then appends to saveDataShipPilots without clearing it, so callers
    /// clear the list first when they want a replacement. selectData, when given, forces that saved
    /// pilot into the picks and is excluded from the random pool.
    /// </summary>
    public void RandomPilot(SaveDataShip saveDataShip, List<Pilot> saveDataShipPilots, DataPilot selectData = null)
    {
        saveDataShip.currentPilot = null;

        //Use weight random

        List<SaveDataPilot> validSaveDataPilots = new List<SaveDataPilot>();
        List<SaveDataPilot> pickedSaveDataPilots = new List<SaveDataPilot>();

        if (selectData != null)
        {
            foreach (var item in Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData().saveDataPilots)
            {
                if (item.ID==selectData.ID)
                {
                    pickedSaveDataPilots.Add(item);
                }
            }

            Define.systemValue.clickedSelectPilot = true;
        }

        // Random pool: unlocked saved pilots whose data exists, is in game, lists this ship, and
        // is not the forced pilot.
        foreach (var item in Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData().saveDataPilots)
        {
            if (item.unlock)
            {
                var data = DataPilotManager.Instance().GetDataByID(item.ID);
                if (data!=null&&data!=selectData)
                {
                    if (data.InGame)
                    {
                        if (data.Pros.Contains(saveDataShip.shipID))
                        {
                            validSaveDataPilots.Add(item);
                        }
                    }
                }
            }
        }

        //fill
        if (validSaveDataPilots.Count == 0)
        {
            // With no qualifying pilot, or at account level 0, the pool holds only the placeholder
            // 10000.
            validSaveDataPilots.Add(new SaveDataPilot(10000));
        }
        else
        {
            if (Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData().totalLV == 0)
            {
                validSaveDataPilots.Clear();
                validSaveDataPilots.Add(new SaveDataPilot(10000));
            }
        }

        //pick
        foreach (var item in UtilsClass.RandomValues(validSaveDataPilots, 3 - pickedSaveDataPilots.Count))
        {
            // Random picks fill the count up to three after any forced pilot, for example one
            // forced pilot plus two drawn from the pool.
            pickedSaveDataPilots.Add(item);
        }

        //use
        foreach (var item in pickedSaveDataPilots)
        {
            var data = DataPilotManager.Instance().GetDataByID(item.ID);

            List<DataTalent> tlist;
            // Pilot 10012 draws from type-2 talents; every other pilot draws from type 1.
            if (item.ID == 10012)
            {
                tlist = DataTalentManager.Instance().GetDataListByType(2);
            }
            else
            {
                tlist = DataTalentManager.Instance().GetDataListByType(1);
            }


            var talent = DataTalentManager.Instance().GetDataByID(data.Talent);
            //each weight
            Dictionary<DataTalent, int> weightDic = new Dictionary<DataTalent, int>();
            // A talent is a candidate when it is in game, neither it nor the pilot's own talent
            // bans the other, it lists this ship, and its UnlockLV is within totalLV. Its weight
            // is 100 plus WeightOffset, so an offset of -40 gives 60.
            foreach (var item2 in tlist)
            {
                if (item2.InGame)
                {
                    if (!(item2.TalentBanList.Contains(data.Talent))
                    && !(talent.TalentBanList.Contains(item2.ID))
                    && item2.Pros.Contains(saveDataShip.shipID)
                    && item2.UnlockLV <= Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData().totalLV)
                    {
                        weightDic.Add(item2, 100 + item2.WeightOffset);
                    }
                }
            }

            // One slot is removed for each level limit not yet reached, and the result is floored
            // at 0; RandomSlotNum 2 with tLV at or above randomTalentLimit[0] but below
            // randomTalentLimit[1] leaves 1 slot.
            int slotNum = data.RandomSlotNum;
            int tLV = Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData().totalLV;
            if (tLV < Define.randomTalentLimit[0])
            {
                slotNum--;
            }

            if (tLV < Define.randomTalentLimit[1])
            {
                slotNum--;
            }

            if (slotNum < 0)
            {
                slotNum = 0;
            }

            List<DataTalent> DataTalents = new List<DataTalent>();
            bool pick = true;
            // Rolls weighted picks until no two picked talents ban each other. On a conflict the
            // later talent of the pair is dropped from both the weights and the picks and the roll
            // repeats, so the candidate pool shrinks with every retry.
            do
            {
                pick = true;
                if (slotNum > 0)
                {
                    UtilsClass.CaculateWeight(weightDic, DataTalents, slotNum);
                    for (int i = 0; i < DataTalents.Count; i++)
                    {
                        for (int j = i + 1; j < DataTalents.Count; j++)
                        {
                            if ((DataTalents[i].TalentBanList.Contains(DataTalents[j].ID))
                                || (DataTalents[j].TalentBanList.Contains(DataTalents[i].ID)))
                            {
                                weightDic.Remove(DataTalents[j]);
                                DataTalents.Remove(DataTalents[j]);
                                pick = false;
                                break;
                            }
                        }

                        if (!pick)
                        {
                            break;
                        }
                    }
                }
            } while (!pick);

            



            List<int> randomTalents = new List<int>();
            foreach (var item2 in DataTalents)
            {
                randomTalents.Add(item2.ID);
            }

            // When 10045 is rolled, the first other entry is replaced by the pilot's own talent.
            if (randomTalents.Contains(10045))
            {
                for (int i = 0; i < randomTalents.Count; i++)
                {
                    if (randomTalents[i] != 10045)
                    {
                        randomTalents[i] = data.Talent;
                        break;
                    }
                }
            }

            // Casting the tick count to int keeps only its low 32 bits in an unchecked context and
            // may give a negative value; it becomes the Pilot's third constructor argument.
            int r = (int)DateTime.Now.Ticks;
            Pilot pilot = new Pilot(data.ID, randomTalents, r, saveDataShip.shipID);
            saveDataShipPilots.Add(pilot);
        }

        // The picks are saved at once, so a reroll persists even if the panel is then closed.
        Singleton<SaveManager>.Instance().SavePermanentData();
    }

    /// <summary>
    /// Shows one result slot per talent, in order, and hides the remaining slots.
    /// </summary>
    public static void RefreshTalentSlotResults(List<Talent> talents, List<TalentSlotResult> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            if (i < talents.Count)
            {
                var talentData = DataTalentManager.Instance().GetDataByID(talents[i].id);
                list[i].RefreshInfo(talentData, talentData.UnlockLV);
                list[i].gameObject.SetActive(true);
            }
            else
            {
                list[i].gameObject.SetActive(false);
            }
        }
    }

    protected override void OnClick(string btnName)
    {
        if (btnName == "CloseButton")
        {
            Hide();
        }
    }
}
