/*
 * Shows which leaderboard result group the scene's LeaderboardLoader is set to, as a localized
 * caption in angle brackets drawn as a sprite under this object. Start draws it once at load.
 * LeaderboardOptionsRun.RenderLeaderboardType calls RenderSetting again after changing the type.
 */
using UnityEngine;
using System;
using HyperSentinel.Localization;
using HSGlobals;

public class LeaderboardResultGroupSettings : MonoBehaviour {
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
    /// Null if no object named LeaderboardLoader exists, and RenderSetting reads it without a
    /// check.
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
            // Removes the earlier caption so that each redraw leaves a single caption child.
            Destroy(m_TextObject);
        }

        string text = string.Empty;
        // Player is labelled with the "player" key and Friends with the "top" key. Other values
        // leave the text empty.
        switch (m_Leaderboard.LeaderboardType)
        {
            case GameGlobals.LeaderboardType.Player:
                text = '<' + HyperSentinel.Localization.LocalizationManager.Instance.Value("player") + '>';
                break;
            case GameGlobals.LeaderboardType.Friends:
                text = '<' + HyperSentinel.Localization.LocalizationManager.Instance.Value("top") + '>';
                break;
        }

        Rect capTextArea;
        var captionObj = Charset.Instance.GetStringAsSprite(text, out capTextArea, GameGlobals.SortingLayers.Foreground, GameGlobals.GameLayers.Default);
        captionObj.transform.parent = this.transform;
        // The x position is XOffset plus half the caption width. For example, a 100-wide caption
        // with XOffset 40 sits at 40 + 100 × 0.5 = 90.
        captionObj.transform.localPosition = new Vector3(XOffset + capTextArea.width * 0.5f, 0f);
        m_TextObject = captionObj;
    }

    // Use this for initialization
    void Start()
    {
        RenderSetting();
    }
}
