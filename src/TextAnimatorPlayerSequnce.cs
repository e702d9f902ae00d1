using System.Collections;
using System.Collections.Generic;
using Febucci.UI;
using UnityEngine;

/// <summary>
/// Types several texts one after another: each player in textAnimatorPlayers starts when the one
/// before it has shown its whole text, after a pause of interval seconds times the interval scale
/// (the animation speed setting). Fill the list, then ClearAndResetListener to chain it, then
/// Restart.
/// </summary>
public class TextAnimatorPlayerSequnce : MonoBehaviour
{
    public List<TextAnimatorPlayer> textAnimatorPlayers = new List<TextAnimatorPlayer>();
    public float interval = 0.1f;

    private float intervalScale = 1f;
    private Coroutine playing;

    public void SetInitIntervalScale(float scale)
    {
        intervalScale = scale;
    }

    /// <summary>
    /// Drops every listener the players' onTextShowed had and links each player to the next.
    /// </summary>
    public void ClearAndResetListener()
    {
        for (int i = 0; i < textAnimatorPlayers.Count; i++)
        {
            int next = i + 1;
            textAnimatorPlayers[i].onTextShowed.RemoveAllListeners();
            textAnimatorPlayers[i].onTextShowed.AddListener(() => Play(next));
        }
    }

    /// <summary>
    /// Starts again from the first player.
    /// </summary>
    public void Restart()
    {
        if (playing != null)
        {
            StopCoroutine(playing);
            playing = null;
        }
        Play(0);
    }

    private void Play(int index)
    {
        if (index >= textAnimatorPlayers.Count)
        {
            return;
        }
        playing = StartCoroutine(PlayHandle(index));
    }

    private IEnumerator PlayHandle(int index)
    {
        yield return new WaitForSeconds(interval * intervalScale);
        textAnimatorPlayers[index].StartShowingText(true);
    }
}
