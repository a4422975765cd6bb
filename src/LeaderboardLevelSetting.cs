/*
 * Shows the leaderboard level currently chosen in the scene's LeaderboardLoader as a caption in
 * angle brackets, drawn as a sprite under this object. Start draws it once, and
 * LeaderboardOptionsRun.RenderLevelText redraws it after each level step. Unlike the sibling
 * setting captions, it uses the HUDElement sorting layer and the HUD game layer.
 */
using UnityEngine;
using System;
using System.Linq;
using HyperSentinel.Localization;
using HyperSentinel.Leaderboard;
using HSGlobals;

public class LeaderboardLevelSetting : MonoBehaviour {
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

    // Use this for initialization
    void Start()
    {
        RenderSetting();
    }

    public void RenderSetting()
    {
        if (m_TextObject != null)
        {
            Destroy(m_TextObject);
        }

        // CurrentLevel is either a real level number or the loader's LevelNumber_Overall value,
        // which stands for the combined board.
        var levelNumber = m_Leaderboard.CurrentLevel;
        string levelText = string.Empty; ;

        // The overall entry shows the localized "all" text. Every other value is turned into a
        // name by LevelMapper.
        if (levelNumber == m_Leaderboard.LevelNumber_Overall)
        {
            levelText = HyperSentinel.Localization.LocalizationManager.Instance.Value("all");
        }
        else
        {
            levelText = LevelMapper.LevelName(levelNumber);
        }

        Rect capTextArea;
        var captionObj = Charset.Instance.GetStringAsSprite(string.Concat('<', levelText, '>'), out capTextArea, GameGlobals.SortingLayers.HUDElement, GameGlobals.GameLayers.HUD);
        captionObj.transform.parent = this.transform;
        // The x position is XOffset plus half the caption width. With XOffset 40 and a width of
        // 50, the caption sits at x 65.
        captionObj.transform.localPosition = new Vector3(XOffset + capTextArea.width * 0.5f, 0f);
        m_TextObject = captionObj;
    }
}
