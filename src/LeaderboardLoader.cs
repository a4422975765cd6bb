//***********************************//
//				Using                //
//***********************************//
using System.Collections.Generic;
using UnityEngine;
using HyperSentinel.Leaderboard;
using DG.Tweening;
using HyperSentinel;
using HyperSentinel.Localization;

/// <summary>
/// Drives the leaderboard scene. It requests one page of scores and the player's own entry through
/// LeaderboardController, fills the ScoreboardBody and the YourPosition bar from their callbacks,
/// and returns to the title on B or after a service error.
/// </summary>
public class LeaderboardLoader : MonoBehaviour
{
    //***********************************//
    //		    Variables                //
    //***********************************//
    #region 

    public HSGlobals.GameGlobals.GameMode GameMode;
    /// <summary>
    /// Together with GameMode and CurrentLevel, these select which board is requested.
    /// </summary>
    public HSGlobals.GameGlobals.SkillLevel SkillLevel;
    public HSGlobals.GameGlobals.LeaderboardType LeaderboardType;

    public float MenuCaptionYPos = 125;
    public float MenuCaptionScale = 2.5f;
    public Color MenuCaptionColour = ColourHelper.WhiteColour;
    /// <summary>
    /// When this equals LevelNumber_Overall, the global boards are requested instead of a per-level
    /// board.
    /// </summary>
    public int CurrentLevel = 1;

    /// <summary>
    /// One-based page index. It changes only through MoveNextPage and MovePreviousPage, and
    /// ResetLeaderboard sets it back to 1.
    /// </summary>
    private int _currentPage = 1;
    private MusicPlayer _MusicPlayer;
    private GameObject _currentCaption;
    private List<MenuSelector> _menus = new List<MenuSelector>();
    private ScoreboardBody _scoreBoardBody;
    private ScoreBar _yourPosition;
    /// <summary>
    /// Set by ScoreboardResultCallback when the returned list fits within one page.
    /// </summary>
    private bool _isLastPage = false;
    /// <summary>
    /// Set once a page result arrives. The paging methods refuse to move until then.
    /// </summary>
    private bool _lastRequestComplete = false;
    /// <summary>
    /// Ensures the error prompt is raised only once.
    /// </summary>
    private bool _errorShown = false;
    private static bool scoreWritten = false;
    /// <summary>
    /// Menus are parked this far left of the scene's left edge so they start off screen.
    /// </summary>
    private const float Menu_OffSceen_X = -1000f;

    public int LevelNumber_Overall
    {
        get
        {
            // Fixed value compared against CurrentLevel to choose between global and per-level
            // requests.
            return 999;
        }
    }

    #endregion

    //***********************************//
    //		        Methods              //
    //***********************************//
    #region Methods


    public void SelectMenu(HSGlobals.GameGlobals.MenuType newMenu)
    {
        // Every menu whose type matches is selected, so more than one can be brought into view.
        if (_menus == null)
            return;

        foreach (var menu in _menus)
        {
            if (menu.MenuType == newMenu)
            {
                menu.SelectToView();
            }
        }
    }

    public int PageSize
    {
        // Returns 0 when no ScoreboardBody was found. In that case DisplayLeaderboard asks for the
        // range 1 to 1.
        get { return _scoreBoardBody == null ? 0 : _scoreBoardBody.ScoreBarsPerPage; }
    }

    private ScoreBar.ScoreFormat GetScoreFormat()
    {
        // Per-level Horde boards show times. Overall Horde boards and all other modes show scores.
        if (GameMode == HSGlobals.GameGlobals.GameMode.Horde && CurrentLevel != LevelNumber_Overall)
        {
            return ScoreBar.ScoreFormat.Time;
        }

        return ScoreBar.ScoreFormat.Score;
    }

    #endregion

    //***********************************//
    //		        MonoBehaviour        //
    //***********************************//
    #region MonoBehaviour

    //***********************************//
    //             Awake
    //***********************************//
    private void Awake()
    {
        _MusicPlayer = AudioUtils.GetMusicPlayer();

        //Scoreboard Body
        var body = GameObject.FindGameObjectWithTag(HSGlobals.GameGlobals.GameObjectTags.ScoreboardBody);
        // The tagged body is optional. _scoreBoardBody stays null when no object carries the tag.
        if (body != null)
        {
            _scoreBoardBody = body.GetComponent<ScoreboardBody>();
        }

        //Your ScoreBar
        var yourPos = GameObject.Find("YourPosition");
        if (yourPos != null)
        {
            // Transform.Find looks for a child named ScoreBar beneath YourPosition, not a
            // scene-wide object.
            var sb = yourPos.transform.Find("ScoreBar");
            _yourPosition = sb.GetComponent<ScoreBar>();
        }
    }

