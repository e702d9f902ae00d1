/*
 * Keeps lifetime statistics per "pro" value and updates them through StatisticManager.
 * StatisticData holds play time, the fastest winning time, win and loss counts, maximum totals and
 * win streaks. StatisticManager binds the list from the current save, finds entries by pro, and
 * applies changes through callbacks. All updates are skipped while AchievementManager reports
 * achievements disabled.
 */
using UnityEngine;
using System.Collections.Generic;
using Utils;

public class StatisticData{
	public int pro;
	public int playTime_H;
	public int playTime_M;
	public int playTime_S;
	public int fastestTime_H;
	public int fastestTime_M;
	/// <summary>
	/// A value of -1 means no fastest time has been recorded yet. GetFastTime shows "N/A" in that
	/// case.
	/// </summary>
	public int fastestTime_S = -1;
	public int totalWin;
	public int totalLose;
	public int bossCount;
	public int enemyCount;
	public int maxLineTotal;
	public int maxRoundTotal;
	public int totalRe;
	public int totalCoin;
	public int totalTreasure;
	public int totalUnit;
	public int currentWinStreakCount;
	public int winningStreak;
	public int bossFightWinFirstTimeCount;
	public int rerollTimes;

	public StatisticData() {
		
	}

	public StatisticData(int pro) {
		this.pro = pro;
	}

	public void AddPlayTime(float addTime){
		UtilsClass.TimeAdd(ref playTime_H, ref playTime_M, ref playTime_S, addTime);
	}

	public string GetPlayTime(){
		return UtilsClass.TimeToString(playTime_H, playTime_M, playTime_S);
	}

	/// <summary>
	/// The first winning time is stored as is. Later ones replace it only if GetTimeToSecond of the
	/// stored time is greater than gameTime.
	/// </summary>
	public void SetFastTime(float gameTime){
		if(fastestTime_S == -1){
			UtilsClass.TimeSet(ref fastestTime_H, ref fastestTime_M, ref fastestTime_S, gameTime);
		}
		else{
			if(UtilsClass.GetTimeToSecond(fastestTime_H, fastestTime_M, fastestTime_S) > gameTime){
				UtilsClass.TimeSet(ref fastestTime_H, ref fastestTime_M, ref fastestTime_S, gameTime);
			}
		}
	}

	public string GetFastTime(){
		if(fastestTime_S == -1) return "N/A";

		return UtilsClass.TimeToString(fastestTime_H, fastestTime_M, fastestTime_S);
	}

	public void CompareMaxLineTotal(int total){
		if (total > maxLineTotal) maxLineTotal = total;
	}

	public void CompareMaxRoundTotal(int total){
		if (total > maxRoundTotal) maxRoundTotal = total;
	}

	/// <summary>
	/// A win extends the current streak and raises the best streak. A loss resets only the current
	/// streak. Example: W, W, L, W leaves current 1 and best 2.
	/// </summary>
	public void SetWinStrikCount(bool win){
        if(win){
            currentWinStreakCount++;
            if (currentWinStreakCount >= winningStreak) winningStreak = currentWinStreakCount;
        }
        else{
            currentWinStreakCount = 0;
        }        
    }
}

public class StatisticManager : Singleton<StatisticManager>{
    List<StatisticData> statisticDatas;

    public void SetCurrentDatas(){
        statisticDatas = SaveManager.Instance().saveDataPack.GetCurrentData().statisticDatas;
    }

    /// <summary>
    /// Binds the list from the save on first access.
    /// </summary>
    public List<StatisticData> GetCurrentDatas()
    {
		if(statisticDatas == null){
			SetCurrentDatas();
		}
        return statisticDatas;
    }

    #region Event
    public void AddListener(){
        RemoveListener();
    }

    public void RemoveListener(){
       
    }
    #endregion

    #region 工作方法
    public StatisticData GetDataByPro(int pro){
		// Unlike GetCurrentDatas, this does not load the list, so it returns null until
		// SetCurrentDatas has run.
		if(statisticDatas == null) return null;
		foreach(var statisticData in statisticDatas){
			if(statisticData.pro == pro) {return statisticData;}
		}
		
		return null;
	}

	public void AddPlayTimeAndSetFastTime(int pro, float time, bool win){
		if(!AchievementManager.Instance().Enabled) return;
		StatisticData staData = GetDataByPro(pro);
		if(staData == null) return;
		staData.AddPlayTime(time);
		if (win){
			staData.SetFastTime(time);
		}
	}

	/// <summary>
	/// Callers pass the change as a callback, which runs only on the entry matching pro.
	/// </summary>
	public void AddCount(int pro, System.Action<StatisticData> action){
		if(!AchievementManager.Instance().Enabled) return;
		StatisticData staData = GetDataByPro(pro);
		if(staData == null) return;
		action.Invoke(staData);
	}

	public void AddCountAll(System.Action<StatisticData> action){
		if(!AchievementManager.Instance().Enabled) return;
		foreach(var staData in statisticDatas){
			if(staData == null) continue;
			action.Invoke(staData);
		}
	}
	#endregion
}
