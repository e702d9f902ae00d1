/*
 * Places and animates the collider that marks where two opposing lasers meet, based on how their
 * clash turned out. InitPosAndTarget records the outcome, raises LaserController's shared
 * explosion counter, and either shakes the first child or snaps to the losing side. It also writes
 * win, lose or equal into the given laser. For the win cases, MoveToTarget then tweens the
 * collider toward the loser's unit or ship. Once lockTarget is set, Update keeps the collider on
 * that target every frame, and Clear resets and hides it for reuse.
 */
using UnityEngine;
using DG.Tweening;
using Utils;

public class LaserColliderController : MonoBehaviour
{
    /// <summary>
    /// Extra x distance applied when a side has backed off.
    /// </summary>
    private float backOffset = 1;
    /// <summary>
    /// While true, Update makes the collider follow targetController, or shipController when there
    /// is no unit.
    /// </summary>
    private bool lockTarget = false;
    public ColliderStatus colliderStatus = ColliderStatus.nill;
    /// <summary>
    /// The unit to follow. When it is null, the whole ship from BattleManager is used instead.
    /// </summary>
    ShipUnitController targetController = null;
    ShipController shipController = null;
    float targetPosX = 0;

    /// <summary>
    /// Back-off flags for each side, saved by InitPosAndTarget for the later MoveToTarget call.
    /// </summary>
    bool playerBackOff = false;
    bool enemyBackOff = false;

    /// <summary>
    /// Leaves the back-off flags and targetPosX as they are; InitPosAndTarget overwrites the flags
    /// on the next use.
    /// </summary>
    public void Clear()
    {
        lockTarget = false;
        colliderStatus = ColliderStatus.nill;
        targetController = null;
        shipController = null;
        gameObject.SetActive(false);
    }

    public void InitPosAndTarget(ColliderStatus colliderStatus, ShipUnitController back, LaserController laser, bool playerBackOff, bool enemyBackOff)
    {
        this.colliderStatus = colliderStatus;
        targetController = back;
        this.playerBackOff = playerBackOff;
        this.enemyBackOff = enemyBackOff;

        // An equal clash adds 2 to the explosion count and every other outcome adds 1.
        // ColliderStatus.nill adds nothing and leaves the position and the laser untouched.
        switch (colliderStatus)
        {
            case ColliderStatus.equal:
                LaserController.laserExplosionCount += 2;
                // A tie shakes in a random horizontal direction. A player win shakes right and an
                // enemy win shakes left.
                Shake(UtilsClass.SystemRandomBool() ? Vector3.right : Vector3.left);
                SetLaserStatus(laser, LaserStatus.equal);
                break;

            case ColliderStatus.playerWin:
                LaserController.laserExplosionCount += 1;
                Shake(Vector3.right);
                // The outcome is from the player's side. An enemy-owned laser therefore gets lose
                // on a player win and win on an enemy win.
                if (laser.shipController.playerflag)
                {

                    SetLaserStatus(laser, LaserStatus.win);
                }
                else
                {

                    SetLaserStatus(laser, LaserStatus.lose);
                }
                break;

            case ColliderStatus.enemyWin:
                LaserController.laserExplosionCount += 1;
                Shake(Vector3.left);
                if (laser.shipController.playerflag)
                {

                    SetLaserStatus(laser, LaserStatus.lose);
                }
                else
                {

                    SetLaserStatus(laser, LaserStatus.win);
                }
                break;

            case ColliderStatus.playerWinNoDefence:
                LaserController.laserExplosionCount += 1;
                // With no defending unit, the collider jumps straight to the target's x, plus
                // backOffset if the enemy backed off, and locks on. MoveToTarget then has nothing
                // to tween for this case.
                if (targetController != null)
                {
                    transform.position = new Vector3(targetController.transform.position.x + (enemyBackOff ? backOffset : 0), transform.position.y, transform.position.z);
                }
                else
                {
                    shipController = Singleton<BattleManager>.Instance().enemyShip;
                    transform.position = new Vector3(shipController.transform.position.x + (enemyBackOff ? backOffset : 0), transform.position.y, transform.position.z);
                }
                lockTarget = true;
                break;

            case ColliderStatus.enemyWinNoDefence:
                LaserController.laserExplosionCount += 1;
                if (targetController != null)
                {
                    transform.position = new Vector3(targetController.transform.position.x - (playerBackOff ? backOffset : 0), transform.position.y, transform.position.z);
                }
                else
                {
                    // Falls back to the player ship and stores it so that Update can follow its x
                    // once locked.
                    shipController = Singleton<BattleManager>.Instance().playerShip;
                    transform.position = new Vector3(shipController.transform.position.x + (playerBackOff ? backOffset : 0), transform.position.y, transform.position.z);
                }
                lockTarget = true;
                break;
        }
    }

