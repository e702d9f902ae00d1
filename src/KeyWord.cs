/*
 * Finds glossary keywords inside translated text, colours each match (adding its sprite when the
 * keyword has one), and adds KeyWord explanation cards under a given parent, two per row.
 * LoopKeyWord drives every path: it builds a per-language cache of keyword variants, picks the
 * ones found in the text, and hands them to a callback that runs before it returns. The static
 * dataKeyWords list holds the rows of the cards now alive, so a keyword already shown gets no
 * second card. KeyWordBase listens for new cards and, for low-level players not on mobile, shows a
 * hint after a few seconds whose input action opens the linked tutorial.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lean.Localization;
using TMPro;
using Tool.Database;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Utils;

/// <summary>
/// One translated variant of a keyword paired with its data row; the variant keeps its '*' marks so
/// it matches the raw text, and the marks are dropped only in the coloured replacement.
/// </summary>
public class KeyWordInfo
{
	public string tanslatedInfoWithMark;

	public DataKeyWord data;

	public KeyWordInfo(string tanslatedInfoWithMark, DataKeyWord data)
	{
		this.tanslatedInfoWithMark = tanslatedInfoWithMark;
		this.data = data;
	}
}
public class KeyWord : MonoBehaviour
{
	/// <summary>
	/// Rows of the live KeyWord cards: Init adds one and OnDestroy removes one, and every Create
	/// method skips rows already listed.
	/// </summary>
	public static List<DataKeyWord> dataKeyWords = new List<DataKeyWord>();

	/// <summary>
	/// Variant cache keyed by Define.systemValue.languageIndex, filled the first time LoopKeyWord
	/// sees that language; nothing in this code clears or rebuilds it.
	/// </summary>
	private static Dictionary<int, List<KeyWordInfo>> dic = new Dictionary<int, List<KeyWordInfo>>();

	public TextMeshProUGUI title;

	public TextMeshProUGUI text;

	public DataKeyWord keyWord;

	/// <summary>
	/// IDs 7 and 20 pass their description key through LeanGamepad.GetText before translation. The
	/// keyWordInit event fired at the end is what starts the hint timer in KeyWordBase.
	/// </summary>
	public void Init(DataKeyWord data)
	{
		title.text = GetDataName(data);
		if (data.ID == 7 || data.ID == 20)
		{
			text.text = LeanLocalization.GetTranslationText(LeanGamepad.GetText(data.Des), null, dontLocalizeEditor: true);
		}
		else
		{
			text.text = LeanLocalization.GetTranslationText(data.Des, null, dontLocalizeEditor: true);
		}
		keyWord = data;
		dataKeyWords.Add(keyWord);
		Singleton<EventCenter>.Instance().EventTrigger(EventName.keyWordInit, data);
	}

	/// <summary>
	/// Only the first ';'-separated variant is used and '*' marks are removed, e.g. a translation
	/// "Shield;Shields*" with Color "#0af" and no Image gives
	/// "&lt;color=#0af&gt;Shield&lt;/color&gt;".
	/// </summary>
	public static string GetDataName(DataKeyWord data)
	{
		string text = LeanLocalization.GetTranslationText(data.KeyWord, null, dontLocalizeEditor: true);
		if (text.Contains(";"))
		{
			text = text.Split(";")[0];
		}
		text = text.Replace("*", "");
		if (string.IsNullOrEmpty(data.Image))
		{
			return "<color=" + data.Color + ">" + text + "</color>";
		}
		return "<color=" + data.Color + ">" + text + "</color><sprite=\"" + data.ImageGroup + "\" name=" + data.Image + ">";
	}

	/// <summary>
	/// Same name extraction as GetDataName, without the colour or sprite tags.
	/// </summary>
	public static string GetName(string keyWord)
	{
		string text = LeanLocalization.GetTranslationText(keyWord, null, dontLocalizeEditor: true);
		if (text.Contains(";"))
		{
			text = text.Split(";")[0];
		}
		return text.Replace("*", "");
	}

	private void OnDestroy()
	{
		dataKeyWords.Remove(keyWord);
	}

	/// <summary>
	/// Replaces every ordinal, case-sensitive occurrence of the marked variant with the unmarked
	/// variant wrapped in its colour tag, and appends the TMP sprite tag when Image is set.
	/// </summary>
	private static string SetKeyWordAndImage(string des, KeyWordInfo word)
	{
		string tanslatedInfoWithMark = word.tanslatedInfoWithMark;
		if (string.IsNullOrEmpty(word.data.Image))
		{
			des = des.Replace(tanslatedInfoWithMark, "<color=" + word.data.Color + ">" + tanslatedInfoWithMark.Replace("*", "") + "</color>");
		}
		else
		{
			des = des.Replace(tanslatedInfoWithMark, "<color=" + word.data.Color + ">" + tanslatedInfoWithMark.Replace("*", "") + "</color><sprite=\"" + word.data.ImageGroup + "\" name=" + word.data.Image + ">");
		}
		return des;
	}

	/// <summary>
	/// LoopKeyWord calls the delegate before returning, so the captured text already holds the
	/// coloured result at the return.
	/// </summary>
	public static string ReplaceKeyWord(string text)
	{
		LoopKeyWord(text, delegate(string des, List<KeyWordInfo> list)
		{
			text = des;
			foreach (KeyWordInfo item in list)
			{
				text = SetKeyWordAndImage(text, item);
			}
		});
		return text;
	}

	/// <summary>
	/// The callback runs exactly once, even when no variant matches, with des unchanged and the
	/// matches in cache order (data-list order, then variant order).
	/// </summary>
	public static void LoopKeyWord(string des, Action<string, List<KeyWordInfo>> callback)
	{
		List<KeyWordInfo> list = new List<KeyWordInfo>();
		int num = Define.systemValue.languageIndex;
		// Each row's translation is split on ';', so a row with two variants adds two entries that
		// share the same data.
		if (!dic.ContainsKey(num))
		{
			dic.Add(num, new List<KeyWordInfo>());
			foreach (DataKeyWord item2 in DataKeyWordManager.Instance().GetDataList())
			{
				string text = LeanLocalization.GetTranslationText(item2.KeyWord, null, dontLocalizeEditor: true);
				if (text.Contains(";"))
				{
					string[] array = text.Split(";");
					foreach (string item in array)
					{
						dic[num].Add(new KeyWordInfo(item, item2));
					}
				}
				else
				{
					dic[num].Add(new KeyWordInfo(text, item2));
				}
			}
		}
		foreach (KeyWordInfo item3 in dic[num])
		{
			if (item3.tanslatedInfoWithMark != null && des.Contains(item3.tanslatedInfoWithMark))
			{
				list.Add(item3);
			}
		}
		callback(des, list);
	}

	/// <summary>
	/// Copies the label text, runs the string overload on it and writes the result back.
	/// </summary>
	public static DataShipUnit ReplaceUnitInfo(TextMeshProUGUI des)
	{
		string text = des.text;
		DataShipUnit result = ReplaceUnitInfo(ref text);
		des.text = text;
		return result;
	}

	/// <summary>
	/// The tag body must split on '|' into exactly two parts; otherwise the method returns null and
	/// leaves des alone.
	/// </summary>
	public static DataShipUnit ReplaceUnitInfo(ref string des)
	{
		if (des.Contains("<UNIT>"))
		{
			string text = UtilsClass.Substring(des, "<UNIT>", "</UNIT>");
			string[] array = text.Split("|");
			if (array.Length == 2)
			{
				// The regex strips rich-text tags lazily from the first part before it is resolved
				// to an ID; a second part that fails int.TryParse becomes 0.
				int id = Mods.ModUtils.FindIDInVanillaOrMod(System.Text.RegularExpressions.Regex.Replace(array[0], "<.*?>", ""));
				int.TryParse(array[1], out var result);
				DataShipUnit dataShipUnit = UnitData.GetDataShipUnit(id, result);
				if (dataShipUnit != null)
				{
					des = des.Replace("<UNIT>" + text + "</UNIT>", RareColor.GetColorForm(RareColor.importentYellow, LeanLocalization.GetTranslationText(dataShipUnit.Name, null, dontLocalizeEditor: true)));
				}
				// A unit that cannot be found still returns null, but only a found unit has its
				// tag replaced by its yellow translated name.
				return dataShipUnit;
			}
		}
		return null;
	}

	public static DataTalent ReplaceTalentInfo(TextMeshProUGUI des)
	{
		string text = des.text;
		DataTalent result = ReplaceTalentInfo(ref text);
		des.text = text;
		return result;
	}

	/// <summary>
	/// Single-part form of ReplaceUnitInfo: the tag body, minus rich-text tags, resolves to a
	/// talent ID, and the tag is replaced only when the talent exists.
	/// </summary>
	public static DataTalent ReplaceTalentInfo(ref string des)
	{
		if (des.Contains("<TALENT>"))
		{
			string text = UtilsClass.Substring(des, "<TALENT>", "</TALENT>");
			int id = Mods.ModUtils.FindIDInVanillaOrMod(System.Text.RegularExpressions.Regex.Replace(text, "<.*?>", ""));
			DataTalent dataByID = DataTalentManager.Instance().GetDataByID(id);
			if (dataByID != null)
			{
				des = des.Replace("<TALENT>" + text + "</TALENT>", RareColor.GetColorForm(RareColor.talentName, LeanLocalization.GetTranslationText(dataByID.Name, null, dontLocalizeEditor: true)));
			}
			return dataByID;
		}
		return null;
	}

	/// <summary>
	/// Colours the label's keywords and adds a card for each match that has a description, when
	/// keyword cards are switched on and father is set.
	/// </summary>
	public static void CreateKeyWord(TextMeshProUGUI textMeshProUGUI, GameObject father)
	{
		int keyWordCount = 0;
		LoopKeyWord(textMeshProUGUI.text, delegate(string des, List<KeyWordInfo> list)
		{
			textMeshProUGUI.text = des;
			foreach (KeyWordInfo item in list)
			{
				textMeshProUGUI.text = SetKeyWordAndImage(textMeshProUGUI.text, item);
				if (!string.IsNullOrEmpty(item.data.Des) && Define.systemValue.showKeyWord && !(father == null))
				{
					father.SetActive(value: true);
					if (!dataKeyWords.Contains(item.data))
					{
						// Cards fill rows of two: an even count adds a new row to father and the
						// card goes under child count/2, so cards 0 and 1 sit in child 0 and card
						// 2 opens child 1. This relies on father's children being only these rows,
						// in order.
						if (keyWordCount == 0 || keyWordCount % 2 == 0)
						{
							Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.keyWords).transform.SetParent(father.transform, worldPositionStays: false);
						}
						KeyWord component = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.keyWord).GetComponent<KeyWord>();
						component.transform.SetParent(father.transform.GetChild(keyWordCount / 2), worldPositionStays: false);
						component.Init(item.data);
						keyWordCount++;
					}
				}
			}
		});
	}

	/// <summary>
	/// Same as CreateKeyWord, then adds cards for keywords named by buffs that have an
	/// exhibitController.
	/// </summary>
	public static void CreateKeyWordWithBuff(TextMeshProUGUI textMeshProUGUI, List<Buff> buffs, GameObject father)
	{
		int keyWordCount = 0;
		LoopKeyWord(textMeshProUGUI.text, delegate(string des, List<KeyWordInfo> list)
		{
			textMeshProUGUI.text = des;
			foreach (KeyWordInfo item in list)
			{
				textMeshProUGUI.text = SetKeyWordAndImage(textMeshProUGUI.text, item);
				if (!string.IsNullOrEmpty(item.data.Des) && Define.systemValue.showKeyWord && !(father == null))
				{
					father.SetActive(value: true);
					if (!dataKeyWords.Contains(item.data))
					{
						if (keyWordCount == 0 || keyWordCount % 2 == 0)
						{
							Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.keyWords).transform.SetParent(father.transform, worldPositionStays: false);
						}
						KeyWord component = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.keyWord).GetComponent<KeyWord>();
						component.transform.SetParent(father.transform.GetChild(keyWordCount / 2), worldPositionStays: false);
						component.Init(item.data);
						keyWordCount++;
					}
				}
			}
		});
		if (!Define.systemValue.showKeyWord)
		{
			return;
		}
		// Buff keywords are compared with the untranslated KeyWord key, and keyWordCount carries
		// on so these cards keep filling the same rows.
		List<string> list = new List<string>();
		foreach (Buff buff in buffs)
		{
			if (buff.exhibitController != null)
			{
				list.Add(buff.keyWordString);
			}
		}
		foreach (DataKeyWord data in DataKeyWordManager.Instance().GetDataList())
		{
			if (!list.Contains(data.KeyWord) || dataKeyWords.Contains(data))
			{
				continue;
			}
			if (keyWordCount == 0 || keyWordCount % 2 == 0)
			{
				Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.keyWords).transform.SetParent(father.transform, worldPositionStays: false);
			}
			KeyWord component = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.keyWord).GetComponent<KeyWord>();
			component.transform.SetParent(father.transform.GetChild(keyWordCount / 2), worldPositionStays: false);
			component.Init(data);
			keyWordCount++;
		}
	}

	/// <summary>
	/// Adds cards without changing the label text; father is switched on even when nothing matches.
	/// </summary>
	public static void CreateKeyWordWithOutReplace(TextMeshProUGUI textMeshProUGUI, GameObject father)
	{
		int keyWordCount = 0;
		LoopKeyWord(textMeshProUGUI.text, delegate(string text, List<KeyWordInfo> list)
		{
			father.SetActive(value: true);
			foreach (KeyWordInfo item in list)
			{
				if (!dataKeyWords.Contains(item.data) && !string.IsNullOrEmpty(item.data.Des) && Define.systemValue.showKeyWord)
				{
					if (keyWordCount == 0 || keyWordCount % 2 == 0)
					{
						Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.keyWords).transform.SetParent(father.transform, worldPositionStays: false);
					}
					KeyWord component = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.keyWord).GetComponent<KeyWord>();
					component.transform.SetParent(father.transform.GetChild(keyWordCount / 2), worldPositionStays: false);
					component.Init(item.data);
					keyWordCount++;
				}
			}
		});
	}

	/// <summary>
	/// String form of the overload above, for text not held in a label.
	/// </summary>
	public static void CreateKeyWordWithOutReplace(string des, GameObject father)
	{
		int keyWordCount = 0;
		LoopKeyWord(des, delegate(string text, List<KeyWordInfo> list)
		{
			father.SetActive(value: true);
			foreach (KeyWordInfo item in list)
			{
				if (!dataKeyWords.Contains(item.data) && !string.IsNullOrEmpty(item.data.Des) && Define.systemValue.showKeyWord)
				{
					if (keyWordCount == 0 || keyWordCount % 2 == 0)
					{
						Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.keyWords).transform.SetParent(father.transform, worldPositionStays: false);
					}
					KeyWord component = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.keyWord).GetComponent<KeyWord>();
					component.transform.SetParent(father.transform.GetChild(keyWordCount / 2), worldPositionStays: false);
					component.Init(item.data);
					keyWordCount++;
				}
			}
		});
	}

	/// <summary>
	/// Adds cards for the given rows directly, with no text scan, using the same two-per-row
	/// layout.
	/// </summary>
	public static void CreateKeyWordWithData(GameObject father, params DataKeyWord[] datas)
	{
		int num = 0;
		father.SetActive(value: true);
		foreach (DataKeyWord dataKeyWord in datas)
		{
			if (!dataKeyWords.Contains(dataKeyWord) && !string.IsNullOrEmpty(dataKeyWord.Des) && Define.systemValue.showKeyWord)
			{
				if (num == 0 || num % 2 == 0)
				{
					Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.keyWords).transform.SetParent(father.transform, worldPositionStays: false);
				}
				KeyWord component = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.keyWord).GetComponent<KeyWord>();
				component.transform.SetParent(father.transform.GetChild(num / 2), worldPositionStays: false);
				component.Init(dataKeyWord);
				num++;
			}
		}
	}

	/// <summary>
	/// True when des holds a variant of any row whose untranslated KeyWord key is among keyWords;
	/// the break ends only the loop inside the callback.
	/// </summary>
	public static bool CheckKeyword(string des, params string[] keyWords)
	{
		bool result = false;
		LoopKeyWord(des, delegate(string a, List<KeyWordInfo> list)
		{
			foreach (KeyWordInfo item in list)
			{
				if (keyWords.Contains(item.data.KeyWord))
				{
					result = true;
					break;
				}
			}
		});
		return result;
	}
}
/// <summary>
/// Shows a tutorial hint for the keyword cards below it and opens the matching tutorial when the
/// hint's action is performed.
/// </summary>
public class KeyWordBase : MonoBehaviour
{
	public static List<int> hoverIntoTutorialList = new List<int> { 1, 5, 6, 7, 13, 15, 20, 21, 22, 23 };

	public TextMeshProUGUI hoverInToTutorialText;

	public GameObject hoverInfoObj;

	public ButtonExtension buttonExtension;

	/// <summary>
	/// Shared with the instance in cur: the last listed keyword ShowInfo found, used by OnClick.
	/// </summary>
	private static DataKeyWord curDataKeyWord;

	/// <summary>
	/// Only one instance owns the hint at a time; OnEnable claims it when save data exists, totalLV
	/// is under 15, the game is not on mobile and no other instance holds it.
	/// </summary>
	public static KeyWordBase cur;

	public static bool showed;

	/// <summary>
	/// Seconds a listed card must have existed before the hint shows.
	/// </summary>
	private float limit = 5f;

	private float time;

	private bool isHover;

	public InputActionReference inputActionReference;

	private Selectable target;

	private SaveData saveData;

	private void Awake()
	{
		Singleton<EventCenter>.Instance().AddEventListener<DataKeyWord>(EventName.keyWordInit, OnKeyWordInit);
	}

	private void OnDestroy()
	{
		Singleton<EventCenter>.Instance().RemoveEventListener<DataKeyWord>(EventName.keyWordInit, OnKeyWordInit);
		if (inputActionReference != null)
		{
			inputActionReference.action.performed -= OnPerformed;
		}
	}

	/// <summary>
	/// Acts only for the owning instance after its hint has shown; a drag or preview in progress is
	/// cancelled before the tutorial opens.
	/// </summary>
	private void OnPerformed(InputAction.CallbackContext callbackContext)
	{
		if (!(cur != this) && showed && base.gameObject.activeSelf && !(target == null) && target.IsInteractable() && callbackContext.action.WasPerformedThisFrame() && !GameMasterManager.GUIOpen && Application.isFocused)
		{
			if (Singleton<DragManager>.Instance().isDragging)
			{
				Singleton<DragManager>.Instance().CancelSelectAndRemoved();
			}
			if (Singleton<PreviewManager>.Instance().isExchanging)
			{
				Singleton<PreviewManager>.Instance().EndPreview();
			}
			if (Singleton<PreviewManager>.Instance().isPreviewing)
			{
				Singleton<PreviewManager>.Instance().EndPreview();
			}
			OnClick();
		}
	}

	/// <summary>
	/// Looks up the tutorial linked to curDataKeyWord and, when one exists, opens TutorialDicPanel
	/// on that entry from inside the LoadPanel callback.
	/// </summary>
	private void OnClick()
	{
		if (curDataKeyWord != null)
		{
			DataTutorial dataByLinkKeywordID = DataTutorialManager.Instance().GetDataByLinkKeywordID(curDataKeyWord.ID);
			if (dataByLinkKeywordID != null)
			{
				Singleton<UIManager>.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay, delegate(LoadPanel loadPanel)
				{
					loadPanel.Init(delegate
					{
						Singleton<UIManager>.Instance().ShowPanel<TutorialDicPanel>(FilePath.tutorialDicPanel, UI_Layer.System, delegate(TutorialDicPanel panel)
						{
							panel.Init(dataByLinkKeywordID);
							panel.InvokeSelect();
						});
					}, 0.2f, 0.2f, 0.01f, 0f);
				});
			}
		}
	}

	/// <summary>
	/// Every instance hears every card's init, but only the owner's Update counts time; a new
	/// listed card restarts the count.
	/// </summary>
	private void OnKeyWordInit(DataKeyWord data)
	{
		if (data != null && hoverIntoTutorialList.Contains(data.ID))
		{
			isHover = true;
			time = 0f;
		}
	}

	private void OnEnable()
	{
		saveData = Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData();
		if (!(saveData == null) && saveData.totalLV < 15 && !Define.mobile && cur == null)
		{
			cur = this;
		}
	}

	/// <summary>
	/// Giving up ownership clears the shared state so the next instance enabled can claim it.
	/// </summary>
	private void OnDisable()
	{
		if (cur == this)
		{
			cur = null;
			showed = false;
			curDataKeyWord = null;
			target = null;
		}
		isHover = false;
	}

	/// <summary>
	/// Counts while isHover is set and shows the hint once at time &gt;= limit, e.g. after five
	/// seconds of frames; isHover then stays off until another listed card is created.
	/// </summary>
	private void Update()
	{
		if (!(cur != this) && isHover && base.gameObject.activeSelf && !Define.mobile)
		{
			time += Time.deltaTime;
			if (!(time < limit))
			{
				ShowInfo();
				isHover = false;
			}
		}
	}

	/// <summary>
	/// The first call creates the hint object under this transform and subscribes OnPerformed to
	/// its KeySigner's action; OnDestroy takes that subscription off.
	/// </summary>
	private void ShowInfo()
	{
		if (hoverInfoObj == null)
		{
			hoverInfoObj = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.KeyWordHoverIntoTutorial, base.transform);
			hoverInToTutorialText = hoverInfoObj.GetComponentInChildren<TextMeshProUGUI>();
			buttonExtension = hoverInfoObj.GetComponent<ButtonExtension>();
			KeySigner component = hoverInfoObj.GetComponent<KeySigner>();
			component.hover = true;
			// A full timeCount with hover set makes the KeySigner show its key icon on its next
			// LateUpdate, without waiting.
			component.timeCount = component.timeLimit;
			inputActionReference = component.inputActionReference;
			inputActionReference.action.performed += OnPerformed;
			target = buttonExtension;
		}
		target = buttonExtension;
		hoverInfoObj.transform.SetAsLastSibling();
		hoverInfoObj.SetActive(value: true);
		showed = true;
		string text = null;
		// Child cards are read in hierarchy order, so curDataKeyWord ends as the last listed one
		// found.
		KeyWord[] componentsInChildren = GetComponentsInChildren<KeyWord>();
		foreach (KeyWord keyWord in componentsInChildren)
		{
			if (hoverIntoTutorialList.Contains(keyWord.keyWord.ID))
			{
				curDataKeyWord = keyWord.keyWord;
				if (text == null)
				{
					// Appending to null yields just the name, so the first name has no leading
					// slash.
					text += KeyWord.GetDataName(keyWord.keyWord);
				}
				else
				{
					text = text + "/" + KeyWord.GetDataName(keyWord.keyWord);
				}
			}
		}
		// With no listed card among the children the hint is hidden again; showed stays set.
		if (text == null)
		{
			hoverInfoObj.gameObject.SetActive(value: false);
			return;
		}
		// The found names fill the translated template's first placeholder.
		hoverInToTutorialText.text = string.Format(LeanLocalization.GetTranslationText("Tutorial/KeyWordHoverTutorial", null, dontLocalizeEditor: true), text);
		ItemTipsPanel panel = Singleton<UIManager>.Instance().GetPanel<ItemTipsPanel>(FilePath.itemTipsPanel);
		if (panel != null && panel.gameObject.activeSelf)
		{
			panel.OnShow();
		}
	}
}
