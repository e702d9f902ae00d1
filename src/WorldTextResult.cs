/*
 * Shows a world-space marker for a previewed battle result. A backing sprite is chosen by the sign
 * of the result and coloured for the hover state, and an icon marks the side that would die. The
 * four result sprites are static, so they are loaded once and shared by every instance. The
 * backing's parent pops in with a half-second scale tween on Awake, and again whenever Refresh
 * reports a changed value. OnDestroy kills the tweens on its transforms.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

public class WorldTextResult : MonoBehaviour
{
    public TextMeshPro text;
    public SpriteRenderer under;
    public SpriteRenderer deathPlayer;
    public SpriteRenderer deathEnemy;
    static Sprite playerWin;
    static Sprite enemyWin;
    static Sprite equal;
    static Sprite miss;
    /// <summary>
    /// Kept so that a new pop-in can kill a running one before restarting from scale 0.
    /// </summary>
    Tween underEnableTween;

    private void Awake()
    {
        if (null == playerWin)
            playerWin = ResourcesManager.Instance()
                .Load<Sprite>(FilePath.iconEffect + "result_win");
        if (null == enemyWin)
            enemyWin = ResourcesManager.Instance()
                .Load<Sprite>(FilePath.iconEffect + "result_lose");
        if (null == equal)
            equal = ResourcesManager.Instance()
                .Load<Sprite>(FilePath.iconEffect + "result_equal");
        if (null == miss)
            miss = ResourcesManager.Instance()
                .Load<Sprite>(FilePath.iconEffect + "result_miss");
        if (null != underEnableTween)
        {
            underEnableTween.Kill();
        }
        under.transform.parent.transform.localScale = Vector3.zero;
        underEnableTween = under.transform.parent.DOScale(Vector3.one, 0.5f);
    }

    /// <summary>
    /// Hides the backing and both death icons; the next Refresh shows them again as the result
    /// requires.
    /// </summary>
    public void Off()
    {
        under.gameObject.SetActive(false);
        deathEnemy.gameObject.SetActive(false);
        deathPlayer.gameObject.SetActive(false);
    }

    private void OnDestroy()
    {
        transform.DOKill();
        text.transform.DOKill();
        under.transform.parent.DOKill();
        if (null != underEnableTween)
        {
            underEnableTween.Kill();
        }
    }

    public void Refresh(bool hovering, BattleResultInfo battleResultInfo, bool valueChanged = false)
    {
        // With both totals at 0 the backing is hidden, though its sprite and colour are still set
        // below.
        if (battleResultInfo.playerTotal == 0 && battleResultInfo.enemyTotal == 0)
        {
            under.gameObject.SetActive(false);
        }
        else
        {
            under.gameObject.SetActive(true);
        }
        deathEnemy.gameObject.SetActive(false);
        deathPlayer.gameObject.SetActive(false);
        if (valueChanged)
        {
            if (null != underEnableTween)
            {
                underEnableTween.Kill();
            }
            under.transform.parent.transform.localScale = Vector3.zero;
            underEnableTween = under.transform.parent.DOScale(Vector3.one, 0.5f);
        }
        // A missing ship on either side shows the miss sprite in the neutral colours, with no
        // death icon.
        if (null == battleResultInfo.playerShipController || null == battleResultInfo.enemyShipController)
        {
            under.sprite = miss;
            if (!hovering) under.color = RareColor.battleResultUnderImageEqual;
            else under.color = RareColor.battleResultUnderImageHoverEqual;
        }
        else
        {
            // A positive result favours the player: it shows the win sprite, and the enemy death
            // icon only when HPBarPanel previews the enemy ship as dead. A negative result mirrors
            // this for the player ship. A result of 0 shows the equal sprite in the neutral
            // colours.
            if (battleResultInfo.result > 0)
            {
                under.sprite = playerWin;
                if (!hovering) under.color = RareColor.battlePlayerUnderImageColor;
                else under.color = RareColor.battlePlayerUnderImageHoverColor;

                if (HPBarPanel.IsDeadPreview(battleResultInfo.enemyShipController))
                {
                    deathEnemy.gameObject.SetActive(true);
                }
            }
            else if (battleResultInfo.result < 0)
            {
                under.sprite = enemyWin;
                if (!hovering) under.color = RareColor.battleEnemyUnderImageColor;
                else under.color = RareColor.battleEnemyUnderImageHoverColor;
                if (HPBarPanel.IsDeadPreview(battleResultInfo.playerShipController))
                {
                    deathPlayer.gameObject.SetActive(true);
                }
            }
            else if (battleResultInfo.result == 0)
            {
                under.sprite = equal;
                if (!hovering) under.color = RareColor.battleResultUnderImageEqual;
                else under.color = RareColor.battleResultUnderImageHoverEqual;
            }
        }
    }
}
