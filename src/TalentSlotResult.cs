using DG.Tweening;
using TMPro;
using Tool.Database;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A talent of the running pilot in the banner: the talent's slot, plus the progress text its
/// TalentSkill writes (processText) and a flash when the talent fires. BannerPanel pools them.
/// </summary>
public class TalentSlotResult : MonoBehaviour
{
    public TalentSlot talentSlot;
    public TextMeshProUGUI processText;
    public Image blinkImage;

    private DataTalent dataTalent;
    private TalentSkill talentSkill;
    private int lastFrameExecuted = -1;
    private Tween blinkTween;

    /// <summary>
    /// Looks up the parts of the slot and shows dataTalent; showProcess says whether the progress
    /// text is shown.
    /// </summary>
    public void Init(DataTalent dataTalent, int unlockLV, bool showProcess)
    {
        if (talentSlot == null)
            talentSlot = GetComponentInChildren<TalentSlot>();
        if (processText == null)
            processText = transform.Find("ProcessText").GetComponent<TextMeshProUGUI>();
        if (blinkImage == null)
            blinkImage = transform.Find("Blink").GetComponent<Image>();
        blinkImage.gameObject.SetActive(false);
        processText.gameObject.SetActive(showProcess);
        RefreshInfo(dataTalent, unlockLV);
    }

    /// <summary>
    /// Shows dataTalent, locked while the save's total level is below unlockLV, and clears the
    /// progress text.
    /// </summary>
    public void RefreshInfo(DataTalent dataTalent, int unlockLV = 0)
    {
        this.dataTalent = dataTalent;
        bool unlock = Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData().totalLV >= unlockLV;
        talentSlot.RefreshInfo(dataTalent, unlock);
        processText.text = null;
    }

    /// <summary>
    /// Binds the slot to the talent's skill, which writes its progress into processText; a skill
    /// bound to this slot before lets go of it.
    /// </summary>
    public void SignSkill(TalentSkill skill)
    {
        if (talentSkill != null && talentSkill != skill && talentSkill.slotResult == this)
        {
            talentSkill.slotResult = null;
        }
        talentSkill = skill;
        skill.slotResult = this;
        // The skill writes its text when its count changes; running the callback once shows the
        // current progress straight away.
        skill.count.callback?.Invoke();
    }

    /// <summary>
    /// Flashes the slot once; several calls in one frame give one flash.
    /// </summary>
    public void Blink()
    {
        if (blinkImage == null || lastFrameExecuted == Time.frameCount)
        {
            return;
        }
        lastFrameExecuted = Time.frameCount;
        blinkTween?.Kill();
        blinkImage.transform.DOKill();
        blinkImage.gameObject.SetActive(true);
        blinkImage.color = Color.white;
        blinkImage.transform.localScale = Vector3.one;
        blinkTween = DOTween.ToAlpha(() => blinkImage.color, (Color x) => blinkImage.color = x, 0f, 0.5f);
        blinkImage.transform.DOScale(Vector3.one * 1.5f, 0.5f).OnComplete(() =>
        {
            // The image may be destroyed before the tween completes.
            if (blinkImage != null)
            {
                blinkImage.gameObject.SetActive(false);
            }
        });
    }

    private void OnDestroy()
    {
        if (blinkImage != null)
        {
            blinkImage.transform.DOKill();
        }
        blinkTween?.Kill();
    }
}
