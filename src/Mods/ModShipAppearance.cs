/*
 * Builds a ship's Unity object tree from a mod description and returns its ShipModController. The
 * tree is a root named after the mod and ship, an Offset child holding either a Spriter animation
 * or a plain sprite, and a Particle branch holding jet, trail and laser anchor points. Component
 * positions are given in image pixels and converted to local units, and a CENTER entry shifts the
 * whole Offset. Laser anchors are then fitted to the ship's cell rows from ShipData.
 */
using System.Linq;
using System.Collections.Generic;
using SpriterDotNetUnity;
using UnityEngine;

namespace Mods
{
    /// <summary>
    /// A component entry: pos is a pixel point on the ship image, norm is a direction that only
    /// rotates jets, and type picks the effect prefab and the parent object.
    /// </summary>
    public class ModShipComponent {
        public Vector2 pos;
        public Vector2 norm;
        public string type;
    }

    public class ModShipAppearance {
        public string animation;

        public string image;

        public string modID;

        public string nameInMod;

        public List<ModShipComponent> components;

        /// <summary>
        /// Laser skin name appended to FilePath.laserSkin; when that load gives null, LaserSpiral
        /// is used instead.
        /// </summary>
        public string laser;

        public ShipModController buildShipMod(ShipData shipData) {
            GameObject shipObj = new GameObject(modID + "." + nameInMod);
            GameObject shipOffset = new GameObject("Offset");
            shipOffset.SetParent(shipObj);

            Sprite sprite = ModUtils.LoadSprite(modID, image);
            // Half the image size divided by 100, so a pixel point p maps to (p - size/2)/100
            // units from the image center; e.g. a 400 px wide image gives 2, and pos.x 400 lands
            // at +2 on its right edge.
            float spriteWidth = sprite.rect.width / 200, spriteHeight = sprite.rect.height / 200;

            ShipModController ctrl = shipObj.AddComponent<ShipModController>();
            if (animation != null) {
                GameObject animObj = ModUtils.LoadSpriter(modID, animation).gameObject;
                animObj.SetParent(shipOffset);
                ctrl.shipSpriteCenter = animObj.transform;
            } else {
                GameObject shipSprite = new GameObject("ShipSprite");
                shipSprite.SetParent(shipOffset);
                SpriteRenderer shipRenderer = shipSprite.AddComponent<SpriteRenderer>();
                shipRenderer.sprite = sprite;
                ctrl.shipSpriteCenter = shipSprite.transform;
            }
            // Pushes every ship renderer below order 0 while keeping their relative order: orders
            // 0, 2, 5 give highest 5 and become -6, -4, -1. This runs before Particle exists, so
            // effect renderers added later keep their own orders.
            int highestOrder = 0;
            foreach (SpriteRenderer renderer in shipOffset.GetComponentsInChildren<SpriteRenderer>(true)) {
                renderer.sortingLayerName = "Ship";
                if (renderer.sortingOrder > highestOrder)
                    highestOrder = renderer.sortingOrder;
            }
            foreach (SpriteRenderer renderer in shipOffset.GetComponentsInChildren<SpriteRenderer>(true)) {
                renderer.sortingOrder -= highestOrder + 1;
            }

            GameObject particle = new GameObject("Particle");
            particle.SetParent(shipOffset);
            ctrl.particle = particle.transform;

            GameObject jetFather = new GameObject("Jet");
            jetFather.SetParent(particle);
            ctrl.jetFather = jetFather.transform;

            GameObject movingTrailSpotFather = new GameObject("MovingTrailSpot");
            movingTrailSpotFather.SetParent(particle);
            ctrl.movingTrailSpotFather = movingTrailSpotFather.transform;

            GameObject movingTrailFather = new GameObject("MovingTrail");
            movingTrailFather.SetParent(particle);
            ctrl.movingTrailFather = movingTrailFather.transform;

            foreach (ModShipComponent component in components) {
                if (component.type.ToUpper() == "CENTER") {
                    // Negates the usual point transform, so the marked pixel ends up at the root's
                    // origin.
                    shipOffset.transform.localPosition = new Vector3(spriteWidth - component.pos.x / 100, component.pos.y / 100 - spriteHeight);
                    continue;
                }
                string path = component.type.ToUpper() switch {
                    "JET_BURN" => "Jet/Jet_Burning",
                    "JET_FIRE" => "Jet/Jet_Fire",
                    "JET_GHOST" => "Jet/Jet_Ghost",
                    "JET_TRAIL" => "Jet/Jet_Trail",
                    "JET_AIR" => "Jet/Jet_Air",
                    "MOVINGTRAIL" => "MovingTrail",
                    "MOVINGTRAILSPOT" => "MovingTrailSpot",
                    _ => null
                };
                // Types without a prefab, LASER included, become empty anchors under Particle.
                GameObject obj = path == null ? new GameObject() : Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.effect + path);
                obj.name = component.type;
                GameObject father = component.type.ToUpper() switch {
                    "JET_BURN" => jetFather,
                    "JET_FIRE" => jetFather,
                    "JET_GHOST" => jetFather,
                    "JET_TRAIL" => jetFather,
                    "JET_AIR" => jetFather,
                    "MOVINGTRAIL" => movingTrailFather,
                    "MOVINGTRAILSPOT" => movingTrailSpotFather,
                    _ => particle
                };
                obj.SetParent(father);
                if (father == jetFather) {
                    obj.AddComponent<NoGPUHider>();
                }
                // Y is flipped: pos.y counts down from the image's top edge, so pos.y 0 sits at
                // +spriteHeight.
                obj.transform.localPosition = new Vector3(component.pos.x / 100 - spriteWidth, spriteHeight - component.pos.y / 100);
                float angle = 0;
                // A norm near zero keeps angle 0. Only jets are rotated, by angle - 90, so norm
                // (1, 0) gives 0 degrees and a -90 degree turn.
                if (Mathf.Abs(component.norm.x) + Mathf.Abs(component.norm.y) > 0.00001f)
                    angle = Mathf.Atan2(component.norm.y, component.norm.x) / Mathf.PI * 180;
                if (father == jetFather) {
                    obj.transform.localRotation = Quaternion.Euler(0, 0, angle - 90);
                }
                if (component.type.ToUpper() == "LASER")
                    ctrl.laserPos.Add(obj);
            }

