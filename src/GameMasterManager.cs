/*
 * Provides an in-game developer console, drawn with IMGUI, that runs cheat and diagnostic commands
 * while Define.gameMaster is set. OnGUI opens a text field when Return is pressed, and CheckEscape
 * closes it. HandleKeyCode submits the typed line or steps through earlier lines. OnGM splits the
 * line on spaces and uses reflection to find a non-public instance method named Command_ plus the
 * first word, ignoring case. It invokes that method with the remaining words as string arguments,
 * so each command's parameter count is the number of words it expects. The commands act on game
 * singletons such as BattleManager, SaveManager, WantedManager and ItemManager, and on the
 * Steamworks API.
 */
#define ENABLE_DEBUG_LOG

using Assets.Scripts.Steamworks.NET;
using DG.Tweening;
using HarmonyLib;
using Lean.Localization;
using Mods;
using Steamworks;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.VFX;

public class GameMasterManager : SingletonAutoMono<GameMasterManager>
{
    /// <summary>
    /// Typed text of the console. OpenCommand sets it to null and the submit path also sets it to
    /// null, which OnGUI uses as a signal to skip key handling for the current event.
    /// </summary>
    string gmcommand = "";
    /// <summary>
    /// Every submitted line, oldest first, appended on each submit and never trimmed.
    /// </summary>
    List<string> historyCommand = new List<string>();


    /// <summary>
    /// Static, so any code can check whether the console currently holds keyboard input.
    /// </summary>
    public static bool GUIOpen;

    /// <summary>
    /// Set on submit and cleared half a second later by Delay. While it is set, OpenCommand ignores
    /// Return, so the key that submitted a command cannot reopen the field.
    /// </summary>
    bool delay;

    public bool force_achievements_on;
    public bool force_achievements_off;

    GUIStyle bb;
    /// <summary>
    /// Distance back from the newest history entry: 0 is the newest line, and Count - 1 is the
    /// oldest.
    /// </summary>
    int historyIndex;

    static UnityEngine.Random.State state_1;
    static UnityEngine.Random.State state_2;

    /// <summary>
    /// Unity can call OnGUI several times per frame, once for each GUI event. Event.current.keyCode
    /// is read without checking the event type, so key-down and key-up events for the same key both
    /// reach these handlers.
    /// </summary>
    void OnGUI()
    {
        if (!Define.gameMaster) { return; }


        OpenCommand(Event.current.keyCode);
        if (!GUIOpen) return;


        // Escape is checked before the text field is drawn, so the field still appears for this
        // one event but has already lost its focus.
        CheckEscape(Event.current.keyCode);
        // Right after OpenCommand has set gmcommand to null, key handling is skipped, so the
        // Return that opened the field is not also treated as a submit.
        if (!(gmcommand is null)) 
        {
            HandleKeyCode(Event.current.keyCode);
        }
        // The style is created lazily because GUI.skin can only be read from inside OnGUI. It is
        // built once and reused.
        if (bb == null)
        {
            bb = new GUIStyle(GUI.skin.GetStyle("TextField"));
            bb.normal.textColor = Color.white;
            bb.fontSize = 40;
        }
        // Naming the control and focusing it again on every call keeps keyboard focus in the
        // console for as long as it is open.
        GUI.SetNextControlName("GM");
        gmcommand = GUI.TextField(new Rect(20, 20, 400, 50), gmcommand, bb);
        GUI.FocusControl("GM");
    }

    void OpenCommand(KeyCode key)
    {
        // Blocks reopening during the 0.5 second window that starts with a submit.
        if (delay) return;

        if (key == KeyCode.Return || (int)key == 271)
        {
            // Only the closed-to-open change does anything. Pressing Return while the field is
            // open goes to HandleKeyCode instead.
            if (!GUIOpen)
            {
                GUIOpen = true;
                gmcommand = null;
                // Deselecting the current game UI element keeps the key presses typed into the
                // console from also driving menu navigation.
                Singleton<UIControllerManager>.Instance().DeselectCurrent();
            }
        }
    }

    void CheckEscape(KeyCode key)
    {
        if (key == KeyCode.Escape)
        {
            GUIOpen = false;
            GUI.FocusControl(null);
        }
    }

    void HandleKeyCode(KeyCode key)
    {
        switch (key)
        {
            case KeyCode.Return:
            case KeyCode.KeypadEnter:
                // Closes the field, runs the command and records it, in that order. The command is
                // added to history even if OnGM rejects it as invalid.
                if (GUIOpen)
                {
                    GUIOpen = false;
                    delay = true;
                    OnGM(gmcommand);
                    GUI.FocusControl(null);
                    // After a submit, the first Up press moves the index to 1. With history [a, b,
                    // c], that shows index 3 - 1 - 1 = 1, which is "b".
                    historyIndex = 0;
                    historyCommand.Add(gmcommand);
                    gmcommand = null;
                    
                    Invoke("Delay", 0.5f);

                }
                break;
            case KeyCode.UpArrow:
                if (GUIOpen)
                {
                    // An empty history has no entry to show, and Clamp(…, 0, -1) would give an
                    // index that is out of range.
                    if (historyCommand.Count == 0) break;
                    // The index is clamped at Count - 1, so holding Up stops at the oldest entry
                    // instead of wrapping around.
                    historyIndex = Mathf.Clamp(historyIndex + 1, 0, historyCommand.Count - 1);
                    gmcommand = historyCommand[historyCommand.Count - 1 - historyIndex];
                    Invoke("Delay", 0.5f);
                }
                break;

            case KeyCode.DownArrow:
                if (GUIOpen)
                {
                    if (historyCommand.Count == 0) break;
                    // Clamped at 0, so pressing Down enough times stops at the newest entry.
                    historyIndex = Mathf.Clamp(historyIndex - 1, 0, historyCommand.Count - 1);
                    gmcommand = historyCommand[historyCommand.Count - 1 - historyIndex];
                    Invoke("Delay", 0.5f);
                }
                break;
        }
    }