    /// <summary>
    /// Copies the matching status onto the laser. A null laser is ignored, and any other status
    /// leaves the laser unchanged.
    /// </summary>
    private void SetLaserStatus(LaserController laser, LaserStatus laserStatus)
    {
        if (laser != null)
        {
            switch (laserStatus)
            {
                case LaserStatus.equal:
                    laser.laserStatus = LaserStatus.equal;
                    break;

                case LaserStatus.win:
                    laser.laserStatus = LaserStatus.win;
                    break;

                case LaserStatus.lose:
                    laser.laserStatus = LaserStatus.lose;
                    break;
            }
        }
    }

    public void Shake(Vector3 dir)
    {
        // Shakes only the first child, so the root stays free for MoveToTarget's x tween. The
        // duration scales with aniSpeed: at aniSpeed 1 it lasts 1.5 s, with strength 1 along dir,
        // vibrato 10 and randomness 120.
        transform.GetChild(0).DOShakePosition(1.5f * Define.systemValue.aniSpeed, dir * 1f, 10, 120);
    }
    /// <summary>
    /// Kills the tweens on both the child and the root so nothing keeps animating the destroyed
    /// transforms.
    /// </summary>
    private void OnDestroy()
    {
        transform.GetChild(0).DOKill();
        transform.DOKill();
    }

    /// <summary>
    /// The win cases tween x over moveTime with InCirc easing, so the motion speeds up toward the
    /// end. The target is the losing unit, or the losing ship plus backOffset if that side backed
    /// off. Following does not start here; it starts once LockTarget is called. The no-defence
    /// cases were already placed by InitPosAndTarget, so they only lock.
    /// </summary>
    public void MoveToTarget(float moveTime)
    {
        switch (colliderStatus)
        {
            case ColliderStatus.equal:
                break;

            case ColliderStatus.playerWin:
                if (targetController != null)
                {
                    targetPosX = targetController.transform.position.x;
                }
                else
                {
                    shipController = Singleton<BattleManager>.Instance().enemyShip;
                    targetPosX = shipController.transform.position.x + (enemyBackOff ? backOffset : 0);
                }
                transform.DOMoveX(targetPosX, moveTime).SetEase(Ease.InCirc);
                break;

            case ColliderStatus.enemyWin:
                if (targetController != null)
                {
                    targetPosX = targetController.transform.position.x;
                }
                else
                {
                    shipController = Singleton<BattleManager>.Instance().playerShip;
                    targetPosX = shipController.transform.position.x + (playerBackOff ? backOffset : 0);
                }
                transform.DOMoveX(targetPosX, moveTime).SetEase(Ease.InCirc);
                break;

            case ColliderStatus.playerWinNoDefence:
                lockTarget = true;
                break;

            case ColliderStatus.enemyWinNoDefence:
                lockTarget = true;
                break;
        }
    }

    /// <summary>
    /// Ignored while the status is nill, for example after Clear, so an unassigned collider never
    /// starts following.
    /// </summary>
    public void LockTarget()
    {
        if (colliderStatus == ColliderStatus.nill)
        {
            return;
        }
        lockTarget = true;
    }

    /// <summary>
    /// A unit target is followed on all three axes. A ship is followed only on x, keeping the
    /// collider's own y and z. With neither set, the position stays put.
    /// </summary>
    private void Update()
    {
        if (lockTarget == true)
        {
            if (targetController != null)
            {
                transform.position = targetController.transform.position;
            }
            else
            {
                if (shipController != null)
                {
                    transform.position = new Vector3(shipController.transform.position.x, transform.position.y, transform.position.z);
                }
            }
        }
    }
}