            ctrl.laserPrefab = Singleton<ResourcesManager>.Instance().LoadAsMod(FilePath.laserSkin + laser);
            if (ctrl.laserPrefab == null)
                ctrl.laserPrefab = Singleton<ResourcesManager>.Instance().LoadAsMod(FilePath.laserSkin + "LaserSpiral");

            // Puts the highest mod laser anchor first, so index i pairs with row i counted down
            // from shipCenter.y. Each of the shipSize.y rows gets y = shipCenter.y - i; existing
            // anchors keep their x, and missing ones are created at posX, which uses a different
            // formula for player ships. E.g. shipSize.y 3, shipCenter.y 1 and one LASER component:
            // that anchor moves to y 1, and two new anchors take y 0 and -1.
            ctrl.laserPos.Sort((i, j) => -i.transform.localPosition.y.CompareTo(j.transform.localPosition.y));
            for (int i = 0; i < shipData.shipSize.y; i++) {
                float posX = shipData.shipCenter.x - 2;
                if (shipData is PlayerShipData)
                    posX = shipData.shipSize.x - 3 - shipData.shipCenter.x;
                float posY = shipData.shipCenter.y - i;
                if (i >= ctrl.laserPos.Count) {
                    GameObject obj = new GameObject("laser");
                    obj.SetParent(particle);
                    obj.transform.localPosition = new Vector3(posX, posY);
                    ctrl.laserPos.Add(obj);
                    continue;
                }
                GameObject existed = ctrl.laserPos[i];
                existed.transform.localPosition = new Vector3(existed.transform.localPosition.x, posY);
            }
            // Anchors beyond the row count are destroyed and removed, so the list holds exactly
            // one anchor per row.
            if (shipData.shipSize.y < ctrl.laserPos.Count) {
                for (int i = shipData.shipSize.y; i < ctrl.laserPos.Count; i++) {
                    Object.Destroy(ctrl.laserPos[i]);
                }
                ctrl.laserPos.RemoveRange(shipData.shipSize.y, ctrl.laserPos.Count - shipData.shipSize.y);
            }
            // Final order is ascending y, so index 0 is the lowest row.
            ctrl.laserPos.Sort((i, j) => i.transform.localPosition.y.CompareTo(j.transform.localPosition.y));
            movingTrailFather.SetActive(false);
            return ctrl;
        }
    }
}
