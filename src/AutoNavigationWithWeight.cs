/*
 * Replaces a Selectable's navigation with explicit up, down, left and right targets chosen by a
 * weighted direction score. Start builds the first set and seeds cachedNavigation. While this
 * object is the EventSystem's current selection, Update recomputes all four targets every frame
 * and writes navigation back only when one of them changed. SetDisable returns control to Unity's
 * automatic navigation and stops these updates.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class AutoNavigationWithWeight : MonoBehaviour {
    public float horizontalWeight = 0.5f;
    public float verticalWeight = 1.0f;
    private Selectable selectable;
    private Navigation cachedNavigation;
    private bool needsUpdate;
    private Selectable temp;

    public void SetDisable() {
        if (selectable != null) {
            // The navigation is replaced only when it is not already automatic; a default
            // Navigation struct carries no explicit targets.
            if (selectable.navigation.mode != Navigation.Mode.Automatic) {
                Navigation navigation = new Navigation();
                navigation.mode = Navigation.Mode.Automatic;
                selectable.navigation = navigation;
            }
        }
        // Disabling stops Update, so the automatic mode set above is not overwritten on later
        // frames.
        this.enabled = false;
    }

    void Start() {
        // A Selectable on the same GameObject is expected; it must be assigned before the
        // searches, since FindSelectable returns null while it is missing.
        selectable = GetComponent<Selectable>();
        Navigation navigation = new Navigation();
        navigation.mode = Navigation.Mode.Explicit;
        navigation.selectOnUp = FindSelectable(Vector3.up);
        navigation.selectOnDown = FindSelectable(Vector3.down);
        navigation.selectOnLeft = FindSelectable(Vector3.left);
        navigation.selectOnRight = FindSelectable(Vector3.right);
        selectable.navigation = navigation;

        // キャッシュされたナビゲーションを初期化
        cachedNavigation = selectable.navigation;
        // This copy of the struct is what UpdateNavigation compares against and edits to detect
        // changed targets.
        cachedNavigation.mode = Navigation.Mode.Explicit;

        UpdateNavigation();
    }

    void Update() {
        UpdateNavigation();
    }

    private bool IsSelectableSelected() {
        return EventSystem.current.currentSelectedGameObject == selectable.gameObject;
    }

    private void UpdateNavigation() {
        if (selectable == null) {
            return;
        }

        if (!IsSelectableSelected()) {
            return; // このSelectableが選択されていない場合、方向計算を行わない
        }

        needsUpdate = false;

        temp = FindSelectable(Vector3.up);
        if (cachedNavigation.selectOnUp != temp) {
            cachedNavigation.selectOnUp = temp;
            needsUpdate = true;
        }

        temp = FindSelectable(Vector3.down);
        if (cachedNavigation.selectOnDown != temp) {
            cachedNavigation.selectOnDown = temp;
            needsUpdate = true;
        }

        temp = FindSelectable(Vector3.left);
        if (cachedNavigation.selectOnLeft != temp) {
            cachedNavigation.selectOnLeft = temp;
            needsUpdate = true;
        }

        temp = FindSelectable(Vector3.right);
        if (cachedNavigation.selectOnRight != temp) {
            cachedNavigation.selectOnRight = temp;
            needsUpdate = true;
        }

        // The struct is assigned back only on a change, so unchanged frames leave the Selectable
        // untouched.
        if (needsUpdate) {
            selectable.navigation = cachedNavigation;
        }
    }

    private Selectable FindSelectable(Vector3 direction) {

        Selectable currentSelectable = selectable;
        if (currentSelectable == null) {
            return null;
        }


        // Every Selectable Unity tracks is scanned, four times per frame while selected.
        Selectable[] allSelectables = Selectable.allSelectablesArray;
        Selectable closestSelectable = null;
        // Starting at negative infinity lets the first candidate in the search direction win.
        float bestScore = float.NegativeInfinity;

        for (int i = 0; i < allSelectables.Length; i++) {
            Selectable next = allSelectables[i];
            if (next == currentSelectable) {
                continue;
            }

            // mode が None の場合は自動探索対象から外す
            if (next.navigation.mode == Navigation.Mode.None) {
                continue;
            }


            // 方向と重みの計算
            Vector3 directionToNext = next.transform.position - currentSelectable.transform.position;
            // Weighting happens before the dot product, so it changes both alignment and distance.
            directionToNext.x *= horizontalWeight;
            directionToNext.y *= verticalWeight;

            float dot = Vector3.Dot(direction, directionToNext);
            if (dot <= 0) {
                continue; // 方向が合っていない場合はスキップ
            }

            // Projection over squared length favours near, well-aligned targets. With the
            // defaults, searching right, a candidate at (2,0) gives dot 1, sqrMagnitude 1, score
            // 1, and one at (2,1) gives dot 1, sqrMagnitude 2, score 0.5, so the level one wins.
            // Because dot is positive here, sqrMagnitude is never zero.
            float score = dot / directionToNext.sqrMagnitude;

            // 最も高いスコアを持つ候補を選択
            if (score >= bestScore) {
                bestScore = score;
                closestSelectable = next;
            }
        }

        // Returns null when nothing lies in that direction, which leaves that link empty.
        return closestSelectable;
    }
}