    /// <summary>
    /// Called through Invoke by its string name. Renaming it without updating those calls would
    /// stop delay from ever being cleared.
    /// </summary>
    void Delay()
    {
        delay = false;
    }


    void OnGM(string text)
    {
        // Checked again here in addition to OnGUI, so this entry point also does nothing when game
        // master mode is off.
        if (!Define.gameMaster) { return; }

   
        // Split on a single space. Doubled spaces therefore produce empty tokens, which are passed
        // on as empty-string arguments. An empty line gives cmd "" and looks up "Command_", which
        // has no match.
        string[] Tokens = text.Split(' ');
        string cmd = Tokens[0];
        List<string> args = Tokens.ToList();
        args.RemoveAt(0);

        // IgnoreCase lets "PAUSE" and "pause" reach the same method. Only non-public instance
        // methods are searched, so every command method must stay private to this class.
        MethodInfo commandMethodInfo = typeof(GameMasterManager).GetMethod("Command_" + cmd, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.IgnoreCase);

        if (commandMethodInfo != null)
        {
            try
            {
                // Reflection needs the argument count to match the parameter count exactly. A word
                // too many or too few makes Invoke throw, and the catch below logs the error
                // instead of crashing the GUI.
                commandMethodInfo.Invoke(this, args.ToArray());
            }
            catch (Exception exception)
            {
                // Exceptions thrown inside the command itself reach this point wrapped in
                // TargetInvocationException. ToString includes the inner exception, so its stack
                // trace is kept.
                DebugLog.LogError(exception.ToString());
                DebugLog.LogError("Command error:" + cmd);
            }
        }
        else
        {
            DebugLog.Log("Command is invalid:" + cmd);
        }

    }

    void Command_pause()
    {
        Time.timeScale = 0;
    }

    void Command_resume()
    {
        // Restores the stored scale and not 1, so a speed set earlier with Command_timescale
        // survives a pause and resume.
        Time.timeScale = Define.timeScale;
    }

    void Command_playermove(string str)
    {
        int num;
        // A word that is not a number becomes 0, which is passed to OnMove as it is. The enemy
        // version below behaves the same way.
        if(!int.TryParse(str,out num))
        {
            num = 0;
        }
        PlayerShipController playerShipController = Singleton<BattleManager>.Instance().playerShip.GetComponent<PlayerShipController>();
        playerShipController.OnMove(num);
    }

    void Command_enemymove(string str)
    {
        int num;
        if (!int.TryParse(str, out num))
        {
            num = 0;
        }
        EnemyShipController enemyShipController = Singleton<BattleManager>.Instance().enemyShip.GetComponent<EnemyShipController>();
        enemyShipController.OnMove(num);
    }

    void Command_powercore(string str)
    {
        int num;
        if (!int.TryParse(str, out num))
        {
            num = 1;
        }
        // "powercore 3" makes three CreatePower calls. Input that is not a number makes one.
        for(int i = 0;i < num;i++)
        {
            Singleton<PowerManager>.Instance().CreatePower(true);
        }
    }

    void Command_power(string str1, string str2)
    {
        int powerID;
        if (!int.TryParse(str1, out powerID))
        {
            powerID = 1;
        }
        int intColor;
        if (!int.TryParse(str2, out intColor))
        {
            intColor = 1;
        }
        // Both numbers are cast straight to PowerColor without a range check, so any integer value
        // reaches CreatePower.
        Singleton<PowerManager>.Instance().CreatePower(powerID, (PowerColor)intColor, true, false);
    }

    void Command_powers()
    {
        // The existing powers are cleared first, so the command always leaves exactly the ten
        // fixed cores it creates.
        Singleton<PowerManager>.Instance().ClearPower();

        for (int i = 0; i < 10; i++)
        {

            Singleton<PowerManager>.Instance().CreatePower(9, PowerColor.Purple, true, false);
        }
    
    }

    void Command_power2(string str1, string str2, string str3)
    {
        int powerID;
        if (!int.TryParse(str1, out powerID))
        {
            powerID = 1;
        }

        // The two colour words are parsed the same way, and either one that fails to parse falls
        // back to colour value 1.
        string[] strColorArray = new string[] { str2, str3 };

        PowerColors intColor = new PowerColors();

        for (int i = 0; i < strColorArray.Length; i++)
        {
            int tempValue;
            if (!int.TryParse(strColorArray[i], out tempValue))
            {
                tempValue = 1;
            }
            intColor.AddColor((PowerColor)tempValue);
        }


        Singleton<PowerManager>.Instance().CreatePower(powerID, intColor, true, false);
    }


    void Command_power3(string str1)
    {
        int powerID;
        if (!int.TryParse(str1, out powerID))
        {
            powerID = 1;
        }

        // A fixed three-colour set, added in the order 3, 2, 1, to test multi-colour powers
        // without typing the colours.
        int[] strColorArray = new int[] { 3, 2, 1 };

        PowerColors intColor = new PowerColors();

        for (int i = 0; i < strColorArray.Length; i++)
        {
            intColor.AddColor((PowerColor)strColorArray[i]);
        }


        Singleton<PowerManager>.Instance().CreatePower(powerID, intColor, true, false);
    }

    void Command_clearpower()
    {

        Singleton<PowerManager>.Instance().ClearPower();
    }

    void Command_heal(string str)
    {
        int num;
        if (!int.TryParse(str, out num))
        {
            num = 1;
        }
        // A positive amount goes through AddCurrent against maxHP. Zero or a negative amount is
        // handed to SetHP_Normal unchanged. Input that is not a number defaults to 1 and so counts
        // as a heal.
        if (num > 0)
        {
            Singleton<ShipDatasManager>.Instance().currentPlayerShipData.AddCurrent(
                ref Singleton<ShipDatasManager>.Instance().currentPlayerShipData.maxHP,
            ref Singleton<ShipDatasManager>.Instance().currentPlayerShipData.currentHP, num
                );
        }
        else
        {
            Singleton<ShipDatasManager>.Instance().currentPlayerShipData.SetHP_Normal(num);
        }

    }

