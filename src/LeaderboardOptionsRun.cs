/*
 * Handles left, right and run input on the leaderboard options menu. Each input changes the level,
 * game mode, skill level or leaderboard type held by the scene's LeaderboardLoader, then asks the
 * matching setting child to redraw its caption. Every input ends in RefreshLeaderboardDisplay,
 * which clears the board at once and sets a deadline; Update redisplays the board and the player's
 * position once that deadline passes. Awake finds the loader and the ScoreboardHeading, Start
 * hides the friends option, and the back option cancels the leaderboard and fades to the title
 * scene.
 */
using System;
using UnityEngine;
using HyperSentinel.Leaderboard;
using HyperSentinel.Localization;
using HSGlobals;


public class LeaderboardOptionsRun : MonoBehaviour
{
    //---------------------------------------------------------------------
    //	Serializable Editor Properties
    //---------------------------------------------------------------------
    public float _RefreshLeaderboardDelayTime = 0.5f;
    //---------------------------------------------------------------------
    //	Serializable Editor Properties
    //---------------------------------------------------------------------

    //---------------------------------------------------------------------
    //	Private Fields
    //---------------------------------------------------------------------

    LeaderboardLoader m_Leaderboard;
    /// <summary>
    /// The time at which Update redraws the board. A value of 0 means no redraw is pending.
    /// </summary>
    float _refreshLeaderboardTime = 0f;

    /// <summary>
    /// Found in Awake with FindObjectOfType and used without a null check whenever the game mode
    /// changes.
    /// </summary>
    ScoreboardHeading m_heading;
    //---------------------------------------------------------------------
    //	Private Fields
    //---------------------------------------------------------------------

    //---------------------------------------------------------------------
    //	Setup
    //---------------------------------------------------------------------

    void Awake()
    {
        // Matched by exact object name. If the object is missing, m_Leaderboard stays null, and
        // every option handler reads it.
        var go = GameObject.Find("LeaderboardLoader");
        if (go != null)
        {
            this.m_Leaderboard = go.GetComponent<LeaderboardLoader>();
        }

        m_heading = GameObject.FindObjectOfType<ScoreboardHeading>();
    }

    // Use this for initialization
    void Start()
    {
        ConfigureButtonVisbility();
    }

    // Update is called once per frame
    void Update()
    {
        // Each change moves the deadline forward by _RefreshLeaderboardDelayTime, so quick
        // repeated presses lead to a single redraw after the last one. For example, presses at 3.0
        // and 3.3 with a 0.5 delay redraw once, at 3.8.
        if (this._refreshLeaderboardTime != 0f && Time.time >= this._refreshLeaderboardTime)
        {
            m_Leaderboard.DisplayLeaderboard();
            m_Leaderboard.DisplayYourPosition();
            // Resetting the deadline to 0 stops the redraw from repeating every frame.
            this._refreshLeaderboardTime = 0;
        }
    }


    //---------------------------------------------------------------------
    //	Setup
    //---------------------------------------------------------------------

    //---------------------------------------------------------------------
    //	Event handlers
    //---------------------------------------------------------------------
    public void OptionBack()
    {
        // Cancels the leaderboard held by LeaderboardController before the scene fade starts.
        LeaderboardController.GetController.Leaderboard.Cancel();
        SceneFader.Instance.FadeToScene("Title", false);
    }

    public void OptionLeft(GameGlobals.MenuOptionType optionType)
    {
        switch (optionType)
        {
            case GameGlobals.MenuOptionType.LeaderboardLevel:
                DecrementLevel();
                RenderLevelText();
                break;
            case GameGlobals.MenuOptionType.LeaderboardMode:
                {
                    // Left steps backward through the ring Arcade, Horde, BossRun, so Arcade wraps
                    // round to BossRun.
                    switch (m_Leaderboard.GameMode)
                    {
                        case GameGlobals.GameMode.Arcade:
                            RenderGameMode(GameGlobals.GameMode.BossRun);
                            break;
                        case GameGlobals.GameMode.Horde:
                            RenderGameMode(GameGlobals.GameMode.Arcade);
                            break;
                        case GameGlobals.GameMode.BossRun:
                            RenderGameMode(GameGlobals.GameMode.Horde);
                            break;
                    }
                    break;
                }
            case GameGlobals.MenuOptionType.LeaderboardSkill:
                // AvailableSkillLevels lists only Normal and Hard, and EnumNav picks the neighbour
                // of the current skill in that list.
                RenderSkillLevel(AvailableSkillLevels.MoveLeft(m_Leaderboard.SkillLevel));
                break;
            case GameGlobals.MenuOptionType.LeaderboardFriend:
                {
                    // There are only two types, so left and right both toggle between Player and
                    // Friends. LeaderboardFriend and LeaderboardType are handled the same way.
                    switch (m_Leaderboard.LeaderboardType)
                    {
                        case GameGlobals.LeaderboardType.Player:
                            RenderLeaderboardType(GameGlobals.LeaderboardType.Friends);
                            break;
                        case GameGlobals.LeaderboardType.Friends:
                            RenderLeaderboardType(GameGlobals.LeaderboardType.Player);
                            break;
                    }
                    break;
                }
            case GameGlobals.MenuOptionType.LeaderboardType:
                {
                    switch (m_Leaderboard.LeaderboardType)
                    {
                        case GameGlobals.LeaderboardType.Player:
                            RenderLeaderboardType(GameGlobals.LeaderboardType.Friends);
                            break;
                        case GameGlobals.LeaderboardType.Friends:
                            RenderLeaderboardType(GameGlobals.LeaderboardType.Player);
                            break;
                    }
                    break;
                }
        }
        // This runs for every option type, including ones the switch ignores. The board is
        // therefore cleared and reloaded even when nothing changed.
        RefreshLeaderboardDisplay();
    }

