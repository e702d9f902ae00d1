/*
 * Shows a clue message with a single confirm button whose label depends on the trigger flag passed
 * to Init. Confirming hides the panel. With trigger set it also queues three shake tips, shakes
 * the current background and ship refit views if they exist, and runs a post-processing flash. If
 * the wanted phases have reached their end, it then refreshes or sets up the wanted panel. Last,
 * an open banner panel re-reads its phase and clues, whether or not trigger was set.
 */
using Febucci.UI;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;

public class ClueCheckPanel : BasePanel
{
    TextMeshProUGUI info;
    TextMeshProUGUI confirmText;
    /// <summary>
    /// When true, confirming unlocks the clue and runs the shake, flash and wanted checks; when
    /// false, confirming only closes the panel.
    /// </summary>
    bool trigger;
    ButtonExtension confirm;

    protected override void Awake()
    {
        base.Awake();
        info = GetController<TextMeshProUGUI>("Info");
        confirmText = GetController<TextMeshProUGUI>("ConfirmText");
        confirm = GetController<ButtonExtension>("Confirm");
    }

    public void Init(string textInfo, bool trigger)
    {
        info.text = textInfo;
        this.trigger = trigger;

        if (trigger)
            confirmText.text = Lean.Localization.LeanLocalization.GetTranslationText("Clue/Unlock");
        else
            confirmText.text = Lean.Localization.LeanLocalization.GetTranslationText("Confirm");
    }

    public override void Show()
    {
        base.Show();
        
        // Selection is applied a frame later so gamepad focus lands on the confirm button once the
        // panel is active.
        UIControllerManager.Instance().ReselectSelectableNextFrame(confirm);
    }

    protected override void OnClick(string btnName)
    {
        if (btnName == "Confirm")
        {
            Hide();
            var infoPanel = UIManager.Instance().GetPanel<BannerPanel>(FilePath.bannerPanel);
            if (trigger)
            {

                UIManager.Instance().ShowTips("Clue/Shake");
                UIManager.Instance().ShowTips("Clue/Shake");
                UIManager.Instance().ShowTips("Clue/Shake");
                if(BackgroundManager.Instance().currentBackgroundController != null)
                {
                    // Shakes for 1 second with strength 0.3, vibrato 10 and randomness 90, without
                    // snapping and fading out, after a 0.4 s delay. The ship view below uses the
                    // same values but lasts 1.4 s.
                    BackgroundManager.Instance().currentBackgroundController.transform.DOShakePosition(1.0f, 0.3f, 10, 90, false, true, ShakeRandomnessMode.Full).SetDelay(0.4f).SetEase(Ease.InCubic);
                }
                if(ShipRefitController.shipRefitController != null)
                {
                    ShipRefitController.shipRefitController.transform.DOShakePosition(1.4f, 0.3f, 10, 90, false, true, ShakeRandomnessMode.Full).SetDelay(0.4f).SetEase(Ease.InCubic);
                }
                

                Effect();

                if (WantedManager.Instance().wantedProcess.wantedPhases.IsCurrentEndOfAllPhases())
                {
                    var pan = UIManager.Instance().GetPanel<WantedPanel>(FilePath.wantedPanel);
                    
                    // An open wanted panel is refreshed in place. One that exists but is hidden
                    // gets a new wanted set and is initialized with EnterTheBattle as its
                    // callback. When the panel does not exist, nothing happens.
                    if (pan != null && pan.gameObject.activeInHierarchy)
                    {
                        WantedManager.Instance().RefreshWantedPanel();
                    }
                    else
                    {
                        if (pan != null && !pan.gameObject.activeInHierarchy)
                        {
                            WantedManager.Instance().SetWanted();
                            pan.Init(WantedManager.Instance().wantedProcess.currentWanted, WantedManager.Instance().EnterTheBattle, null);
                        }
                    }
                }
            }

            if (infoPanel != null && infoPanel.gameObject.activeInHierarchy)
            {
                infoPanel.SetCurrentPhase();
                infoPanel.RefreshClue();
            }
        }
    }

    /// <summary>
    /// Flash in two tweens sharing val. Over 0.5 s val rises from 0 to 1, pushing chromatic
    /// aberration up to 0.2 and bloom up to base + 3. Split toning balance holds at -100 until val
    /// passes 0.8, then climbs to -100 + 0.2 × 1000 = 100. Over the next 1 s val falls to 0, with
    /// balance following -100 + val × 300. Everything ends at the starting bloom and a balance of
    /// -100.
    /// </summary>
    void Effect()
    {
        Volume volume = Define.volume;


        ChromaticAberration ch = null;
        if (volume.profile.TryGet<ChromaticAberration>(out var chromatic))
        {
            ch = chromatic;
        }

        Bloom bl = null;
        if (volume.profile.TryGet<Bloom>(out var bloom))
        {
            bl = bloom;
        }
        // The starting bloom is captured so both phases add to it and it returns exactly to this
        // value.
        var blBase = bl.intensity.value;

        SplitToning d = null;
        if (volume.profile.TryGet(out SplitToning bloo))
        {
            d = bloo;
        }
        // balance is a volume parameter object, so writes through st_balance change the profile
        // directly.
        var st_balance = d.balance;
        st_balance.value = -100;

        // val is captured by both tweens' closures, so the second tween starts from wherever the
        // first one ended.
        var val = 0f;


        DOTween.To(() => val, (float end) =>
        {
            val = end;
        }, 1, 0.5f).SetEase(Ease.InSine).OnUpdate(() =>
        {
            ch.intensity.value = val * 0.2f;
            bl.intensity.value = blBase + val * 3;
            if (val > 0.8f)
                st_balance.value = -100 + (val - 0.8f) * 1000;
        }).OnComplete(() =>
        {
            DOTween.To(() => val, (float end) =>
            {
                val = end;
            }, 0f, 1f).SetEase(Ease.OutCirc).OnUpdate(() =>
            {
                ch.intensity.value = val * 0.2f;
                bl.intensity.value = blBase + val * 3;
                st_balance.value = -100 + val * 300;
            }).OnComplete(() =>
            {
                st_balance.value = -100;
            });
        });
    }
}
