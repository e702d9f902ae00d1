/*
 * Drives one laser lane of a ship: the charging glow between turns, firing, extending the beam
 * each physics step, and fading or breaking it off. Init links the laser to its ship and lane,
 * mirrors the effects for the enemy side, loads sounds and subscribes EnableCharge to refreshText.
 * EnableLaser starts a shot whose collider turns on after a delay. FixedUpdate then extends the
 * beam by raycast until DisableLaser ends it. The lane's total power sets the beam width, effect
 * scale and cannon material level. LaserDisappear sizes the dissolve effect to the parent line
 * whenever it is enabled.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using Utils;

public class LaserController : MonoBehaviour
{
    /// <summary>
    /// Fetched in Awake, replacing any inspector value. Its enabled state gates beam growth in
    /// UpdateLaser.
    /// </summary>
    public BoxCollider2D co;
    public LineRenderer lineRenderer;

    public GameObject startEffect;
    public GameObject counterEffect;
    public GameObject chargeEffect;
    public GameObject disappearEffect;
    public GameObject explosionEffect;

    public GameObject laserBreakEffect;

    public GameObject laserHeadEffect;

    public string slotFlyingInEffectString = null;

    /// <summary>
    /// Shift of the start point, negated in Init for enemy lasers.
    /// </summary>
    public float offset = 0.1f;
    public float speed = 10;

    private int line = 0;

    public Vector3 startPos = Vector3.zero;

    public LaserStatus laserStatus = LaserStatus.nill;
    /// <summary>
    /// Shared volume for every laser's shoot and explosion sounds. Update pushes changes into
    /// sources that are playing.
    /// </summary>
    public static float laserAudioRate = 1f;

    /// <summary>
    /// Count of clash explosions in the current volley. EnableLaser resets it,
    /// LaserColliderController raises it, and DisableLaser divides explosion volume by it. For
    /// example, a volume of 0.9 with a count of 3 gives 0.3.
    /// </summary>
    public static int laserExplosionCount = 0;

    /// <summary>
    /// Seconds since the collider turned on in this shot. The beam length grows as speed * time.
    /// </summary>
    private float time = 0;
    /// <summary>
    /// The first transform hit in this shot, cleared by EnableLaser.
    /// </summary>
    private Transform hitTarget = null;

    public bool isPlayer;

    public ShipController shipController;

    private Vector3 explosionPos;

    private float laserWidth = 1;
    private Vector3 effectScale = Vector3.one;

    /// <summary>
    /// Set once DisableLaser starts. It stops beam growth and volume syncing and turns later
    /// DisableLaser calls into no-ops until EnableLaser clears it.
    /// </summary>
    private bool onDisableLaser = false;

    private AudioSource shootSound;
    private AudioSource explosionSound;

    private Tween tween;
    /// <summary>
    /// The line width captured in Awake. RefreshSize scales from it, so repeated shots do not
    /// compound the width.
    /// </summary>
    public float initLaserWidth;

    /// <summary>
    /// Midpoint and length of the current beam, passed to the disappear effect and reset after the
    /// explosion fades.
    /// </summary>
    public Vector3 centerPos;
    public float lineLength;

    /// <summary>
    /// Hides the line, collider and effects and collapses the line to a point, so nothing shows
    /// before Init and EnableLaser.
    /// </summary>
    private void Awake()
    {
        co = gameObject.GetComponent<BoxCollider2D>();
        lineRenderer.enabled = false;
        co.enabled = false;
        UtilsClass.SetStraightLineRenderPos(lineRenderer, transform.position, transform.position);
        startEffect.SetActive(false);
        counterEffect.SetActive(false);
        disappearEffect.SetActive(false);
        chargeEffect.SetActive(false);
        laserHeadEffect.SetActive(false);
        initLaserWidth = lineRenderer.startWidth;
    }

    /// <summary>
    /// Power tier from the last RefreshSize. Divided by 10, it becomes the cannon material value.
    /// </summary>
    private int currentTotalLV = 0;

    ShipModController modController;
    /// <summary>
    /// line is the lane's y, used to look up the ship's power container and this lane's cannon
    /// material.
    /// </summary>
    public void Init(bool isPlayer, ShipController shipController, int line)
    {
        this.isPlayer = isPlayer;
        this.shipController = shipController;
        this.line = line;
        modController = shipController.shipVisual.shipMod;

        if (!isPlayer)
        {
            // Enemy lasers fire left, so each effect is rotated 180 degrees about z and offset
            // changes sign.
            var rotationWeapon = Quaternion.Euler(new Vector3(0, 0, 180));
            startEffect.transform.rotation = rotationWeapon;
            counterEffect.transform.rotation = rotationWeapon;
            chargeEffect.transform.rotation = rotationWeapon;
            disappearEffect.transform.rotation = rotationWeapon;
            explosionEffect.transform.rotation = rotationWeapon;
            laserBreakEffect.transform.rotation = rotationWeapon;
            laserHeadEffect.transform.rotation = rotationWeapon;
            offset = -offset;
        }
        // The collider is 0.1 wide, offset 0.2 toward the laser's rear minus offset. A player
        // laser with offset 0.1 gets -0.3, and an enemy laser with offset -0.1 gets 0.3.
        co.size = new Vector2(0.1f, 1);
        co.offset = new Vector2(0.2f * (isPlayer ? -1 : 1) - offset, 0);
        co.enabled = false;

        startPos = GetStartPos();

        chargeEffect.transform.position = startPos;

        shootSound = Singleton<AudioManager>.Instance().LoadSound(FilePath.sound + "Beam/Beam_Main", gameObject, false);
        explosionSound = Singleton<AudioManager>.Instance().LoadSound(FilePath.sound + "Beam/Explosion_2", gameObject, false);

        // The charge state refreshes whenever refreshText fires, and OnDestroy removes this
        // listener.
        Singleton<EventCenter>.Instance().AddEventListener(EventName.refreshText, EnableCharge);
    }

    /// <summary>
    /// Releases both sounds, kills a running fade tween and unsubscribes, so the event no longer
    /// calls a destroyed object.
    /// </summary>
    private void OnDestroy()
    {
        Singleton<AudioManager>.Instance().ClearSound(shootSound);
        Singleton<AudioManager>.Instance().ClearSound(explosionSound);
        if (tween != null)
        {
            tween.Kill();
        }

        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.refreshText, EnableCharge);
    }

    /// <summary>
    /// The beam advances on the physics step, only while the line is shown. Time.deltaTime inside
    /// UpdateLaser is therefore the fixed step.
    /// </summary>
    private void FixedUpdate()
    {
        if (lineRenderer.enabled == true)
        {
            UpdateLaser();
        }
    }

    /// <summary>
    /// Keeps playing sounds at the shared laserAudioRate, but stops once disabling starts so the
    /// fade-out is not overridden.
    /// </summary>
    private void Update()
    {
        if (shootSound != null && shootSound.isPlaying == true && onDisableLaser == false && shootSound.volume != laserAudioRate)
        {
            shootSound.volume = laserAudioRate;
        }

        if (explosionSound != null && explosionSound.isPlaying == true && onDisableLaser == false && explosionSound.volume != laserAudioRate)
        {
            explosionSound.volume = laserAudioRate;
        }
    }

    /// <summary>
    /// Pins the explosion to the stored hit position each frame, after other movement has run.
    /// </summary>
    private void LateUpdate()
    {
        if (explosionEffect != null && explosionEffect.activeSelf)
        {
            explosionEffect.transform.position = explosionPos;
        }
    }

    private PowerDataLineContainer powerDataLineContainer;
    /// <summary>
    /// Total power of this lane, or 0 when the ship has no container for this y.
    /// </summary>
    public int GetLineTotal()
    {
        powerDataLineContainer = shipController.GetPowerDataLineContainerByY(line);

        if (powerDataLineContainer!=null)
        {
            return powerDataLineContainer.GetLineTotalPower();
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Power tier in steps of 10: a total of 37 gives 3 and 9 gives 0.
    /// </summary>
    private int GetLineTotallevel()
    {
        return (int)((float)GetLineTotal() / 10f);
    }

    private void EnableCo()
    {
        co.enabled = true;
    }

    /// <summary>
    /// Starts a shot. It resets the shared explosion count, hit state, timer and status, and shows
    /// the start and head effects. The collider turns on after laserStartDelay times aniSpeed, and
    /// the beam does not extend before then.
    /// </summary>
    public void EnableLaser()
    {
        laserExplosionCount = 0;
        lineRenderer.enabled = true;
        onDisableLaser = false;
        UtilsClass.SetStraightLineRenderPos(lineRenderer, transform.position, transform.position);
        time = 0;
        hitTarget = null;
        laserStatus = LaserStatus.nill;
        startPos = GetStartPos();
        startEffect.transform.position = startPos;
        startEffect.SetActive(true);

        Invoke("EnableCo", Define.laserStartDelay * Define.systemValue.aniSpeed);
        disappearEffect.SetActive(false);
        explosionEffect.SetActive(false);

        laserHeadEffect.SetActive(true);

        // Width and effect scale come from the lane's current power, and every effect shares that
        // scale.
        RefreshSize();
        startEffect.transform.localScale= effectScale;
        counterEffect.transform.localScale = effectScale;
        explosionEffect.transform.localScale = effectScale;

        laserBreakEffect.transform.localScale = effectScale;

        laserHeadEffect.transform.localScale = effectScale;
        laserHeadEffect.transform.localPosition = Vector3.zero;

        // The start end of the line begins at 1.75 times laserWidth and eases down to 1 times over
        // 0.3 s.
        float scale = 1.75f;

        DOTween.To(() => scale, end => scale = end, 1, 0.3f).SetEase(Ease.InSine).OnUpdate(() =>
        {
            lineRenderer.startWidth = scale * laserWidth;
            lineRenderer.endWidth = laserWidth;
        });

        foreach (Material mat in lineRenderer.materials)
        {
            mat.SetFloat("_Alpha", 1f);
        }
        // Restarts the shoot sound from the beginning if it is already playing.
        shootSound.volume = laserAudioRate;
        if (shootSound.isPlaying)
        {
            shootSound.Stop();
        }
        shootSound.Play();

        chargeEffect.SetActive(false);
    }

    /// <summary>
    /// The start point follows the laser every step, even before the collider turns on. Growth
    /// begins only after EnableCo runs and stops once disabling starts.
    /// </summary>
    private void UpdateLaser()
    {
        startPos = GetStartPos();
        lineRenderer.SetPosition(0, startPos);


        if (co.enabled == false || onDisableLaser == true)
        {
            return;
        }
        time += Time.deltaTime;

        startEffect.transform.position = startPos;
        Vector2 direction = isPlayer ? Vector2.right : Vector2.left;
        // The end advances speed * time along x, but the ray length is also divided by aniSpeed.
        // For example, with speed 10, time 0.5 and aniSpeed 0.5, the free end is 5 units out and
        // the ray is 10.
        Vector3 endPos = transform.position + speed * time * new Vector3(direction.x, 0, 0);
        RaycastHit2D hit = Physics2D.Raycast(startPos, direction, speed * time / Define.systemValue.aniSpeed);
        if (hit)
        {
            // Ignores hits on this laser's own collider.
            if (hit.transform == this.transform)
            {
                return;
            }
            // The first hit is latched. If it is a LaserCollider, the lasers have clashed, so the
            // counter effect replaces the head effect.
            if (hitTarget == null)
            {
                hitTarget = hit.transform;

                if (hitTarget.transform.tag == "LaserCollider")
                {
                    counterEffect.SetActive(true);
                    laserHeadEffect.SetActive(false);
                }
                UtilsClass.SetStraightLineRenderPos(lineRenderer, startPos, hitTarget.position);
            }
            else
            {
                // After the latch, reaching a different object that is not a LaserCollider while
                // this laser has lost breaks the beam at the latched target, without fading.
                if (hitTarget != hit.transform && hit.transform.tag != "LaserCollider")
                {
                    if (laserStatus == LaserStatus.lose)
                    {
                        counterEffect.SetActive(false);
                        UtilsClass.SetStraightLineRenderPos(lineRenderer, startPos, hitTarget.position);
                        DisableLaser(false);
                        return;
                    }
                }
            }
            // Otherwise the line ends at the current hit point, and with no hit it ends at the
            // free-flight end.
            UtilsClass.SetStraightLineRenderPos(lineRenderer, startPos, hit.point);
        }
        else
        {
            UtilsClass.SetStraightLineRenderPos(lineRenderer, startPos, endPos);
        }

        // The counter and head effects sit at the line's far end. The center and length are kept
        // for the disappear effect.
        counterEffect.transform.position = lineRenderer.GetPosition(lineRenderer.positionCount - 1);

        laserHeadEffect.transform.position = counterEffect.transform.position;

        centerPos = (lineRenderer.GetPosition(lineRenderer.positionCount - 1) + lineRenderer.GetPosition(0)) / 2f;
        lineLength = Vector3.Distance(lineRenderer.GetPosition(lineRenderer.positionCount - 1), lineRenderer.GetPosition(0));
    }

    /// <summary>
    /// Runs only once per shot. With fade, it shrinks width, effect scale, cannon glow and alpha to
    /// 0 over 0.75 s times aniSpeed. The disappear effect starts once progress drops below 0.7, and
    /// everything is hidden at the end. Without fade, the break effect plays at the start point and
    /// the line hides at once.
    /// </summary>
    public void DisableLaser(bool fade = true)
    {
        if (onDisableLaser == true)
        {
            return;
        }

        onDisableLaser = true;

        float process = 1f;
        // Captured now so the tween scales down from the state at the moment of disabling.
        float width = lineRenderer.startWidth;
        Vector3 startEffectScale = startEffect.transform.localScale;
        Vector3 counterEffectScale = counterEffect.transform.localScale;

        float cannonVal = GetCannonMaterialVal();

        if (fade == true)
        {
            tween = DOTween.To(() => process, end => process = end, 0, 0.75f * Define.systemValue.aniSpeed).SetEase(Ease.Linear).OnUpdate(() =>
            {
                lineRenderer.startWidth = width * process;
                lineRenderer.endWidth = width * process;

                startEffect.transform.position = lineRenderer.GetPosition(0);
                startEffect.transform.localScale = startEffectScale * process;

                counterEffect.transform.position = lineRenderer.GetPosition(lineRenderer.positionCount - 1);
                counterEffect.transform.localScale = counterEffectScale * process;

                RefreshCannonMaterialValue(process * cannonVal);

                foreach (Material mat in lineRenderer.materials)
                {
                    mat.SetFloat("_Alpha", process);
                }

                if (process < 0.7f)
                {
                    if (disappearEffect.activeSelf == false)
                    {
                        EnableDisappear(centerPos, lineLength);
                    }
                }
            }).OnComplete(() =>
            {
                UtilsClass.SetStraightLineRenderPos(lineRenderer, Vector3.zero, Vector3.zero);
                lineRenderer.enabled = false;
                if (startEffect != null)
                {
                    startEffect.SetActive(false);
                }
                if (counterEffect != null)
                {
                    counterEffect.SetActive(false);
                }
                if (laserHeadEffect != null)
                {
                    laserHeadEffect.SetActive(false);
                }

                RefreshCannonMaterial(false);

                co.enabled = false;
            });
        }
        else
        {
            laserBreakEffect.transform.position = lineRenderer.GetPosition(0);
            laserBreakEffect.SetActive(true);
            UtilsClass.SetStraightLineRenderPos(lineRenderer, Vector3.zero, Vector3.zero);
            lineRenderer.enabled = false;
            if (startEffect != null)
            {
                startEffect.SetActive(false);
            }
            if (counterEffect != null)
            {
                counterEffect.SetActive(false);
            }
            if (laserHeadEffect != null)
            {
                laserHeadEffect.SetActive(false);
            }
            co.enabled = false;
        }

        // An active counter effect means a clash, so an explosion plays at hitTarget. Its light
        // dims to 0 over 1 s and is then restored to its original intensity for the next use.
        if (counterEffect.activeSelf)
        {
            explosionPos = hitTarget.transform.position;
            explosionEffect.SetActive(true);

            Light2D explosionLight = explosionEffect.GetComponentInChildren<Light2D>();
            float oriVal = 1;

            if (explosionLight != null)
            {
                oriVal = explosionLight.intensity;
            }

            float val = 1f;
            DOTween.To(() => val, end => val = end, 0, 1f).SetEase(Ease.Linear).OnUpdate(() =>
            {
                if (explosionLight != null)
                {
                    explosionLight.intensity = val * oriVal;
                }
            }).OnComplete(() =>
            {
                if (explosionEffect != null)
                {
                    explosionEffect.SetActive(false);
                }
                if (explosionLight != null)
                {
                    explosionLight.intensity = oriVal;
                }
                lineLength = 0;
                centerPos = Vector3.zero;
            });

            explosionSound.volume = (float)Singleton<AudioManager>.Instance().GetSoundVolume() / laserExplosionCount;
            // The explosion sound is skipped when the hit object is named Edge.
            if (hitTarget != null && hitTarget.name != "Edge")
            {
                explosionSound.Play();
            }
        }

        if (chargeEffect != null)
        {
            chargeEffect.SetActive(false);
        }

        // The shoot sound fades out over 0.75 s in both the fade and break paths.
        Singleton<AudioManager>.Instance().StopSoundFadeOut(shootSound, 0.75f);
    }

    private void EnableDisappear(Vector3 lineCenter, float lineLength)
    {
        disappearEffect.GetComponent<UnityEngine.VFX.VisualEffect>().SetVector3("CenterPos", lineCenter);
        disappearEffect.GetComponent<UnityEngine.VFX.VisualEffect>().SetFloat("BoxSize", lineLength);
        disappearEffect.SetActive(true);
    }

    /// <summary>
    /// Shows the charge effect on a powered lane, and does nothing during turn calculation or
    /// preview. A dead ship or a lane with 0 power gets its charge effect and cannon glow turned
    /// off.
    /// </summary>
    public void EnableCharge()
    {
        if (Singleton<BattleManager>.Instance().turnStatus == TurnStatus.TurnCaculate || Singleton<BattleManager>.Instance().turnStatus == TurnStatus.TurnCaculateEnd
            || Singleton<PreviewManager>.Instance().isPreviewing)
        {
            return;
        }

        startPos = GetStartPos();

        if (shipController.isDead)
        {
            chargeEffect.SetActive(false);
            RefreshCannonMaterial(false);
            return;
        }


        if (GetLineTotal() == 0)
        {
            chargeEffect.SetActive(false);
            RefreshCannonMaterial(false);
            return;
        }

        RefreshSize();
        chargeEffect.transform.localScale = effectScale;

        RefreshCannonMaterial(true);
        if (chargeEffect.activeSelf == false)
        {
            chargeEffect.SetActive(true);
        }
        chargeEffect.transform.position = startPos;
    }


    private void RefreshCannonMaterialValue(float val)
    {
        modController.SetCannonSpriteMaterial(line, val);
    }

    private float GetCannonMaterialVal()
    {
        return modController.GetCannonSpriteMaterialVal(line);
    }

    /// <summary>
    /// On sets the lane's cannon material to currentTotalLV / 10, for example level 4 gives 0.4,
    /// and off sets 0. It uses the tier from the last RefreshSize, so callers refresh the size
    /// first.
    /// </summary>
    private void RefreshCannonMaterial(bool open = false)
    {
        if (open == true)
        {
            modController.SetCannonSpriteMaterial(line, (float)currentTotalLV / 10f);
        }
        else
        {
            modController.SetCannonSpriteMaterial(line, 0);
        }
    }

    /// <summary>
    /// Maps the power tier to a width and effect multiplier that grows with the tier and stays at
    /// 2.2 from tier 10 up. For example, power 45 is tier 4, giving 1.7 times initLaserWidth.
    /// </summary>
    private void RefreshSize()
    {
        currentTotalLV = GetLineTotallevel();
        switch (currentTotalLV)
        {
            case 0:
                laserWidth = initLaserWidth * 0.6f;
                effectScale = Vector3.one * 0.6f;
                break;

            case 1:
                laserWidth = initLaserWidth * 0.9f;
                effectScale = Vector3.one * 0.9f;
                break;

            case 2:
                laserWidth = initLaserWidth * 1.2f;
                effectScale = Vector3.one * 1.2f;
                break;

            case 3:
                laserWidth = initLaserWidth * 1.5f;
                effectScale = Vector3.one * 1.5f;
                break;

            case 4:
                laserWidth = initLaserWidth * 1.7f;
                effectScale = Vector3.one * 1.7f;
                break;

            case 5:
                laserWidth = initLaserWidth * 1.8f;
                effectScale = Vector3.one * 1.8f;
                break;

            case 6:
                laserWidth = initLaserWidth * 2f;
                effectScale = Vector3.one * 2f;
                break;

            case 7:
                laserWidth = initLaserWidth * 2f;
                effectScale = Vector3.one * 2f;
                break;

            case 8:
                laserWidth = initLaserWidth * 2.1f;
                effectScale = Vector3.one * 2.1f;
                break;
            case 9:
                laserWidth = initLaserWidth * 2.1f;
                effectScale = Vector3.one * 2.1f;
                break;

            case 10:
                laserWidth = initLaserWidth * 2.2f;
                effectScale = Vector3.one * 2.2f;
                break;

            default:
                laserWidth = initLaserWidth * 2.2f;
                effectScale = Vector3.one * 2.2f;
                break;

        }
    }

    /// <summary>
    /// With Init's values, the start sits 0.2 units ahead in the firing direction. For the player,
    /// -0.3 * 2 + 4 * 0.1 = -0.2, giving x + 0.2. For the enemy, 0.3 * 2 - 0.4 = 0.2, giving x -
    /// 0.2.
    /// </summary>
    private Vector3 GetStartPos()
    {
        return transform.position - new Vector3(co.offset.x * 2 + 4 * offset, 0, 0);
    }
}

/// <summary>
/// Each time it is enabled, centres the attached effect on the parent line and sets BoxSize to the
/// line's length.
/// </summary>
public class LaserDisappear : MonoBehaviour
{
    LineRenderer laser;
    UnityEngine.VFX.VisualEffect vfx;
    private void Awake()
    {
        laser = GetComponentInParent<LineRenderer>();
        vfx = GetComponent<UnityEngine.VFX.VisualEffect>();
    }

    private void OnEnable()
    {
        vfx.transform.position = (laser.GetPosition(0) + laser.GetPosition(laser.positionCount - 1)) / 2;
        vfx.SetFloat("BoxSize", Vector3.Distance(laser.GetPosition(0), laser.GetPosition(laser.positionCount - 1)));
    }
}
