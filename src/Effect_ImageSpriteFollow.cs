/*
 * Mirrors targetImage's sprite onto this Image. In each LateUpdate, a change in this object's
 * position, in its great-grandparent's scale, or in the target sprite turns the Image off and on
 * so it is rebuilt. SetTarget must run first, and that ancestor must exist.
 */
using UnityEngine;
using UnityEngine.UI;

public class Effect_ImageSpriteFollow : MonoBehaviour
{
    Image image;
    public Image targetImage;

    Vector3 lastPos;
    Vector3 lastScale;
    Transform p;
    void Awake()
    {
        image = GetComponent<Image>();
        lastPos = transform.position;
    }


    public void SetTarget(Image tar)
    {
        targetImage = tar;
        p = transform.parent.parent.parent;
        lastScale = p.localScale;
    }


    private void LateUpdate()
    {
        if (targetImage==null)
        {
            return;
        }
        if (!gameObject.activeInHierarchy)
        {
            return;
        }
        if(p==null)
        {
            return;
        }
        if (p.localScale!=lastScale)
        {
            lastScale = p.localScale;
            image.enabled = false;
            image.enabled = true;
        }



        if (lastPos!= transform.position)
        {
            lastPos = transform.position;
            image.enabled = false;
            image.enabled = true;
        }
        if (image.sprite != targetImage.sprite)
        {
            image.sprite = targetImage.sprite;
            image.enabled = false;
            image.enabled = true;
        }
    }
}
