/*
 * Tightens the character and line spacing of an auto-sizing TextMeshPro label so that its fitted
 * font size can grow toward fontSizeMax. Update steps the spacing down until the size reaches the
 * maximum or a spacing floor is hit. If the font grew by no more than perSizeBiggerLimit, the
 * spacing is reset. Reset restores zero spacing and records the baseline size, and also runs on
 * disable, on a zero rect size and on a change in text length.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

[RequireComponent(typeof(TextMeshProUGUI))]
public class AutoTextSizeSpacing : MonoBehaviour
{
    TextMeshProUGUI text;
    RectTransform rect;
    float currentFontSize;
    float maxAutoSize;
    /// <summary>
    /// These are the floors for line and character spacing; once either is reached, further frames
    /// skip the loop.
    /// </summary>
    float maxLine = -60;
    float maxCharacter = -3;

    float characterAdjustment = 0;
    float lineAdjustment = 0;
    int textLength;
    float lastFontSize;
    float mainLineInit;
    float perSizeBiggerLimit = 1.8f;

    void Awake() {
        text = GetComponent<TextMeshProUGUI>();
        rect = GetComponent<RectTransform>();
        mainLineInit = maxLine;
    }

    private void OnDisable() {
        Reset();
    }

    private void Reset() {
        if (text == null) {
            return;
        }
        text.characterSpacing = 0;
        text.lineSpacing = 0;
        maxLine = mainLineInit;
        text.ForceMeshUpdate();
        // This baseline size is taken after a mesh update at zero spacing and is used to judge
        // whether tightening helped.
        lastFontSize = text.fontSize;
    }

    void Update()
    {
        if (text == null) {
            return;
        }

        if (!text.enableAutoSizing) {
            return;
        }

        if (!gameObject.activeInHierarchy) {
            return;
        }

        if (rect.sizeDelta == Vector2.zero) {
            Reset();
            return;
        }

        currentFontSize = text.fontSize;
        maxAutoSize = text.fontSizeMax;


        if (textLength != text.text.Length) {
            Reset();
        }
        textLength = text.text.Length;

        if (currentFontSize >= maxAutoSize) {
            return;
        }

        if (text.characterSpacing == maxCharacter || text.lineSpacing == maxLine) {
            return;
        }

        // From zero spacing, six steps reach both floors, so the loop ends after at most six
        // passes.
        while (text.fontSize < maxAutoSize) {
        
            text.characterSpacing -= 0.5f;
            text.lineSpacing -= 10;
            if (text.characterSpacing <= maxCharacter) {
                text.characterSpacing = maxCharacter;
            }
            if (text.lineSpacing <= maxLine) {
                text.lineSpacing = maxLine;
            }
            text.ForceMeshUpdate();
            if (text.fontSize >= maxAutoSize || text.characterSpacing == maxCharacter || text.lineSpacing == maxLine) {
                // Example: a baseline of 20 tightened to 21.5 gives 20 + 1.8 >= 21.5, so the gain
                // is too small and the spacing is reset.
                if (lastFontSize + perSizeBiggerLimit >= text.fontSize) {
                    Reset();
                }
                break;
            }
        }
    }
}
