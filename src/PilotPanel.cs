/*
 * Renders one pilot card for selection. Init stores the pilot, its ID, the chosen random talent
 * IDs, the CusMod and a selection callback, then Refresh fills name, race, head, fixed talent,
 * random talent slots and difficulty badge from the pilot database and the current save.
 * RefreshTalents lays out the fixed talent under talentBase and the random slots under
 * randomTalentBase as filled, empty or level-locked slots. When CusMod allows it, a random slot
 * opens TalentSelectPanel. The SelectButton reports pilotID through the callback.
 */
using System;
using System.Collections.Generic;
using Lean.Localization;
using TMPro;
using Tool.Database;
using UnityEngine;
using UnityEngine.UI;

public class PilotPanel : BasePanel
{
	public TextMeshProUGUI pilotTitle;

	public TextMeshProUGUI pilotName;

	public TextMeshProUGUI pilotRace;

	public GameObject selectFrame;

	public Image head;

	public Image background;

	public Transform talentBase;

	public Transform randomTalentBase;

	public Button selectButton;

	public TextMeshProUGUI buttonText;

	public List<TalentSlotAndDes> talentSlots;

	private Action<int> onClick;

	public int pilotID;

	public UIAAHideController hideController;

	public Sprite race_0;

	public Sprite race_1;

	public Sprite race_2;

	public Sprite race_3;

	private DataPilot dataPilot;

	public GameObject difficultyObj;

	public TextMeshProUGUI difficultyText;

	public GameObject difficultyGoldObj;

	public TextMeshProUGUI difficultyGoldText;

	public HoverTipsProperty tipsProperty_1;

	public HoverTipsProperty tipsProperty_2;

	public HoverTipsProperty desHover;

	private CusMod cusMod;

	private List<int> randomTalentIDs;

	public Pilot pilot;

	protected override void Awake()
	{
		base.Awake();
		hideController = GetComponent<UIAAHideController>();
	}

	public void Init(Pilot pilot, int pilotID, List<int> randomTalentIDs, Action<int> callback, CusMod cusMod)
	{
		this.pilot = pilot;
		this.pilotID = pilotID;
		onClick = callback;
		this.cusMod = cusMod;
		this.randomTalentIDs = randomTalentIDs;
		Refresh(pilotID, randomTalentIDs, cusMod);
	}

	public void Refresh(int pilotID, List<int> randomTalentIDs, CusMod cusMod)
	{
		this.pilotID = pilotID;
		base.gameObject.SetActive(value: true);
		difficultyObj.gameObject.SetActive(value: false);
		difficultyGoldObj.gameObject.SetActive(value: false);
		dataPilot = DataPilotManager.Instance().GetDataByID(pilotID);
		pilotTitle.text = LeanLocalization.GetTranslationText(dataPilot.PilotTitle);
		pilotName.text = LeanLocalization.GetTranslationText(dataPilot.PilotName);
		desHover.SetDes(LeanLocalization.GetTranslationText(dataPilot.PilotDes));
		pilotRace.text = PlayerPilotData.GetRaceText(dataPilot.Race);
		head.sprite = global::Mods.ModUtils.LoadSprite(dataPilot.modID, dataPilot.Sprite, "");
		switch (dataPilot.Race)
		{
		case 0:
			background.sprite = race_0;
			break;
		case 1:
			background.sprite = race_1;
			break;
		case 2:
			background.sprite = race_2;
			break;
		case 3:
			background.sprite = race_3;
			break;
		}
		List<DataTalent> talents = new List<DataTalent>
		{
			DataTalentManager.Instance().GetDataByID(dataPilot.Talent)
		};
		List<DataTalent> list = new List<DataTalent>();
		// Builds the random slot list: a chosen talent where randomTalentIDs has one, otherwise
		// null for an empty slot whose level threshold in Define.randomTalentLimit the current
		// total level meets; e.g. with two slots, IDs [12] and the second threshold met, the list
		// is [talent 12, null], and [talent 12] if it is not met.
		for (int i = 0; i < dataPilot.RandomSlotNum; i++)
		{
			if (i < randomTalentIDs.Count)
			{
				DataTalent dataByID = DataTalentManager.Instance().GetDataByID(randomTalentIDs[i]);
				list.Add(dataByID);
			}
			else if (i < Define.randomTalentLimit.Length && Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData().totalLV >= Define.randomTalentLimit[i])
			{
				list.Add(null);
			}
		}
		RefreshTalents(talents, list);
		buttonText.text = LeanLocalization.GetTranslationText("TalentPanel/Button");
		SaveDataPilot saveDataPilot = Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData().GetSaveDataPilot(pilotID);
		// Same rule as the pilot portrait: gold badge with tipsProperty_2 at
		// Define.difficultyLimit, plain badge with tipsProperty_1 otherwise, and none without a
		// recorded success.
		if (saveDataPilot != null && saveDataPilot.GetDiffSucc() >= 0 && saveDataPilot.succTimes > 0)
		{
			if (saveDataPilot.GetDiffSucc() == Define.difficultyLimit)
			{
				difficultyGoldObj.gameObject.SetActive(value: true);
				difficultyGoldText.text = saveDataPilot.GetDiffSucc().ToString();
				string text = string.Format(LeanLocalization.GetTranslationText("PilotSelectPanel/DifficultyDes"), difficultyGoldText.text);
				text = text + "\n" + string.Format(LeanLocalization.GetTranslationText("PilotSelectPanel/TimesDes"), saveDataPilot.succTimes);
				tipsProperty_2.SetDes(text);
			}
			else
			{
				difficultyObj.gameObject.SetActive(value: true);
				difficultyText.text = saveDataPilot.GetDiffSucc().ToString();
				string text2 = string.Format(LeanLocalization.GetTranslationText("PilotSelectPanel/DifficultyDes"), difficultyText.text);
				text2 = text2 + "\n" + string.Format(LeanLocalization.GetTranslationText("PilotSelectPanel/TimesDes"), saveDataPilot.succTimes);
				tipsProperty_1.SetDes(text2);
			}
		}
	}

