//***********************************//
//				Using                //
//***********************************//
using HyperSentinel;
using HyperSentinel.Controller;
using HyperSentinel.Localization;
using System.Collections;
using UnityEngine;

/// <summary>
/// Shows the end-of-game message and score, records a hi-score and level advance for the current
/// player, and once the score animation has finished lets a button press fade to the credits or the
/// title scene.
/// </summary>
public class EndGameScoreLoader : MonoBehaviour
{
    //***********************************//
    //		    Variables                //
    //***********************************//
    #region 
    //-- Public Vars
    public float _messageScale = 1.0f;
    /// <summary>
    /// Base scale for the score sprite. AnimateScore multiplies the chosen scale by 1.5, so 1.0 is
    /// drawn at 1.5.
    /// </summary>
    public float _scoreScale = 1.0f;
    /// <summary>
    /// Used in place of _scoreScale when a new hi-score is set. With the default 1.5, the score is
    /// drawn at 2.25.
    /// </summary>
    public float _hiScoreScale = 1.5f;

    //-- Private Vars
    private ImagePrompt[] m_Prompts;
    private SoundFxPlayer _soundPlayer;
    private Bounds _sceneBounds;
    /// <summary>
    /// Set only at the end of AnimateScore. Until then ButtonWasPressed ignores input.
    /// </summary>
    private bool _scoreDisplayed;
    /// <summary>
    /// Guards LoadTitleScene so that repeated presses start only one scene fade.
    /// </summary>
    private bool _nextSceneLoading;
    private Shake _shake;

    #endregion

    #region MonoBehavior

    // Use this for initialisation
    private void Awake()
    {
        m_Prompts = this.GetComponentsInChildren<ImagePrompt>();

        _soundPlayer = AudioUtils.GetSoundFxPlayer();

        var camera = CameraHelper.GetSceneCamera();
        // The shake component is optional. AnimateScore skips the shake when no camera or
        // component was found.
        if (camera != null)
        {
            _shake = camera.GetComponent<Shake>();
        }
    }

    // Use this for play
    private void Start()
    {
        SnapPrompts();

        // WaitForSeconds uses scaled time, so a time scale left at 0 would stall AnimateScore at
        // its first wait.
        Time.timeScale = 1;

        // Must be set before the coroutine starts, because AnimateScore positions the message from
        // these extents before its first yield.
        _sceneBounds = CameraHelper.SceneCameraBounds;

        //Update Hi-Score
        var isNewHiScore = PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).RefreshHiScore();

        // RefreshHiScore runs first because its result picks the message key, colour and scale.
        // The coroutine then runs synchronously up to its first yield, so the message appears this
        // frame.
        StartCoroutine(AnimateScore(isNewHiScore));

        //Advance player to next level
        var player = PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber);
        // The player advances only below the maximum level and only when the next level is
        // unlocked. The Save call after this persists both the hi-score and any level change.
        if (player.CurrentLevel < HSGlobals.GameGlobals.LevelNumber_Maximum && player.IsNextLevelUnlocked)
        {
            PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).CurrentLevel = player.FindNextLevel();
        }

        //Save
        PlayerSettingManager.Instance.Save(HSGlobals.GameGlobals.PlayerNumber);
    }

    #endregion

    #region Methods

    private void SnapPrompts()
    {
        if (m_Prompts == null)
            return;

        foreach (var prompt in m_Prompts)
        {
            prompt.SnapToPosition();
            prompt.Show();
        }
    }

    private IEnumerator AnimateScore(bool newHiScore)
    {
        var y = 0f;
        var x = 0f;

        var messageSprite = newHiScore ? "newhiscore" : "youscored";
        Color colour = newHiScore ? ColourHelper.YellowColour : ColourHelper.WhiteColour;
        var scale = newHiScore ? _hiScoreScale : _scoreScale;

        Rect rect;
        // The returned rect is not used for placement. The message is centred at x 0.
        var messageElement = Charset.Instance.GetStringAsSprite(" " + LocalizationManager.Instance.Value(messageSprite) + " ", out rect, HSGlobals.GameGlobals.SortingLayers.Default, HSGlobals.GameGlobals.GameLayers.Default);
        messageElement.transform.localScale = new Vector3(_messageScale, _messageScale, _messageScale);
        Charset.ColourCharSetSprite(messageElement, ColourHelper.CyanColour);

        //Position Message
        x = 0;
        // The message sits a quarter of the half-height above centre and the score the same
        // distance below. For example, extents.y 100 puts the message at y 25 and the score at y
        // -25.
        y = (_sceneBounds.extents.y * 0.25f);
        messageElement.transform.position = new Vector3(x, y, 1);

        yield return new WaitForSeconds(0.5f);

        //Get Current Score
        var currentScore = PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).CurrentScore;

        //Get Score as Sprite
        var scoreElement = Charset.Instance.GetIntAsSprite(currentScore, out rect, 1, HSGlobals.GameGlobals.SortingLayers.Default, HSGlobals.GameGlobals.GameLayers.Default);
        scoreElement.transform.localScale = new Vector3(scale*1.5f, scale*1.5f, scale*1.5f);
        Charset.ColourCharSetSprite(scoreElement, colour);

        //Position Score
        x = 0;
        y = -(_sceneBounds.extents.y * 0.25f);
        scoreElement.transform.position = new Vector3(x, y, 1);

        if (_shake != null && newHiScore == true)
        {
            _shake.AnimateShake(0.35f, 5, 25, null);
        }

        ControllerHelper.Base().VibrateStart(VibrateIntensity.Moderate);

        if (newHiScore)
        {
            _soundPlayer.Play("SpeechHighScore", 0);
        }
        else
        {
            _soundPlayer.Play("ScoreUp", 0);
        }

        // This second half-second wait means input is accepted no sooner than about one second
        // after Start.
        yield return new WaitForSeconds(0.5f);

        _scoreDisplayed = true;
    }

    #endregion

    #region Commands

    private void ButtonWasPressed()
    {
        // Input is ignored while a system prompt is on screen.
        if (HSGlobals.GameGlobals.IsSystemPromptDisplayed)
            return;

        if (_scoreDisplayed == false)
            return;

        LoadTitleScene();
    }

    private void LoadTitleScene()
    {
        if (_nextSceneLoading)
            return;

        _nextSceneLoading = true;

        // Stops every active DOTween tween, not only this scene's, before the fade begins.
        DG.Tweening.DOTween.KillAll();
        // Goes to Credits when WasGameJustCompleted is set, otherwise to Title.
        if (PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).WasGameJustCompleted)
        {
            //If the game was just completed
            SceneFader.Instance.FadeToScene("Credits");
        }
        else
        {
            SceneFader.Instance.FadeToScene("Title");
        }
    }

    #endregion
}
