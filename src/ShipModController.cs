/*
 * Drives a ship's visual add-ons: laser cannons, jet effects, breathing lights, moving trails and
 * the up/down movement shadows. Awake locates child transforms and caches each jet's starting
 * scale, then InitLaser must run before the laser, power-effect and shadow methods, because they
 * read the stored ship controller. InitLaser picks a laser prefab, spawns one laser per laser
 * position into the ship controller's list, and subscribes to unit power changes. The jet-scale
 * methods and shadow methods animate from cached base values with DOTween, and the shadow sprites
 * are created on first use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering.Universal;
using UnityEngine.VFX;
using Random = System.Random;

public class ShipModController : MonoBehaviour
{
    public Material cannonSpriteMaterial;
    private bool hasSpriteCannon = false; 
    /// <summary>
    /// Anchors for lasers; ChangeLaser and SetRandomLaserForMath create one laser per entry, and
    /// the laser's index equals its position here.
    /// </summary>
    public List<GameObject> laserPos = new List<GameObject>();
    /// <summary>
    /// Optional cannon sprites; when non-empty, each gets its own material copy in Awake so
    /// per-cannon colour and progress values stay separate.
    /// </summary>
    public List<SpriteRenderer> laserCannonSprite = new List<SpriteRenderer>();
    public GameObject laserPrefab;
    public Transform particle;
    public Transform shipSpriteCenter;
    public Transform jetFather;
    public Transform breathLightFather;
    public Transform movingTrailFather;
    public Transform movingTrailSpotFather;
    private List<VisualEffect> jets = new List<VisualEffect>();
    /// <summary>
    /// Parallel to jets by index: the BaseScale each jet had in Awake, used as the origin for every
    /// scale tween.
    /// </summary>
    private List<Vector3> jetsBaseScales = new List<Vector3>();
    /// <summary>
    /// Holds the same list object as shipController.laserControllers, so later changes to that list
    /// show up here too.
    /// </summary>
    private List<LaserController> lasers = new List<LaserController>();
    
    private ShipController shipController;
    protected SpriteRenderer moveUpShadow = null;
    protected SpriteRenderer moveDownShadow = null;
    protected Color moveShadowColor;
    protected Color moveShadowColorAlphaZero;
    protected Tween moveUpShadowTween;
    protected Tween moveDownShadowTween;

    private void Awake()
    {
        if (particle == null)
        {
            particle = transform.Find("Particle");
        }

        // Without a Particle child the method stops here, so jets stay empty and the cannon-sprite
        // setup below is skipped as well, leaving hasSpriteCannon false.
        if (particle == null)
        {
            return;
        }

        if (jetFather == null)
        {
            jetFather = particle.Find("Jet");
        }

        if (movingTrailFather == null)
        {
            movingTrailFather = particle.Find("MovingTrail");
        }

        if (movingTrailSpotFather == null)
        {
            movingTrailSpotFather = particle.Find("MovingTrailSpot");
        }

        if (breathLightFather == null)
        {
            breathLightFather = particle.Find("BreathingLights");
        }

        if (shipSpriteCenter == null)
        {
            shipSpriteCenter = transform.Find("ShipSpriteCenter");
        }

        if (shipSpriteCenter == null)
        {
            // Fallback when no ShipSpriteCenter child exists; GetChild(0) needs at least one
            // child.
            shipSpriteCenter = transform.GetChild(0);
        }

        if (jetFather != null)
        {
            jets = jetFather.GetComponentsInChildren<VisualEffect>().ToList();
            foreach (var o in jets)
            {
                jetsBaseScales.Add(o.GetVector3("BaseScale"));
            }
        }

        if (laserCannonSprite.Count == 0)
        {
            hasSpriteCannon = false;
        }
        else
        {
            hasSpriteCannon = true;
            foreach (var sprite in laserCannonSprite)
            {
                sprite.material = new(cannonSpriteMaterial);
            }
        }
    }

    private void OnDestroy()
    {
        Singleton<EventCenter>.Instance().RemoveEventListener<ShipUnitController, int>(EventName.shipUnitTotalPowerChange, ShipUnitPowerChangeEffect);
    }

    /// <summary>
    /// Must be called before any other laser, power-effect or shadow method, because they all go
    /// through the stored ship controller.
    /// </summary>
    public void InitLaser(ShipController shipController)
    {
        this.shipController = shipController;
        if (shipController is PlayerShipController)
        {
            var saveShip = Singleton<SaveManager>.Instance().GetCurrentSaveShipData();
            if (saveShip != null)
            {
                // A saved skin index of -1 means no skin, so the inspector's laserPrefab is kept.
                // If the skin ID or its resource is missing, the prefab is also kept.
                if (saveShip.laserSkinIndex != -1)
                {
                    int id = saveShip.laserSkinIndex;
                    var laser = Tool.Database.DataLaserSkinManager.Instance().GetDataByID(id);
                    if (laser != null)
                    {
                        GameObject gameObject = Resources.Load<GameObject>(FilePath.laserSkin + laser.Path);
                        if (gameObject != null)
                        {
                            laserPrefab = gameObject;

                            foreach (var sprite in laserCannonSprite)
                            {
                                // CannonHSV holds hue in degrees and saturation/value in percent;
                                // dividing scales them to the 0–1 range HSVToRGB expects, e.g.
                                // (180, 50, 100) becomes (0.5, 0.5, 1).
                                sprite.material.SetColor("_Color",Color.HSVToRGB(laser.CannonHSV[0] / 360f, laser.CannonHSV[1] / 100f, laser.CannonHSV[2] / 100f));
                            }
                        }
                    }
                }
            }
        }
        
        ChangeLaser(laserPrefab);
        Singleton<EventCenter>.Instance().AddEventListener<ShipUnitController,int>(EventName.shipUnitTotalPowerChange,ShipUnitPowerChangeEffect);
    }
    /// <summary>
    /// Replaces every current laser: the old ones are destroyed, and a new one is created at each
    /// laser position and initialised with its index. A null prefab falls back to the default
    /// player or enemy laser resource, chosen by playerflag.
    /// </summary>
    public void ChangeLaser(GameObject laserPrefab)
    {
        foreach (var laserController in shipController.laserControllers)
        {
            Destroy(laserController.gameObject);
        }
        shipController.laserControllers.Clear();
        for (int i = 0; i < laserPos.Count; i++)
        {
            LaserController temp;
            if (laserPrefab == null)
            {
                if (shipController.playerflag)
                {
                    temp = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.laserPlayer).GetComponent<LaserController>();
                }
                else
                {
                    temp = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.laserEnemy).GetComponent<LaserController>();
                }
            }
            else
            {
                temp = (Instantiate(laserPrefab)).GetComponent<LaserController>();
            }
            
            temp.transform.SetParent(shipController.transform);
            temp.transform.position = laserPos[i].transform.position;
            temp.Init(shipController.playerflag, shipController, i);
            shipController.laserControllers.Add(temp);
        }

        lasers = shipController.laserControllers;
    }
    public void SetRandomLaserForMath(List<string> pathList)
    {
        // Asks for one path per laser position. If fewer come back, the current lasers are left
        // untouched.
        var tempList = Utils.UtilsClass.RandomValues(pathList, laserPos.Count,"randlaserformath");
        if (laserPos.Count > tempList.Count)
        {
            //DO nothing
            return;
        }
        //强制清除原激光笔而不执行销毁动画
        foreach (var laserController in shipController.laserControllers)
        {
            Destroy(laserController.gameObject);
        }
        shipController.laserControllers.Clear();
        for (int i = 0; i < laserPos.Count; i++)
        {
            LaserController temp;
            temp = Singleton<ResourcesManager>.Instance().Load<GameObject>(tempList[i]).GetComponent<LaserController>();
            temp.transform.SetParent(shipController.transform);
            temp.transform.position = laserPos[i].transform.position;
            temp.Init(shipController.playerflag, shipController, i);
            shipController.laserControllers.Add(temp);
        }

        lasers = shipController.laserControllers;
    }
    /// <summary>
    /// Adds to the laser's local x instead of setting it, so repeated calls accumulate: two calls
    /// with 0.5 move it 1.0.
    /// </summary>
    public void SetLaserPos(int index, float offset)
    {
        shipController.laserControllers[index].transform.localPosition += new Vector3(offset,0,0);
    }
    /// <summary>
    /// Scales x and y of every jet's cached BaseScale by the given factors; z is always kept. Base
    /// (1,2,3) with factors (2,0.5,*) targets (2,1,3), an offset of (1,-1,0). The tween drives
    /// process from 0 to 1, so at 0.5 the jet is at (1.5,1.5,3).
    /// </summary>
    public void SetJetBaseScale(Vector3 targetScaleTimes, float time, Ease ease = Ease.Linear)
    {
        float process = 0f;
        List<Vector3> offsets = new List<Vector3>();
        for (int i = 0; i < jets.Count; i++)
        {
            offsets.Add(new Vector3(jetsBaseScales[i].x * targetScaleTimes.x,
                jetsBaseScales[i].y * targetScaleTimes.y,
                jetsBaseScales[i].z)-jetsBaseScales[i]);
        }
        DOTween.To(() => process, end => process = end, 1, time).SetEase(ease).OnUpdate(() =>
        {
            for (int i = 0; i < jets.Count; i++)
            {
                jets[i].SetVector3("BaseScale", offsets[i]*process+jetsBaseScales[i]);
            }
           
        });
    }
    /// <summary>
    /// Starts from each jet's current BaseScale and tweens process from 1 to 0 back to the cached
    /// base. With current (2,1,3) and base (1,2,3), the offset is (1,-1,0), and halfway the jet
    /// shows (1.5,1.5,3).
    /// </summary>
    public void SetJetBaseScaleToOrigion(float time, Ease ease = Ease.Linear)
    {
        float process = 1f;
        List<Vector3> offsets = new List<Vector3>();
        for (int i = 0; i < jets.Count; i++)
        {
            var baseScale = jets[i].GetVector3("BaseScale");
            offsets.Add(baseScale - jetsBaseScales[i]);
        }
        DOTween.To(() => process, end => process = end, 0, time).SetEase(ease).OnUpdate(() =>
        {
            for (int i = 0; i < jets.Count; i++)
            {
                jets[i].SetVector3("BaseScale", offsets[i]*process+jetsBaseScales[i]);
            }
        });
    }
    /// <summary>
    /// Listens to power changes from every ship unit. Events from the other side, or during battle
    /// end, are ignored. The unit's coor.y picks the laser whose effect the spawned particles fly
    /// toward, so coor.y must be a valid index into lasers.
    /// </summary>
    public void ShipUnitPowerChangeEffect(ShipUnitController shipUnitController, int num)
    {
        if (shipUnitController.shipController.playerflag != shipController.playerflag)
        {
            return;
        }
        if (Singleton<BattleManager>.Instance().battleOver)
        {
            return;
        }
        if (Singleton<BattleManager>.Instance().turnStatus == TurnStatus.BattleEnd)
        {
            return;
        }

        var fileName = lasers[shipUnitController.coor.y].slotFlyingInEffectString;
        Singleton<PoolManager>.Instance().LoadGameObject(FilePath.loadSlotFlying + fileName,(obj) =>
        {
            // The pooled object arrives later through a callback, by which time the unit may have
            // been destroyed.
            if(shipUnitController==null || obj == null) return;
            obj.transform.position = shipUnitController.transform.position;
            obj.GetComponent<Effect_Follow>().Init(lasers[shipUnitController.coor.y].chargeEffect.transform);
            obj.GetComponent<ActiveFalseByTimeForPool>().Init(FilePath.loadSlotFlying + fileName);
            
            // Caps the particle count, so a large power change still spawns at most
            // maxFlyingStringCount.
            if (num > Define.maxFlyingStringCount)
            {
                num = Define.maxFlyingStringCount;
            }

            obj.GetComponent<VisualEffect>().SetInt("SpawnCount", num);
        });
    }
    /// <summary>
    /// Turns off the parent and also each light and non-breathing light object individually.
    /// </summary>
    public void DisableLight()
    {
        breathLightFather.gameObject.SetActive(false);
        foreach(var light in breathLightFather.GetComponent<Effect_BreathingLights>().lights)
        {
            light.gameObject.SetActive(false);
        }
        foreach(var light in breathLightFather.GetComponent<Effect_BreathingLights>().nobreathLight)
        {
            light.gameObject.SetActive(false);
        }
    }
    public Transform GetMovingTrailFater()
    {
        return movingTrailFather;
    }
    public void SetMovingTrail(bool open)
    {
        if (movingTrailFather == null)
        {
            return;
        }
        foreach(var o in movingTrailFather.GetComponentsInChildren<VisualEffect>())
        {
            o.SetBool("Open", open);
        }
    }
    /// <summary>
    /// Ignored for dead ships, ships without cannon sprites or an out-of-range index; otherwise the
    /// value is clamped to the range 0 to 3.5 before being written to _Process.
    /// </summary>
    public void SetCannonSpriteMaterial(int index, float val)
    {
        if (shipController.isDead)
        {
            return;
        }

        if (!hasSpriteCannon)
        {
            return;
        }
        if (laserCannonSprite.Count <= index)
        {
            return;
        }
        SpriteRenderer spriteRenderer = laserCannonSprite[index];
        if (spriteRenderer == null)
        {
            return;
        }

        if (val > 3.5f)
        {
            val = 3.5f;
        }
        else if (val < 0)
        {
            val = 0;
        }
        spriteRenderer.material.SetFloat("_Process",val);
    }
    /// <summary>
    /// Returns 0 for every guard case, so a result of 0 does not tell an unset cannon apart from a
    /// real zero value.
    /// </summary>
    public float GetCannonSpriteMaterialVal(int index)
    {
        if (!hasSpriteCannon)
        {
            return 0;
        }
        if (laserCannonSprite.Count <= index)
        {
            return 0;
        }
        SpriteRenderer spriteRenderer = laserCannonSprite[index];
        if (spriteRenderer == null)
        {
            return 0;
        }
        return spriteRenderer.material.GetFloat("_Process");
    }

    /// <summary>
    /// ClearMoveShadowTween runs first, which also creates the shadows on first use. A positive y
    /// slides the up shadow to local (0, y, 0), e.g. y = 2 gives (0, 2, 0), and a negative y moves
    /// the down shadow instead. y = 0 only clears.
    /// </summary>
    public void MoveShadowByDir(int y)
    {
        ClearMoveShadowTween();
        if (y > 0)
        {
            moveUpShadow.transform.DOKill();
            moveUpShadow.gameObject.SetActive(true);
            moveUpShadow.transform.DOLocalMove(Vector3.up * y, 0.2f).SetEase(Ease.OutCubic);
            moveUpShadowTween = moveUpShadow.DOColor(moveShadowColor, 0.2f);
        }
        else if (y < 0)
        {
            moveDownShadow.transform.DOKill();
            moveDownShadow.gameObject.SetActive(true);  
            moveDownShadow.transform.DOLocalMove(Vector3.up * y, 0.2f).SetEase(Ease.OutCubic);
            moveDownShadowTween = moveDownShadow.DOColor(moveShadowColor, 0.2f);
        }
    }

    public void ClearMoveShadowTween()
    {
        // Lazy creation: both shadow prefabs are loaded under shipSpriteCenter, given the ship's
        // sprite, and the prefab colour is captured with a fully transparent copy for fading out.
        if (moveUpShadow == null || moveDownShadow == null)
        {
            var preview = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.moveUpShadow, shipSpriteCenter);
            var preview1 = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.moveDownShadow, shipSpriteCenter);
            var moveUp = preview.GetComponent<DotweenDestroyKiller>();
            var moveDown = preview1.GetComponent<DotweenDestroyKiller>();
            moveUpShadow = moveUp.GetComponent<SpriteRenderer>();
            moveDownShadow = moveDown.GetComponent<SpriteRenderer>();
            SetMovePreviewSprite();
            moveShadowColor = moveUpShadow.GetComponent<SpriteRenderer>().color;
            moveShadowColorAlphaZero = new Color(moveShadowColor.r, moveShadowColor.g, moveShadowColor.b, 0f);    
            moveUp.AddTween(moveUpShadowTween);
            moveDown.AddTween(moveDownShadowTween);
        }
        moveUpShadowTween?.Kill();
        moveDownShadowTween?.Kill();
        moveUpShadow.transform.DOKill();
        moveDownShadow.transform.DOKill();
        // Only a shadow that has been moved slides back to the origin, and it is deactivated once
        // it gets there.
        if (moveUpShadow.transform.localPosition != Vector3.zero)
        {
            moveUpShadow.transform.DOLocalMove(Vector3.zero, 0.1f).SetEase(Ease.OutCubic).OnComplete(() =>
            {
                moveUpShadow.gameObject.SetActive(false);
            });
        }
        if (moveDownShadow.transform.localPosition != Vector3.zero)
        {
            moveDownShadow.transform.DOLocalMove(Vector3.zero, 0.1f).SetEase(Ease.OutCubic).OnComplete(() =>
            {
                moveDownShadow.gameObject.SetActive(false);
            });
        }
        if (moveUpShadow.color != moveShadowColor)
        {
            moveUpShadowTween = moveUpShadow.DOColor(moveShadowColorAlphaZero, 0.1f);
        }
        if (moveDownShadow.color != moveShadowColor)
        {
            moveDownShadowTween = moveDownShadow.DOColor(moveShadowColorAlphaZero, 0.1f);
        }
    }
    /// <summary>
    /// Reads the ship image from the player or enemy data table according to playerflag. If there
    /// is no image path, the shadows keep the sprite they had.
    /// </summary>
    protected virtual void SetMovePreviewSprite()
    {
        string path = null;
        string modID = null;
        if (shipController.playerflag)
        {
            var data = Tool.Database.DataShipManager.Instance().GetDataByID((shipController as PlayerShipController).shipData.dataID);
            path = data.Image;
            modID = data.modID;
        }
        else
        {
            var data = Tool.Database.DataEnemyShipManager.Instance().GetDataByID((shipController as EnemyShipController).shipData.dataID);
            path = data.Image;
            modID = data.modID;
        }

        if (path == null)
        {
            return;
        }
        
        var sprite = Mods.ModUtils.LoadSprite(modID, path, FilePath.spriteWanted);
        moveUpShadow.sprite = sprite;
        moveDownShadow.sprite = sprite;

    }
}
