/*
 * A component whose Start and Update bodies are empty.
 */
using UnityEngine;

public class FollowActive : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
