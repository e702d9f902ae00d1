/*
 * Shows the promotion from the current big wanted phase to the next, listing the current phase's
 * enemies, and waits for a click. Show fills texts and icons, builds one info row per enemy from
 * the infos list, and lines up all text players into one sequence; a click hides the panel and
 * starts the next wanted search.
 */
using System.Collections.Generic;
using Febucci.UI;
using Lean.Localization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class WantedProcessChangePanel : BasePanel
{
    public TextMeshProUGUI nameText;
    public TextMeshProUGUI desUp;
    public TextMeshProUGUI desDown;
    public GameObject blockPanel;
    public TextAnimatorPlayerSequnce sequnce;
    public TextAnimatorPlayer nameTextPlayer;
    public TextAnimatorPlayer desUpPlayer;
    public TextAnimatorPlayer desDownPlayer;
    public Image lvImage;
    public Image lvUpImage;
    private Animator animator;
    public TextAnimatorPlayerSequnce textAnimatorPlayerSequnce;
    private VerticalLayoutGroup v;
    public List<WantedProcessChangeInfo> infos = new List<WantedProcessChangeInfo>();

    protected override void Awake()
    {
        base.Awake();
        animator = GetComponent<Animator>();
        v = GetController<VerticalLayoutGroup>("Infos");
        nameTextPlayer = nameText.GetComponent<TextAnimatorPlayer>();
        desUpPlayer = desUp.GetComponent<TextAnimatorPlayer>();
        desDownPlayer = desDown.GetComponent<TextAnimatorPlayer>();
    }

    public override void Show()
    {
        base.Show();
        // Timing follows aniSpeed: the animator speed and sound pitch use its inverse, so an
        // aniSpeed of 2 gives 0.5.
        textAnimatorPlayerSequnce.SetInitIntervalScale(Define.systemValue.aniSpeed);
        animator.speed = 1f / Define.systemValue.aniSpeed;
        animator.Play("animation_wantedProcessChange 0");
        // Stays active until OnClick turns it off.
        blockPanel.SetActive(true);

        WantedPhases phases = Singleton<WantedManager>.Instance().wantedProcess.wantedPhases;
        int bigPhase = phases.currentBigPhase;
        string currentPhaseName = LeanLocalization.GetTranslationText(phases.bigPhaseName[bigPhase]);
        // Reads the entry after the current big phase, so bigPhaseName and promoteIcon must hold a
        // next phase.
        string nextPhaseName = LeanLocalization.GetTranslationText(phases.bigPhaseName[bigPhase + 1]);
        lvImage.sprite = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteUI + phases.promoteIcon[bigPhase]);
        lvUpImage.sprite = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteUI + phases.promoteIcon[bigPhase + 1]);

        string pilotTitle = LeanLocalization.GetTranslationText(Singleton<ShipDatasManager>.Instance().currentPilotData.dataPilot.PilotTitle) + " - " + LeanLocalization.GetTranslationText(Singleton<ShipDatasManager>.Instance().currentPilotData.dataPilot.PilotName);
        nameText.text = string.Format(LeanLocalization.GetTranslationText("WantedProcessChangePanel/Name"), pilotTitle);
        desUp.text = string.Format(LeanLocalization.GetTranslationText("WantedProcessChangePanel/DesUp"), currentPhaseName);

        // Hides rows from an earlier showing; rows are then drawn through CreateResourcesByLowUse
        // with this list.
        foreach (var info in infos)
        {
            info.gameObject.SetActive(false);
        }

        // Play order is name, upper text, three players per enemy row, then lower text; two
        // enemies give 9 players.
        sequnce.textAnimatorPlayers.Clear();
        sequnce.textAnimatorPlayers.Add(nameTextPlayer);
        sequnce.textAnimatorPlayers.Add(desUpPlayer);
        for (int i = 0; i < phases.enemyIDs[bigPhase].Count; i++)
        {
            Tool.Database.DataEnemyShip enemyShip = Tool.Database.DataEnemyShipManager.Instance().GetDataByID(phases.enemyIDs[bigPhase][i]);
            Utils.UtilsClass.CreateResourcesByLowUse<WantedProcessChangeInfo>(infos, v.transform, FilePath.wantedProcessChangeInfo, null).Refresh(enemyShip, sequnce.textAnimatorPlayers);
        }
        sequnce.textAnimatorPlayers.Add(desDownPlayer);
        desDown.text = string.Format(LeanLocalization.GetTranslationText("WantedProcessChangePanel/DesDown"), nextPhaseName);

        // Restarts only after the list is complete.
        sequnce.ClearAndResetListener();
        sequnce.Restart();

        Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "WantedProcessChange", false, audioClip =>
        {
            audioClip.pitch = 1f / Define.systemValue.aniSpeed;
        }, true);
    }

    protected override void OnClick(string btnName)
    {
        Hide();
        // Any button closes the panel; processNewArea is raised in the callback handed to
        // SearchWanted.
        Singleton<WantedManager>.Instance().SearchWanted(() =>
        {
            Singleton<EventCenter>.Instance().EventTrigger(EventName.processNewArea);
        });
        blockPanel.SetActive(false);
    }
}
