using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shared yield instructions, so coroutines do not allocate a new wait each time they yield.
/// </summary>
public static class StaticTool
{
    public static readonly WaitForEndOfFrame waitForEndOfFrame = new WaitForEndOfFrame();

    private static readonly Dictionary<float, WaitForSeconds> waitForSecondsDic = new Dictionary<float, WaitForSeconds>();

    /// <summary>
    /// A scaled wait of the given seconds. With cache the wait is kept per value and reused; waits
    /// whose length changes from call to call (animation speed settings) pass false.
    /// </summary>
    public static WaitForSeconds WaitForSeconds(float time, bool cache = true)
    {
        if (!cache)
        {
            return new WaitForSeconds(time);
        }
        if (!waitForSecondsDic.TryGetValue(time, out WaitForSeconds wait))
        {
            wait = new WaitForSeconds(time);
            waitForSecondsDic.Add(time, wait);
        }
        return wait;
    }

    /// <summary>
    /// Waits the given number of frames when yielded from a coroutine.
    /// </summary>
    public static IEnumerator WaitForFrame(int frame)
    {
        for (int i = 0; i < frame; i++)
        {
            yield return null;
        }
    }
}
