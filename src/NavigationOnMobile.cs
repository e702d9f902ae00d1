/*
 * When Define.mobile is true, switches this object's Selectable to automatic navigation once at
 * Awake; otherwise it does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class NavigationOnMobile : MonoBehaviour
{
    Selectable selectable;
    private void Awake() {
        if (!Define.mobile) return;
        selectable = GetComponent<Selectable>();
        Navigation navigation = new Navigation();
        navigation.mode = Navigation.Mode.Automatic;
        selectable.navigation = navigation;
    }
}
