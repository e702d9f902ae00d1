/*
 * Switches a VideoPlayer clip on non-mobile builds. While the last used device is a gamepad it
 * plays the gamepad clip; otherwise it plays the original clip or the localized one from
 * VideoLocalization. It rechecks on Awake and after every performed input action.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Video;

public class VideoGamepad : MonoBehaviour
{
    public VideoClip gamepadClip;
    VideoClip initClip;
    VideoPlayer player;
    VideoLocalization videoLocalization;
    void Awake()
    {
        if (Define.mobile) return;
        player = GetComponent<VideoPlayer>();
        initClip = player.clip;
        videoLocalization = GetComponent<VideoLocalization>();
        Refresh();
    }

    private void OnEnable()
    {
        if (Define.mobile) return;
        InputSystem.onActionChange += Change;
    }

    private void OnDisable()
    {
        if (Define.mobile) return;
        InputSystem.onActionChange -= Change;
    }

    void Change(object obj, InputActionChange change)
    {
        if (change == InputActionChange.ActionPerformed) Refresh();
    }

    void Refresh()
    {
        if (UIControllerManager.Instance().lastDevice is Gamepad)
        {
            player.clip = gamepadClip;
        }
        else
        {
            // When VideoLocalization is present, its clip choice takes the place of the clip saved
            // in Awake.
            if (null == videoLocalization) player.clip = initClip;
            else videoLocalization.OnEnable();
        }
    }
}
