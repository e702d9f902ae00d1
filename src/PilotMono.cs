/*
 * Provides the base for pilot monologues, which it gates and shows as short translated lines in a
 * MonologuePanel. Init stores the pilot and ship data, starts the skill through InitNormalSkill,
 * and registers an Update tick plus three events: startProcess enables speech, startInitProcess
 * plays OnInitSay after half a second, and a button click resets the idle timer. Subclasses
 * override OnInitSay and WaitNoInput and call Say. SayBase drops a line while the 6-second lock
 * holds, before startProcess, when the text is empty, or when the pilotMonoOn setting is off.
 * RemoveListener removes what Init registered.
 */
using Lean.Localization;
using LitJson.Extensions;
using System.Collections.Generic;
using System.Linq;
using Utils;
using UnityEngine;
using UnityEngine.Events;

public class PilotMono : BattleSkill
{
    /// <summary>
    /// Open counter for subclasses, which they use as a once-only flag, an HP snapshot or a coin
    /// threshold.
    /// </summary>
    public int count;

    [JsonIgnore]
    public PlayerPilotData playerPilotData;

    [JsonIgnore]
    private float interval = 6f;
    private float time;

    /// <summary>
    /// Set by the startProcess event and never cleared here. Until it is set, SayBase discards
    /// every line.
    /// </summary>
    public bool inited;

    /// <summary>
    /// True from a shown line until interval seconds of Update time pass, and while it is true
    /// SayBase discards lines.
    /// </summary>
    private bool monoLock;

    private float noInputTime;

    /// <summary>
    /// Idle delay, which starts at 60 seconds and grows by noInputIntervalAdd after each idle line,
    /// up to noInputIntervalLimit.
    /// </summary>
    private float noInputInterval = 60f;

    private float noInputIntervalAdd = 20f;

    private float noInputIntervalLimit = 120f;

    public virtual void Init(PlayerPilotData playerPilotData, ShipData shipData)
    {
        this.playerPilotData = playerPilotData;
        this.shipData = shipData;

        InitNormalSkill();

        monoLock = false;

        Singleton<MonoManager>.Instance().AddUpdateListener(Update);
        Singleton<EventCenter>.Instance().AddEventListener(EventName.startProcess, Init);
        Singleton<EventCenter>.Instance().AddEventListener(EventName.startInitProcess, InitSay);
        Singleton<EventCenter>.Instance().AddEventListener<ButtonExtension>(EventName.buttonClick, Click);
    }

    public virtual void RemoveListener()
    {
        RemoveNormalSkill();

        Singleton<MonoManager>.Instance().RemoveUpdateListener(Update);
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.startProcess, Init);
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.startInitProcess, InitSay);
        Singleton<EventCenter>.Instance().RemoveEventListener<ButtonExtension>(EventName.buttonClick, Click);
    }

    private void Update()
    {
        // Nothing ticks while no ShipRefitController instance exists, so both the idle timer and
        // the lock timer pause then.
        if(ShipRefitController.shipRefitController == null)
        {
            return;
        }

        noInputTime += Time.deltaTime;

        // Idle lines come after 60, then 80, 100 and 120 seconds without clicks, and every 120
        // seconds after that. A click resets only noInputTime, so the grown delay stays.
        if(noInputTime >= noInputInterval)
        {
            noInputInterval += noInputIntervalAdd;
            if (noInputInterval >= noInputIntervalLimit)
            {
                noInputInterval = noInputIntervalLimit;
            }
            noInputTime = 0f;
            WaitNoInput();
        }

        if (monoLock)
        {
            time += Time.deltaTime;

            if(time >= interval)
            {
                time = 0f;
                monoLock = false;
            }
        }
    }

    private void Init()
    {
        inited = true;
    }

    private void InitSay()
    {
        // The lock is cleared first, so a line said just before does not block the init line.
        monoLock = false;

        Singleton<MonoManager>.Instance().StartCoroutine(InitSayDelay());
    }

    private System.Collections.IEnumerator InitSayDelay()
    {
        yield return StaticTool.WaitForSeconds(0.5f);
        OnInitSay();
    }

    virtual protected void OnInitSay()
    {

    }

    private void Click(ButtonExtension buttonExtension)
    {
        noInputTime = 0f;
    }

    virtual protected void WaitNoInput()
    {

    }

    protected void Say(params string[] strings)
    {
        // Picks one of the given localization keys with SystemGetRandom and translates it. An
        // empty list says nothing.
        if(strings.Length == 0)
        {
            return;
        }

        Say(strings.ToList().SystemGetRandom());
    }

    protected void Say(bool translated, params string[] strings)
    {
        // Uses the same random pick, but passes the chosen string on without translation.
        if (strings.Length == 0)
        {
            return;
        }

        Say(translated, strings.ToList().SystemGetRandom());
    }

    public void Say(string say)
    {
        SayBase(LeanLocalization.GetTranslationText(say));
    }

    protected void Say(bool translated, string say)
    {
        // The text is shown as given, without translation, and the flag only selects this
        // overload.
        if (string.IsNullOrEmpty(say))
        {
            return;
        }

        SayBase(say);
    }

    protected void SayBase(string translated)
    {
        if (monoLock)
        {
            return;
        }

        if (!inited)
        {
            return;
        }

        if (string.IsNullOrEmpty(translated))
        {
            return;
        }

        if (!Define.systemValue.pilotMonoOn)
        {
            return;
        }

        //锁
        monoLock = true;

        // The panel opens at the top UI layer, and the callback fills in the text once the panel
        // is available.
        Singleton<UIManager>.Instance().ShowPanel<MonologuePanel>(FilePath.monologuePanel, UI_Layer.Top, (MonologuePanel panel) =>
        {
            panel.ShowMonologue(translated);
        }, false);
    }
}
