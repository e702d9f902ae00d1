/*
 * Builds a statistics screen with one section for account-wide totals and one for each in-game
 * ship found in the current save. Show first resets the running totals and hides old rows. It then
 * creates a header and a content container for each section, keyed by ship id, with -1 as the
 * totals key. Next it walks the statistic records, writing each record's rows into its ship's
 * section while adding its values into the fields. Finally it writes the totals section from those
 * fields plus counts taken straight from the data managers, with every row a StatisticDicSlot
 * produced by Slot.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Lean.Localization;
using Tool.Database;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Utils;

public class StatisticDicPanel : BasePanel
{
    public Transform baseContent;
    /// <summary>
    /// Rows created by Slot under any section; SetInit deactivates all of them so a second Show
    /// starts from an empty screen.
    /// </summary>
    public List<StatisticDicSlot> slot = new List<StatisticDicSlot>();
    /// <summary>
    /// Header and container objects handed to UtilsClass.CreateGameObjectByLowUse; Show deactivates
    /// them all before building the sections again.
    /// </summary>
    List<GameObject> contents = new List<GameObject>();
    List<GameObject> contentTexts = new List<GameObject>();
    /// <summary>
    /// Maps a ship id, or -1 for the totals section, to the container its rows go into; rebuilt on
    /// each Show.
    /// </summary>
    Dictionary<int, Transform> dic_id_contents = new Dictionary<int, Transform>();
    /// <summary>
    /// Section keys in display order: -1 first, then each in-game ship id in save order.
    /// </summary>
    List<int> pros = new List<int>();
    /// <summary>
    /// Running values for the totals section; most are sums over records, while winnerStrike,
    /// maxLineTotal and maxRoundTotal keep the largest value seen.
    /// </summary>
    int timeTotal_H, timeTotal_M, timeTotal_S;
    /// <summary>
    /// A fastWin_S of -1 means no record has supplied a fastest win yet.
    /// </summary>
    int fastWin_H, fastWin_M, fastWin_S;
    int win, lose;
    int unitUnlock, unitUnlockTotal;
    int winnerStrike;
    int rerollTimes;
    int bossCount;
    int enemyCount;
    int maxLineTotal;
    int maxRoundTotal;
    int re, coin, unit, treasure;
    int bossFight;

    /// <summary>
    /// Must run before the records are read, because every counter is accumulated with += or
    /// compared against its previous value across one whole Show; it also sets the -1 sentinel for
    /// the fastest win.
    /// </summary>
    void SetInit()
    {
        timeTotal_H = 0; timeTotal_M = 0; timeTotal_S = 0;
        fastWin_H = 0; fastWin_M = 0; fastWin_S = -1;
        win = 0; lose = 0; unitUnlock = 0; unitUnlockTotal = 0;
        winnerStrike = 0; rerollTimes = 0;
        bossCount = 0; enemyCount = 0;
        maxLineTotal = 0; maxRoundTotal = 0;
        re = 0; coin = 0; unit = 0; treasure = 0;
        bossFight = 0;

        foreach (StatisticDicSlot slot in slot)
        {
            slot.gameObject.SetActive(false);
        }
    }

    public override void Show()
    {
        base.Show();
        SetInit();
        pros.Clear();
        // -1 is the totals section key; it is added first so its header and container are created
        // before any ship's.
        pros.Add(-1);
        int q = 0;
        foreach (var item in Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData().saveDataShips)
        {
            var data = DataShipManager.Instance().GetDataByID(item.shipID);
            if (data!=null)
            {
                if (data.InGame)
                {
                    q++;
                    pros.Add(item.shipID);
                }
            }
        }

        foreach (var item in contents)
        {
            item.SetActive(false);
        }
        foreach (var item in contentTexts)
        {
            item.SetActive(false);
        }

        // Cleared before re-adding because Dictionary.Add throws on an existing key; the same
        // holds within one pass, so each ship id may appear only once among the in-game saved
        // ships.
        dic_id_contents.Clear();

        foreach (var pro in pros)
        {
            // Each section gets a header text object and then a content container, both parented
            // to baseContent, in the order of pros.
            var text = UtilsClass.CreateGameObjectByLowUse(contentTexts, baseContent, FilePath.rareTileForPilot).GetComponentInChildren<TMPro.TextMeshProUGUI>();
            if (pro == -1)
            {
                text.text =LeanLocalization.GetTranslationText("StatisticDicPanel/Total");

            }
            else
            {
                text.text = string.Format(LeanLocalization.GetTranslationText("TalentShowCasePanel/ShipTalent"), LeanLocalization.GetTranslationText(DataShipManager.Instance().GetDataByID(pro).Name));
            }
            var conent = UtilsClass.CreateGameObjectByLowUse(contents, baseContent, FilePath.shipContentForStats).transform;
            dic_id_contents.Add(pro, conent);
        }


        var isd = Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData();

        int cLV=isd.totalLV;
        // A record whose pro has no section falls back to the totals container; a record is
        // skipped entirely unless the save holds that ship and its ship data exists.
        foreach (var d in Singleton<StatisticManager>.Instance().GetCurrentDatas())
        {
            Transform content = dic_id_contents[-1];
            if (dic_id_contents.ContainsKey(d.pro))
            {
                content = dic_id_contents[d.pro];
            }

            int shipid = d.pro;
            var data_sd = isd.GetSaveDataShip(shipid);
            if (data_sd!=null)
            {
                if (DataShipManager.Instance().GetDataByID(data_sd.shipID) != null)
                {
                    int shipLV = data_sd.lv;

                    Slot(string.Format(LeanLocalization.GetTranslationText("StatisticDicPanel/TimeTotal"), d.GetPlayTime()), content);
                    timeTotal_H += d.playTime_H;
                    timeTotal_M += d.playTime_M;
                    timeTotal_S += d.playTime_S;

                    Slot(string.Format(LeanLocalization.GetTranslationText("StatisticDicPanel/Win"), d.totalWin), content);
                    win += d.totalWin;

                    Slot(string.Format(LeanLocalization.GetTranslationText("StatisticDicPanel/Lose"), d.totalLose), content);
                    lose += d.totalLose;

                    // uu counts level-1 units with gain type 0 or 4 that list this ship; uuu
                    // counts those whose UnlockLV is within the ship's own level. For example,
                    // with ship lv 3 and three such units at UnlockLV 1, 3 and 5, the row shows 2
                    // of 3, or 0 of 3 if the ship itself is locked.
                    int uu = 0;
                    int uuu = 0;
                    foreach (var du in DataShipUnitManager.Instance().GetDataListByInGame(true))
                    {
                        if (du.Pros.Contains(shipid) && (du.GainType == 0 || du.GainType == 4))
                        {
                            bool unlock = du.UnlockLV <= shipLV;
                            if (du.Lv == 1)
                            {
                                uu++;
                                if (unlock)
                                {
                                    uuu++;
                                }
                            }
                        }
                    }
                    if (!data_sd.unlock)
                    {
                        uuu = 0;
                    }
                    Slot(string.Format(LeanLocalization.GetTranslationText("StatisticDicPanel/Unit"), uuu, uu), content);
                    unitUnlock += uuu;
                    unitUnlockTotal += uu;


                    // Here tt is the unlocked count and ttt the total, the reverse of the unit
                    // names; a treasure counts as unlocked only if its UnlockLV is within the
                    // account's totalLV and its ID is in treasuresAdded.
                    int tt = 0;
                    int ttt = 0;
                    foreach (var dt in DataTreasureManager.Instance().GetDataListByInGame(true))
                    {
                        if (dt.Pros.Contains(shipid))
                        {
                            bool unlock = dt.UnlockLV <= cLV && isd.treasuresAdded.Contains(dt.ID);
                            if (dt.GainType == 0 || dt.GainType == 1 || dt.GainType == 2 || dt.GainType == 4)
                            {
                                ttt++;
                                if (unlock)
                                {
                                    tt++;
                                }
                            }
                        }
                    }

                    if (!data_sd.unlock)
                    {
                        tt = 0;
                    }

                    Slot(string.Format(LeanLocalization.GetTranslationText("StatisticDicPanel/Treasure"), tt, ttt), content);


                    Slot(string.Format(LeanLocalization.GetTranslationText("StatisticDicPanel/FastWin"), d.GetFastTime()), content);
                    // A fastestTime_S of -1 marks a record with no win time. The first real time
                    // is taken as is, and later ones replace it only if shorter in seconds:
                    // 0:04:50 (290 s) replaces 0:05:10 (310 s).
                    if (d.fastestTime_S != -1)
                    {
                        if (fastWin_S == -1)
                        {
                            fastWin_H = d.fastestTime_H;
                            fastWin_M = d.fastestTime_M;
                            fastWin_S = d.fastestTime_S;
                        }
                        else
                        {
                            float o = UtilsClass.GetTimeToSecond(fastWin_H, fastWin_M, fastWin_S);
                            if (UtilsClass.GetTimeToSecond(d.fastestTime_H, d.fastestTime_M, d.fastestTime_S) < o)
                            {
                                fastWin_H = d.fastestTime_H;
                                fastWin_M = d.fastestTime_M;
                                fastWin_S = d.fastestTime_S;
                            }
                        }
                    }

                    // Winning streak has no per-ship row; only the largest streak across ships
                    // reaches the totals section.
                    if (winnerStrike < d.winningStreak)
                    {
                        winnerStrike = d.winningStreak;
                    }


                    Slot(string.Format(LeanLocalization.GetTranslationText("StatisticDicPanel/RerollTimes"), d.rerollTimes), content);
                    rerollTimes += d.rerollTimes;

                    Slot(string.Format(LeanLocalization.GetTranslationText("StatisticDicPanel/BossCount"), d.bossCount), content);
                    bossCount += d.bossCount;

                    Slot(string.Format(LeanLocalization.GetTranslationText("StatisticDicPanel/EnemyCount"), d.enemyCount), content);
                    enemyCount += d.enemyCount;

                    Slot(string.Format(LeanLocalization.GetTranslationText("StatisticDicPanel/MaxLineTotal"), d.maxLineTotal), content);

                    // Line and round records are maxima across ships rather than sums.
                    if (maxLineTotal < d.maxLineTotal)
                    {
                        maxLineTotal = d.maxLineTotal;
                    }

                    Slot(string.Format(LeanLocalization.GetTranslationText("StatisticDicPanel/MaxRoundTotal"), d.maxRoundTotal), content);

                    if (maxRoundTotal < d.maxRoundTotal)
                    {
                        maxRoundTotal = d.maxRoundTotal;
                    }

                    Slot(string.Format(LeanLocalization.GetTranslationText("StatisticDicPanel/Re"), d.totalRe), content);
                    re += d.totalRe;

                    Slot(string.Format(LeanLocalization.GetTranslationText("StatisticDicPanel/Coin"), d.totalCoin), content);
                    coin += d.totalCoin;

                    Slot(string.Format(LeanLocalization.GetTranslationText("StatisticDicPanel/UnitGain"), d.totalUnit), content);
                    unit += d.totalUnit;

                    Slot(string.Format(LeanLocalization.GetTranslationText("StatisticDicPanel/TreasureGain"), d.totalTreasure), content);
                    treasure += d.totalTreasure;

                    Slot(string.Format(LeanLocalization.GetTranslationText("StatisticDicPanel/BossFight"), d.bossFightWinFirstTimeCount), content);
                    bossFight += d.bossFightWinFirstTimeCount;
                }
            }
           
        }


        // The summed hour, minute and second parts are passed by reference to UtilsClass.TimeAdd
        // with 0 added, then formatted for the totals row.
        UtilsClass.TimeAdd(ref timeTotal_H, ref timeTotal_M, ref timeTotal_S, 0);
        Slot(string.Format(LeanLocalization.GetTranslationText("StatisticDicPanel/TimeTotal"), UtilsClass.TimeToString(timeTotal_H, timeTotal_M, timeTotal_S)), dic_id_contents[-1]);
        Slot(string.Format(LeanLocalization.GetTranslationText("StatisticDicPanel/Win"), win), dic_id_contents[-1]);
        Slot(string.Format(LeanLocalization.GetTranslationText("StatisticDicPanel/Lose"), lose), dic_id_contents[-1]);
        Slot(string.Format(LeanLocalization.GetTranslationText("StatisticDicPanel/Unit"), unitUnlock, unitUnlockTotal), dic_id_contents[-1]);

        // The totals treasure row is recounted over all in-game treasures regardless of ship
        // rather than summed from the per-ship rows. A treasure listed for several ships therefore
        // counts once, and no ship's lock state zeroes it.
        int ttt3 = 0;
        int tt3 = 0;
        foreach (var dt3 in DataTreasureManager.Instance().GetDataListByInGame(true))
        {
            bool unlock = dt3.UnlockLV <= cLV && isd.treasuresAdded.Contains(dt3.ID);
            if (dt3.GainType == 0 || dt3.GainType == 1 || dt3.GainType == 2 || dt3.GainType == 4)
            {
                ttt3++;
                if (unlock)
                {
                    tt3++;
                }
            }
        }
        Slot(string.Format(LeanLocalization.GetTranslationText("StatisticDicPanel/Treasure"), tt3, ttt3), dic_id_contents[-1]);

        int p1, p1t;
        p1 = 0; p1t = 0;
        // Pilots and random talents (type 1, in game) are counted only for the totals section,
        // against the account-level cLV.
        foreach (var item in DataPilotManager.Instance().GetDataListByInGame(true))
        {
            if (item.UnlockLv <= cLV)
            {
                p1++;
            }

            p1t++;
        }
        Slot(string.Format(LeanLocalization.GetTranslationText("StatisticDicPanel/Pilot"), p1, p1t), dic_id_contents[-1]);


        int p2, p2t;
        p2 = 0; p2t = 0;
        foreach (var item in DataTalentManager.Instance().GetDataListByType(1))
        {
            if (item.InGame)
            {
                if (item.UnlockLV <= cLV)
                {
                    p2++;
                }
                p2t++;
            }
        }
        Slot(string.Format(LeanLocalization.GetTranslationText("StatisticDicPanel/RandomTalent"), p2, p2t), dic_id_contents[-1]);


        // The fastest-win total row is written only when at least one record carried a time.
        if (fastWin_S != -1)
        {
            Slot(string.Format(LeanLocalization.GetTranslationText("StatisticDicPanel/FastWin"), UtilsClass.TimeToString(fastWin_H, fastWin_M, fastWin_S)), dic_id_contents[-1]);
        }

        Slot(string.Format(LeanLocalization.GetTranslationText("StatisticDicPanel/WinnerStrike"), winnerStrike), dic_id_contents[-1]);

        Slot(string.Format(LeanLocalization.GetTranslationText("StatisticDicPanel/RerollTimes"), rerollTimes), dic_id_contents[-1]);

        Slot(string.Format(LeanLocalization.GetTranslationText("StatisticDicPanel/BossCount"), bossCount), dic_id_contents[-1]);

        Slot(string.Format(LeanLocalization.GetTranslationText("StatisticDicPanel/EnemyCount"), enemyCount), dic_id_contents[-1]);

        Slot(string.Format(LeanLocalization.GetTranslationText("StatisticDicPanel/MaxLineTotal"), maxLineTotal), dic_id_contents[-1]);

        Slot(string.Format(LeanLocalization.GetTranslationText("StatisticDicPanel/MaxRoundTotal"), maxRoundTotal), dic_id_contents[-1]);

        Slot(string.Format(LeanLocalization.GetTranslationText("StatisticDicPanel/Re"), re), dic_id_contents[-1]);

        Slot(string.Format(LeanLocalization.GetTranslationText("StatisticDicPanel/Coin"), coin), dic_id_contents[-1]);

        Slot(string.Format(LeanLocalization.GetTranslationText("StatisticDicPanel/UnitGain"), unit), dic_id_contents[-1]);

        Slot(string.Format(LeanLocalization.GetTranslationText("StatisticDicPanel/TreasureGain"), treasure), dic_id_contents[-1]);

        Slot(string.Format(LeanLocalization.GetTranslationText("StatisticDicPanel/BossFight"), bossFight), dic_id_contents[-1]);



        // The strict comparison keeps the first pilot among ties, and a pilot with zero successes
        // is never chosen, so with no successes at all no row is written.
        int most = 0;
        SaveDataPilot mostPilot = null;
        foreach (var item in isd.saveDataPilots)
        {
            if (most < item.succTimes)
            {
                most = item.succTimes;
                mostPilot = item;
            }
        }
        if (mostPilot != null)
        {
            var dataPilot = DataPilotManager.Instance().GetDataByID(mostPilot.ID);
            if (dataPilot != null)
            {
                string n = LeanLocalization.GetTranslationText(dataPilot.PilotTitle) + " - " + LeanLocalization.GetTranslationText(dataPilot.PilotName);
                Slot(string.Format(LeanLocalization.GetTranslationText("StatisticDicPanel/MostPilot"), n, most), dic_id_contents[-1]);
            }
            else
            {
                // A pilot with no matching data still gets a row, labelled N/A with its success
                // count.
                Slot(string.Format(LeanLocalization.GetTranslationText("StatisticDicPanel/MostPilot"), "N/A", most), dic_id_contents[-1]);
            }
           
           
        }
    
    }

    /// <summary>
    /// Obtains a StatisticDicSlot under content through UtilsClass.CreateResourcesByLowUse, drawing
    /// on the slot list, and sets its text in the callback.
    /// </summary>
    void Slot(string text, Transform content)
    {
        UtilsClass.CreateResourcesByLowUse<StatisticDicSlot>(slot, content, FilePath.statisticsDicSlot, (StatisticDicSlot slot) =>
        {
            slot.Refresh(text);
        });
    }

}

/// <summary>
/// Single-text row shown in the statistics sections; Refresh replaces the text with an already
/// formatted string.
/// </summary>
public class StatisticDicSlot : MonoBehaviour
{
    public TMPro.TextMeshProUGUI text;

    public void Refresh(string tranlated)
    {
        text.text = tranlated;
    }
}
