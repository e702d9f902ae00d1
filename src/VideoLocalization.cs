/*
 * Picks the VideoPlayer clip for the current language each time the component is enabled;
 * VideoGamepad also calls OnEnable directly to restore it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Video;

public class VideoLocalization : MonoBehaviour
{
    public List<int> languageIndexs = new List<int>();
    public List<VideoClip> clipList = new List<VideoClip>();
    VideoPlayer player;
    void Awake()
    {
        player = GetComponent<VideoPlayer>();
    }

    public void OnEnable()
    {
        if (null == player) player = GetComponent<VideoPlayer>();
        // clipList runs parallel to languageIndexs. A language not in the list falls back to the
        // second clip, or keeps the current clip when fewer than two exist.
        if (languageIndexs.Contains(Define.systemValue.languageIndex))
        {
            int temp = languageIndexs.IndexOf(Define.systemValue.languageIndex);
            player.clip = clipList[temp];
        }
        else
        {
            if (clipList.Count >= 2) player.clip = clipList[1];
        }
    }

}
