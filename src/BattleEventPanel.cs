/*
 * Drives one battle event card: Init fills the name, description, icon and effect text from the
 * event's data, shows the card and returns how long the caller should wait for its show animation.
 * Pointer enter and exit, registered in Awake, open and close a shared tooltip panel and the
 * event's range highlight. SetNormal, SetSucc and SetFail switch the outcome markers. InitAni
 * followed by MoveAni animates the selection frame from the card centre to its slot. Durations are
 * multiplied by the system animation speed and animator speed is divided by it.
 */
using System;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using System.Linq;
using Tool.Database;

public class BattleEventPanel : BasePanel
{
    public SelectableExtension selectableExtension;
    public TextMeshProUGUI eventName;
    public TextMeshProUGUI eventDes;
    public TextMeshProUGUI eventEffect;

    public TextMeshProUGUI eventExtraInfo;
    /// <summary>
    /// eventEffectString ends up as the fully processed text shown on the card, while rawDes keeps
    /// the formatted text from before keyword and unit replacement; the tooltip uses rawDes.
    /// </summary>
    private string eventEffectString;
    private string rawDes;
    public Image icon;
    public Transform selectFrame;
    public Transform posTarget;
    DataBattleEvent dataBattleEvent;
    DataShipUnit dataShipUnit;
    public Transform info;
    BattleEventSkill battleEventSkill;

    UIAAHideController hideController;

    public int eventID;

    /// <summary>
    /// Holds the eventID of the previous Init; starting at -1 makes the first Init take the
    /// full-length branch unless it is passed -1.
    /// </summary>
    private int lastEventPanelID = -1;

    public TextMeshProUGUI firstEventName;
    public GameObject succ;
    public GameObject fail;

    public Animator animator;

    public Transform desOff;

    protected override void Awake()
    {
        base.Awake();
        selectableExtension.AddPointEnter(OnPointEnter);
        selectableExtension.AddPointExit(OnPointExit);
        hideController = gameObject.GetComponent<UIAAHideController>();

        // Speed is the inverse of aniSpeed, so a setting of 2 plays clips at half speed, in step
        // with tween durations that are multiplied by aniSpeed.
        animator.speed = 1 / Define.systemValue.aniSpeed;
    }

