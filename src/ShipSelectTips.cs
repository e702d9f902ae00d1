using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The tip over a ship button in the ship select panel: the ship's name, hull, description and the
/// units and treasures it has unlocked, the texts ShipSelectButton builds.
/// </summary>
public class ShipSelectTips : MonoBehaviour
{
    public TextMeshProUGUI nameText;
    public TextMeshProUGUI hpText;
    public TextMeshProUGUI desText;
    public TextMeshProUGUI unitText;
    public TextMeshProUGUI treasureText;

    public void Show()
    {
        transform.localScale = Vector3.one * Define.ItemtipsScale;
        gameObject.SetActive(true);
        transform.SetAsLastSibling();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Refresh(string nameString, string hpString, string desString, string unitString, string treasureString)
    {
        nameText.text = nameString;
        hpText.text = hpString;
        desText.text = desString;
        unitText.text = unitString;
        treasureText.text = treasureString;
        LayoutRebuilder.ForceRebuildLayoutImmediate(transform as RectTransform);
    }
}
