/*
 * On Awake, keeps the GameObject active only when Define.demo is set.
 */
using System.Security.Cryptography;
using UnityEngine;

public class DEMOSet : MonoBehaviour
{
    private void Awake()
    {
        if (Define.demo)
        {
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
