/*
 * A hover banner for a pilot: Refresh fills in the race icon, race text, name and description and
 * scales the banner by the shared item tips scale.
 */
using UnityEngine.UI;
using UnityEngine;
using TMPro;

public class PilotBannerHover : BasePanel, IHideIgnore
{
    public Image raceMark;
    public TextMeshProUGUI headRaceText;
    public TextMeshProUGUI headName;
    public TextMeshProUGUI headDes;
    public Sprite race_0;
    public Sprite race_1;
    public Sprite race_2;
    public Sprite race_3;

    public void Refresh(Race race, string raceText, string nameText, string desText)
    {
        SetRaceMark(race);
        headRaceText.text = raceText;
        headName.text = nameText;
        headDes.text = desText;
        transform.localScale = Vector3.one * Define.ItemtipsScale;
    }

    private void SetRaceMark(Race raceSpecial)
    {
        switch (raceSpecial)
        {
            case Race.Human:
            // Human and any race without its own case share race_0; AI, Animal and Treant map to
            // race_1 through race_3.
            default:
                raceMark.sprite = race_0;
                break;
            case Race.AI:
                raceMark.sprite = race_1;
                break;
            case Race.Animal:
                raceMark.sprite = race_2;
                break;
            case Race.Treant:
                raceMark.sprite = race_3;
                break;
        }
    }
}