    public void OptionRight(GameGlobals.MenuOptionType optionType)
    {
        switch (optionType)
        {
            case GameGlobals.MenuOptionType.LeaderboardLevel:
                IncrementLevel();
                RenderLevelText();
                break;
            case GameGlobals.MenuOptionType.LeaderboardMode:
                {
                    // Right steps forward: Arcade goes to Horde, Horde to BossRun, and BossRun
                    // back to Arcade.
                    switch (m_Leaderboard.GameMode)
                    {
                        case GameGlobals.GameMode.Arcade:
                            RenderGameMode(GameGlobals.GameMode.Horde);
                            break;
                        case GameGlobals.GameMode.Horde:
                            RenderGameMode(GameGlobals.GameMode.BossRun);
                            break;
                        case GameGlobals.GameMode.BossRun:
                            RenderGameMode(GameGlobals.GameMode.Arcade);
                            break;
                    }
                    break;
                }
            case GameGlobals.MenuOptionType.LeaderboardSkill:
                RenderSkillLevel(AvailableSkillLevels.MoveRight(m_Leaderboard.SkillLevel));
                break;
            case GameGlobals.MenuOptionType.LeaderboardFriend:
                {
                    switch (m_Leaderboard.LeaderboardType)
                    {
                        case GameGlobals.LeaderboardType.Player:
                            RenderLeaderboardType(GameGlobals.LeaderboardType.Friends);
                            break;
                        case GameGlobals.LeaderboardType.Friends:
                            RenderLeaderboardType(GameGlobals.LeaderboardType.Player);
                            break;
                    }
                    break;
                }
            case GameGlobals.MenuOptionType.LeaderboardType:
                {
                    switch (m_Leaderboard.LeaderboardType)
                    {
                        case GameGlobals.LeaderboardType.Player:
                            RenderLeaderboardType(GameGlobals.LeaderboardType.Friends);
                            break;
                        case GameGlobals.LeaderboardType.Friends:
                            RenderLeaderboardType(GameGlobals.LeaderboardType.Player);
                            break;
                    }
                    break;
                }
        }
        RefreshLeaderboardDisplay();
    }

    /// <summary>
    /// Activating an option behaves exactly like pressing right on it.
    /// </summary>
    public void OptionRun(GameGlobals.MenuOptionType optionType)
    {
        OptionRight(optionType);
    }

    //---------------------------------------------------------------------
    //	Event handlers
    //---------------------------------------------------------------------


    public void RenderLevelText()
    {
        // GetComponentInChildren searches this object and its active descendants. If no level
        // setting is found, the caption is not redrawn, although the level itself has already
        // changed.
        LeaderboardLevelSetting level = GetComponentInChildren<LeaderboardLevelSetting>();
        if (level != null)
        {
            level.RenderSetting();
        }
    }

    void RenderGameMode(GameGlobals.GameMode gameMode)
    {
        // Horde passes false and every other mode passes true, switching the heading between score
        // and time before the loader's mode is updated.
        m_heading.SetScoreOrTime(gameMode != GameGlobals.GameMode.Horde);
        m_Leaderboard.GameMode = gameMode;
        LeaderboardGameModeSetting gamemode = GetComponentInChildren<LeaderboardGameModeSetting>();
        if (gamemode != null)
        {
            gamemode.RenderSetting();
        }
    }

    void RenderSkillLevel(GameGlobals.SkillLevel skillLevel)
    {
        m_Leaderboard.SkillLevel = skillLevel;
        LeaderboardSkillSetting skill = GetComponentInChildren<LeaderboardSkillSetting>();
        if (skill != null)
        {
            skill.RenderSetting();
        }
    }

