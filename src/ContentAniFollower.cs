/*
 * Makes a target transform trail this object's local position. Init links the target, gives it a
 * ContentAniFollowerTarget pointing back here and snaps it into place. Each Update where the
 * positions differ starts a followTime-long local move tween. If this object moves mid-tween, the
 * tween is killed and restarted toward the new spot, and tweens are also killed on enable and
 * disable.
 */
using DG.Tweening;
using UnityEngine;

public class ContentAniFollower : MonoBehaviour
{
    public float followTime = 0.4f;
    public Transform target;

    Tween tween;

    Vector3 localPos;

    private void OnEnable()
    {
        if(tween != null)
        {
            tween.Kill(); tween = null;
        }
    }

    private void OnDisable()
    {
        if (tween != null)
        {
            tween.Kill(); tween = null;
        }
    }

    public void Init(Transform target)
    {
        gameObject.SetActive(true);

        this.target = target;

        ContentAniFollowerTarget pre = target.GetComponent<ContentAniFollowerTarget>();
        if(pre == null)
        {
            pre = target.gameObject.AddComponent<ContentAniFollowerTarget>();
        }
        pre.follow = this;
        target.gameObject.SetActive(true);
        target.transform.localPosition = transform.localPosition;
    }

    private void Update()
    {
        if (target == null)
            return;
        if (target.localPosition != transform.localPosition)
        {
            // localPos is this object's position when the current tween began, so a change shows
            // that the destination has moved.
            if(localPos != transform.localPosition)
            {
                localPos = transform.localPosition;
                if (tween != null)
                {
                    tween.Kill(); tween = null;
                }
            }
            // Only one tween runs at a time; OnComplete clears it so the next difference can start
            // a new one.
            if(tween!=null)
            {
                return;
            }

            tween = target.DOLocalMove(transform.localPosition, followTime).OnComplete(() =>
            {
                tween = null;
            });
        }
    }
}
