/*
 * Shows a pilot's title, name, description, race, head and single talent in a tooltip panel that
 * follows a target transform. Init stores the target and places the offset child to one side, then
 * Refresh fills the fields and starts Limit. After one frame Limit records the panel's offset from
 * the target and turns on following. Update then keeps that offset, clamps the panel to the
 * canvas, and hides the panel once the target is inactive.
 */
using System.Collections;
using System.Collections.Generic;
using Lean.Localization;
using TMPro;
using Tool.Database;
using UnityEngine;
using UnityEngine.UI;

public class PilotHoverInfoPanel : BasePanel
{
	public TextMeshProUGUI pilotTitle;

	public TextMeshProUGUI pilotName;

	public TextMeshProUGUI pilotDes;

	public TextMeshProUGUI pilotRace;

	public Image head;

	public Image background;

	public Transform talentBase;

	public List<TalentSlotAndDes> talentSlots;

	public Sprite race_0;

	public Sprite race_1;

	public Sprite race_2;

	public Sprite race_3;

	private DataPilot dataPilot;

	private Vector3 relatedPos;

	private bool follow;

	private Transform target;

	public Transform offset;

	public Vector3 initVal;

	protected override void Awake()
	{
		base.Awake();
		offset.transform.localScale = Vector3.one * Define.ItemtipsScale;
	}

	private void Update()
	{
		if (follow && target != null && base.transform.position - target.position != relatedPos)
		{
			base.transform.position = target.position + relatedPos;
			Singleton<UIManager>.Instance().UIAreaLimit(this, Singleton<UIManager>.Instance().canvas.transform);
		}
		if (target != null && !target.gameObject.activeSelf)
		{
			target = null;
			Hide();
		}
	}

	public void Init(DataPilot dataPilot, Transform target, bool reverse = false)
	{
		this.dataPilot = dataPilot;
		this.target = target;
		if (reverse)
		{
			// Places the offset child right of the panel centre by 92 plus half its scaled width;
			// e.g. width 200 and ItemtipsScale 0.8 give x = 172, and -172 without reverse.
			offset.localPosition = new Vector3(92f + offset.GetComponent<RectTransform>().rect.width * Define.ItemtipsScale / 2f, 0f, 0f);
		}
		else
		{
			offset.localPosition = new Vector3(0f - (92f + offset.GetComponent<RectTransform>().rect.width * Define.ItemtipsScale / 2f), 0f, 0f);
		}
		Refresh(dataPilot);
	}

	public void Refresh(DataPilot dataPilot)
	{
		this.dataPilot = dataPilot;
		base.gameObject.SetActive(value: true);
		pilotTitle.text = LeanLocalization.GetTranslationText(dataPilot.PilotTitle);
		pilotName.text = LeanLocalization.GetTranslationText(dataPilot.PilotName);
		pilotDes.text = LeanLocalization.GetTranslationText(dataPilot.PilotDes);
		pilotRace.text = PlayerPilotData.GetRaceText(dataPilot.Race);
		head.sprite = global::Mods.ModUtils.LoadSprite(dataPilot.modID, dataPilot.Sprite, "");
		// Races outside 0 to 3 keep whatever background was set before.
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
		List<DataTalent> list = new List<DataTalent>();
		DataTalent dataByID = DataTalentManager.Instance().GetDataByID(dataPilot.Talent);
		list.Add(dataByID);
		RefreshTalents(list);
		StartCoroutine(Limit());
	}

	private IEnumerator Limit()
	{
		Vector3 pre = target.position;
		// Waits so that a position the caller sets after Init is in place before the offset is
		// measured.
		yield return StaticTool.waitForEndOfFrame;
		if (target != null)
		{
			relatedPos = base.transform.position - pre;
			follow = true;
		}
		Singleton<UIManager>.Instance().UIAreaLimit(this);
	}

	public void RefreshTalents(List<DataTalent> talents)
	{
		// Because every slot is deactivated first and RefreshTalent takes the first inactive one
		// in list order, the first talent always lands in talentSlots[0], which PilotHeadHover
		// reads.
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
	}

	public TalentSlotAndDes RefreshTalent(DataTalent dataTalent, bool unlock, Transform baseTran)
	{
		TalentSlotAndDes talentSlotAndDes = null;
		foreach (TalentSlotAndDes talentSlot in talentSlots)
		{
			if (!talentSlot.gameObject.activeSelf)
			{
				talentSlotAndDes = talentSlot;
				break;
			}
		}
		if (talentSlotAndDes == null)
		{
			// When no inactive slot is left, another comes from ResourcesManager and joins the
			// pool.
			talentSlotAndDes = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.talentSlotAndDes).GetComponent<TalentSlotAndDes>();
			talentSlots.Add(talentSlotAndDes);
		}
		// Reparents under baseTran and resets local scale and position so a pooled slot carries
		// nothing over from its earlier use.
		talentSlotAndDes.transform.SetParent(baseTran);
		talentSlotAndDes.transform.localScale = Vector3.one;
		talentSlotAndDes.transform.localPosition = Vector3.zero;
		talentSlotAndDes.gameObject.SetActive(value: true);
		talentSlotAndDes.Refresh(dataTalent, unlock);
		return talentSlotAndDes;
	}
}