    void RenderLeaderboardType(GameGlobals.LeaderboardType leaderboardType)
    {
        // A leaderboard type change redraws LeaderboardResultGroupSettings, whose labels use the
        // "player" and "top" keys.
        m_Leaderboard.LeaderboardType = leaderboardType;
        LeaderboardResultGroupSettings result = GetComponentInChildren<LeaderboardResultGroupSettings>();
        if (result != null)
        {
            result.RenderSetting();
        }
    }


    void DecrementLevel()
    {
        var currentLevel = m_Leaderboard.CurrentLevel;

        if (GameGlobals.AllowOnlyFirst3Level)
        {
            // Restricted mode cycles backward through 1 to 3. Level 1 gives (2 % 3) + 1 = 3, level
            // 2 gives 1, and level 3 gives 2.
            currentLevel = ((currentLevel - 1 + 2) % 3) + 1; //[1,3]
        }
        else if (GameGlobals.Demo_Game)
        {
            // The demo steps jump between levels: 1 goes to 5 and 5 goes to 2. Other levels step
            // down by one.
            if (currentLevel == 1)
            {
                currentLevel = 5;
            }
            else if (currentLevel == 5)
            {
                currentLevel = 2;
            }
            else
            {
                currentLevel--;
            }
        }
        else
        {
            currentLevel--;
        }
        // Stepping below level 1 selects the overall entry, so the list wraps from the first level
        // to the combined board.
        if (currentLevel < 1)
        {
            currentLevel = m_Leaderboard.LevelNumber_Overall;
        }
        // Stepping down from the overall entry lands on the value just below it, which is then
        // replaced by LevelNumber_Maximum. For example, if the maximum were 8 and the overall
        // value 100, the step would go from 100 to 99 and then to 8.
        if (currentLevel == m_Leaderboard.LevelNumber_Overall - 1)
        {
            currentLevel = GameGlobals.LevelNumber_Maximum;
        }
        m_Leaderboard.CurrentLevel = currentLevel;
    }

    void IncrementLevel()
    {
        var currentLevel = m_Leaderboard.CurrentLevel;

        if (GameGlobals.AllowOnlyFirst3Level)
        {
            // Restricted mode cycles forward through 1 to 3. Level 1 gives 2, level 2 gives 3, and
            // level 3 gives (3 % 3) + 1 = 1.
            currentLevel = ( ( currentLevel - 1 + 1 ) % 3 ) + 1; //[1,3]
        }
        else if (GameGlobals.Demo_Game)
        {
            // The demo forward step goes from 2 straight to 5. Other levels step up by one.
            if (currentLevel == 2)
            {
                currentLevel = 5;
            }
            else
            {
                currentLevel++;
            }
        }
        else
        {
            currentLevel++;
        }
        // Passing the last real level selects the overall entry.
        if (currentLevel == GameGlobals.LevelNumber_Maximum + 1)
        {
            currentLevel = m_Leaderboard.LevelNumber_Overall;
        }
        // Stepping past the overall entry wraps to level 1, giving the cycle 1 to
        // LevelNumber_Maximum, then overall, then 1.
        if (currentLevel == m_Leaderboard.LevelNumber_Overall + 1)
        {
            currentLevel = 1;
        }
        m_Leaderboard.CurrentLevel = currentLevel;
    }

    void RefreshLeaderboardDisplay()
    {
        // Clears the board now and pushes the redraw deadline out. Update performs the reload
        // later.
        this._refreshLeaderboardTime = Time.time + this._RefreshLeaderboardDelayTime;
        m_Leaderboard.ClearLeaderboard();
    }

    //---------------------------------------------------------------------
    //	Methods
    //---------------------------------------------------------------------
    void ConfigureButtonVisbility()
    {
        // transform.Find matches a direct child by this name, or a slash path. When no child
        // matches, OptionHide does nothing.
        Transform target = transform.Find( "OptionLeaderboardFriends" );
        OptionHide( target );
    }

    void OptionHide(Transform option) {
        if (option == null)
        {
            return;
        }
        option.gameObject.SetActive(false);
    }

    /// <summary>
    /// Changes only the local y and keeps x and z as they were. A null transform is ignored.
    /// </summary>
    void OptionMoveToYPos(Transform option, float yPos) {
        if (option == null)
        {
            return;
        }
        option.transform.localPosition = new Vector3(option.transform.localPosition.x, yPos, option.transform.localPosition.z);
    }
    //---------------------------------------------------------------------
    //	Methods
    //---------------------------------------------------------------------

    //---------------------------------------------------------------------
    //	Options
    //---------------------------------------------------------------------
    public static EnumNav<GameGlobals.SkillLevel> AvailableSkillLevels = new EnumNav<GameGlobals.SkillLevel>
            {
                GameGlobals.SkillLevel.Normal,
                GameGlobals.SkillLevel.Hard
            };
    //---------------------------------------------------------------------
    //	Options
    //---------------------------------------------------------------------
}
