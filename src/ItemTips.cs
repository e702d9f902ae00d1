/*
 * Builds the content of one hover tooltip for ship units, treasures, talents, battle events,
 * achievements or plain text. Limit must run first: it parks the tip, sets its pivot and layout
 * alignment for the show direction, and works out an offset. A Refresh variant then fills the
 * name, rarity and tag texts, adds description blocks under baseTran, slot icons under slotContent
 * and keyword entries under keyWordTransformFather. The keyword container is placed first among
 * its siblings for left-facing tips and last otherwise. Unit references found in a description ask
 * the parent ItemTipsPanel for extra tips.
 */
using Lean.Localization;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using Tool.Database;
using UnityEngine;
using UnityEngine.UI;
using Utils;
public class ItemTips : BasePanel, IHideIgnore
{

    public HorizontalLayoutGroup horizontal;
    public RectTransform hoverRect;
    public TextMeshProUGUI nameText;
    public TextMeshProUGUI equiptLimit;
    public Transform frame;
    public LeanLocalizedTextMeshProUGUI nameTextLean;
    public Transform keyWordTransformFather;
    public Transform loadLimitBase;
    public Transform slotBase;
    public Transform slotContent;
    public Image image;
    public Transform baseTran;
    public TextMeshProUGUI rareText;
    public TextMeshProUGUI tagText;
    private TextMeshProUGUI skillDes;
    private RectTransform rect;
    /// <summary>
    /// Local position the tip is moved to by Limit, 2000 units along x, before its content is
    /// filled.
    /// </summary>
    Vector3 _2000 = new Vector3(2000,0,0);
    /// <summary>
    /// Set by Limit to half the size difference between this tip and hoverRect on the axis across
    /// the show direction. For example, a tip 300 high and a hoverRect 100 high shown left gives
    /// (0, 100, 0).
    /// </summary>
    public Vector3 offset;
    /// <summary>
    /// Caches the RectTransform that Limit and SetLayOutDir read. If nameText is not assigned, it
    /// is looked up through GetController with the key "NameText".
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        rect = GetComponent<RectTransform>();
        if (nameText == null)
        {
            nameText = GetController<TextMeshProUGUI>("NameText");
        }
    }
    /// <summary>
    /// Reads rect.sizeDelta when called, so the offset reflects the sizes at that moment. A
    /// direction not listed in the switch leaves offset as it was.
    /// </summary>
    public void Limit(ShowDir showDir)
    {
        transform.localPosition = _2000;
        SetLayOutDir(showDir);
        switch (showDir)
        {
            case ShowDir.left:
            case ShowDir.right:
                offset = new Vector3(0, (rect.sizeDelta.y - hoverRect.sizeDelta.y) / 2,0);
                break;
            case ShowDir.up:
            case ShowDir.down:

                offset = new Vector3((rect.sizeDelta.x - hoverRect.sizeDelta.x) / 2, 0,0);
                break;
        }
    }
    /// <summary>
    /// Uses the HorizontalLayoutGroup on this object, looked up on each call rather than taken from
    /// the horizontal field. A pivot of (1, 0.5) for left keeps the right edge at the tip's
    /// position, so the tip extends leftward. The other directions pin the left edge.
    /// </summary>
    void SetLayOutDir(ShowDir showDir)
    {
        HorizontalLayoutGroup imageNameSeting = GetComponent<HorizontalLayoutGroup>();
        switch (showDir)
        {
            case ShowDir.left:
                rect.pivot = new Vector2(1f, 0.5f);
                imageNameSeting.childAlignment = TextAnchor.LowerRight;
                break;
            case ShowDir.right:
            case ShowDir.up:
                rect.pivot = new Vector2(0f, 0.5f);
                imageNameSeting.childAlignment = TextAnchor.LowerCenter;
                break;
            case ShowDir.down:
                rect.pivot = new Vector2(0f, 0.5f);
                imageNameSeting.childAlignment = TextAnchor.UpperCenter;
                break;
        }
    }
    /// <summary>
    /// Dispatches on itemType and casts with as. Item types other than ShipUnit and Treasure change
    /// nothing.
    /// </summary>
    public void Refresh(Item item,ShowDir showDir, bool keyWord = true)
    {
        switch (item.itemType)
        {
            case ItemType.ShipUnit:
                Refresh((item as ItemUnit).unitData, showDir, keyWord);
                break;
            case ItemType.Treasure:
                Refresh((item as ItemTreasure).dataTreasure, showDir, keyWord);
                break;
        }
    }
    /// <summary>
    /// Keyword-only tip. Keyword entries are built from the given text. In a horizontal layout,
    /// first sibling is leftmost, so a left-facing tip puts the keyword column on its left. The
    /// hover rect is hidden.
    /// </summary>
    public void Refresh(TextMeshProUGUI textMeshProUGUI,ShowDir showDir)
    {
        KeyWord.CreateKeyWordWithOutReplace(textMeshProUGUI, keyWordTransformFather.gameObject);
        if (showDir == ShowDir.left)
        {
            keyWordTransformFather.SetAsFirstSibling();
        }
        else
        {
            keyWordTransformFather.SetAsLastSibling();
        }
        hoverRect.gameObject.SetActive(false);
    }
    public void Refresh(string text, ShowDir showDir)
    {
        KeyWord.CreateKeyWordWithOutReplace(text, keyWordTransformFather.gameObject);
        if (showDir == ShowDir.left)
        {
            keyWordTransformFather.SetAsFirstSibling();
        }
        else
        {
            keyWordTransformFather.SetAsLastSibling();
        }
        hoverRect.gameObject.SetActive(false);
    }
    /// <summary>
    /// Same layout as the text variants, but the keyword entries come from ready-made DataKeyWord
    /// records. An empty params array is passed through as is.
    /// </summary>
    public void RefreshKeyWord(ShowDir showDir,params DataKeyWord[] datas)
    {
        KeyWord.CreateKeyWordWithData(keyWordTransformFather.gameObject, datas);
        if (showDir == ShowDir.left)
        {
            keyWordTransformFather.SetAsFirstSibling();
        }
        else
        {
            keyWordTransformFather.SetAsLastSibling();
        }
        hoverRect.gameObject.SetActive(false);
    }
    /// <summary>
    /// Runtime unit version. The equip limit and slot rares come from the UnitData rather than its
    /// static data. Refit lines are added to baseTran before the description, so they come earlier
    /// in its child order. The description is formatted first and its numbers are recoloured
    /// afterwards, so the recolouring sees the final numbers. The frame is moved to last sibling at
    /// the end.
    /// </summary>
    public void Refresh(UnitData unitData, ShowDir showDir, bool keyWord)
    {
        DataShipUnit dataShipUnit = unitData.GetData();
        int loadLimit = unitData.GetEquiptLimit();
        SetUnitInfo(dataShipUnit, loadLimit);
        CreateTipsSlots(unitData);
        List<string> baseStrings = UnitData.GetRefitStrings(unitData);
        foreach (var b in baseStrings)
        {
            AddSkillDes(b, RareColor.refitUnitColor, baseTran);
        }
        skillDes = AddBaseDes(dataShipUnit.Description.GetTranslationText(), baseTran);
        skillDes.text = UnitData.FormatDescription(skillDes, dataShipUnit);
        skillDes.text = RareColor.ReplayceNumColor(skillDes.text, RareColor.treasureNumColor);
        SetUnitKeyword(keyWord, showDir);
        frame.SetAsLastSibling();
    }
    /// <summary>
    /// Static-data version of the unit tip. It takes EquiptLimit and PowerSlot straight from
    /// DataShipUnit and adds no refit lines.
    /// </summary>
    public void Refresh(DataShipUnit dataShipUnit, ShowDir showDir, bool keyWord)
    {
        int loadLimit = dataShipUnit.EquiptLimit;
        SetUnitInfo(dataShipUnit, loadLimit);
       
        CreateTipsSlots(dataShipUnit);
       

        skillDes = AddBaseDes(dataShipUnit.Description.GetTranslationText(), baseTran);
        skillDes.text =  UnitData.FormatDescription(skillDes, dataShipUnit);
        skillDes.text = RareColor.ReplayceNumColor(skillDes.text, RareColor.treasureNumColor);
        SetUnitKeyword(keyWord, showDir);
        frame.SetAsLastSibling();
    }
    /// <summary>
    /// Turns the load-limit and slot rows back on, because the treasure tip hides them. A limit of
    /// 0 or less is green and above 1 is red. Exactly 1 leaves equiptLimit's text as it was. A rare
    /// outside 0 to 2 keeps the previous rareText but still gets a colour. A type other than 1 or 2
    /// keeps the previous tag.
    /// </summary>
    void SetUnitInfo(DataShipUnit dataShipUnit,int loadLimit)
    {
        loadLimitBase.gameObject.SetActive(true);
        slotBase.gameObject.SetActive(true);

        if (loadLimit <= 0)
        {
            equiptLimit.text = RareColor.GetColorForm(RareColor.eventGoodGreen, loadLimit.ToString());
        }
        else if (loadLimit > 1)
        {
            equiptLimit.text = RareColor.GetColorForm(RareColor.eventBadRed, loadLimit.ToString());
        }

        if (dataShipUnit.Rare == 0)
        {
            rareText.text = "Tips/White".GetTranslationText();
        }
        else if (dataShipUnit.Rare == 1)
        {
            rareText.text = "Tips/Blue".GetTranslationText();
        }
        else if (dataShipUnit.Rare == 2)
        {
            rareText.text = "Tips/Purple".GetTranslationText();
        }
        rareText.color = RareColor.GetColorByRare(dataShipUnit.Rare);
        nameText.color= RareColor.GetColorByRare(dataShipUnit.Rare);

        if (dataShipUnit.Type == 1)
        {
            tagText.text = "Tips/Cannon".GetTranslationText();
            tagText.color = RareColor.cannonColor;

        }
        else if (dataShipUnit.Type == 2)
        {
            tagText.text = "Tips/Support".GetTranslationText();
            tagText.color = RareColor.supportColor;
        }
        // Enabling the Lean component lets it supply nameText's text from the translation key.
        nameTextLean.enabled = true;
        nameTextLean.TranslationName = dataShipUnit.Name;
    }
    /// <summary>
    /// With keyWord false, null is passed as the keyword parent. The loop calls ReplaceUnitInfo
    /// until it returns null, so it relies on repeated calls eventually returning null. Each
    /// returned unit gets its own tip from the parent ItemTipsPanel, and that component must exist
    /// on the parent. This tip is then moved back to last sibling. Unlike the treasure and talent
    /// paths, it does not check showKeyWord.
    /// </summary>
    void SetUnitKeyword(bool keyWord, ShowDir showDir)
    {
        if (keyWord)
        {
            KeyWord.CreateKeyWord(skillDes, keyWordTransformFather.gameObject);
        }
        else
        {
            KeyWord.CreateKeyWord(skillDes, null);
        }

        DataShipUnit dataUnit = KeyWord.ReplaceUnitInfo(skillDes);
        while (dataUnit != null)
        {
            var itemTipsPanel = transform.parent.GetComponent<ItemTipsPanel>();
            itemTipsPanel.CreateTip(dataUnit, showDir, itemTipsPanel.target);
            transform.SetAsLastSibling();
            dataUnit = KeyWord.ReplaceUnitInfo(skillDes);
        }
        if (showDir == ShowDir.left)
        {
            keyWordTransformFather.SetAsFirstSibling();
            return;
        }
        keyWordTransformFather.SetAsLastSibling();
    }
    /// <summary>
    /// GetComponentInChildren also checks the object itself, so this colours the returned text or
    /// the first text found beneath it.
    /// </summary>
    public static TextMeshProUGUI AddSkillDes(string textMap, Color color, Transform baseTransform)
    {
        TextMeshProUGUI textMesh = AddSkillDes(textMap, baseTransform);
        textMesh.GetComponentInChildren<TextMeshProUGUI>().color = color;
        return textMesh;
    }
    /// <summary>
    /// Loads the skillDes prefab and reparents the text's parent under baseTransform. SetParent
    /// without false keeps world values, so local position and scale are reset afterwards to sit
    /// cleanly under a scaled parent. The text must have a parent transform.
    /// </summary>
    public static TextMeshProUGUI AddSkillDes(string textMap,Transform baseTransform)
    {
        Transform gameObject = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.skillDes).transform;
        TextMeshProUGUI textMesh = gameObject.GetComponentInChildren<TextMeshProUGUI>();
        textMesh.text= textMap;
        textMesh.transform.parent.SetParent(baseTransform);
        textMesh.transform.parent.localPosition = Vector3.zero;
        textMesh.transform.parent.localScale = Vector3.one;
        return textMesh;
    }
    /// <summary>
    /// Same reparent-and-reset pattern as AddSkillDes with the baseDes prefab, setting the text
    /// last. The next three helpers differ only in the prefab path.
    /// </summary>
    public static TextMeshProUGUI AddBaseDes(string des, Transform baseTransform)
    {
        TextMeshProUGUI textMeshPro = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.baseDes).GetComponentInChildren<TextMeshProUGUI>();
        textMeshPro.transform.parent.SetParent(baseTransform.transform);
        textMeshPro.transform.parent.localPosition = Vector3.zero;
        textMeshPro.transform.parent.localScale = Vector3.one;
        textMeshPro.text = des;
        return textMeshPro;
    }
    public static TextMeshProUGUI AddBaseDesNoBackground(string des, Transform baseTransform)
    {
        TextMeshProUGUI textMeshPro = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.baseDesNoBackground).GetComponentInChildren<TextMeshProUGUI>();
        textMeshPro.transform.parent.SetParent(baseTransform.transform);
        textMeshPro.transform.parent.localPosition = Vector3.zero;
        textMeshPro.transform.parent.localScale = Vector3.one;
        textMeshPro.text = des;
        return textMeshPro;
    }
    public static TextMeshProUGUI AddBaseDesTreasure(string des, Transform baseTransform)
    {
        TextMeshProUGUI textMeshPro = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.baseDesNoTreasure).GetComponentInChildren<TextMeshProUGUI>();
        textMeshPro.transform.parent.SetParent(baseTransform.transform);
        textMeshPro.transform.parent.localPosition = Vector3.zero;
        textMeshPro.transform.parent.localScale = Vector3.one;
        textMeshPro.text = des;
        return textMeshPro;
    }
    public static TextMeshProUGUI AddBaseDesNoBackgroundTalent(string des, Transform baseTransform)
    {
        TextMeshProUGUI textMeshPro = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.baseDesNoBackgroundTalent).GetComponentInChildren<TextMeshProUGUI>();
        textMeshPro.transform.parent.SetParent(baseTransform.transform);
        textMeshPro.transform.parent.localPosition = Vector3.zero;
        textMeshPro.transform.parent.localScale = Vector3.one;
        textMeshPro.text = des;
        return textMeshPro;
    }
    /// <summary>
    /// maxValue is set before value because a Unity Slider clamps value to its range. For cur 7 and
    /// max 10, the bar reads 7 of 10 and the label "7/10".
    /// </summary>
    public static Slider AddSlider(int cur,int max, Transform baseTransform)
    {
        Slider slider = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.processSlider).GetComponent<Slider>();
        slider.transform.SetParent(baseTransform.transform);
        slider.transform.localPosition = Vector3.zero;
        slider.transform.localScale = Vector3.one;
        slider.maxValue = max;
        slider.value = cur;
        slider.GetComponentInChildren<TextMeshProUGUI>().text = cur.ToString()+"/"+max.ToString();
        return slider;
    }
    private void CreateTipsSlots(UnitData unitData)
    {
        List<int> unitSlotRares = UnitData.GetSlotsRares(unitData);
        CreateTipsSlots(unitSlotRares);
    }
    private void CreateTipsSlots(DataShipUnit dataShipUnit)
    {
        // Copies the static PowerSlot rares into a list so both sources share one slot builder.
        List<int> unitSlotRares = dataShipUnit.PowerSlot.ToList();
        CreateTipsSlots(unitSlotRares);
    }

    /// <summary>
    /// Adds one slot icon per rare entry, coloured by GetUnloadSlotColorByRare, so an empty list
    /// adds none. The local transform and image variables shadow the component's own transform and
    /// the image field inside this loop. SetParent with false keeps the prefab's local layout
    /// values.
    /// </summary>
    private void CreateTipsSlots(List<int> rares)
    {
        for (int i = 0; i < rares.Count; i++)
        {
            Transform transform = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.tipsSlot).transform;
            transform.SetParent(slotContent, false);
            transform.localScale = Vector3.one;
            Image image = transform.GetComponent<Image>();
            image.color = RareColor.GetUnloadSlotColorByRare(rares[i]);
        }
    }


    #region Treasure TIps
    /// <summary>
    /// Hides the load-limit and slot rows, which only unit tips use. The rarity mapping matches
    /// SetUnitInfo.
    /// </summary>
    public void Refresh(DataTreasure dataTreasure,ShowDir showDir, bool keyWord )
    {
        loadLimitBase.gameObject.SetActive(false);
        slotBase.gameObject.SetActive(false);

        if (dataTreasure.Rare == 0)
        {
            rareText.text = "Tips/White".GetTranslationText();
        }
        else if (dataTreasure.Rare == 1)
        {
            rareText.text = "Tips/Blue".GetTranslationText();
        }
        else if (dataTreasure.Rare == 2)
        {
            rareText.text = "Tips/Purple".GetTranslationText();
        }

        rareText.color = RareColor.GetColorByRare(dataTreasure.Rare);
        nameText.color = RareColor.GetColorByRare(dataTreasure.Rare);
        nameTextLean.enabled = true;
        nameTextLean.TranslationName = dataTreasure.Name;
        tagText.text = "Tips/Treasure".GetTranslationText();

        skillDes = AddBaseDesTreasure(dataTreasure.Description.GetTranslationText(), baseTran);
        skillDes.text =  ItemTreasure.FormatDescription(skillDes, dataTreasure);
        skillDes.text = RareColor.ReplayceNumColor(skillDes.text, RareColor.treasureNumColor);
        if (keyWord)
        {
            KeyWord.CreateKeyWord(skillDes, keyWordTransformFather.gameObject);
        }
        else
        {
            KeyWord.CreateKeyWord(skillDes, null);
        }
        // Only the first unit reference gets an extra tip, and only when showKeyWord is on in the
        // system settings.
        DataShipUnit dataUnit = KeyWord.ReplaceUnitInfo(skillDes);
        if (dataUnit != null&&Define.systemValue.showKeyWord)
        {
            var itemTipsPanel = transform.parent.GetComponent<ItemTipsPanel>();
            itemTipsPanel.CreateTip(dataUnit, showDir, itemTipsPanel.target);
        }
        if (showDir == ShowDir.left)
        {
            keyWordTransformFather.SetAsFirstSibling();
        }
        else
        {
            keyWordTransformFather.SetAsLastSibling();
        }
        // Talent references are replaced after the keyword container is ordered and before the
        // frame goes to last sibling.
        KeyWord.ReplaceTalentInfo(skillDes);
        frame.SetAsLastSibling();
    }
    /// <summary>
    /// The name is given as a translation key for the Lean component, and the description is
    /// translated here.
    /// </summary>
    public void Refresh(string tipName, string tipDes)
    {
        nameTextLean.enabled = true;
        nameTextLean.TranslationName = tipName;
        AddBaseDesNoBackground(tipDes.GetTranslationText(), baseTran);
    }
    /// <summary>
    /// Lean is disabled so the localized component is off and the raw name written to nameText
    /// stands. The description is used as given, without translation.
    /// </summary>
    public void Refresh(bool tranlated, string tipName, string tipDes)
    {
        nameTextLean.enabled = false;
        nameText.text = tipName;
        AddBaseDesNoBackground(tipDes, baseTran);
    }

    #endregion
    #region Talent Tips
    /// <summary>
    /// The text colour is applied before formatting. extraDes is appended after ReplaceUnitInfo has
    /// run, so keyword creation and unit scanning never see it. An empty or null extraDes adds
    /// nothing. Two newlines leave a blank line before it.
    /// </summary>
    public void RefreshTalent(DataTalent dataTalent, Color textColor, ShowDir showDir, bool keyWord,string extraDes)
    {
        nameTextLean.enabled = false;
        nameText.text = dataTalent.Name.GetTranslationText();
        skillDes = AddBaseDesNoBackgroundTalent(dataTalent.Des.GetTranslationText(), baseTran);
        skillDes.color = textColor;
        skillDes.text =  TalentSlot.FormatDescription(skillDes, dataTalent);
        skillDes.text = RareColor.ReplayceNumColor(skillDes.text, RareColor.treasureNumColor);
        if (keyWord)
        {
            KeyWord.CreateKeyWord(skillDes, keyWordTransformFather.gameObject);
        }
        else
        {
            KeyWord.CreateKeyWord(skillDes, null);
        }
        DataShipUnit dataUnit = KeyWord.ReplaceUnitInfo(skillDes);
        if (!string.IsNullOrEmpty(extraDes))
        {
            skillDes.text+= "\n\n"+extraDes;
        }
        if (dataUnit != null&&Define.systemValue.showKeyWord)
        {
            var itemTipsPanel = transform.parent.GetComponent<ItemTipsPanel>();
            itemTipsPanel.CreateTip(dataUnit, showDir, itemTipsPanel.target);
        }
        if (showDir == ShowDir.left)
        {
            keyWordTransformFather.SetAsFirstSibling();
        }
        else
        {
            keyWordTransformFather.SetAsLastSibling();
        }
    }
    #endregion
    #region Event Tips
    /// <summary>
    /// The effect text is formatted from its string rather than from the text component. It shares
    /// SetUnitKeyword with unit tips, so every unit reference spawns a tip.
    /// </summary>
    public void RefreshBattleEvent(DataBattleEvent dataBattleEvent ,ShowDir showDir, bool keyWord)
    {
        nameTextLean.enabled = false;
        nameText.text = dataBattleEvent.Name.GetTranslationText();
        skillDes = AddBaseDesNoBackgroundTalent(dataBattleEvent.Effect.GetTranslationText(), baseTran);
        skillDes.text = BattleEventPanel.FormatDescription(skillDes.text,dataBattleEvent);
        skillDes.text = RareColor.ReplayceNumColor(skillDes.text, RareColor.treasureNumColor);

        SetUnitKeyword(keyWord, showDir);
    }
    #endregion
    #region Achievement Counter
    /// <summary>
    /// The description only has its numbers recoloured and is not scanned for keywords. With the
    /// default max of 0 no progress slider is added. Otherwise cur and max go to AddSlider.
    /// </summary>
    public void RefreshAchievement(AchievementData achievementData, ShowDir showDir, int cur = 0,int max = 0)
    {
        nameTextLean.enabled = false;
        nameText.text = achievementData.GetName();
        skillDes = AddBaseDesNoBackgroundTalent(achievementData.GetDes(), baseTran);
        
        skillDes.text = RareColor.ReplayceNumColor(skillDes.text, RareColor.treasureNumColor);
        if (max != 0)
        {
            AddSlider(cur, max, baseTran);
        }
    }
    #endregion
}
