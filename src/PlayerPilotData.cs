/*
 * Holds one pilot's persistent data, its talents and the live talent and monologue objects built
 * from them. The pilot definition is resolved lazily from an ID, or from a mod ID and name, and
 * the setter writes those identifiers back. InitTalent builds talent skill objects by reflection
 * from type names in the talent table, creating new Talent records on first use and reusing saved
 * ones afterwards. ClearListener tears those skill and monologue objects down before they are
 * rebuilt. AddTalent adds a single talent later and runs its process-initialisation hooks straight
 * away.
 */
using System;
using UnityEngine;
using Tool;
using Tool.Database;
using LitJson.Extensions;
using Lean.Localization;
using HarmonyLib;
using System.Collections.Generic;

public class PlayerPilotData
{
    public Pilot pilot;
    public int pilotID;
    public string modID;
    public string nameInMod;
    private DataPilot _dataPilot;
    /// <summary>
    /// When no definition is cached, a set modID takes precedence: the ID is reassigned from modID
    /// and nameInMod before the lookup. If the lookup returns null, nothing is cached and the next
    /// access tries again.
    /// </summary>
    [JsonIgnore]
    public DataPilot dataPilot
    {
        get
        {
            if (_dataPilot == null)
            {
                if (modID != null)
                {
                    pilotID = Mods.ModUtils.AutoAssign(modID, nameInMod);
                }
                dataPilot = DataPilotManager.Instance().GetDataByID(pilotID);
            }
            return _dataPilot;
        }
        // Setting a definition copies its ID, modID and nameInMod so the identifiers always
        // describe the cached definition. Setting null leaves them unchanged.
        set
        {
            _dataPilot = value;
            if (value == null)
            {
                return;
            }
            pilotID = value.ID;
            modID = value.modID;
            nameInMod = value.nameInMod;
        }
    }

    /// <summary>
    /// Runtime skill objects are excluded from JSON and rebuilt by InitTalent. The talents list
    /// holds the Talent records they are built from.
    /// </summary>
    [JsonIgnore]
    public List<TalentSkill> talentSkills = new List<TalentSkill>();
    public List<Talent> talents = new List<Talent>();

    public PilotMono pilotMono;
    public Race race;
    private Sprite head;

    public PlayerPilotData() { }
    public PlayerPilotData(Pilot pilot)
    {
        this.pilot = pilot;
        Init();
    }


    /// <summary>
    /// Does nothing without a pilot. Otherwise it loads the definition from pilot.ID and derives
    /// the race from it.
    /// </summary>
    public void Init()
    {
        if (pilot != null)
        {
            dataPilot = DataPilotManager.Instance().GetDataByID(pilot.ID);
            race = (Race)dataPilot.Race;
        }

    }

    /// <summary>
    /// Requires pilot to be set, since its random talent IDs are read. Listeners are cleared first
    /// so calling this again does not leave duplicate skills registered.
    /// </summary>
    public void InitTalent()
    {
        //天赋初始化
        List<int> allTalents = new List<int>();
        allTalents.Add(dataPilot.Talent);
        foreach(int id in pilot.randomTalentIDs)
        {
            allTalents.Add(id);
        }
        ClearListener();
        // An empty talent list means a first initialisation: one Talent is created per ID, the
        // definition's talent first. Talents with an unknown ID or an unresolvable skill type are
        // skipped and never recorded.
        if(talents.Count == 0)
        {
            foreach (int id in allTalents)
            {
                DataTalent dataTalent = DataTalentManager.Instance().GetDataByID(id);
                if (dataTalent != null)
                {
                    Type type = AccessTools.TypeByName(FilePath.GetNameWithPath(dataTalent.SkillPath));

                    if (type == null)
                    {
                        DebugLog.LogError(FilePath.GetNameWithPath(dataTalent.SkillPath) + " Path is Invalid");
                        continue;
                    }
                    TalentSkill talentSkill = Activator.CreateInstance(type) as TalentSkill;
                    Talent mTalent = new Talent(id);
                    talents.Add(mTalent);
                    talentSkill.Init(Singleton<ShipDatasManager>.Instance().currentPlayerShipData, mTalent, dataTalent);
                    talentSkills.Add(talentSkill);
                }
            }
        }
        else
        {
            // Otherwise the saved talents are rebuilt as they are, and the freshly gathered IDs
            // are not used.
            foreach (Talent talent in talents)
            {
                DataTalent dataTalent = DataTalentManager.Instance().GetDataByID(talent.id);
                if (dataTalent != null)
                {
                    Type type = AccessTools.TypeByName(FilePath.GetNameWithPath(dataTalent.SkillPath));
                    if (type == null)
                    {
                        DebugLog.LogError(FilePath.GetNameWithPath(dataTalent.SkillPath) + " Path is Invalid");
                        continue;
                    }
                    TalentSkill talentSkill = Activator.CreateInstance(type) as TalentSkill;
                    talentSkill.Init(Singleton<ShipDatasManager>.Instance().currentPlayerShipData, talent, dataTalent);
                    talentSkills.Add(talentSkill);
                }
            }
        }

        if (pilotMono != null)
        {
            pilotMono.RemoveListener();
        }
        // A monologue type that cannot be found is only logged, and pilotMono stays null.
        Type type1 = AccessTools.TypeByName(FilePath.GetNameWithPath(dataPilot.PilotMonologue));

        if (type1 == null)
        {
            DebugLog.Log(FilePath.GetNameWithPath(dataPilot.PilotMonologue) + "Monologue Path is Invalid");
            return;
        }
        pilotMono = Activator.CreateInstance(type1) as PilotMono;
        pilotMono.Init(this, Singleton<ShipDatasManager>.Instance().currentPlayerShipData);
    }

