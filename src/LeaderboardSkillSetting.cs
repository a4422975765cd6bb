/*
 * Shows the skill level held by the scene's LeaderboardLoader as a localized caption in angle
 * brackets, drawn as a sprite under this object. Start draws it once.
 * LeaderboardOptionsRun.RenderSkillLevel redraws it after stepping between the skills that class
 * offers.
 */
using UnityEngine;
using System;
using HyperSentinel.Localization;
using HSGlobals;


public class LeaderboardSkillSetting : MonoBehaviour {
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
            // Removing the old caption first keeps one caption child per redraw.
            Destroy(m_TextObject);
        }

        string text = string.Empty; ;
        // Hard and Retrogamer produce the same label, the "hard" and "retro" texts joined by a
        // slash, so the two levels share one caption. Other values leave the text empty.
        switch (m_Leaderboard.SkillLevel)
        {
            case GameGlobals.SkillLevel.Normal:
                text = '<' + HyperSentinel.Localization.LocalizationManager.Instance.Value("normal") + '>';
                break;
            case GameGlobals.SkillLevel.Hard:
                // The leading char joined with a string makes the whole expression string
                // concatenation, producing text shaped like <hard/retro> from the two localized
                // values.
                text = '<' + HyperSentinel.Localization.LocalizationManager.Instance.Value("hard") + '/' + HyperSentinel.Localization.LocalizationManager.Instance.Value("retro") + '>';
                break;
            case GameGlobals.SkillLevel.Retrogamer:
                text = '<' + HyperSentinel.Localization.LocalizationManager.Instance.Value("hard") + '/' + HyperSentinel.Localization.LocalizationManager.Instance.Value("retro") + '>';
                break;
        }

        Rect capTextArea;
        var captionObj = Charset.Instance.GetStringAsSprite(text, out capTextArea, GameGlobals.SortingLayers.Foreground, GameGlobals.GameLayers.Default);
        captionObj.transform.parent = this.transform;
        // Places the caption at XOffset plus half its width. With XOffset 40 and a width of 120,
        // it sits at x 100.
        captionObj.transform.localPosition = new Vector3(XOffset + capTextArea.width * 0.5f, 0f);
        m_TextObject = captionObj;
    }

    // Use this for initialization
    void Start()
    {
        RenderSetting();
    }
}