    void Command_win()
    {
        // Win and lose both reuse the ship-destroyed handler. They differ only in which ship they
        // pass as the one that was destroyed.
        Singleton<BattleManager>.Instance().ShipDownHandler(Singleton<BattleManager>.Instance().enemyShip);
    }

    void Command_lose()
    {
        Singleton<BattleManager>.Instance().ShipDownHandler(Singleton<BattleManager>.Instance().playerShip);
    }

    void Command_testcount()
    {
        // Runs 100 draws of unitChoiceNum + 1 choices and logs "YYY" whenever any two of the first
        // three ids repeat. The indexing assumes each draw returns at least three entries.
        for (int i = 0; i < 100; i++)
        {
            List<UnitData> choices = RandomTypes.RandomByChoicesByRandomType
          (Define.defineValue.unitChoiceNum + 1, RandomRareLimit.Null, RandomUnitLimit.Null, 0, null, "key_" + this.GetType().Name);

            if (choices[0].id == choices[1].id || choices[0].id == choices[2].id || choices[2].id == choices[1].id)
            {
                Debug.Log("YYY");
            }
        }
    }

    void Command_additem(string str1,string str2)
    {
        int id;
        if (!int.TryParse(str1, out id))
        {
            id = 1;
        }

        int num;
        if (!int.TryParse(str2, out num))
        {
            num = 1;
        }

        Singleton<ItemManager>.Instance().AddItem(id, num);
    }

    void Command_addtreasure(string str)
    {
        int id;
        if (!int.TryParse(str, out id))
        {
            id = 1;
        }
        Singleton<ItemManager>.Instance().AddTreasure(id);
    }

    void Command_addcoin(string str)
    {
        int num;
        if (!int.TryParse(str, out num))
        {
            num = 0;
        }
        // "addcoin -30" spends 30 through CostCoin. Zero, or input that is not a number, calls
        // CostCoin(0).
        if (num>0)
        {
            Singleton<WantedManager>.Instance().wantedProcess.AddCoin(num);
        }
        else
        {
            Singleton<WantedManager>.Instance().wantedProcess.CostCoin(-num);
        }
    }

    void Command_addmove(string str)
    {
        int num;
        if (!int.TryParse(str, out num))
        {
            num = 0;
        }

        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.SetMove_Normal(num);
    }

    void Command_event(string str)
    {
        int num;
        if (!int.TryParse(str, out num))
        {
            num = 0;
            // Input that is not a number ends the command before any event is triggered.
            return;
        }
        EncounterEvent.Event(num, null, -1, true);
    }

    void Command_language(string str)
    {
        LeanLocalization local = FindObjectOfType<LeanLocalization>();
        local.SetCurrentLanguage(str);
    }

    void Command_exchange(string str)
    {
        int num;
        if (!int.TryParse(str, out num))
        {
            num = 0;
            return;
        }

        for (int i = 0; i < num; i++)
        {
            // The loop calls SetExchange_Battle num times, each time with num itself. "exchange 3"
            // makes three calls that each pass 3.
            Singleton<BattleManager>.Instance().playerShip.shipData.SetExchange_Battle(num);
        }
    }

    void Command_warp()
    {
        Singleton<BackgroundManager>.Instance().WarpBegin(null, false);
    }

    void Command_exp(string str)
    {
        int num;
        if (!int.TryParse(str, out num))
        {
            num = 0;
            return;
        }
        // Adds to the statistics field directly, so any calculation that depends on extraExp picks
        // up the change only when it next reads the field.
        Singleton<WantedManager>.Instance().wantedProcess.processStatistics.extraExp += num;
    }

    void Command_p()
    {
        Singleton<PowerManager>.Instance().CreatePower(true);
    }

    void Command_difficulty(string str)
    {
        int num;
        if (!int.TryParse(str, out num))
        {
            num = 0;
            return;
        }

        Singleton<SaveManager>.Instance().GetCurrentSaveShipData().SetDiff(num);
    }

    void Command_rare()
    {
        int a=0;
        int b=0;
        int c=0;
        // The three values are filled through ref parameters and logged in order a, b, c.
        RandomTypes.GetRareByPhase(ref a, ref b, ref c);
        DebugLog.Log(a);
        DebugLog.Log(b);
        DebugLog.Log(c);
    }

    void Command_tohistory()
    {
        var a = Singleton<UIManager>.Instance().GetPanel<ProcessOverPanel>(FilePath.processOverPanel);
        a.ConfirmToHistoryData();
    }

    void Command_refresh()
    {
        Singleton<BattleManager>.Instance().UpdateInfoForce();
    }

    void Command_addlimit()
    {
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.SetLoad(1);
    }

    void Command_enemy(string str1)
    {
        int num;
        if (!int.TryParse(str1, out num))
        {
            num = 1;
        }
        Singleton<WantedManager>.Instance().RerollWanted(num);
    }

    void Command_showui()
    {
        Singleton<UIManager>.Instance().canvas.GetComponent<CanvasGroup>().alpha = 1;
    }

    void Command_hideui()
    {
        Singleton<UIManager>.Instance().canvas.GetComponent<CanvasGroup>().alpha = 0;
    }

    void Command_showtest()
    {
        Singleton<UIManager>.Instance().GetPanel<LauncherPanel>(FilePath.launcherPanel).transform.Find("Test").gameObject.SetActive(true);
    }

    void Command_hidetest()
    {
        Singleton<UIManager>.Instance().GetPanel<LauncherPanel>(FilePath.launcherPanel).transform.Find("Test").gameObject.SetActive(false);
    }

