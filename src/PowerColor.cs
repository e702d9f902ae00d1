using UnityEngine;

/// <summary>
/// A slot holds exactly one PowerColor; use PowerColorsFlag for combinations.
/// </summary>
[SerializeField]// 序列化
public enum PowerColor // 不能同时拥有多个标志位
{
    None,
    White,
    Blue,
    Purple,
    /// <summary>
    /// Above Purple; no core or slot takes it, it only bounds colour checks from above.
    /// </summary>
    Black,
}
