/*
 * Holds one layer's slot transforms and a permutation of their indexes; Shuffle sorts before
 * shuffling, so each shuffle starts from 0..n-1 whatever the previous order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Utils;

public class VacationMapPanelPos : MonoBehaviour
{
    public List<Transform> pos;
    public List<int> indexs = new List<int>();
    void Awake()
    {
        for (int i = 0; i < pos.Count; i++)
        {
            indexs.Add(i);
        }
    }
    public void Shuffle()
    {
        indexs.Sort();
        UtilsClass.ShuffleList(indexs, "key_" + GetType().Name);
    }
    public Transform GetPosByIndex(int i)
    {
        return pos[indexs[i]];
    }
    public int GetIndexByIndex(int i)
    {
        return indexs[i];
    }
}
