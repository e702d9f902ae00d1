/*
 * Shows a monster's localized name and yell, then hides itself after time seconds; Hide kills the
 * timer tween, so an early hide also stops the pending call.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public class MonsterYellPanel : BasePanel
{
    private TextMeshProUGUI yell;
    private TextMeshProUGUI nameText;
    private Canvas canvas;
    protected override void Awake()
    {
        base.Awake();
        canvas = GetComponent<Canvas>();
        nameText = GetController<TextMeshProUGUI>("Name");
        yell = GetController<TextMeshProUGUI>("Yell");
        canvas.sortingLayerName = "UI";
    }

    public void Init(string name, string yellString, float time)
    {
        nameText.text = Lean.Localization.LeanLocalization.GetTranslationText(name);
        yell.text = Lean.Localization.LeanLocalization.GetTranslationText(yellString);

        var score = 0f;

        // Tweening a throwaway float from 0 to 1 serves only as a timer; SetUpdate(true) keeps it
        // running independent of Time.timeScale.
        tween = DOTween.To
            (
                () => score, (end) => score = end,
                1f, time
            ).SetUpdate(true).OnComplete(Hide);
    }

    public override void Hide()
    {
        base.Hide();
        tween?.Kill();
    }
}