    void Command_time()
    {
        // Time parts are joined with '^' rather than ':', and each part is zero-padded, for
        // example 2-digit hours and a 4-digit year.
        DebugLog.Log($"{DateTime.Now.Year:D4}-{DateTime.Now.Month:D2}-{DateTime.Now.Day:D2} {DateTime.Now.Hour:D2}^{DateTime.Now.Minute:D2}^{DateTime.Now.Second:D2}");
    }

    void Command_unlock()
    {
        // Raises the account to the level cap and then derives unlocks from it. Ships and pilots
        // are only unlocked when their required level is at or below totalLV.
        SaveData cd = Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData();
        cd.totalLV = Define.lvLimit;
        foreach (SaveDataShip data in cd.saveDataShips)
        {
            if (cd.totalLV >= Tool.Database.DataShipManager.Instance().GetDataByID(data.shipID).UnlockLV)
            {
                data.unlock = true;
                data.lv= Define.shiplvLimit;
                data.SetDiff(Define.difficultyLimit);
            }
        }

        // The Contains check keeps treasuresAdded free of duplicate IDs when the command runs more
        // than once.
        foreach(var a in Tool.Database.DataTreasureManager.Instance().GetDataListByInGame(true))
        {
            if (!cd.treasuresAdded.Contains(a.ID))
            {
                cd.treasuresAdded.Add(a.ID);
            }
        }

        // The tutorial list is filled before the loop below runs, so tutorials that were missing
        // from the save are also marked as finished.
        Singleton<TutorialManager>.Instance().InitTutrialForData(ref cd.tutorials);

        foreach (Tutorial tutorial in cd.tutorials)
        {
            tutorial.isOver = true;
        }

        foreach (SaveDataPilot data in cd.saveDataPilots)
        {
            var temp = Tool.Database.DataPilotManager.Instance().GetDataByID(data.ID);
            // Pilots with no database entry are skipped and do not throw.
            if(temp!=null&&cd.totalLV >= temp.UnlockLv)
            {
                data.unlock = true;
            }
        }

        // Clearing the current ship's pilot list and current pilot makes the run start again from
        // an empty pilot selection. This is skipped when no ship save is active.
        if(Singleton<SaveManager>.Instance().GetCurrentSaveShipData() != null)
        {
            Singleton<SaveManager>.Instance().GetCurrentSaveShipData().pilots.Clear();
            Singleton<SaveManager>.Instance().GetCurrentSaveShipData().currentPilot = null;
        }

        // Saves the changes to permanent data; without this call they would exist only in memory.
        Singleton<SaveManager>.Instance().SavePermanentData();
    }

    void Command_roll()
    {
        // The list is cleared before RandomPilot fills it, so the reroll replaces the pilots
        // instead of adding to them.
        Singleton<SaveManager>.Instance().GetCurrentSaveShipData().pilots.Clear();
        Singleton<UIManager>.Instance().GetPanel<ShipSelectPanel>(FilePath.shipSelectPanel).talentPanel.RandomPilot(Singleton<SaveManager>.Instance().GetCurrentSaveShipData(),
                                                                     Singleton<SaveManager>.Instance().GetCurrentSaveShipData().pilots, null);
        Singleton<UIManager>.Instance().GetPanel<ShipSelectPanel>(FilePath.shipSelectPanel).talentPanel.RefreshPilotPanel(Singleton<SaveManager>.Instance().GetCurrentSaveShipData().pilots);
    }

    void Command_setroll(string str)
    {
        int num = 1;
        if (!int.TryParse(str, out num))
        {
            num = 1;
        }

        // Adds to the roll count rather than setting it. "setroll -2" lowers it, and input that is
        // not a number adds 1.
        Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData().roll += num;
        Singleton<UIManager>.Instance().GetPanel<ShipSelectPanel>(FilePath.shipSelectPanel).RollText();
    }

    void Command_mono()
    {
        Singleton<UIManager>.Instance().ShowTips("Talent/FreeVacation");
    }

    void Command_setmove(string str)
    {
        int num = 1;
        if (!int.TryParse(str, out num))
        {
            num = 1;
        }

        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.SetMove_Normal(num);
    }

    void Command_wenben()
    {
        string A = "";

        // Joins the text of every current translation and logs the result and its character count.
        // Entries with null text are skipped.
        foreach (KeyValuePair<string, LeanTranslation> translationPair in LeanLocalization.CurrentTranslations)
        {
            string text = LeanLocalization.GetTranslationText(translationPair.Value.Name);
            if (text != null)
            {
                A += text;
            }
        }
        Debug.Log(A);
        Debug.Log(A.Length);
    }

    void Command_t1()
    {
        Singleton<TutorialManager>.Instance().GetTutorial(FilePath.tutorial_RandomPilot).isOver = false;
    }

    void Command_t2()
    {
        List<GameObject> f = new List<GameObject>();
        GameObject a = new GameObject();
        f.Add(a);
        a = new GameObject();
        f.Add(a);
        a = new GameObject();
        f.Add(a);

        foreach (GameObject temp in f)
        {
            // Unity overrides == for destroyed objects, so every temp compares equal to null here
            // even though the list still holds the references. RemoveNull then removes them, and
            // the log is expected to show 0.
            GameObject.DestroyImmediate(temp);
            if (temp == null)
            {
                Debug.Log("null");
            }
        }

        Utils.UtilsClass.RemoveNull<GameObject>(f);

        Debug.Log(f.Count);
    }

    void Command_t3()
    {
        BattleChoiceGroup.BattleChoice(90031);
    }

    void Command_t4()
    {
        BattleChoiceGroup.BattleChoice(true, 2, 90002, 90003, 90004, 90005, 90014, 90013, 90007, 90026, 90020, 90033, 90034);
    }

