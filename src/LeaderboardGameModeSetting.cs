/*
 * Shows the game mode held by the scene's LeaderboardLoader as a localized caption in angle
 * brackets, drawn as a sprite child of this object. Awake finds the loader by name and Start draws
 * the caption once. LeaderboardOptionsRun.RenderGameMode calls RenderSetting again after it
 * changes the mode, so the caption follows the loader's mode.
 */
using UnityEngine;
using System;
using HyperSentinel.Localization;
using HSGlobals;

public class LeaderboardGameModeSetting : MonoBehaviour {
    //---------------------------------------------------------------------
    //	Serializable Editor Properties
    //---------------------------------------------------------------------
    public float XOffset = 40f;
    //---------------------------------------------------------------------
    //	Serializable Editor Properties
    //---------------------------------------------------------------------

    //---------------------------------------------------------------------
    //	Private Fields
    //---------------------------------------------------------------------
    GameObject m_TextObject;

    /// <summary>
    /// Set in Awake from the object named LeaderboardLoader. It is null if that object is missing,
    /// and RenderSetting does not check for that.
    /// </summary>
    LeaderboardLoader m_Leaderboard;
    //---------------------------------------------------------------------
    //	Private Fields
    //---------------------------------------------------------------------

    //---------------------------------------------------------------------
    //	Setup
    //---------------------------------------------------------------------
    void Awake()
    {
        var go = GameObject.Find("LeaderboardLoader");
        if (go != null)
        {
            this.m_Leaderboard = go.GetComponent<LeaderboardLoader>();
        }
    }

    public void RenderSetting()
    {
        if (m_TextObject != null)
        {
            // Removes the caption from the previous call so that a redraw replaces the old caption
            // instead of stacking a second one.
            Destroy(m_TextObject);
        }

        string text = string.Empty;
        // Horde is labelled with the "survival" key and BossRun with the "boss" key. Any other
        // mode leaves the text empty.
        switch (m_Leaderboard.GameMode)
        {
            case GameGlobals.GameMode.Arcade:
                text = '<' + HyperSentinel.Localization.LocalizationManager.Instance.Value("arcade") + '>';
                break;
            case GameGlobals.GameMode.Horde:
                text = '<' + HyperSentinel.Localization.LocalizationManager.Instance.Value("survival") + '>';
                break;
            case GameGlobals.GameMode.BossRun:
                text = '<' + HyperSentinel.Localization.LocalizationManager.Instance.Value("boss") + '>';
                break;
        }

        Rect capTextArea;
        var captionObj = Charset.Instance.GetStringAsSprite(text, out capTextArea, GameGlobals.SortingLayers.Foreground, GameGlobals.GameLayers.Default);
        captionObj.transform.parent = this.transform;
        // Places the caption at XOffset plus half its width. For example, XOffset 40 and a width
        // of 80 give x 80.
        captionObj.transform.localPosition = new Vector3(XOffset + capTextArea.width * 0.5f, 0f);
        m_TextObject = captionObj;
    }

    // Use this for initialization
    void Start()
    {
        RenderSetting();
    }
}
