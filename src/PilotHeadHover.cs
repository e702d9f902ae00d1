/*
 * Drives one pilot portrait button: Init shows the pilot's head, a level lock or an
 * earned-difficulty badge with its tooltip, and can replace the click action. Hovering with a
 * pointer, or selecting on a touchscreen, calls Enter, which opens the shared PilotHoverInfoPanel
 * beside the portrait and after one second opens the tip of that panel's first talent slot.
 * Leaving, deselecting or disabling calls Exit, which closes both. While open, Update deselects
 * the button if the portrait drifts vertically beyond offsetLimit, such as when its list scrolls.
 */
using System.Collections;
using Tool.Database;
using UnityEngine;
using UnityEngine.UI;

public class PilotHeadHover : MonoBehaviour
{
	public Image head;

	public ButtonExtension buttonExtension;

	private DataPilot dataPilot;

	protected float offsetLimit = Define.mobile_scrollrolloffsetlimit;

	public GameObject unlock;

	public TMPro.TextMeshProUGUI unlockText;

	private TalentSlotAndDes talentSlotAndDesHover;

	public Transform talentFather;

	private Coroutine coroutine;

	private RectTransform rect;

	public GameObject difficultyObj;

	public TMPro.TextMeshProUGUI difficultyText;

	public GameObject difficultyGoldObj;

	public TMPro.TextMeshProUGUI difficultyGoldText;

	public HoverTipsProperty tipsProperty_1;

	public HoverTipsProperty tipsProperty_2;

	public bool reverse;

	/// <summary>
	/// Copy of the inspector value of reverse, taken in Awake so each Init restores reverse to it.
	/// </summary>
	public bool _reverse;

	/// <summary>
	/// Vertical position recorded in Enter, which Update compares against.
	/// </summary>
	protected float y;

	protected bool selecting;

	protected float offset;

	private void Awake()
	{
		buttonExtension.AddPointEnter(PointEnter);
		buttonExtension.AddPointExit(PointExit);
		buttonExtension.AddOnSelect(Select);
		buttonExtension.AddOnDeselect(Deselect);
		rect = GetComponent<RectTransform>();
		_reverse = reverse;
	}

	protected void Update()
	{
		// E.g. with offsetLimit 10 and y 100, a position of 112 or 88 deselects the current
		// selection.
		if (selecting && (base.transform.position.y - y > offsetLimit || base.transform.position.y - y < 0f - offsetLimit))
		{
			Singleton<UIControllerManager>.Instance().DeselectCurrent();
		}
	}