    void Command_t5()
    {
        int a = 0;
        // Counts unit 32009 in both the raw id pool and the data pool, so the two can be compared
        // for drift. Command_unitpool does the same for any ID.
        foreach(int id in Singleton<WantedManager>.Instance().wantedProcess._shipUnitPool)
        {
            if (id == 32009)
            {
                a++;
            }
        }

        int b = 0;
        foreach (var dd in Singleton<WantedManager>.Instance().wantedProcess.shipUnitPool)
        {
            if (dd.ID == 32009)
            {
                b++;
            }
        }

        Debug.Log("ID : " + a.ToString() + "  Data : " + b.ToString());

    }


    void Command_t6()
    {
        Singleton<UIManager>.Instance().ShowTips("Clue/Shake");
        Singleton<UIManager>.Instance().ShowTips("Clue/Shake");
        Singleton<UIManager>.Instance().ShowTips("Clue/Shake");

        if (Singleton<BackgroundManager>.Instance().currentBackgroundController != null)
        {
            // Both shakes wait 0.4 seconds before starting. The refit controller shakes 0.4
            // seconds longer than the background does.
            Singleton<BackgroundManager>.Instance().currentBackgroundController.transform.DOShakePosition(1f, 0.3f, 10, 90, false, true, ShakeRandomnessMode.Full)
            .SetDelay(0.4f).SetEase(Ease.InCubic);
        }

        if(ShipRefitController.shipRefitController != null)
        {
            ShipRefitController.shipRefitController.transform.DOShakePosition(1.4f, 0.3f, 10, 90, false, true, ShakeRandomnessMode.Full)
            .SetDelay(0.4f).SetEase(Ease.InCubic);
        }

        Volume volume = Define.volume;

        ChromaticAberration ch = null;
        if (volume.profile.TryGet(out ChromaticAberration c))
        {
            ch = c;

        }

        Bloom bl = null;
        if (volume.profile.TryGet(out Bloom b))
        {
            bl = b;

        }
        // The starting bloom is read once so the tween can add to it and then settle back to that
        // same base value.
        var blBase = bl.intensity.value;

        SplitToning st = null;
        if (volume.profile.TryGet(out SplitToning s))
        {
            st = s;

        }
        // VolumeParameter is a reference type, so setting st_balance.value changes the profile
        // directly.
        var st_balance = st.balance;
        st_balance.value = -100;



        float x = 0;
        var fastSpeed = Define.CameraSize();

        // The first tween takes x from 0 to 1 over 0.5 seconds. At x = 1, aberration is 0.2 and
        // bloom is base + 3. Split-toning balance stays at -100 until x passes 0.8, and then
        // reaches -100 + 0.2 × 1000 = 100.
        DOTween.To(() => x, end => x = end, 1, 0.5f).SetEase(Ease.InSine).OnUpdate(() =>
        {
            ch.intensity.value = x * 0.2f;
            bl.intensity.value = blBase + (x * 3);
            if (x > 0.8f)
            {
                st_balance.value = -100 + ((x - 0.8f) * 1000);
            }

        }).OnComplete(()=> 
        {
            // The second tween takes x from 1 back to 0 over one second. Balance is computed as
            // -100 + 300x, which gives 200 at the start and -100 at the end, and OnComplete pins
            // it to -100 once more.
            DOTween.To(() => x, end => x = end, 0, 1).SetEase(Ease.OutCirc).OnUpdate(() =>
                    {
                        ch.intensity.value = x * 0.2f;
                        bl.intensity.value = blBase + (x * 3);
                        st_balance.value = -100 + (x * 300);

                    }).OnComplete(() =>
                    {
                        st_balance.value = -100;
                    });
        });

    }

    void Command_t7()
    {
        Debug.Log(Singleton<WantedManager>.Instance().wantedProcess.treasurePool.Count);
    }

    void Command_t8()
    {
        // Adds 80 of each of the two item IDs, one at a time, so each addition goes through
        // AddItem separately.
        for(int i = 0;i < 80;i++)
        {
            Singleton<ItemManager>.Instance().AddItem(12009, 1);
            Singleton<ItemManager>.Instance().AddItem(12802, 1);
        }
    }
    void Command_t9()
    {
        // Each data pool is cleared together with its underscore-named partner, so the paired
        // pools do not disagree in size.
        Singleton<WantedManager>.Instance().wantedProcess.shipUnitPool.Clear();
        Singleton<WantedManager>.Instance().wantedProcess._shipUnitPool.Clear();
        Singleton<WantedManager>.Instance().wantedProcess.treasurePool.Clear();
        Singleton<WantedManager>.Instance().wantedProcess._treasurePool.Clear();
    }

    void Command_t10()
    {
        Singleton<BattleManager>.Instance().battleResultInfos.Clear();
    }

