/*
 * Runs a fade-to-black screen transition: Init stores the timings and shows the blocker, StartLoad
 * fades the image in, Loading runs the caller's callback while the screen is black, and EndLoad
 * fades back out and hides the panel. The blocker's active state acts as a busy flag, so an Init
 * during a running transition is ignored.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;

public class LoadPanel : BasePanel, IHideIgnore
{
    private UnityAction callback;
    private float lerpTimeStart;
    private float lerpTimeEnd;
    private float loadTime;
    private float endDelay;

    private Image image;
    private Tween alphaTween;

    public BlockPanel blockPanel;

    public void Init(UnityAction callback, float lerpTimeStart = 0.4f, float lerpTimeEnd = 0.3f, float time = 0.2f, float endDelay = 0)
    {
        // The blocker is only switched off in EndLoad, so calls are rejected until the fade-out
        // has begun.
        if (blockPanel.gameObject.activeSelf)
        {
            return;
        }


        this.callback = callback;
        this.lerpTimeStart = lerpTimeStart;
        this.lerpTimeEnd = lerpTimeEnd;
        loadTime = time;
        this.endDelay = endDelay;

        if (image == null)
        {
            image = GetComponent<Image>();
        }
        GetComponent<Canvas>().sortingLayerName = "UIEffect";

        blockPanel.gameObject.SetActive(true);

        StartLoad();
    }

    private void StartLoad()
    {
        // Starts from fully transparent black; with the defaults the run takes about 0.4 + 0.2 +
        // 0.3 = 0.9 seconds.
        image.color = new Color(Color.black.r, Color.black.g, Color.black.b, 0);
        if (alphaTween != null)
        {
            alphaTween.Kill();
        }
        alphaTween = image.DOColor(Color.black, lerpTimeStart).OnComplete(delegate { Loading(); });
    }

    private void Loading()
    {
        ESCPanel escPanel = UIManager.Instance().GetPanel<ESCPanel>(FilePath.escPanel);
        if (escPanel != null && escPanel.gameObject.activeInHierarchy)
        {
            escPanel.Hide();
        }

        if (callback != null)
        {
            callback();
        }
        // Invoke finds EndLoad by its name string, so renaming that method stops the fade-out.
        Invoke("EndLoad", loadTime);
    }

    private void EndLoad()
    {
        blockPanel.gameObject.SetActive(false);
        alphaTween = image.DOColor(new Color(Color.black.r, Color.black.g, Color.black.b, 0), lerpTimeEnd).SetDelay(endDelay).SetEase(Ease.OutQuint).OnComplete(delegate
        {
            Hide();
        });
    }
}