    /// <summary>
    /// Returns the wait time: 0 for a null skill, which only hides the card; 0.75 × aniSpeed when
    /// the same eventID is shown twice in a row; otherwise 3 × aniSpeed, e.g. 3 seconds at aniSpeed
    /// 1.
    /// </summary>
    public float Init(int eventID, BattleEventSkill battleEventSkill)
    {
        this.eventID = eventID;
        this.battleEventSkill = battleEventSkill;
        // Reset on every Init so extra text from an earlier event is not carried over; RefreshInfo
        // turns it back on.
        eventExtraInfo.gameObject.SetActive(false);
        if (battleEventSkill == null)
        {
            Hide();
            return 0;
        }
        dataBattleEvent = battleEventSkill.dataBattleEvent;
        eventName.text = Lean.Localization.LeanLocalization.GetTranslationText(dataBattleEvent.Name);
        firstEventName.text = eventName.text;
        eventDes.text = Lean.Localization.LeanLocalization.GetTranslationText(dataBattleEvent.Des);
        icon.sprite = Mods.ModUtils.LoadSprite(dataBattleEvent.modID, dataBattleEvent.Sprite, FilePath.iconBattleEvent);
        eventEffectString = FormatDescription(Lean.Localization.LeanLocalization.GetTranslationText(dataBattleEvent.Effect), dataBattleEvent);
        rawDes = eventEffectString;
        // Clears the static keyword list before replacement, so only keywords from this text are
        // held afterwards.
        KeyWord.dataKeyWords.Clear();
        eventEffectString = KeyWord.ReplaceKeyWord(eventEffectString);
        // Rewrites the text through ref and returns the ship unit it refers to, which may be null;
        // hovering shows that unit's tip only when it is present.
        dataShipUnit = KeyWord.ReplaceUnitInfo(ref eventEffectString);
        eventEffect.text = eventEffectString;
        // The description and its companion object stay hidden until the pointer enters.
        eventDes.gameObject.SetActive(false);
        desOff.gameObject.SetActive(false);
        Show();
        SetNormal();
        Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "BattleEvent");
        if (lastEventPanelID == eventID)
        {
            selectFrame.transform.position = posTarget.position;
            selectFrame.transform.localScale = Vector3.zero;
            // Stops any running frame tween, such as one from MoveAni, so it does not fight the
            // scale-up from zero.
            selectFrame.transform.DOKill(false);
            selectFrame.transform.DOScale(Vector3.one, 0.5f * Define.systemValue.aniSpeed);
            animator.speed = 1 / Define.systemValue.aniSpeed;
            // Starting at normalized time 0.76 skips most of the show clip for a repeated event.
            animator.Play("animation_battleEventShowAni", 0, 0.76f);
            lastEventPanelID = eventID;
            return 0.75f * Define.systemValue.aniSpeed;
        }
        else
        {
            lastEventPanelID = eventID;
            animator.speed = 1 / Define.systemValue.aniSpeed;
            return 3 * Define.systemValue.aniSpeed;
        }
    }

    public void RefreshInfo(string text)
    {
        if (!eventExtraInfo.gameObject.activeSelf)
        {
            eventExtraInfo.gameObject.SetActive(true);
        }
        eventExtraInfo.text = text;
    }

    /// <summary>
    /// Each element of Args becomes its own format argument, e.g. "Deal {0}" with Args [5] gives
    /// "Deal 5"; literal "\n" sequences are turned into newlines. A format error logs the event ID
    /// and is rethrown.
    /// </summary>
    public static string FormatDescription(string des,DataBattleEvent dataBattleEvent)
    {
        object[] args = (object[])System.Collections.ArrayList.Adapter(dataBattleEvent.Args).ToArray(typeof(object));
        try
        {
            return string.Format(des, args).Replace("\\n", "\n");
        }
        catch (Exception)
        {
            DebugLog.LogError(dataBattleEvent.ID);
            throw;
        }
        
    }

    private void OnPointEnter()
    {
        // With keywords switched off, hovering does nothing, and the description also stays
        // hidden.
        if (!Define.systemValue.showKeyWord)
        {
            return;
        }
        // The tip content is built in the callback once the panel is available: unit tip first,
        // then the raw effect text, positioned beside info.
        Singleton<UIManager>.Instance().ShowPanel<ItemTipsPanel>(FilePath.itemTipsPanel, UI_Layer.System, (ItemTipsPanel panel) =>
        {
            if (dataShipUnit != null)
            {
                panel.CreateTip(dataShipUnit, ShowDir.right, info);
            }
            panel.CreateTip(rawDes, ShowDir.right, info);
            panel.SetPos(info.position, info.GetComponent<RectTransform>(), 2);
            if (battleEventSkill != null)
            {
                Singleton<RangeEffectManager>.Instance().SetRangeEffect(battleEventSkill);
            }
            return;
        });
        eventDes.gameObject.SetActive(true);
        desOff.gameObject.SetActive(true);
    }

    /// <summary>
    /// Also run from Hide, so a card hidden while hovered does not leave the tooltip or range
    /// effect on screen.
    /// </summary>
    private void OnPointExit()
    {
        Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
        Singleton<RangeEffectManager>.Instance().ClearRangeEffect();
        eventDes.gameObject.SetActive(false);
        desOff.gameObject.SetActive(false);
    }

    public override void Hide()
    {
        base.Hide();
        OnPointExit();
    }

    public void SetNormal()
    {
        succ.SetActive(false);
        fail.SetActive(false);
    }

    /// <summary>
    /// The activeSelf guard keeps repeated calls from replaying the sound; SetSucc follows the same
    /// rule.
    /// </summary>
    public void SetFail()
    {
        if (!fail.activeSelf)
        {
            succ.SetActive(false);
            fail.SetActive(true);
            Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "BattleEvent_Fail");
        }
    }

    public void SetSucc()
    {
        if (!succ.activeSelf)
        {
            succ.SetActive(true);
            fail.SetActive(false);
            Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "BattleEvent_Succ");
        }
    }

    /// <summary>
    /// Hides through the UIAAHideController from Awake instead of the overridden Hide, so
    /// OnPointExit is not run here.
    /// </summary>
    public void SetOver()
    {
        hideController.Hide();
    }

    /// <summary>
    /// Call before MoveAni: puts the frame back at the centre at its large start scale, which
    /// MoveAni then tweens to posTarget at scale 1 over 0.5 × aniSpeed.
    /// </summary>
    public void InitAni()
    {
        selectFrame.transform.DOKill(false);
        selectFrame.transform.localPosition = Vector3.zero;
        selectFrame.transform.localScale = new Vector3(2.615385f, 2.615385f, 1);
    }

    public void MoveAni()
    {
        selectFrame.transform.DOMove(posTarget.position, 0.5f * Define.systemValue.aniSpeed);
        selectFrame.transform.DOScale(Vector3.one, 0.5f * Define.systemValue.aniSpeed);
    }
}
