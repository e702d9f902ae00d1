/*
 * Keeps the follower's active state matching its target: enabling the target shows the follower
 * and snaps to it, and disabling hides the follower, but only while the follower still targets
 * this transform.
 */
using DG.Tweening;
using UnityEngine;

public class ContentAniFollowerTarget : MonoBehaviour
{
    public ContentAniFollower follow;

    private void OnEnable()
    {
        if (follow != null && follow.target == transform)
        {
            follow.gameObject.SetActive(true);
            follow.gameObject.SetActive(true);
            transform.localPosition = follow.transform.localPosition;
        }
    }

    private void OnDisable()
    {
        if (follow != null && follow.target == transform)
        {
            follow.gameObject.SetActive(false);
        }
    }
}