    //***********************************//
    //             Update()
    //***********************************//
    // Update is called once per frame
    private void Update()
    {
        //if an error occurred, show the error prompt then cancel
        if (_errorShown == false && LeaderboardController.GetController.Leaderboard.Errored())
        {
            // Polled every frame. The error is acted on only while no scene fade is running, and
            // until then this branch logs on each frame.
            Debug.Log("Leaderboard Error");

            if (SceneFader.Instance.Fading() == false)
            {
                _errorShown = true;
                // The prompt's button targets the Title scene. Cancel then stops the outstanding
                // leaderboard request.
                SceneUtils.SystemPrompt(LocalizationManager.Instance.Value("leaderboard-error_noservice"), LocalizationManager.Instance.Value("back"), "Title");
                LeaderboardController.GetController.Leaderboard.Cancel();
            }
            else
            {
                Debug.Log("Leaderboard Fading");
            }

        }
    }

    //***********************************//
    //             Start
    //***********************************//
    // Use this for initialisation
    private void Start()
    {
        _MusicPlayer.Play("MusicLevelScores", 1f);

        //Build Menus
        BuildLeaderboardMenus();

        //Current Page Caption
        var caption = " " + LocalizationManager.Instance.Value("leaderboards") + " ";
        DisplayCaption(caption);

        //Move to Leaderboard Menu
        SelectMenu(HSGlobals.GameGlobals.MenuType.LeaderboardSelect);


        // Resets the controller before requesting the first page and the player's position. Both
        // requests report back through the callbacks below.
        LeaderboardController.GetController.Leaderboard.Reset();
        DisplayLeaderboard();
        DisplayYourPosition();
    }

    #endregion

    //***********************************//
    //		Scoreboard Management        //
    //***********************************//
    #region Scoreboard Management

    //***********************************//
    //		PRIVATE CALLBACKS
    //***********************************//

    private void ScoreboardResultCallback(List<ScoreItem> scoreItems)
    {
        if (scoreItems == null)
        {
            return;
        }

        // Requests span one more rank than a page. A result of PageSize items or fewer means this
        // is the last page. A longer result only signals that another page exists, so its extra
        // item is dropped; for example, with PageSize 10, 11 items become 10 and _isLastPage stays
        // false.
        if (scoreItems.Count <= PageSize)
        {
            _isLastPage = true;
        }
        else
        {
            scoreItems.RemoveAt(scoreItems.Count - 1);
            _isLastPage = false;
        }

        // Clears again before drawing, so a result replaces any rows already shown instead of
        // adding to them.
        ClearLeaderboard();

        _scoreBoardBody.DisplayScoreboard(scoreItems, GetScoreFormat());

        // Paging is enabled only from this point.
        _lastRequestComplete = true;
    }

    private void PlayerScoreboardCallback(ScoreItem scoreItem)
    {
        if (scoreItem != null)
        {

            // Draws the player's entry with ZeroScorePolicy.NotAllowed.
            _yourPosition.SetScoreData(scoreItem.Position, scoreItem.Score, scoreItem.PlayerName, GetScoreFormat(), ScoreBar.ZeroScorePolicy.NotAllowed);
        }
        else
        {
            // A null item gives position 0, score 0 and an empty name, the same values
            // ClearPlayerScore sets.
            _yourPosition.SetScoreData(0, 0, string.Empty, GetScoreFormat(), ScoreBar.ZeroScorePolicy.NotAllowed);
        }

    }

    //***********************************//
    //	PUBLIC SCOREBOARD ACCESS METHODS
    //***********************************//
    public void ResetLeaderboard()
    {
        // Only resets paging state. The caller must clear the display and call DisplayLeaderboard
        // to fetch page 1.
        _currentPage = 1;
        _isLastPage = false;
        _lastRequestComplete = false;
    }

    public void ClearLeaderboard()
    {
        _scoreBoardBody.ClearScoreboard();
    }

    public void ClearPlayerScore()
    {
        _yourPosition.SetScoreData(0, 0, string.Empty, GetScoreFormat(), ScoreBar.ZeroScorePolicy.NotAllowed);
    }

    public bool MoveNextPage()
    {
        // Only the index changes here. A true result tells the caller to call DisplayLeaderboard
        // for the new page.
        if (_lastRequestComplete == false)
            return false;

        if (_isLastPage == true)
        {
            return false;
        }

        _currentPage++;
        return true;
    }

    public bool MovePreviousPage()
    {
        if (_lastRequestComplete == false)
            return false;

        if (_currentPage <= 1)
        {
            return false;
        }

        _currentPage--;
        return true;
    }