    void Command_t11()
    {
        List<int> list = new List<int>();
        // Counts distinct EventGroup values. The list's Contains check does the removal of
        // duplicates.
        foreach (var a in Tool.Database.DataEncounterEventsManager.Instance().GetDataListByInGame(true))
        {
            if (!list.Contains(a.EventGroup))
            {
                list.Add(a.EventGroup);
            }
        }

        Debug.Log(list.Count);
    }
    void Command_t12()
    {
        Singleton<UIManager>.Instance().mainCamera.transform.GetChild(0).gameObject.SetActive(false);
    }
    void Command_t13()
    {
        var mat = Materials.GetMaterial("Font/SourceHanSansCN-Normal0 Outline_DarkRed Material");
        GameObject.Find("TextTest").GetComponent<TextMeshProUGUI>().fontSharedMaterial = mat;
    }
    void Command_t14()
    {
        var mat = Materials.GetMaterial("Font/SourceHanSansCN-Normal0 Outline_DarkBlue Material");
        GameObject.Find("TextTest").GetComponent<TextMeshProUGUI>().fontSharedMaterial = mat;
    }
    void Command_t15()
    {
        Debug.Log(Singleton<WantedManager>.Instance().wantedProcess.full_seed);
    }
    void Command_t16()
    {
        string modID = "TutorialMod";

        // Looks up the mod by ID among active mods only; an inactive or missing mod leaves tempMod
        // null and nothing happens.
        UserMod tempMod = Singleton<ModManager>.Instance().activeMods.Where(mod => mod.modID == modID).FirstOrDefault();

        if (tempMod != null)
        {
            foreach (var modSetting in ModSettings.GetModSettings(tempMod))
            {
                // When a title or tooltip has no translation, the key itself is the fallback, so
                // untranslated keys still show up in the log.
                string title = LeanLocalization.GetTranslationText(modSetting.title, modSetting.title);
                string tooltip = LeanLocalization.GetTranslationText(modSetting.tooltip, modSetting.tooltip);
                Debug.Log("title: [" + title + "]; tooltip: [" + tooltip + "]");

                
                if (modSetting.fieldType == ModSettings.FieldType.IntField)
                {
                    // Only integer settings are changed, each by +1. SaveModSettings then writes
                    // every setting of the mod back to storage.
                    int value = modSetting.Get<int>(tempMod);
                    modSetting.Set(tempMod, value+1);
                }
            }
            tempMod.SaveModSettings();

        }
    }

    void Command_t17()
    {
        var assembly = Assembly.GetExecutingAssembly();

        BindingFlags bindingFlags = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        List<Type> exceptTypes = new List<Type>() { typeof(Sprite), typeof(Animator) };
        // Field names declared on ShipUnitSkill itself are excluded, so only fields added by
        // subclasses are reported.
        List<string> exceptNames = typeof(ShipUnitSkill).GetFields(bindingFlags).Select(info => info.Name).ToList();

        StringBuilder stringBuilder = new StringBuilder();
        Dictionary<string, int> dictionary = new Dictionary<string, int>();

        foreach (Type item in assembly.GetTypes())
        {
            if (item == null)
            {
                continue;
            }

            // IsAssignableFrom is also true for ShipUnitSkill itself, but all of its own fields
            // are removed by the name filter above.
            if (typeof(ShipUnitSkill).IsAssignableFrom(item))
            {
                foreach (FieldInfo fieldInfo in item.GetFields(bindingFlags))
                {
                    if (!exceptTypes.Contains(fieldInfo.FieldType) && !exceptNames.Contains(fieldInfo.Name))
                    {
                        stringBuilder.Append(string.Format("{0} has {1}[{2}]\n", item.Name, fieldInfo.Name, fieldInfo.FieldType));
                        if (dictionary.ContainsKey(fieldInfo.FieldType.Name))
                        {
                            dictionary[fieldInfo.FieldType.Name]++;
                        }
                        else
                        {
                            dictionary[fieldInfo.FieldType.Name] = 1;
                        }
                        // After the first field that passes the filters, the loop moves to the
                        // next type. Each type therefore adds at most one line and one count, and
                        // the total equals the number of types reported.
                        break;
                    }
                }

            }

        }

        Debug.Log(stringBuilder.ToString());

        stringBuilder.Clear();

        int count = 0;

        foreach(var key in dictionary)
        {
            stringBuilder.Append(string.Format("{0} ({1})\n",key.Key,key.Value));
            count += key.Value;
        }

        Debug.Log(string.Format("Total {0} skills to check\n", count) + stringBuilder.ToString());

    }

    void Command_fixedTimeStep(string str)
    {
        float num;
        if (!float.TryParse(str, out num))
        {
            num = 1;
        }

        // The maximum delta is kept at three times the step. For example, "fixedTimeStep 0.02"
        // gives a maxDeltaTime of 0.06.
        VFXManager.fixedTimeStep = num;
        VFXManager.maxDeltaTime = num * 3;
    }

    void Command_clearitem()
    {
        Singleton<ItemManager>.Instance().itemUnits.Clear();
        Singleton<ItemManager>.Instance().itemCannons.Clear();
        Singleton<ItemManager>.Instance().itemSupports.Clear();
        // The refresh event is raised after all three lists are cleared, so inventory views redraw
        // once and see them all empty.
        Singleton<EventCenter>.Instance().EventTrigger(EventName.refreshInventory);
    }

    void Command_setbe(string str)
    {
        int num;
        if (!int.TryParse(str, out num))
        {
            num = 1;
        }

        Singleton<WantedManager>.Instance().wantedProcess.currentWanted.battleEventID=num;
    }

    void Command_allrace()
    {
        Singleton<ShipDatasManager>.Instance().currentPilotData.race=Race.All;
    }

    void Command_gc()
    {
        Singleton<ResourcesManager>.Instance().ClearCache();

        Resources.UnloadUnusedAssets();
    }
    void Command_addtalent(string str1)
    {
        int num;
        if (!int.TryParse(str1, out num))
        {
            num = 1;
        }

        Singleton<ShipDatasManager>.Instance().currentPilotData.AddTalent(num);
    }
    void Command_setrandomtalent(string str1,string str2)
    {
        int index;
        if (!int.TryParse(str1, out index))
        {
            index = 1;
        }

        // The incoming index is shifted by one before use. Entering 0 replaces the talent at
        // position 1, and entering the last index goes out of range and is logged as a command
        // error.
        index++;

        int type;
        if (!int.TryParse(str2, out type))
        {
            type = 1;
        }

        // The new skill is appended first and the old one is removed after it. The appended entry
        // sits at the end of the lists, so it does not move the index being removed.
        var skill = CreateSkill(Singleton<ShipDatasManager>.Instance().currentPilotData.talents,
        Singleton<ShipDatasManager>.Instance().currentPilotData.talentSkills, type);

        if (skill!=null && skill is IProcessInited) ((IProcessInited)skill).OnProcessInited();

        // Remove is called on the old skill before it is taken out of the list, giving it the
        // chance to undo its effects while it is still reachable.
        Singleton<ShipDatasManager>.Instance().currentPilotData.talentSkills[index].Remove();

        Singleton<ShipDatasManager>.Instance().currentPilotData.talentSkills.RemoveAt(index);
        Singleton<ShipDatasManager>.Instance().currentPilotData.talents.RemoveAt(index); 


        // Hiding and then showing the banner panel forces it to redraw with the new talent list.
        var a = Singleton<UIManager>.Instance().GetPanel<BannerPanel>(FilePath.bannerPanel);
        a.Hide();
        a.Show();
    }

