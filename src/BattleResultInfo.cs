/*
 * Holds one battle row, identified by y, that pairs a player ship's power total with an enemy
 * ship's total and turns them into a signed result. SetPlayerInfo and SetEnemyInfo fill each side.
 * GetResult computes result using the multipliers and replacements of both sides'
 * PowerDataLineContainer, and RefreshDamage loads that result into the owned DamageMaker.
 * ShowTextMesh draws three world-space labels whose colours follow result and hovering. The last
 * shown values are kept so that the pop-in text effect plays only when a number changes. A
 * positive result favours the player and a negative one the enemy.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utils;

public class BattleResultInfo
{
    /// <summary>
    /// Row index; it decides which ship lines feed this row and sets the vertical position of the
    /// labels.
    /// </summary>
    public int y;
    public PlayerShipController playerShipController;
    public EnemyShipController enemyShipController;
    public int playerLine;
    public int enemyLine;
    public int playerTotal;
    public int enemyTotal;
    public TextMeshPro playerTextMesh;
    public TextMeshPro enemyTextMesh;
    public TextMeshPro resultTextMesh;
    /// <summary>
    /// Totals shown by the previous ShowTextMesh call, compared to decide whether the pop-in effect
    /// plays; both start at 0, so the first nonzero total always plays it.
    /// </summary>
    private int lastPlayer;
    private int lastEnemy;
    /// <summary>
    /// Result shown on the previous call, compared against result in ShowTextMeshTotal.
    /// </summary>
    public int lastTotal;
    public Sprite resultUnderImage;
    public Sprite deathImage;
    public PowerDataLineContainer playerContainer;
    public PowerDataLineContainer enemyContainer;
    /// <summary>
    /// Selects hover colours instead of normal colours for all three labels.
    /// </summary>
    public bool hovering;
    /// <summary>
    /// True only inside one ShowTextMeshTotal call, from the change check to its end, so
    /// SetColorHoverTotal can pass it on to WorldTextResult.Refresh.
    /// </summary>
    public bool valueChanged;

    public DamageMaker damageMaker;

    public int result;
    /// <summary>
    /// Derived from the sign of result: 5 gives win, 0 gives equal, -3 gives lose; assigning to it
    /// has no effect.
    /// </summary>
    public ResultStatus resultStatus
    {
        get
        {
            if (result > 0)
            {
                return ResultStatus.win;
            }
            else if (result == 0)
            {
                return ResultStatus.equal;
            }
            else
            {
                return ResultStatus.lose;
            }
        }
        set { }
    }

    public BattleResultInfo(int y, PlayerShipController playerShipController, EnemyShipController enemyShipController, int playerLine, int enemyLine, int playerTotal, int enemyTotal)
    {
        this.y = y;
        this.playerShipController = playerShipController;
        this.enemyShipController = enemyShipController;
        this.playerLine = playerLine;
        this.enemyLine = enemyLine;
        this.playerTotal = playerTotal;
        this.enemyTotal = enemyTotal;

        // The DamageMaker is given this row, so its Damage calls TakeDamage with false and does
        // not fire the directlyDamage event; target, caster and amount are set later by
        // RefreshDamage.
        damageMaker = new DamageMaker(null, null, 0, this);
    }

    /// <summary>
    /// Replaces the player side of the row; without a container the ship and line drop to null and
    /// -1, while the total is kept.
    /// </summary>
    public void SetPlayerInfo(PlayerShipController playerShipController, int playerLine = -1, int playerTotal = 0, PowerDataLineContainer powerDataLineContainer = null)
    {
        this.playerShipController = playerShipController;
        this.playerLine = playerLine;
        this.playerTotal = playerTotal;
        this.playerContainer = powerDataLineContainer;

        if (powerDataLineContainer == null)
        {
            this.playerShipController = null;
            this.playerLine = -1;
        }

        // This tests the parameter rather than the field, so the ship's lines are still scanned
        // even when the container argument was null. The last line whose grid y, converted by
        // BattleManager, equals this row's y becomes playerContainer.
        if (playerShipController != null)
        {
            foreach (var i in playerShipController.unitSetDataLine)
            {
                if (Singleton<BattleManager>.Instance().GetBattleGridYByPlayerShipY(i.Key.coor.y) == y)
                {
                    playerContainer = i.Value;
                }
            }
        }
    }

    /// <summary>
    /// Mirror of SetPlayerInfo for the enemy side, using the enemy ship-to-grid conversion.
    /// </summary>
    public void SetEnemyInfo(EnemyShipController enemyShipController, int enemyLine = -1, int enemyTotal = 0, PowerDataLineContainer powerDataLineContainer = null)
    {
        this.enemyShipController = enemyShipController;
        this.enemyLine = enemyLine;
        this.enemyTotal = enemyTotal;

        this.enemyContainer = powerDataLineContainer;

        if (powerDataLineContainer == null)
        {
            this.enemyShipController = null;
            this.enemyLine = -1;
        }

        if (enemyShipController != null)
        {
            foreach (var i in enemyShipController.unitSetDataLine)
            {
                if (Singleton<BattleManager>.Instance().GetBattleGridYByEnemyShipY(i.Key.coor.y) == y)
                {
                    enemyContainer = i.Value;
                }
            }
        }
    }
    /// <summary>
    /// Computes result from the difference of the totals. The winner's damageMul and the loser's
    /// damaged-multiplier total scale it. Then a damaged replacement on the loser, or failing that
    /// a damage replacement on the winner, passes it through that container's total method.
    /// Example: player 5, enemy 2, player damageMul 2, enemy damaged muls totalling 3, no
    /// replacements gives (5 - 2) * 2 * 3 = 18.
    /// </summary>
    public void GetResult()
    {
        if (playerTotal - enemyTotal > 0)
        {
            int enemyDamagedMul = 1;
            // With no enemy container or no entries, the multiplier stays 1.
            if (enemyContainer?.GetDamagedMuls().Count > 0)
            {
                enemyDamagedMul = enemyContainer.GetDamagedMulsTotal();
            }
            int heightResult = (playerTotal - enemyTotal) * (playerContainer == null ? 1 : playerContainer.damageMul) * enemyDamagedMul;

            // The loser's replacement is checked first, so it takes precedence over the winner's.
            if (enemyContainer?.GetDamagedReplaces().Count > 0)
            {
                result = enemyContainer == null ? heightResult : enemyContainer.GetDamagedTotal(heightResult);
            }
            else if (playerContainer?.GetDamageReplaces().Count > 0)
            {
                result = playerContainer == null ? heightResult : playerContainer.GetDamageTotal(heightResult);
            }
            else
            {
                result = heightResult;
            }
        }
        else if (playerTotal - enemyTotal < 0)
        {
            // Enemy side ahead: the same steps run with roles swapped, and the value is negated so
            // it stays below zero; player 1, enemy 4 and no containers give -3.
            int playerDamagedMul = 1;
            if (playerContainer?.GetDamagedMuls().Count > 0)
            {
                playerDamagedMul = playerContainer.GetDamagedMulsTotal();
            }

            int heightResult = (enemyTotal - playerTotal) * playerDamagedMul * (enemyContainer == null ? 1 : enemyContainer.damageMul);
            if (playerContainer?.GetDamagedReplaces().Count > 0)
            {
                result = playerContainer == null ? -heightResult : -playerContainer.GetDamagedTotal(heightResult);
            }
            else if (enemyContainer?.GetDamageReplaces().Count > 0)
            {
                result = enemyContainer == null ? -heightResult : -enemyContainer.GetDamageTotal(heightResult);
            }
            else
            {
                result = -heightResult;
            }
        }
        else
        {
            // Equal totals, including both zero, give 0 with no multipliers applied.
            result = 0;
        }
    }

    /// <summary>
    /// Passes the result to the DamageMaker. A positive result makes the enemy ship the target and
    /// the player the caster with that amount; a negative one swaps them and uses the absolute
    /// value; zero clears both ships.
    /// </summary>
    public void RefreshDamage()
    {
        if (result > 0)
        {
            damageMaker.Refresh(enemyShipController, playerShipController, result);
        }
        else if (result < 0)
        {
            damageMaker.Refresh(playerShipController, enemyShipController, -result);
        }
        else
        {
            damageMaker.Refresh(null, null, 0);
        }

    }

    /// <summary>
    /// Does nothing without a parent object; otherwise refreshes the player, enemy and result
    /// labels in that order.
    /// </summary>
    public void ShowTextMesh(Vector3 resultPositionOrigion, GameObject father, List<TextMeshPro> playerTextList, List<TextMeshPro> enemyTextList, List<TextMeshPro> resultTextLiST)
    {
        if (father == null)
        {
            return;
        }

        ShowTextMeshPlayer(resultPositionOrigion, father, playerTextList);
        ShowTextMeshEnemy(resultPositionOrigion, father, enemyTextList);
        ShowTextMeshTotal(resultPositionOrigion, father, resultTextLiST);
    }

    public void ShowTextMeshPlayer(Vector3 resultPositionOrigion, GameObject father, List<TextMeshPro> list)
    {
        // Each label is created once from the given list and parent and reused afterwards, since
        // ClearTextMesh only deactivates it.
        if (playerTextMesh == null)
        {
            playerTextMesh = UtilsClass.CreateResourcesByLowUse(list, father.transform, FilePath.worldText);
            playerTextMesh.transform.position = GetLineWorldCenterPosition(resultPositionOrigion - new Vector3(1, 0), y);
        }
        else
        {
            playerTextMesh.gameObject.SetActive(true);
        }

        // A zero total shows an empty string and leaves the colour unchanged.
        if (playerTotal == 0)
        {
            playerTextMesh.text = RareColor.emptyString;
        }
        else
        {
            // The text and the pop-in effect update only when the total differs from the one shown
            // last.
            if (lastPlayer != playerTotal)
            {
                Singleton<UIManager>.Instance().TextEffectIn(playerTextMesh.gameObject, 2, 0.5f);
                playerTextMesh.text = playerTotal.ToString();
            }

            if (!hovering)
            {
                playerTextMesh.color = RareColor.battlePlayerTextColor;
            }
            else
            {
                playerTextMesh.color = RareColor.battlePlayerHoverTextColor;
            }
        }
        lastPlayer = playerTotal;
        // The position is set again on every call so a moved origin moves the label: one unit left
        // of the origin for the player, one unit right for the enemy.
        playerTextMesh.transform.position = GetLineWorldCenterPosition(resultPositionOrigion - new Vector3(1, 0), y);
    }

    public void ShowTextMeshEnemy(Vector3 resultPositionOrigion, GameObject father, List<TextMeshPro> list)
    {
        if (enemyTextMesh == null)
        {
            enemyTextMesh = UtilsClass.CreateResourcesByLowUse(list, father.transform, FilePath.worldText);
            enemyTextMesh.transform.position = GetLineWorldCenterPosition(resultPositionOrigion + new Vector3(1, 0), y);
        }
        else
        {
            enemyTextMesh.gameObject.SetActive(true);
        }

        if (enemyTotal == 0)
        {
            enemyTextMesh.text = RareColor.emptyString;
        }
        else
        {
            if (lastEnemy != enemyTotal)
            {
                Singleton<UIManager>.Instance().TextEffectIn(enemyTextMesh.gameObject, 2, 0.5f);
                enemyTextMesh.text = enemyTotal.ToString();
            }

            if (!hovering)
            {
                enemyTextMesh.color = RareColor.battleEnemyTextColor;
            }
            else
            {
                enemyTextMesh.color = RareColor.battleEnemyHoverTextColor;
            }
        }
        lastEnemy = enemyTotal;
        enemyTextMesh.transform.position = GetLineWorldCenterPosition(resultPositionOrigion + new Vector3(1, 0), y);
    }

    public void ShowTextMeshTotal(Vector3 resultPositionOrigion, GameObject father, List<TextMeshPro> list)
    {
        if (resultTextMesh == null)
        {
            resultTextMesh = UtilsClass.CreateResourcesByLowUse(list, father.transform, FilePath.worldTextResult);
            resultTextMesh.transform.position = GetLineWorldCenterPosition(resultPositionOrigion, y);
            resultTextMesh.transform.SetParent(father.transform);
        }
        else
        {
            resultTextMesh.gameObject.SetActive(true);
        }

        // With both totals zero the row is empty, so the label is blanked and WorldTextResult.Off
        // is called.
        if (playerTotal == 0 && enemyTotal == 0)
        {
            resultTextMesh.text = RareColor.emptyString;
            //锁定图标隐藏
            resultTextMesh.GetComponent<WorldTextResult>().Off();
        }
        else
        {
            // valueChanged is raised here and lowered after colouring, so only the hover path
            // passes it on as true.
            if (lastTotal != result)
            {
                Singleton<UIManager>.Instance().TextEffectIn(resultTextMesh.gameObject, 2, 0.5f);
                valueChanged = true;
            }

            // The label shows only the magnitude; the colour tells which side is ahead.
            if (result > 0)
            {
                resultTextMesh.text = (result).ToString();
            }
            else
            {
                resultTextMesh.text = (-result).ToString();
            }

            if (!hovering)
            {
                SetColorTotal();
            }
            else
            {
                SetColorHoverTotal();
            }
        }
        lastTotal = result;
        valueChanged = false;
        resultTextMesh.transform.position = GetLineWorldCenterPosition(resultPositionOrigion, y);
    }

    /// <summary>
    /// Uses the equal colour whenever either ship is missing, whatever the result, then refreshes
    /// WorldTextResult with false for the change flag.
    /// </summary>
    public void SetColorTotal()
    {
        if (enemyShipController == null || playerShipController == null)
        {
            resultTextMesh.color = RareColor.battleResultTextEqual;
        }
        else if (result > 0)
        {
            resultTextMesh.color = RareColor.battlePlayerTextColor;
        }
        else if (result < 0)
        {
            resultTextMesh.color = RareColor.battleEnemyTextColor;
        }
        else
        {
            resultTextMesh.color = RareColor.battleResultTextEqual;
        }
        resultTextMesh.GetComponent<WorldTextResult>().Refresh(hovering, this, false);
    }

    /// <summary>
    /// Needs ShowTextMesh to have created the labels first, since they are used here without null
    /// checks.
    /// </summary>
    public void SetColor()
    {
        playerTextMesh.color = RareColor.battlePlayerTextColor;
        enemyTextMesh.color = RareColor.battleEnemyTextColor;
        SetColorTotal();
    }

    public void SetColorHover()
    {
        playerTextMesh.color = RareColor.battlePlayerHoverTextColor;
        enemyTextMesh.color = RareColor.battleEnemyHoverTextColor;
        SetColorHoverTotal();
    }

    /// <summary>
    /// Hover counterpart of SetColorTotal; it passes valueChanged on to WorldTextResult.Refresh.
    /// </summary>
    public void SetColorHoverTotal()
    {
        if (enemyShipController == null || playerShipController == null)
        {
            resultTextMesh.color = RareColor.battleResultHoverTextEqual;
        }
        else if (result > 0)
        {
            resultTextMesh.color = RareColor.battlePlayerHoverTextColor;
        }
        else if (result < 0)
        {
            resultTextMesh.color = RareColor.battleEnemyHoverTextColor;
        }
        else
        {
            resultTextMesh.color = RareColor.battleResultHoverTextEqual;
        }
        resultTextMesh.GetComponent<WorldTextResult>().Refresh(hovering, this, valueChanged);
    }

    /// <summary>
    /// Adds y plus half a unit to the origin's height: origin (3, 1, 0) with y = 2 gives (3, 3.5,
    /// 0).
    /// </summary>
    public Vector3 GetLineWorldCenterPosition(Vector3 resultPositionOrigion, int y)
    {
        return (new Vector3(0, y) * 1f + resultPositionOrigion + new Vector3(0, 0.5f, 0));
    }

    /// <summary>
    /// Hides the labels without destroying them, so the next ShowTextMesh reactivates the same
    /// objects.
    /// </summary>
    public void ClearTextMesh()
    {
        if (playerTextMesh != null)
        {
            playerTextMesh.gameObject.SetActive(false);
        }
        if (enemyTextMesh != null)
        {
            enemyTextMesh.gameObject.SetActive(false);
        }
        if (resultTextMesh != null)
        {
            resultTextMesh.gameObject.SetActive(false);
        }
    }
}