    public void DisplayLeaderboard()
    {
        ClearLeaderboard();

        // pageStart is a one-based rank and pageEnd is PageSize beyond it, which gives room for
        // the extra entry that ScoreboardResultCallback uses to detect further pages. For example,
        // page 3 with PageSize 10 gives 21 and 31.
        var pageStart = (_currentPage * PageSize) - PageSize + 1;
        var pageEnd = pageStart + PageSize;

        if (CurrentLevel == LevelNumber_Overall)
        {
            // A LeaderboardType other than Player or Friends issues no request, so
            // _lastRequestComplete does not become true.
            if (LeaderboardType == HSGlobals.GameGlobals.LeaderboardType.Player)
            {
                Debug.Log("****RequestScoreboardGlobal");
                LeaderboardController.GetController.Leaderboard.RequestScoreboardGlobal(pageStart, pageEnd, ScoreboardResultCallback);
            }
            else if (LeaderboardType == HSGlobals.GameGlobals.LeaderboardType.Friends)
            {
                Debug.Log("****RequestFriendsScoreboardGlobal");
                LeaderboardController.GetController.Leaderboard.RequestFriendsScoreboardGlobal(pageStart, pageEnd, ScoreboardResultCallback);
            }
        }
        else
        {
            if (LeaderboardType == HSGlobals.GameGlobals.LeaderboardType.Player)
            {
                Debug.Log("****RequestScoreboard");
                LeaderboardController.GetController.Leaderboard.RequestScoreboard(GameMode, SkillLevel, CurrentLevel, pageStart, pageEnd, ScoreboardResultCallback);
            }
            else if (LeaderboardType == HSGlobals.GameGlobals.LeaderboardType.Friends)
            {
                Debug.Log("****RequestFriendsScoreboard");
                LeaderboardController.GetController.Leaderboard.RequestFriendsScoreboard(GameMode, SkillLevel, CurrentLevel, pageStart, pageEnd, ScoreboardResultCallback);
            }
        }

    }

    public void DisplayYourPosition()
    {
        if (CurrentLevel == LevelNumber_Overall)
        {
            LeaderboardController.GetController.Leaderboard.RequestYourScoreGlobal(PlayerScoreboardCallback);
        }
        else
        {
            // The per-level request uses the same GameMode, SkillLevel and CurrentLevel as the
            // page request, so the player's entry matches the board shown.
            LeaderboardController.GetController.Leaderboard.RequestYourScore(GameMode, SkillLevel, CurrentLevel, PlayerScoreboardCallback);
        }

    }

    #endregion

    //***********************************//
    //		Controller Methods           //
    //***********************************//
    #region Controller Methods

    private void BuildLeaderboardMenus()
    {
        // Negated half width of the scene camera. For a width of 800, x becomes -400 - 1000 =
        // -1400. Only x is changed; each menu keeps its y and z.
        var camWidth = -(CameraHelper.SceneCameraBounds.size.x * 0.5f);
        var x = camWidth + Menu_OffSceen_X;

        var menus = FindObjectsOfType<MenuSelector>();
        if (menus != null)
        {
            // Replaces the initial empty list with every MenuSelector found in the scene.
            _menus = new List<MenuSelector>(menus);
        }

        foreach (var menu in _menus)
        {
            var pos = menu.transform.position;
            menu.transform.position = new Vector3(x, pos.y, pos.z);
        }
    }

    private void DisplayCaption(string caption)
    {
        // The previous caption is destroyed so that repeated calls leave only one caption.
        if (_currentCaption != null)
        {
            Destroy(_currentCaption);
        }

        Rect rect;
        var y = 0f;
        var x = 0f;

        _currentCaption = Charset.Instance.GetStringAsSprite(caption, out rect, HSGlobals.GameGlobals.SortingLayers.HUDElement, HSGlobals.GameGlobals.GameLayers.HUD);
        _currentCaption.transform.localScale = new Vector3(MenuCaptionScale, MenuCaptionScale, MenuCaptionScale);

        x = 0;
        y = MenuCaptionYPos;
        // Uses localPosition, so MenuCaptionYPos is measured in the caption's local space.
        _currentCaption.transform.localPosition = new Vector3(x, y, 1);
        Charset.ColourCharSetSprite(_currentCaption, MenuCaptionColour);
    }

    #endregion

    //***********************************//
    //		Commands                     //
    //***********************************//
    #region Commands

    #region Input
    private void ButtonBWasPressed()
    {
        // B returns to the title at any time, with no system-prompt check.
        LoadTitleScene();
    }
    #endregion

    //***********************************//
    //		Load Scenes                     //
    //***********************************//
    private void LoadTitleScene()
    {
        // Cancels any outstanding leaderboard request before the fade starts.
        LeaderboardController.GetController.Leaderboard.Cancel();
        SceneFader.Instance.FadeToScene("Title");
    }

    #endregion

}