    /// <summary>
    /// Builds a talent skill from its database entry. It resolves the skill class by name through
    /// HarmonyLib, creates an instance and initialises it against the current player ship. The
    /// Talent and the skill are added to their two lists at the same step, so both lists keep
    /// matching indices. When the type name cannot be resolved, it returns null and neither list
    /// changes.
    /// </summary>
    private TalentSkill CreateSkill(List<Talent> talents, List<TalentSkill> talentSkills, int id)
    {
        Tool.Database.DataTalent dataTalent = Tool.Database.DataTalentManager.Instance().GetDataByID(id);

        Type skillType = AccessTools.TypeByName(FilePath.GetNameWithPath(dataTalent.SkillPath));

        if (skillType == null)
        {
            DebugLog.LogError(FilePath.GetNameWithPath(dataTalent.SkillPath) + " Path is Invalid");
            return null;
        }
        // The as cast gives null for a type that does not derive from TalentSkill, and the Init
        // call below would then throw.
        TalentSkill thisSkill = Activator.CreateInstance(skillType) as TalentSkill;

        Talent newTalent = new Talent(id);
        talents.Add(newTalent);

        thisSkill.Init(Singleton<ShipDatasManager>.Instance().currentPlayerShipData,newTalent,dataTalent);
        talentSkills.Add(thisSkill);

        return thisSkill;
    }

    void Command_adddays(string str)
    {
        int num;
        if (!int.TryParse(str, out num))
        {
            num = 1;
        }

        Singleton<WantedManager>.Instance().wantedProcess.AddDays(num);
    }
    void Command_addbountyevent(string str)
    {
        int num;
        if (!int.TryParse(str, out num))
        {
            num = 1;
        }

        Singleton<WantedManager>.Instance().wantedProcess.AddBountyEvent(num);
    }

    void Command_timescale(string str)
    {
        float num;
        if (!float.TryParse(str, out num))
        {
            num =1;
        }

        Define.timeScale=num;
        Time.timeScale=num;
    }

    /// <summary>
    /// 直接结算胜利
    /// </summary>
    void Command_victory(string str)
    {
        // Input that is not a number settles the run with id 1. The id is passed on to
        // ProcessOverPanel.Init.
        int id;
        if (!int.TryParse(str, out id))
        {
            id = 1;
        }

        // Clears the pilots, sets the status to Win and calls EndSave before the panel is shown,
        // so the panel opens on a run that is already saved.
        Singleton<SaveManager>.Instance().GetCurrentSaveShipData().pilots.Clear();
        Singleton<WantedManager>.Instance().wantedProcess.processStatus = WantedProcessStatus.Win;
        Singleton<SaveManager>.Instance().EndSave();
        Singleton<UIManager>.Instance().ShowPanel<ProcessOverPanel>(FilePath.processOverPanel, UI_Layer.System, (panel) =>
        {
            panel.Init(id, Singleton<WantedManager>.Instance().ProcessOverOver);
        }, false);
    }

    void Command_unitnum(string str)
    {
        int num;
        if (!int.TryParse(str, out num))
        {
            num = 1;
        }

        int num2 = 0;
        foreach(var data in Singleton<WantedManager>.Instance().wantedProcess.shipUnitPool)
        {
            if(data.ID == num)
            {
                num2++;
            }
        }

        Debug.Log(num2);
    }

    void Command_bossfightcurrent(string str)
    {
        int num;
        if (!int.TryParse(str, out num))
        {
            num = 1;
        }

        // Writes into the static enemy list at the current slot, and then refreshes the panel so
        // it shows the new enemy.
        HistoryBossFightProcess.enemyIDs[HistoryBossFightProcess.current] = num;

        var a = Singleton<UIManager>.Instance().GetPanel<HistoryBossFight>(FilePath.historyBossFight);
        a.Refresh();
    }

    void Command_web()
    {
        Singleton<UIManager>.Instance().ShowTips(true, "成就完成:", null);
    }

    void Command_resetachi()
    {
        Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData().achievementDatas.Clear();
        // Clearing first and then initialising with the ref list rebuilds the achievement data
        // from scratch instead of merging with the old entries.
        Singleton<AchievementManager>.Instance().InitAchievementData(ref Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData().achievementDatas);
    }

    void Command_resettutorial()
    {
        Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData().tutorials.Clear();
        Singleton<TutorialManager>.Instance().InitSignNormalTutorial(ref Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData().tutorials);
    }

    /// <summary>
    /// 清除steam上的成就数据
    /// </summary>
    void Command_clearsteamachi()
    {
        // Local achievement data is reset first. ResetAllStats(true) then clears the account's
        // Steam stats and, because of the true argument, its achievements as well.
        Command_resetachi();
        SteamUserStats.ResetAllStats(true);
    }

    void Command_break()
    {
        Singleton<BattleManager>.Instance().enemyShip.breakSystem.Break();
    }


    void Command_opendata()
    {
        Singleton<UIManager>.Instance().ShowPanel<StatisticAndAchievementInfoPanel>(FilePath.statisticAndAchievementInfoPanel, UI_Layer.Overlay, null, false);
    }

