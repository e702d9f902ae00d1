/*
 * On Awake, deactivates the GameObject when Define.demo is set and activates it otherwise.
 */
using System.Security.Cryptography;
using UnityEngine;

public class DEMOSetReverse : MonoBehaviour
{
    private void Awake()
    {
        if (Define.demo)
        {
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
        }
    }
}
