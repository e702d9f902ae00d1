/*
 * Owns the scrolling background and the warp transition between backgrounds. Backgrounds are
 * loaded by path, parented to the main camera and cached in a dictionary, so a later load of the
 * same path only reactivates the instance; the current one's light colour is copied to the global
 * light. WarpBegin hides the UI, blocks input, tweens camera size and post-processing, moves the
 * ship and starts the WarpOver coroutine. After warpTime, WarpOver swaps in the background for the
 * current phase, settles the ship, restores the UI and runs the stored callback. Init must run
 * first, and most timings scale with Define.systemValue.aniSpeed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.VFX;
using Tool.Database;
using UnityEngine.Events;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;

public class BackgroundManager : Singleton<BackgroundManager>
{
    /// <summary>
    /// Star-field effect for normal flight; it is created on the first enable, then toggled through
    /// its "Open" bool instead of being destroyed.
    /// </summary>
    private VisualEffect normalShipFly;

    /// <summary>
    /// Loaded on the first warp and reused after that.
    /// </summary>
    private VisualEffect warp;

    /// <summary>
    /// Instantiated by each ShipToWarp and destroyed when ShipToWarpEnd's colour fade completes.
    /// </summary>
    private GameObject warpShield;

    /// <summary>
    /// Keyed by the full resource path, prefix included; hidden backgrounds stay here alive until
    /// WarpOverLoadBackground destroys them all.
    /// </summary>
    private Dictionary<string, ParallaxScrollingController> backgroundDic = new Dictionary<string, ParallaxScrollingController>();

    /// <summary>
    /// Overwritten by each WarpBegin: 5 seconds at aniSpeed 1, 2.5 seconds at aniSpeed 0.5.
    /// </summary>
    private float warpTime = 5;

    private float warpEndTime = 0.5f;

    /// <summary>
    /// Set by WarpBegin and invoked at the end of WarpOver; a second WarpBegin before then replaces
    /// it.
    /// </summary>
    private UnityAction callback;

    public ParallaxScrollingController currentBackgroundController;

    /// <summary>
    /// Null until Init runs, yet loads and warps parent to it and tween it.
    /// </summary>
    private Camera camera;

    /// <summary>
    /// One sprite, reused and moved between backgrounds.
    /// </summary>
    private SpriteRenderer colorFilter;

    public void Init()
    {
        camera = Camera.main; 
    }

    /// <summary>
    /// start pins the warp sound to variant 1 instead of a random one.
    /// </summary>
    public void WarpBegin(UnityAction callback, bool start = false)
    {
        warpTime = 5f * Define.systemValue.aniSpeed;
        warpEndTime = 0.5f * Define.systemValue.aniSpeed;

        // The UI stays hidden and the block panel stays up until WarpOver hides the block panel
        // and calls ShowAllPanel.
        Singleton<UIManager>.Instance().HidePanels(this, FilePath.bannerPanel, FilePath.inventoryPanel); 
        Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
        Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.commonTips);
        Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.commonTipsCenter);
        Singleton<UIManager>.Instance().HideAllPanel(this);
        SetNormalFlyDisable();

        Singleton<UIManager>.Instance().ShowPanel<BlockPanel>(FilePath.blockAllPanel);

        this.callback = callback;



        if (warp == null)
        {
            warp = Singleton<ResourcesManager>.Instance().LoadResNoCache<GameObject>(FilePath.warpEffect).GetComponent<VisualEffect>();
        }
        // Play rate is the inverse of aniSpeed so the effect stretches with the scaled timings:
        // aniSpeed 2 gives rate 0.5 against a warpTime of 10.
        warp.playRate = 1 / Define.systemValue.aniSpeed;
        warp.transform.GetChild(0).GetComponent<VisualEffect>().playRate = 1 / Define.systemValue.aniSpeed;

        warp.gameObject.SetActive(true);
        warp.transform.position = new Vector3(0, Define.shipOrigin.y + 0.5f, 0);
        // WarpOver waits warpTime, the length of the first val tween below, then runs the ending.
        Singleton<MonoManager>.Instance().StartCoroutine(WarpOver());

        // The tweens below write straight into these profile overrides.
        var volume = Define.volume;

        ChromaticAberration ch = null;
        if (volume.profile.TryGet<ChromaticAberration>(out var barrelDistortion))
        {
            ch = barrelDistortion;
        }

        LensDistortion td = null;
        if (volume.profile.TryGet<LensDistortion>(out var timeDistortion))
        {
            td = timeDistortion;
        }

        Bloom bl = null;
        if (volume.profile.TryGet<Bloom>(out var Bloom))
        {
            bl = Bloom;
        }
        // Base bloom is captured so the tweens add on top of it and return to it at val 0.
        var blBase = bl.intensity.value;

        SplitToning st = null;
        if (volume.profile.TryGet<SplitToning>(out var SplitToning))
        {
            st = SplitToning;
        }
        // This holds the parameter itself, so setting .value changes the profile; it starts at
        // -100.
        var st_balance = st.balance;
        st_balance.value = -100;

        // Chooses the numeric suffix of the warp_update sound.
        int audioRandom = Utils.UtilsClass.SystemRandom(1, 4);
        if (start)
        {
            audioRandom = 1;
        }
        // Music fades to 0 across the warp and is brought back in the final OnComplete.
        Singleton<AudioManager>.Instance().ChangeBackgroundMusicValueTemp(0, 5 * Define.systemValue.aniSpeed);
        Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "warp_update" + audioRandom.ToString(), false, (audioSource) =>
        {
            audioSource.pitch = 1 / Define.systemValue.aniSpeed; 
        });

        float val = 0;
        // Growth in orthographic size at val 1, chosen so the peak reaches 6.4: a camera size of 5
        // gives an offset of 1.4. It is clamped to 0 when the camera is already larger.
        float cameraOffset = 6.4f - Define.CameraSize();
        if (cameraOffset < 0)
        {
            cameraOffset = 0;
        }
        // val rises 0 to 1 over warpTime with InSine, then falls back to 0 over warpEndTime with
        // OutCirc, and every effect is driven from val.
        DOTween.To(
            () => val,
            end => val = end,
            1,
            warpTime).SetEase(Ease.InSine).OnUpdate(
            () =>
            {
                camera.orthographicSize = Define.CameraSize() + cameraOffset * val;
                ch.intensity.value = val * 0.2f;
                td.intensity.value = val * -0.1f;
                bl.intensity.value = blBase + val * 3;
                // Balance holds at -100 until val passes 0.8, then climbs 1000 per unit of val: 0
                // at val 0.9 and 100 at val 1.
                if (val > 0.8f)
                {
                    st_balance.value = -100 + (val - 0.8f) * 1000;
                }
            }).OnComplete(() =>
                        DOTween.To(
                            () => val,
                            end => val = end,
                            0,
                            warpEndTime).SetEase(Ease.OutCirc).OnUpdate(
                            () =>
                            {
                                camera.orthographicSize = Define.CameraSize() + cameraOffset * val;
                                ch.intensity.value = val * 0.2f;
                                td.intensity.value = val * -0.1f;
                                bl.intensity.value = blBase + val * 3;

                                // On the way down the balance follows -100 + 300·val, which is 200
                                // at val 1 and -100 at val 0.
                                st_balance.value = -100 + val * 300;
                            }).OnComplete(() =>
                            {
                                // The final values are pinned so the effect ends at its base state
                                // whatever the last update wrote.
                                st_balance.value = -100;

                                camera.orthographicSize = Define.CameraSize();

                                Singleton<AudioManager>.Instance().ChangeBackgroundMusicValueTemp(Singleton<AudioManager>.Instance().GetMusicVolume(), 1, 2);

                            }));

        // The shake starts 0.8·aniSpeed seconds in and lasts warpTime.
        camera.transform.DOShakePosition(warpTime, 0.15f, 25, 90f, false, false).SetEase(Ease.InSine).SetDelay(0.8f * Define.systemValue.aniSpeed);


        currentBackgroundController.StartWarp(warpTime);


        ShipToWarp();
    }

    /// <summary>
    /// Puts the shield on the ship and brings its colour power from 1 to 6 and its alpha from 0 to
    /// 1 over 90% of warpTime. Meanwhile the ship squashes, drifts back to x -3, then lunges to x
    /// 1.
    /// </summary>
    private void ShipToWarp()
    {
        warpShield = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.warpShieldEffect);
        warpShield.transform.SetParent(ShipRefitController.shipRefitController.transform, false);
        warpShield.transform.localPosition = new Vector3(3, 0.45f, 0);
        var shieldSR = warpShield.GetComponent<SpriteRenderer>();
        float fade = 1;
        DOTween.To(
        () => fade,
        end => fade = end,
        6f,
        warpTime * 0.9f).SetEase(Ease.Linear).OnUpdate(() =>
        {
            shieldSR.material.SetFloat("_ColorPower", fade);
        });
        var alpha = 0f;
        DOTween.To(
        () => alpha,
        end => alpha = end,
        1f,
        warpTime * 0.9f).SetEase(Ease.Linear).OnUpdate(() =>
        {
            shieldSR.color = new Color(shieldSR.color.r, shieldSR.color.g, shieldSR.color.b, alpha);
            // _AlphaAdd runs from -1 to 1 as alpha goes from 0 to 1.
            shieldSR.material.SetFloat("_AlphaAdd", -1f + alpha * 2);
        });

        ShipRefitController.shipRefitController.transform.DOScale(new Vector3(1.1f, 0.9f, 1f), warpTime).SetEase(Ease.InCubic);
        // The drift ends 0.1·aniSpeed early and is followed by a fixed 0.1 s lunge, so at aniSpeed
        // 1 the motion finishes right at warpTime.
        ShipRefitController.shipRefitController.transform.DOMove(new Vector3(-3, 0), warpTime - 0.1f * Define.systemValue.aniSpeed).SetEase(Ease.OutSine).OnComplete(() =>
        {
            ShipRefitController.shipRefitController.transform.DOMove(new Vector3(1, 0), 0.1f).SetEase(Ease.OutCubic);
        });

        ShipRefitController.shipRefitController.shipRefitVisual.shipMod.SetJetBaseScale(new Vector3(1, 2, 1), warpTime, Ease.OutSine);
        ShipRefitController.shipRefitController.shipRefitVisual.shipMod.SetMovingTrail(false);
    }

    /// <summary>
    /// Needs the warpShield made by ShipToWarp. Reverses its fades, destroys it once the colour
    /// fade ends, and returns the ship to shipOrigin over twice warpEndTime.
    /// </summary>
    private void ShipToWarpEnd()
    {
        float fade = 6f;
        var shieldSR = warpShield.GetComponent<SpriteRenderer>();
        DOTween.To(
        () => fade,
        end => fade = end,
        1f,
        warpEndTime).SetEase(Ease.Linear).OnUpdate(() =>
        {
            shieldSR.material.SetFloat("_ColorPower", fade);
        }).OnComplete(
            () =>
            {
                Object.Destroy(warpShield);
            });

        var alpha = 1f;
        DOTween.To(
        () => alpha,
        end => alpha = end,
        0f,
        warpEndTime * 0.8f).SetEase(Ease.Linear).OnUpdate(() =>
        {
            shieldSR.color = new Color(shieldSR.color.r, shieldSR.color.g, shieldSR.color.b, alpha);
        });

        ShipRefitController.shipRefitController.transform.DOScale(Vector3.one, warpEndTime).SetEase(Ease.OutCubic);
        ShipRefitController.shipRefitController.transform.DOMove(Define.shipOrigin, warpEndTime * 2).SetEase(Ease.OutCubic);

        ShipRefitController.shipRefitController.shipRefitVisual.shipMod.SetJetBaseScaleToOrigion(warpEndTime, Ease.OutCubic);
        ShipRefitController.shipRefitController.shipRefitVisual.shipMod.SetMovingTrail(true);
    }

    /// <summary>
    /// Runs the end of a warp once warpTime has passed. The block panel is lifted only after a
    /// second wait of warpEndTime·2, the length of the ship's return move.
    /// </summary>
    private IEnumerator WarpOver()
    {
        yield return StaticTool.WaitForSeconds(warpTime, false);
        // The 0.5 s delay here is not scaled by aniSpeed.
        camera.transform.DOShakePosition(warpEndTime, 0.1f, 30, 90f, false, true).SetEase(Ease.OutCubic).SetDelay(0.5f);

        // The next background comes from the reward data for the wanted process's current phase.
        var roomData = DataRewardManager.Instance().GetDataByPhase(WantedManager.Instance().wantedProcess.wantedPhases.GetCurrentPhase());

        this.WarpOverLoadBackground(roomData.BackgroundPath, true);

        ShipToWarpEnd();

        yield return StaticTool.WaitForSeconds(warpEndTime * 2, false);

        Singleton<UIManager>.Instance().HidePanel(FilePath.blockAllPanel);

        SetNormalFlyEnable();

        Singleton<UIManager>.Instance().ShowAllPanel(this);


        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// Unlike LoadBackground, this destroys every cached background and empties the cache. An empty
    /// path leaves no background at all.
    /// </summary>
    public void WarpOverLoadBackground(string path, bool warp = false)
    {
        SetNormalFlyEnable();

        foreach (var i in backgroundDic)
        {
            GameObject.Destroy(i.Value.gameObject);
        }
        this.backgroundDic.Clear();

        this.currentBackgroundController = null;

        if (string.IsNullOrEmpty(path))
        {
            return;
        }
        LoadBackgounrdCommon(FilePath.background + path);

        if (warp)
        {
            // The switch lasts 75% of warpEndTime, which is 0.375 s at aniSpeed 1.
            currentBackgroundController.SwitchWarp(warpEndTime * 0.75f);
        }
    }

    /// <summary>
    /// Hides the current background without destroying it, so returning to a path reuses the cached
    /// instance.
    /// </summary>
    public void LoadBackground(string path, bool warp = false)
    {
        SetNormalFlyEnable();

        HideBackgroundCommon();

        if (string.IsNullOrEmpty(path))
        {
            return;
        }
        LoadBackgounrdCommon(FilePath.background + path);

        if (warp)
        {
            currentBackgroundController.SwitchWarp(warpEndTime * 0.75f);
        }
    }

    public void HideBackground()
    {
        HideBackgroundCommon();

        SetNormalFlyDisable();
    }
    /// <summary>
    /// Uses the battleground prefix and turns the star field off, while background loads turn it
    /// on.
    /// </summary>
    public void LoadBattleground(string path)
    {
        SetNormalFlyDisable();

        HideBackgroundCommon();

        LoadBackgounrdCommon(FilePath.battleground + path);
    }

    /// <summary>
    /// Takes the full prefixed path as the cache key. A cache hit clears the colour filter and
    /// reactivates the instance; a miss instantiates the prefab and caches it. Either way the
    /// global light takes the background's colour.
    /// </summary>
    public void LoadBackgounrdCommon(string path)
    {
        if (currentBackgroundController != null)
        {
            currentBackgroundController.gameObject.SetActive(false);
            currentBackgroundController = null;
        }
        if (backgroundDic.ContainsKey(path))
        {
            this.ClearFilter();

            backgroundDic[path].gameObject.SetActive(true);
            currentBackgroundController = backgroundDic[path];
            Define.globalLight.color = currentBackgroundController.lightColor;
            return;
        }
        currentBackgroundController = Singleton<ResourcesManager>.Instance().LoadResNoCache<GameObject>(path).GetComponent<ParallaxScrollingController>();
        // Parenting to the camera makes the background follow camera moves and shakes.
        currentBackgroundController.transform.SetParent(camera.transform);
        currentBackgroundController.ChangeResolution();
        backgroundDic.Add(path, currentBackgroundController);
        Define.globalLight.color = currentBackgroundController.lightColor;
    }

    /// <summary>
    /// Keeps the instance in the cache and resets the light to white; does nothing when no
    /// background is current.
    /// </summary>
    public void HideBackgroundCommon()
    {
        if (currentBackgroundController != null)
        {
            currentBackgroundController.gameObject.SetActive(false);
            currentBackgroundController = null;

            Define.globalLight.color = Color.white;
        }
    }

    /// <summary>
    /// Destroys the current instance instead of hiding it, then resets the light to white.
    /// </summary>
    public void DestroyCurrentBackgroundCommnon()
    {
        if (currentBackgroundController != null)
        {
            GameObject.Destroy(currentBackgroundController.gameObject);
            currentBackgroundController = null;

            Define.globalLight.color = Color.white;
        }
    }

    private void SetNormalFlyEnable()
    {
        if (this.normalShipFly == null)
        {
            normalShipFly = Singleton<ResourcesManager>.Instance().LoadResNoCache<GameObject>(FilePath.normalFlyStar).GetComponent<VisualEffect>();

            // It is placed once at the camera's height, on creation only.
            normalShipFly.transform.position = new Vector3(0, camera.transform.position.y, 0);
            normalShipFly.transform.localScale = Vector3.one;
        }
        else
        {
            normalShipFly.SetBool("Open", true);
        }
    }

    private void SetNormalFlyDisable()
    {
        if (this.normalShipFly != null)
        {
            normalShipFly.SetBool("Open", false);
        }
    }

    /// <summary>
    /// The filter is created once and moved to whichever background is current at each call.
    /// Without a background this does nothing.
    /// </summary>
    public void SetColorFilterToCurrentBackground(Color filter)
    {
        if (currentBackgroundController == null)
        {
            return;
        }

        if (colorFilter == null)
        {
            colorFilter = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.backgroundColorFilter).GetComponent<SpriteRenderer>();
        }
        // Reparented and centred on each call, so the filter always sits on the current
        // background.
        colorFilter.transform.SetParent(currentBackgroundController.transform);

        colorFilter.transform.localPosition = Vector3.zero;
        colorFilter.color = filter;
    }

    /// <summary>
    /// Hides the filter by making it fully transparent, without destroying it.
    /// </summary>
    private void ClearFilter()
    {
        if (colorFilter != null)
        {
            colorFilter.color = RareColor.alphaZero;
        }
    }
}
