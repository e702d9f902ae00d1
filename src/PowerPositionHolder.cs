/*
 * Card slot: OnRefresh runs the pending onEnable callback once, then clears it.
 */
using UnityEngine;
using System;

public class PowerPositionHolder : MonoBehaviour
{
    public Action onEnable; //刷新时执行一次的函数
    
    public void OnRefresh()
    {
        if (onEnable != null)
        {
            onEnable.Invoke();
            onEnable = null;
        }
    }
}
