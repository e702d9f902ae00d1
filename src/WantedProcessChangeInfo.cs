/*
 * Fills one row of the phase-change panel with an enemy's danger level, ship name and pilot name,
 * and appends its three text players, in that order, to the caller's list so they animate in
 * sequence.
 */
using System.Collections.Generic;
using Febucci.UI;
using Lean.Localization;
using TMPro;
using UnityEngine;

public class WantedProcessChangeInfo : MonoBehaviour
{
    public TextMeshProUGUI dangerText;
    public TextMeshProUGUI shipName;
    public TextMeshProUGUI pilotName;
    public TextAnimatorPlayer dangerTextPlayer;
    public TextAnimatorPlayer shipNamePlayer;
    public TextAnimatorPlayer pilotNamePlayer;

    public void Refresh(Tool.Database.DataEnemyShip data, List<TextAnimatorPlayer> textAnimatorPlayers)
    {
        gameObject.SetActive(true);
        string dangerKey = null;
        // Nomal, Elite and Boss use the same low, mid and high danger keys as WantedPanel.
        switch ((EnemyType)data.EnemyType)
        {
            case EnemyType.Nomal:
                dangerKey = "WantedPanel/Danger/Low";
                break;
            case EnemyType.Elite:
                dangerKey = "WantedPanel/Danger/Mid";
                break;
            case EnemyType.Boss:
                dangerKey = "WantedPanel/Danger/High";
                break;
        }
        dangerText.text = LeanLocalization.GetTranslationText(dangerKey);
        shipName.text = LeanLocalization.GetTranslationText(data.Name);
        pilotName.text = LeanLocalization.GetTranslationText(data.PilotName);
        textAnimatorPlayers.Add(dangerTextPlayer);
        textAnimatorPlayers.Add(shipNamePlayer);
        textAnimatorPlayers.Add(pilotNamePlayer);
    }
}
