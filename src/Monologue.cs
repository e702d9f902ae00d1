/*
 * Shows one pilot monologue card. Init sets the head, name and text, then fades the CanvasGroup in
 * over 0.4 seconds; Hide then waits last seconds and fades out over 0.4 seconds before
 * deactivating. A button click deactivates the card at once, and a running tween is killed first
 * so a reused card restarts.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Monologue : MonoBehaviour
{
    [SerializeField] float last = 4.5f;
    public Image headImage;
    public TextMeshProUGUI pilot;
    public TextMeshProUGUI text;
    public CanvasGroup canvasGroup;
    float val;
    public ButtonExtension buttonExtension;

    Tween tween;

    private void Awake() {
        buttonExtension.AddOnClick(HideImmidiately);
    }

    public void Init(Sprite head, string pilotName, string translated) {
        headImage.sprite = head;
        text.text = translated;
        pilot.text = pilotName;
        gameObject.SetActive(true);
        val = 0;
        canvasGroup.alpha = 0;
        if (tween != null) {
            tween.Kill();
        }
        tween = DOTween.To(() => val, (end) => val = end, 1.0f, 0.4f)
            .OnUpdate(() => canvasGroup.alpha = val)
            .OnComplete(() => Hide());
    }

    void Hide() {
        // An already deactivated card, such as one closed by a click, starts no fade-out.
        if (!gameObject.activeSelf) {
            return;
        }
        if (tween != null) {
            tween.Kill();
        }
        val = 1;
        tween = DOTween.To(() => val, (end) => val = end, 0, 0.4f)
            .SetDelay(last)
            .OnUpdate(() => canvasGroup.alpha = val)
            .OnComplete(() => { gameObject.SetActive(false); });
    }

    void HideImmidiately() {
        gameObject.SetActive(false);
    }
}