    // 将全局lv设置到最高
    void Command_recoverdata()
    {
        // Sets every ship's level and difficulty to the caps without checking unlock requirements,
        // and leaves unlock flags as they are, unlike Command_unlock.
        SaveData a = Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData();
        a.totalLV = Define.lvLimit;
        foreach (SaveDataShip data in a.saveDataShips)
        {
            data.lv = Define.shiplvLimit;

            data.SetDiff(Define.difficultyLimit);
        }

        Singleton<SaveManager>.Instance().SavePermanentData();
    }
    // 重置宝物解锁状态
    void Command_resettreasureunlock()
    {
        // Only the record of which treasures were added is cleared, and it is saved at once.
        Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData().treasuresAdded.Clear();
        Singleton<SaveManager>.Instance().SavePermanentData();
    }

    void Command_addcolor()
    {
        // In battle, the three colour slots are added as battle-only changes. Outside battle, each
        // is added through the normal path with an extra argument of 1.
        if (Singleton<BattleManager>.Instance().inBattle)
        {
            Singleton<ShipDatasManager>.Instance().currentPlayerShipData.AddColorSlotList_Battle(3);
            Singleton<ShipDatasManager>.Instance().currentPlayerShipData.AddColorSlotList_Battle(2);
            Singleton<ShipDatasManager>.Instance().currentPlayerShipData.AddColorSlotList_Battle(1);
        }
        else

        {
            Singleton<ShipDatasManager>.Instance().currentPlayerShipData.AddColorSlotList_Normal(3, 1);
            Singleton<ShipDatasManager>.Instance().currentPlayerShipData.AddColorSlotList_Normal(2, 1);
            Singleton<ShipDatasManager>.Instance().currentPlayerShipData.AddColorSlotList_Normal(1, 1);
        }
    }

    void Command_alltreasure()
    {
        foreach (var a in Tool.Database.DataTreasureManager.Instance().GetDataListByInGame(true))
        {
            // Grants one of every in-game treasure. There is no check against treasures already
            // owned.
            Singleton<ItemManager>.Instance().AddTreasure(a, 1);
        }
    }

    void Command_setlv(string lv)
    {
        int num=-1;
        // TryParse sets num to 0 on failure before the fallback runs, so the -1 initialiser never
        // reaches the save.
        if (!int.TryParse(lv, out num))
        {
            num = 1;
        }

        Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData().totalLV = num;
        Singleton<SaveManager>.Instance().SavePermanentData();
    }


    void Command_fontsize(string lv)
    {
        float num = -1;
        if (!float.TryParse(lv, out num))
        {
            num = 1;
        }

        Define.systemValue.fontScale = num;
        // The refresh event lets UI text that listens for it apply the new scale straight away.
        Singleton<EventCenter>.Instance().EventTrigger(EventName.refreshFontScale);
    }

    void Command_addclue(string count)
    {
        int num = -1;
        if (!int.TryParse(count, out num))
        {
            num = 1;
        }

        Singleton<WantedManager>.Instance().AddClue(num);
    }


    void Command_steamcreateitem()
    {
		if (SteamManager.Initialized)
        {
            SteamTest steamTest = new SteamTest();
            steamTest.CreateItem();
        }
    }

    void Command_steamdeleteitem(string strItemID)
    {
        // Missing or empty input becomes 0 and exits. Text that is not a number makes ulong.Parse
        // throw, which OnGM catches and logs.
        ulong itemID = string.IsNullOrEmpty(strItemID) ? 0 : ulong.Parse(strItemID);
        if (itemID == 0) return;

        // Every Steam command checks that Steam is initialised first, so none of them contact
        // Steam when it is not running.
        if (SteamManager.Initialized)
        {
            SteamTest steamTest = new SteamTest();
            steamTest.DeleteItem(itemID);
        }
    }

    void Command_steamgetlocaliteminfo(string strItemID)
    {

        ulong itemID = string.IsNullOrEmpty(strItemID) ? 0 : ulong.Parse(strItemID);
        if (itemID == 0) return;


        if (SteamManager.Initialized)
        {
            SteamTest steamTest = new SteamTest();

            steamTest.GetLocalSubscribedItems(itemID);
        }
    }

    void Command_steamgetitemstate(string strItemID)
    {
        ulong itemID = string.IsNullOrEmpty(strItemID) ? 0 : ulong.Parse(strItemID);
        if (itemID == 0) return;


        if (SteamManager.Initialized)
        {
            SteamTest steamTest = new SteamTest();

            steamTest.GetItemState(itemID);
        }
    }




    void Command_pilotnotreasure()
    {
        foreach (var a in Tool.Database.DataPilotManager.Instance().GetDataListByInGame(true))
        {
            // Lists, in their translated text, pilots whose talent has no treasure tied only to
            // it.
            if(Tool.Database.DataTreasureManager.Instance().GetDataByOnlyTalent(a.Talent) == null)
            {
                UnityEngine.Debug.Log(LeanLocalization.GetTranslationText(a.PilotName)+":"+ LeanLocalization.GetTranslationText(Tool.Database.DataTalentManager.Instance().GetDataByID(a.Talent).Des));
            }
        }
    }


    /// <summary>
    /// Despite its name, the argument is a unit ID. The two counts compare the raw id pool with the
    /// data pool for that ID.
    /// </summary>
    void Command_unitpool(string count)
    {
        int id = -1;
        if (!int.TryParse(count, out id))
        {
            id = 1;
        }

        int num = 0;
        foreach (int unitID in Singleton<WantedManager>.Instance().wantedProcess._shipUnitPool)
        {
            if(id == unitID)
            {
                num++;
            }
        }

        int num1 = 0; 
        foreach (var dd in Singleton<WantedManager>.Instance().wantedProcess.shipUnitPool)
        {
            if (dd.ID == id)
            {
                num1++;
            }
        }

        Debug.Log("ID : " + num.ToString() + "  Data : " + num1.ToString());
    }
}
