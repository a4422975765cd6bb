/*
 * Shows the current leaderboard type of the scene's LeaderboardLoader as a localized caption in
 * angle brackets, such as <player> or <friends>, built as a sprite under this object. Awake finds
 * the loader by object name and Start draws the caption once. RenderSetting can be called again
 * after the type changes, and it replaces the old caption.
 */
using UnityEngine;
using System;
using HSGlobals;

public class LeaderboardFriendSetting : MonoBehaviour {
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
    /// Shared leaderboard state, set in Awake. It stays null when no object named LeaderboardLoader
    /// exists, and RenderSetting reads it without a check.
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
            // Only one caption is kept, so the previous sprite object is removed before a new one
            // is built. Unity's Destroy takes effect at the end of the frame.
            Destroy(m_TextObject);
        }

        // A type other than Player or Friends leaves the text empty, and a caption is still
        // requested for it.
        string text = string.Empty;
        switch (m_Leaderboard.LeaderboardType)
        {
            case GameGlobals.LeaderboardType.Player:
                text = '<' + HyperSentinel.Localization.LocalizationManager.Instance.Value("player") + '>';
                break;
            case GameGlobals.LeaderboardType.Friends:
                text = '<' + HyperSentinel.Localization.LocalizationManager.Instance.Value("friends") + '>';
                break;
        }

        Rect capTextArea;
        var captionObj = Charset.Instance.GetStringAsSprite(text, out capTextArea, GameGlobals.SortingLayers.Foreground, GameGlobals.GameLayers.Default);
        captionObj.transform.parent = this.transform;
        // The caption's x is XOffset plus half its measured width, so longer text moves further
        // right. With XOffset 40 and a width of 60 it sits at x 70.
        captionObj.transform.localPosition = new Vector3(XOffset + capTextArea.width * 0.5f, 0f);
        m_TextObject = captionObj;
    }

    // Use this for initialization
    void Start()
    {
        RenderSetting();
    }
}
