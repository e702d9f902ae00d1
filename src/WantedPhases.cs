/*
 * Tracks a run through nested phases, where each outer "big" phase holds an ordered list of inner
 * "small" phase values, and assigns one enemy ID to each small phase. The Init methods are called
 * first: InitPhase sets the phase layout and resets the cursor, and InitEnemyIDs then fills
 * enemyIDs to match that layout, drawing each ID from a shared pool. AddCurrentPhase moves the
 * cursor (currentBigPhase, currentSmallPhase), and the getters and Is* checks read phases and
 * enemyIDs at that cursor. Progress counts walk every phase through PhaseIndexForeachAction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tool.Database;
using Utils;

public class WantedPhases
{
    public List<List<int>> phases = new List<List<int>>();

    /// <summary>
    /// Has the same shape as phases, so enemyIDs[i][j] is the enemy for phases[i][j]; a slot holds
    /// -1 when no enemy in the pool matched.
    /// </summary>
    public List<List<int>> enemyIDs = new List<List<int>>();

    public int currentBigPhase = 0;

    public int currentSmallPhase = 0;

    public List<string> bigPhaseName = new List<string>();

    public List<string> bigbannerPhaseIconPath = new List<string>();

    public string bannerIconHoverTips;

    public List<string> promoteIcon = new List<string>();

    public void InitPhase(params List<int>[] singleSmallPhases)
    {
        phases = singleSmallPhases.ToList();
        currentBigPhase = 0;
        currentSmallPhase = 0;
    }

    public void InitPhaseName(params string[] bigPhaseName)
    {
        this.bigPhaseName = bigPhaseName.ToList();
    }

    public void InitBannerPhaseIcon(string bannerIconHoverTips,params string[] bigPhaseIconPath)
    {
        this.bannerIconHoverTips = bannerIconHoverTips;
        this.bigbannerPhaseIconPath = bigPhaseIconPath.ToList();
    }

    public void InitPromotePhaseIcon(params string[] promoteIcon)
    {
        this.promoteIcon = promoteIcon.ToList();
    }

    /// <summary>
    /// Each chosen ID is removed from enemyPool, so no ID is used twice; the caller's list shrinks
    /// as a result.
    /// </summary>
    public void InitEnemyIDs(List<int> enemyPool)
    {
        enemyIDs.Clear();
        this.PhaseIndexForeachAction((int i, int j) =>
        {
            this.enemyIDs[i].Add(this.RandomEnemyID(enemyPool, this.phases[i][j]));
        }, (int i) =>
        {
            // Runs before the inner loop of big phase i, so enemyIDs[i] exists before any Add to
            // it.
            this.enemyIDs.Add(new List<int>());
        });
    }

    public void PhaseIndexForeachAction(Action<int, int> big_small_index, Action<int> big_index = null)
    {
        for (int i = 0; i < phases.Count; i++)
        {
            big_index?.Invoke(i);
            var currentPhases = phases[i];
            for (int j = 0; j < currentPhases.Count; j++)
            {
                big_small_index.Invoke(i, j);
            }
        }
    }

    /// <summary>
    /// Keeps the pool IDs whose ship data has the same EnemyPhaseType as the reward data for this
    /// phase, then picks one at random. IDs with no ship data are logged and skipped.
    /// </summary>
    public int RandomEnemyID(List<int> enemyPool, int phase)
    {
        List<int> filterList = new List<int>();

        DataReward dataByPhase = DataRewardManager.Instance().GetDataByPhase(phase);
        foreach (var id in enemyPool)
        {
            DataEnemyShip dataByID = DataEnemyShipManager.Instance().GetDataByID(id);
            if (dataByID == null)
            {
                UnityEngine.Debug.LogError(id + " is null");
                continue;
            }

            if (dataByID.EnemyPhaseType == dataByPhase.EnemyPhaseType)
            {
                filterList.Add(id);
            }
        }
        if (filterList.Count == 0)
        {
            return -1;
        }
        int index = UtilsClass.RandomRange(0, filterList.Count,TimeStatisticsKey.poll_enemy.ToString());
        // Removes only the picked ID from the pool. Returns -1 without touching the pool when
        // nothing matched.
        enemyPool.Remove(filterList[index]);
        return filterList[index];
    }

    public void ReRandomCurrentEnemyID(List<int> enemyPool)
    {
        var enemyID = RandomEnemyID(enemyPool, phases[currentBigPhase][currentSmallPhase]);
        // A -1 result keeps the existing enemy ID.
        if (enemyID != -1)
        {
            this.enemyIDs[currentBigPhase][currentSmallPhase] = enemyID;
        }
    }

    public void SetLastEnemyID(int enemyID)
    {
        this.enemyIDs[phases.Count - 1][phases[phases.Count - 1].Count - 1] = enemyID;
    }

    /// <summary>
    /// Rolls over to small phase 0 of the next big phase. For example, with layout [[a,b],[c]] the
    /// cursor goes (0,1) to (1,0). Once it returns false, currentBigPhase equals phases.Count, so
    /// the current getters would index out of range.
    /// </summary>
    public bool AddCurrentPhase()
    {
        currentSmallPhase++;
        if (currentSmallPhase >= phases[currentBigPhase].Count)
        {
            currentSmallPhase = 0;
            currentBigPhase++;
        }
        if (currentBigPhase >= phases.Count)
        {
            return false;
        }
        return true;
    }

    public int GetCurrentPhase()
    {
        return this.phases[currentBigPhase][currentSmallPhase];
    }

    public List<int> GetCurrentPhaseEnemyIDList()
    {
        return this.enemyIDs[currentBigPhase];
    }

    public int GetCurrentEnemyID()
    {
        return this.enemyIDs[currentBigPhase][currentSmallPhase];
    }

    /// <summary>
    /// Gives a 1-based position. For layout [[a,b],[c,d,e]] with the cursor at (1,0), cur counts 2
    /// + 1 = 3 and total is 5, giving "3/5".
    /// </summary>
    public string GetCurrentProcess()
    {
        int cur = 0;
        int total = 0;
        PhaseIndexForeachAction((i, j) =>
        {
            if (currentBigPhase > i)
            {
                cur++;
            }
            else if (currentBigPhase == i && currentSmallPhase >= j)
            {
                cur++;
            }
            total++;
        });

        return cur.ToString() + "/" + total.ToString();
    }

    public int CurrentPhaseOrderByTotal()
    {
        int cur = 0;
        PhaseIndexForeachAction((i, j) =>
        {
            if (currentBigPhase > i)
            {
                cur++;
            }
            else if (currentBigPhase == i && currentSmallPhase >= j)
            {
                cur++;
            }
        });
        return cur;
    }

    public int TotalPhaseCount()
    {
        int total = 0;
        PhaseIndexForeachAction((i, j) =>
        {
            total++;
        });
        return total;
    }

    /// <summary>
    /// Splits the run into about divide equal buckets. For example, total 10 and divide 3 give a
    /// bucket size of 3, so order 7 maps to (7-1)/3 = 2. When total is smaller than divide, the
    /// bucket size is raised to 1.
    /// </summary>
    public int GetCurrentNumOrderByTotalDivideByNum(int divide)
    {
        int total = TotalPhaseCount();
        int divideCount = total / divide;
        if(divideCount == 0)
        {
            divideCount = 1;
        }
        return (CurrentPhaseOrderByTotal()-1) / divideCount;
    }

    public bool IsCurrentEndOfBigPhases()
    {
        // True only on the last small phase of the current big phase, and only if the current
        // wanted battle has not ended in a loss.
        if (currentSmallPhase == this.phases[currentBigPhase].Count - 1 && Singleton<WantedManager>.Instance().wantedProcess.currentWanted.battleOver != BattleOver.Lose)
        {
            return true;
        }
        return false;
    }

    public bool IsLastBigPhases()
    {
        if (currentBigPhase == this.phases.Count - 1)
        {
            return true;
        }
        return false;
    }

    public bool IsBeforeLastBigPhases()
    {
        // With a single big phase this compares against -1, so it never returns true.
        if (currentBigPhase == this.phases.Count - 2)
        {
            return true;
        }
        return false;
    }

    public bool IscurrentEndOfSmallPhases()
    {
        if (currentSmallPhase == this.phases[currentBigPhase].Count - 1)
        {
            return true;
        }
        return false;
    }

    public bool IsCurrentEndOfAllPhases()
    {
        if (currentBigPhase == this.phases.Count - 1 && currentSmallPhase == this.phases[currentBigPhase].Count - 1)
        {
            return true;
        }
        return false;
    }
}