    /// <summary>
    /// Calls Remove on each live skill, then drops the skills and the monologue. The talents list
    /// is kept, so a later InitTalent rebuilds the same talents.
    /// </summary>
    public void ClearListener()
    {
        foreach (TalentSkill i in talentSkills)
        {
            if (i != null)
            {
                i.Remove();
            }
        }
        talentSkills.Clear();
        if (pilotMono != null)
        {
            pilotMono.RemoveListener();
            pilotMono = null;
        }
    }

    /// <summary>
    /// Any value outside the listed races falls back to the Human text.
    /// </summary>
    public static string GetRaceText(int race)
    {
        switch ((Race)race)
        {
            case Race.Human: return LeanLocalization.GetTranslationText("Race/Human");
            case Race.AI: return LeanLocalization.GetTranslationText("Race/AI");
            case Race.Animal: return LeanLocalization.GetTranslationText("Race/Animal");
            case Race.Treant: return LeanLocalization.GetTranslationText("Race/Treant");
            case Race.All: return LeanLocalization.GetTranslationText("Race/All");
            default: return LeanLocalization.GetTranslationText("Race/Human");
        }
    }

    /// <summary>
    /// The sprite is loaded from the definition's mod only on first call and cached afterwards.
    /// </summary>
    public Sprite GetHeadSprite()
    {
        if (head == null)
        {
            head = Mods.ModUtils.LoadSprite(dataPilot.modID, dataPilot.Sprite);
        }
        return head;
    }

    public string GetTranslatedName()
    {
        return LeanLocalization.GetTranslationText(dataPilot.PilotName);
    }


    /// <summary>
    /// CreateSkill records the talent before this runs. The talent is then removed from the current
    /// wanted process's pool, so that process must exist, and the init hooks the skill implements
    /// run in pre, main, after order.
    /// </summary>
    public void AddTalent(int talentID)
    {
        TalentSkill skill = CreateSkill(talentID);
        if (skill != null)
        {
            Singleton<EventCenter>.Instance().EventTrigger<int>(EventName.AddTalent, talentID);
            Singleton<WantedManager>.Instance().wantedProcess.RemoveTalentPool(skill.dataTalent);
            if (skill is IProcessInitedPre)
            {
                (skill as IProcessInitedPre).OnProcessInitedPre();
            }
            if (skill is IProcessInited)
            {
                (skill as IProcessInited).OnProcessInited();
            }
            if (skill is IProcessInitedAfter)
            {
                (skill as IProcessInitedAfter).OnProcessInitedAfter();
            }
        }
    }
    /// <summary>
    /// Returns null, without recording a talent, when the skill type cannot be resolved.
    /// </summary>
    private TalentSkill CreateSkill(int id)
    {
        DataTalent dataTalent = DataTalentManager.Instance().GetDataByID(id);
        Type type = AccessTools.TypeByName(FilePath.GetNameWithPath(dataTalent.SkillPath));

        if (type == null)
        {
            DebugLog.LogError(FilePath.GetNameWithPath(dataTalent.SkillPath) + " Path is Invalid");
            return null;
        }
        TalentSkill talentSkill = Activator.CreateInstance(type) as TalentSkill;
        Talent mTalent = new Talent(id);
        talents.Add(mTalent);

        talentSkill.Init(Singleton<ShipDatasManager>.Instance().currentPlayerShipData, mTalent,  dataTalent);
        talentSkills.Add(talentSkill);
        return talentSkill;
    }
}
