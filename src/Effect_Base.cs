using UnityEngine;

/// <summary>
/// The root component of a visual effect object, by which code holds the effect it spawned and
/// reaches its transform and components.
/// </summary>
public class Effect_Base : MonoBehaviour
{
}
