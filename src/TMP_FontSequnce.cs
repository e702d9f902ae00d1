/*
 * Reorders the fallback table of baseFont so that a chosen language's fonts come first.
 * languageIndex, fonts and fontsDynamic are parallel lists. RefreshOrder locates the language code
 * and moves that entry's static and dynamic fonts to the front slots. The last component to run
 * Awake is exposed through instance.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class TMP_FontSequnce : MonoBehaviour
{
    public List<int> languageIndex = new List<int>();
    public List<TMP_FontAsset> fonts = new List<TMP_FontAsset>();
    public List<TMP_FontAsset> fontsDynamic = new List<TMP_FontAsset>();
    public TMP_FontAsset baseFont;

    public static TMP_FontSequnce instance;
    private void Awake() {
        instance = this;
    }

    public void RefreshOrder(int index) {
        if (!languageIndex.Contains(index)) {
            return;
        }
        var i1 = languageIndex.IndexOf(index);

        if (i1 == -1) {
            return;
        }

        var i2 = baseFont.fallbackFontAssetTable.IndexOf(fonts[i1]);

        if (i2 == -1) {
            return;
        }

        // Entry 1 keeps its static font where it is and puts its dynamic font at slot 1; any other
        // entry takes slot 1 for its static font and slot 2 for its dynamic one.
        if (i1 != 1) {
            MoveElement(baseFont.fallbackFontAssetTable, i2, 1);
        }

        var i3 = baseFont.fallbackFontAssetTable.IndexOf(fontsDynamic[i1]);

        if (i3 == -1) {
            return;
        }
        if (i1 != 1) {
            MoveElement(baseFont.fallbackFontAssetTable, i3, 2);
        } else {
            MoveElement(baseFont.fallbackFontAssetTable, i3, 1);
        }
    }

    public static void MoveElement<T>(List<T> list, int fromIndex, int toIndex) {
        // インデックスが範囲外の場合のチェック
        if (fromIndex < 0 || fromIndex >= list.Count || toIndex < 0 || toIndex >= list.Count) {
            throw new ArgumentOutOfRangeException("Index out of range.");
        }

        // 要素を削除して新しい位置に挿入する
        T item = list[fromIndex];
        // Removing first shifts later items left, so toIndex is a position in the resulting list.
        list.RemoveAt(fromIndex);
        list.Insert(toIndex, item);
    }

}