	public void RefreshTalents(List<DataTalent> talents, List<DataTalent> randomTalents)
	{
		foreach (TalentSlotAndDes talentSlot in talentSlots)
		{
			talentSlot.gameObject.SetActive(value: false);
		}
		if (talents.Count == 0)
		{
			talentBase.gameObject.SetActive(value: false);
		}
		else
		{
			talentBase.gameObject.SetActive(value: true);
		}
		foreach (DataTalent talent in talents)
		{
			RefreshTalent(talent, unlock: true, talentBase);
		}
		// Hidden here for cusMod.noRandomTalent, and the check after the loop keeps it hidden.
		if (cusMod != null && cusMod.noRandomTalent)
		{
			randomTalentBase.gameObject.SetActive(value: false);
		}
		// Counts how many of the first two level thresholds are still unmet, 0 to 2; this reads
		// randomTalentLimit[0] and [1], so the array needs at least two entries.
		int num = 0;
		int totalLV = Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData().totalLV;
		if (totalLV < Define.randomTalentLimit[0])
		{
			num++;
		}
		if (totalLV < Define.randomTalentLimit[1])
		{
			num++;
		}
		for (int i = 0; i < dataPilot.RandomSlotNum; i++)
		{
			// Entries of randomTalents, null ones included, show as unlocked; the remaining slots
			// show locked with the level that opens them.
			if (i < randomTalents.Count)
			{
				RefreshTalent(randomTalents[i], unlock: true, randomTalentBase);
				continue;
			}
			TalentSlotAndDes talentSlotAndDes = RefreshTalent(null, unlock: false, randomTalentBase);
			// With both thresholds unmet the first locked slot shows threshold 0 and the next
			// threshold 1; e.g. a totalLV meeting only threshold 0 gives randomTalents [null] and
			// num 1, so slot 0 is unlocked and empty and slot 1 is locked at threshold 1.
			if (num == 2)
			{
				talentSlotAndDes.SetUnlockLVDes(Define.randomTalentLimit[0]);
			}
			else
			{
				talentSlotAndDes.SetUnlockLVDes(Define.randomTalentLimit[1]);
			}
			num--;
		}
		// Hidden by default and shown again only if some active slot is parented under it.
		randomTalentBase.gameObject.SetActive(value: false);
		foreach (TalentSlotAndDes talentSlot2 in talentSlots)
		{
			if ((cusMod == null || !cusMod.noRandomTalent) && talentSlot2.transform.parent == randomTalentBase && talentSlot2.gameObject.activeSelf)
			{
				randomTalentBase.gameObject.SetActive(value: true);
				break;
			}
		}
	}

	public TalentSlotAndDes RefreshTalent(DataTalent dataTalent, bool unlock, Transform baseTran)
	{
		// Takes a pooled slot from talentSlots for baseTran; random slots become clickable for
		// picking a talent only when CusMod.selectRandomTalent is set.
		TalentSlotAndDes talentSlotAndDes = Utils.UtilsClass.CreateResourcesByLowUse<TalentSlotAndDes>(talentSlots, baseTran, FilePath.talentSlotAndDes);
		if (cusMod != null && cusMod.selectRandomTalent && baseTran == randomTalentBase)
		{
			talentSlotAndDes.Refresh(dataTalent, unlock, OpenSelectTalentPanel);
		}
		else
		{
			talentSlotAndDes.Refresh(dataTalent, unlock);
		}
		return talentSlotAndDes;
	}

	private void OpenSelectTalentPanel(DataTalent dataTalent)
	{
		SaveData currentData = Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData();
		if (currentData != null)
		{
			// Choosing needs at least Define.selectTalentRollCount in the save's roll counter;
			// otherwise only a notice is shown.
			if (currentData.roll < Define.selectTalentRollCount)
			{
				Singleton<UIManager>.Instance().ShowTips("TalentSelectPanel/Notice");
				return;
			}
			Singleton<UIManager>.Instance().ShowPanel<TalentSelectPanel>(FilePath.talentSelectPanel, UI_Layer.Top, delegate(TalentSelectPanel panel)
			{
				// The select panel receives the current random IDs, the clicked slot's talent, the
				// current ship ID and the pilot.
				panel.Init(randomTalentIDs, dataTalent, Singleton<SaveManager>.Instance().GetCurrentSaveShipData().shipID, pilot);
			});
		}
	}

	protected override void OnClick(string btnName)
	{
		if (btnName == "SelectButton" && onClick != null)
		{
			onClick(pilotID);
		}
	}
}
