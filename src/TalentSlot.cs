/*
 * Draws one talent icon. It picks the sprites and colours by talent Type, shows a lock badge with
 * the unlock level, and, when hover is on, opens a tooltip with the translated name and
 * description. The static FormatDescription methods fill description placeholders from the
 * talent's Args, and the other slot classes also use them.
 */
using Lean.Localization;
using Mods;
using System;
using System.Collections;
using Tool.Database;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utils;

public class TalentSlot : MonoBehaviour
{
    public DataTalent dataTalent;
    public ButtonExtension buttonExtension;
    public TextMeshProUGUI unlockLVText;
    public GameObject unlockObj;
    public GameObject selectedObj;

    public Sprite unlockAndEmpty;
    public Image underImage;
    public Image baseImage;
    private string translatedName;
    private string translatedDes;

    public TextMeshProUGUI talentTitle;
    public TextMeshProUGUI talentDes;
    public Sprite talentSprite;
    public Sprite randomSprite;

    public Color talentTitleColor;
    public Color talentDesColor;
    public Color randomTitleColor;
    public Color randomDesColor;

    public SpriteState talentSpriteState;
    public SpriteState randomSpriteState;

    public int unlockLimit;

    /// <summary>
    /// Hover handlers are registered only here, so canhover must be set before Awake, for example
    /// on the prefab. Changing it later has no effect.
    /// </summary>
    private void Awake()
    {
        if (buttonExtension == null)
            buttonExtension = GetComponent<ButtonExtension>();

        if (canhover)
        {
            buttonExtension.AddPointEnter(OnPointEnter);
            buttonExtension.AddPointExit(OnPointExit);
        }
    }

    /// <summary>
    /// Type 1 gets the random styling and Type 2 gets the talent styling. Any other Type keeps
    /// whatever styling the slot had before. The lock badge is hidden first and shown again only
    /// for a locked talent.
    /// </summary>
    public void RefreshInfo(DataTalent dataTalent, bool unlock)
    {
        this.dataTalent = dataTalent;
        unlockObj.SetActive(false);
        if (dataTalent != null)
        {
            if (dataTalent.Type == 1)
            {
                buttonExtension.spriteState = randomSpriteState;
                underImage.sprite = randomSprite;
                talentTitle.color = randomTitleColor;
                talentDes.color = randomDesColor;
            }
            else if (dataTalent.Type == 2)
            {
                buttonExtension.spriteState = talentSpriteState;
                underImage.sprite = talentSprite;
                talentTitle.color = talentTitleColor;
                talentDes.color = talentDesColor;
            }

            if (!unlock)
            {
                unlockObj.SetActive(true);
                unlockLVText.text = "LV:" + dataTalent.UnlockLV;
            }
            baseImage.sprite = ModUtils.LoadSprite(dataTalent.modID, dataTalent.Image, FilePath.iconTalent);
        }
        else
        {
            buttonExtension.spriteState = randomSpriteState;
            underImage.sprite = randomSprite;
            talentTitle.color = randomTitleColor;
            talentDes.color = randomDesColor;
            baseImage.sprite = unlockAndEmpty;
        }
    }

    /// <summary>
    /// Shows a lock badge for a level limit with the empty sprite, and leaves dataTalent unchanged.
    /// </summary>
    public void SetUnlockLVDes(int limit)
    {
        unlockObj.SetActive(true);
        unlockLVText.text = "LV:" + limit;
        baseImage.sprite = unlockAndEmpty;
    }

    /// <summary>
    /// Name and description are translated again on each hover, so they follow the current
    /// language.
    /// </summary>
    private void OnPointEnter()
    {
        translatedName = LeanLocalization.GetTranslationText(dataTalent.Name);
        translatedDes = FormatDescription(LeanLocalization.GetTranslationText(dataTalent.Des), dataTalent);

        Singleton<UIManager>.Instance().ShowPanel<ItemTipsPanel>(FilePath.itemTipsPanel, UI_Layer.System, (panel) =>
        {
            panel.CreateTip(true, translatedName, translatedDes, ShowDir.up);
            panel.SetPos(transform.position, this.GetComponent<RectTransform>());
        });
    }

    private void OnPointExit()
    {
        Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
    }

    /// <summary>
    /// 格式化描述
    /// </summary>
    public static string FormatDescription(string text, DataTalent dataTalent)
    {
        // Copies Args into an object[] so string.Format gets each value as its own argument.
        // Example: Args {10, 5} with "Deal {0} x{1}" gives "Deal 10 x5". Literal backslash-n pairs
        // then become line breaks.
        var args = (object[])ArrayList.Adapter(dataTalent.Args).ToArray(typeof(object));
        try
        {
            return string.Format(text, args).Replace("\\n", "\n");
        }
        catch (Exception)
        {
            // string.Format throws when the text refers to an index beyond Args, for example {2}
            // with two values. The talent ID is logged and the exception is rethrown.
            DebugLog.LogError(dataTalent.ID);
            throw;
        }
    }

    /// <summary>
    /// Same as the string overload, but reads the text already in the TextMeshPro component.
    /// </summary>
    public static string FormatDescription(TextMeshProUGUI text, DataTalent dataTalent)
    {
        var args = (object[])ArrayList.Adapter(dataTalent.Args).ToArray(typeof(object));
        try
        {
            return string.Format(text.text, args).Replace("\\n", "\n");
        }
        catch (Exception)
        {
            DebugLog.LogError(dataTalent.ID);
            throw;
        }
    }

    public bool canhover = true;
}