	public void Init(DataPilot dataPilot, System.Action<DataPilot> action = null)
	{
		this.dataPilot = dataPilot;
		reverse = _reverse;
		// Without an action the existing click listeners are kept; with one, they are all
		// replaced.
		if (action != null)
		{
			buttonExtension.ClearOnClick();
			buttonExtension.AddOnClick(delegate
			{
				action(dataPilot);
			});
		}
		difficultyObj.gameObject.SetActive(value: false);
		difficultyGoldObj.gameObject.SetActive(value: false);
		if (dataPilot == null)
		{
			head.sprite = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.pilotDefaultHead);
			unlock.gameObject.SetActive(value: false);
			head.color = Color.white;
			buttonExtension.image.raycastTarget = true;
		}
		else
		{
			head.sprite = global::Mods.ModUtils.LoadSprite(dataPilot.modID, dataPilot.Sprite, "");
			SaveDataPilot saveDataPilot = Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData().GetSaveDataPilot(dataPilot.ID);
			// Unlocked when the pilot's UnlockLv is at most GetSaveShipDataTotalLV(); a locked
			// portrait is blackened, shows its level and stops receiving raycasts.
			if (dataPilot.UnlockLv <= Singleton<SaveManager>.Instance().GetSaveShipDataTotalLV())
			{
				unlock.gameObject.SetActive(value: false);
				head.color = Color.white;
				buttonExtension.image.raycastTarget = true;
				if (saveDataPilot != null && saveDataPilot.GetDiffSucc() >= 0 && saveDataPilot.succTimes > 0)
				{
					if (saveDataPilot.GetDiffSucc() == Define.difficultyLimit)
					{
						difficultyGoldObj.gameObject.SetActive(value: true);
						difficultyGoldText.text = saveDataPilot.GetDiffSucc().ToString();
					}
					else
					{
						difficultyObj.gameObject.SetActive(value: true);
						difficultyText.text = saveDataPilot.GetDiffSucc().ToString();
					}
				}
			}
			else
			{
				unlock.gameObject.SetActive(value: true);
				unlockText.text = "LV:" + dataPilot.UnlockLv.ToString();
				head.color = Color.black;
				buttonExtension.image.raycastTarget = false;
			}
			// This badge block runs for locked and unlocked pilots alike and also writes the
			// tooltip: the gold badge and tipsProperty_2 when the best difficulty equals
			// Define.difficultyLimit, otherwise the plain badge and tipsProperty_1.
			if (saveDataPilot != null && saveDataPilot.GetDiffSucc() >= 0 && saveDataPilot.succTimes > 0)
			{
				if (saveDataPilot.GetDiffSucc() == Define.difficultyLimit)
				{
					difficultyGoldObj.gameObject.SetActive(value: true);
					difficultyGoldText.text = saveDataPilot.GetDiffSucc().ToString();
					string text = string.Format(Lean.Localization.LeanLocalization.GetTranslationText("PilotSelectPanel/DifficultyDes"), difficultyGoldText.text);
					text = text + "\n" + string.Format(Lean.Localization.LeanLocalization.GetTranslationText("PilotSelectPanel/TimesDes"), saveDataPilot.succTimes);
					tipsProperty_2.SetDes(text);
				}
				else
				{
					difficultyObj.gameObject.SetActive(value: true);
					difficultyText.text = saveDataPilot.GetDiffSucc().ToString();
					string text2 = string.Format(Lean.Localization.LeanLocalization.GetTranslationText("PilotSelectPanel/DifficultyDes"), difficultyText.text);
					text2 = text2 + "\n" + string.Format(Lean.Localization.LeanLocalization.GetTranslationText("PilotSelectPanel/TimesDes"), saveDataPilot.succTimes);
					tipsProperty_1.SetDes(text2);
				}
			}
		}
	}

	private void Enter()
	{
		// Empty portraits and locked ones, recognised by the visible lock overlay, open nothing.
		if (!(dataPilot == null) && !unlock.gameObject.activeSelf)
		{
			selecting = true;
			y = base.transform.position.y;
			Singleton<UIManager>.Instance().ShowPanel<PilotHoverInfoPanel>(FilePath.pilotHoverInfoPanel, UI_Layer.System, delegate(PilotHoverInfoPanel panel)
			{
				panel.Init(dataPilot, base.transform, reverse);
				panel.transform.position = base.transform.position;
				talentFather = panel.offset.transform;
				// A tip still open from the panel's previous contents is closed before the first
				// talent slot is taken over.
				if (talentSlotAndDesHover != null)
				{
					talentSlotAndDesHover.PointExit();
				}
				talentSlotAndDesHover = panel.talentSlots[0];
				talentSlotAndDesHover.buttonExtension.navigation = new UnityEngine.UI.Navigation
				{
					mode = UnityEngine.UI.Navigation.Mode.None
				};
				if (coroutine != null)
				{
					StopCoroutine(coroutine);
				}
				// StartCoroutine fails on an inactive GameObject, so the delay starts only while
				// this portrait is enabled and active.
				if (base.enabled && base.gameObject.activeInHierarchy)
				{
					coroutine = StartCoroutine(TalentHoverDelay());
				}
			});
		}
	}

	/// <summary>
	/// Waits one second, then opens the talent tip: right of the panel when reverse, left of the
	/// panel when the portrait's world x exceeds 4, otherwise right of the portrait itself.
	/// </summary>
	private IEnumerator TalentHoverDelay()
	{
		yield return StaticTool.WaitForSeconds(1f);
		if (talentSlotAndDesHover != null)
		{
			if (reverse)
			{
				talentSlotAndDesHover.OtherPointEnterMe(talentFather, talentFather.GetComponent<RectTransform>(), ShowDir.right, 1.85f / Define.ItemtipsScale);
			}
			else if (base.transform.position.x > 4f)
			{
				talentSlotAndDesHover.OtherPointEnterMe(talentFather, talentFather.GetComponent<RectTransform>(), ShowDir.left, 1.85f / Define.ItemtipsScale);
			}
			else
			{
				talentSlotAndDesHover.OtherPointEnterMe(base.transform, rect, ShowDir.right, 1.5f);
			}
		}
	}

	private void Exit()
	{
		// Mirrors the lock check in Enter.
		if (!unlock.gameObject.activeSelf)
		{
			selecting = false;
			if (talentSlotAndDesHover != null)
			{
				talentSlotAndDesHover.Exit();
			}
			talentSlotAndDesHover = null;
			if (coroutine != null)
			{
				StopCoroutine(coroutine);
			}
			Singleton<UIManager>.Instance().HidePanel(FilePath.pilotHoverInfoPanel);
		}
	}

	private void PointEnter()
	{
		// Pointer hover opens the panel only for non-touch input; on a touchscreen Select and
		// Deselect take over.
		if (!(Singleton<UIControllerManager>.Instance().lastDevice is UnityEngine.InputSystem.Touchscreen))
		{
			Enter();
		}
	}

	private void PointExit()
	{
		if (!(Singleton<UIControllerManager>.Instance().lastDevice is UnityEngine.InputSystem.Touchscreen))
		{
			Exit();
		}
	}

	private void Select()
	{
		if (Singleton<UIControllerManager>.Instance().lastDevice is UnityEngine.InputSystem.Touchscreen)
		{
			Enter();
		}
	}

	private void Deselect()
	{
		if (Singleton<UIControllerManager>.Instance().lastDevice is UnityEngine.InputSystem.Touchscreen)
		{
			Exit();
		}
	}

	private void OnDisable()
	{
		// Closes the hover panel and talent tip if the portrait is disabled while they are open.
		Exit();
	}

	private void OnDestroy()
	{
		if (coroutine != null)
		{
			StopCoroutine(coroutine);
		}
	}
}
