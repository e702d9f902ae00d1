/*
 * Holds this object's first child on a target's position each frame, destroying the object once
 * the target is gone or was never set.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Effect_Follow : MonoBehaviour
{
    Transform target;
    Transform child;
    public void Init(Transform target)
    {
        this.target = target;
        if (child == null)
        {
            child = transform.GetChild(0);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (child!=null &&target!=null)
        {
            child.position = target.transform.position;
        }
        else if (target==null)
        {
            Destroy(gameObject);
        }
    }
}
