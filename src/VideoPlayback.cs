/*
 * Plays the attached video in a loop and loads the title scene either after _TimesToPlayBeforeExit
 * complete passes or as soon as any controller control or keyboard key is held.
 */
using System;
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.SceneManagement;

public class VideoPlayback : MonoBehaviour
{
    VideoPlayer _videoPlayer;
    int _timesPlayed;
    public int _TimesToPlayBeforeExit;

	// Use this for initialization
	void Awake () {
        _videoPlayer = GetComponent<VideoPlayer>();
    }

    void Start()
    {
        _videoPlayer.isLooping = true;
        // With looping on, loopPointReached fires at the end of each pass, and that is what counts
        // the plays.
        _videoPlayer.loopPointReached += EndReached;
        _timesPlayed = 0;
    }

    void Exit ()
    {
        SceneManager.LoadScene("Scenes/Title");
    }

    void EndReached(VideoPlayer vp)
    {
        // A limit of 0 or 1 exits after the first pass.
        _timesPlayed++;

        //exit automatically after x times
        if (_timesPlayed >= _TimesToPlayBeforeExit)
        {
            Exit();
        }
    }
    
    static bool CheckButtonPress()
    {
        int num_devices = InControl.InputManager.Devices.Count;
        for (int dev = 0; dev < num_devices; ++dev)
        {
            InControl.InputDevice device = InControl.InputManager.Devices[dev];
            // Every control type is checked on every device each frame, and IsPressed reports a
            // held state, so a button already held when the scene starts exits at once.
            var enumValues = Enum.GetValues(typeof(InControl.InputControlType));
            for (int i = 0; i < enumValues.Length; ++i)
            {
                InControl.InputControl control = device.GetControl((InControl.InputControlType)enumValues.GetValue(i));
                if (control.IsPressed)
                {
                    return true;
                }
            }
        }

        if (Input.anyKey == true)
        {
            return true;
        }

        return false;
    }
    
    void Update () {

        //manual exit
        if (CheckButtonPress() == true)
        {
            Exit();
        }
    }
}
