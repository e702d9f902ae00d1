/*
 * Keeps a fixed table of supported resolutions and applies them to the screen by index. Init fills
 * the table and then runs InitCheckResolution. That check leaves the display alone if its current
 * resolution is in the table; otherwise, in either full-screen mode, it reapplies that current
 * resolution. Later calls pass a table index to SetResolution, which keeps the current full-screen
 * mode, or to SetResolutionWindowed; an index past the end falls back to the default entry.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScreenManager : Singleton<ScreenManager>
{
    //屏幕支持尺寸集合
    private List<ScreenSet> screenSets = new List<ScreenSet>();

    //默认选择
    private int indexOfDefault = 8;

    /// <summary>
    /// Must run before the other methods because the table starts empty; a second call appends the
    /// same sizes again after the first set.
    /// </summary>
    public void Init()
    {
        screenSets.Add(new ScreenSet(3840, 2160));
        screenSets.Add(new ScreenSet(3840, 1600));
        screenSets.Add(new ScreenSet(3840, 1080));
        screenSets.Add(new ScreenSet(3440, 1440));
        screenSets.Add(new ScreenSet(2880, 1800));
        screenSets.Add(new ScreenSet(2560, 1600));
        screenSets.Add(new ScreenSet(2560, 1440));
        screenSets.Add(new ScreenSet(2560, 1080));
        screenSets.Add(new ScreenSet(1920, 1080));
        screenSets.Add(new ScreenSet(1680, 1050));
        screenSets.Add(new ScreenSet(1600, 900));
        screenSets.Add(new ScreenSet(1366, 768));
        screenSets.Add(new ScreenSet(1280, 960));
        screenSets.Add(new ScreenSet(1280, 800));
        screenSets.Add(new ScreenSet(1280, 720));
        screenSets.Add(new ScreenSet(1024, 768));
        screenSets.Add(new ScreenSet(800, 600));
        try
        {
            InitCheckResolution();
        }
        catch (System.Exception)
        {
            Debug.Log("Set Resolution Init Error");
            // The failure is only logged here and then rethrown unchanged to the caller.
            throw;
        }
    }

    /// <summary>
    /// 检查分辨率支持并响应操作
    /// </summary>
    /// <param name="checkWidth"></param>
    /// <param name="checkHeight"></param>
    /// <param name="actionIndex"></param>
    /// <returns></returns>
    public bool CheckAction(int checkWidth,int checkHeight,System.Action<int> actionIndex)
    {
        // Linear scan that stops at the first exact width-and-height match; e.g. 1366 by 768
        // invokes the callback with 11 and returns true, while 1366 by 800 calls nothing and
        // returns false.
        for (int i = 0; i < screenSets.Count; i++)
        {
            if (checkWidth==screenSets[i].width && checkHeight==screenSets[i].height )
            {
                //执行该分辨率下的操作
                actionIndex?.Invoke(i);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 设置屏幕分辨率
    /// </summary>
    /// <param name="index"></param>
    public void SetResolution(int index)
    {
        // Any index at or past the count becomes the default 8, which is the 1920 by 1080 entry.
        if (screenSets.Count<=index)
        {
            index = indexOfDefault;
        }
        try
        {
            // A listed size is set as chosen; InitCheckResolution, which matches the display's
            // own mode, is for the start alone.
            Screen.SetResolution(screenSets[index].width, screenSets[index].height,Screen.fullScreenMode);
        }
        catch (System.Exception)
        {
            Debug.Log("Set Resolution Error");
            throw;
        }
    }

    /// <summary>
    /// 设置非全屏幕的分辨率
    /// </summary>
    /// <param name="index"></param>
    public void SetResolutionWindowed(int index)
    {
        if (screenSets.Count<=index)
        {
            index = indexOfDefault;
        }
        try
        {
            Screen.SetResolution(screenSets[index].width,screenSets[index].height,FullScreenMode.Windowed);
        }
        catch (System.Exception)
        {
            Debug.Log("Set Resolution Windowed Error");
            throw;
        }
    }

    /// <summary>
    /// 初始化：用当前分辨率进行匹配修改
    /// </summary>
    public void InitCheckResolution()
    {
        //若当前分辨率在表内则不做处理
        if (CheckAction(Screen.currentResolution.width,Screen.currentResolution.height,null)==false)
        {
            //否则在全屏和独占模式下按当前分辨率重新设置
            //全屏和独占
            if (Screen.fullScreenMode==FullScreenMode.FullScreenWindow || Screen.fullScreenMode==FullScreenMode.ExclusiveFullScreen)
            {
                // Uses the display's own size rather than a table entry; windowed modes are left
                // as they are.
                Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height,Screen.fullScreenMode);
            }
        }
    }
}
