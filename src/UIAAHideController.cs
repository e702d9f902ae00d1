using System.Collections;
using UnityEngine;

/// <summary>
/// Shows and hides a piece of UI through the UIAA animations on and under it. Show activates the
/// object, which plays their show animations (a Show during a Hide cancels it and shows again).
/// Hide plays their hide animations and deactivates the object when the longest has finished;
/// HideAndDestroy destroys it then instead. Without animations the object goes at once.
/// </summary>
public class UIAAHideController : MonoBehaviour
{
    private Coroutine hiding;

    public void Show()
    {
        if (hiding != null)
        {
            StopCoroutine(hiding);
            hiding = null;
            foreach (BaseUIAnimAuto anim in GetComponentsInChildren<BaseUIAnimAuto>())
            {
                anim.Show();
            }
            return;
        }
        gameObject.SetActive(true);
    }

    private void OnDisable()
    {
        // Deactivated from outside during a hide: the coroutine stopped with the object.
        hiding = null;
    }

    public void Hide()
    {
        StartHide(false);
    }

    public void HideAndDestroy()
    {
        StartHide(true);
    }

    private void StartHide(bool destroy)
    {
        if (hiding != null)
        {
            StopCoroutine(hiding);
            hiding = null;
        }
        // An inactive object cannot run the animations (nor a coroutine), so it goes at once.
        float time = 0f;
        if (gameObject.activeInHierarchy)
        {
            foreach (BaseUIAnimAuto anim in GetComponentsInChildren<BaseUIAnimAuto>())
            {
                time = Mathf.Max(time, anim.Hide());
            }
        }
        if (time > 0f)
        {
            hiding = StartCoroutine(HideHandle(time, destroy));
        }
        else
        {
            Finish(destroy);
        }
    }

    private IEnumerator HideHandle(float time, bool destroy)
    {
        yield return new WaitForSeconds(time);
        hiding = null;
        Finish(destroy);
    }

    private void Finish(bool destroy)
    {
        if (destroy)
        {
            Destroy(gameObject);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
