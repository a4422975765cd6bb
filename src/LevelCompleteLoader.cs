/*
 * Plays the level-complete sequence and then the bonus tally. Start reads the player's records to
 * see whether this is a first completion, marks the level completed, and collects any sector
 * levels to unlock. A coroutine then shows timed banners, medal awards and the score heading
 * before the first UpdateState call. From there UpdateState steps an enum through four bonus
 * stages and a final score: each DisplayBonus raises _newScoreAmount, Update counts the player's
 * score up to it, and once it catches up and _updateNextState is set (by a button handler or
 * DisplayBonus's timeout), the next state follows 0.15s later. On the final state a press leaves
 * the scene, and _closingScene stops a second load.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Drives the level-complete screen. Update, the coroutines and DOTween callbacks all share the
/// fields below, so their timing decides which stage is shown.
/// </summary>
public class LevelCompleteLoader : MonoBehaviour
{
    /// <summary>
    /// Subtracted from the top of the scene bounds so heading labels sit that far below the upper
    /// edge.
    /// </summary>
    public float SafeAreaPaddingY = 10;

    /// <summary>
    /// Values run 1 to 6 in display order, because UpdateState moves to the next stage by adding
    /// one.
    /// </summary>
    private enum LevelCompleteState
    {
        sceneStateDisplay = 1,
        sceneStateLevelBonus = 2,
        sceneStateFormationBonus = 3,
        sceneStateTimeBonus = 4,
        sceneStateSkillBonus = 5,
        sceneStateFinalScore = 6
    }

    /// <summary>
    /// Starts at sceneStateDisplay, so the first UpdateState call moves to the level bonus.
    /// </summary>
    private LevelCompleteState _sceneState = LevelCompleteState.sceneStateDisplay;

    public string _topMessage = "";
    public string _bottomMessage = "";
    public float _levelClearedTransitionSpeed = 0;
    public float _MedalAchievedTransitionSpeed = 0;
    public float _MedalFadeOutSpeed = 0.5f;
    public float _clearedMessageScale = 1;
    public float _completeMessageScale = 1;

    private GameObject _topMessageObject;
    private GameObject _bottomMessageObject;
    private GameObject _headingBarObject;
    private GameObject _headingLabelObject;
    private GameObject _scoreLabelObject;
    private GameObject _scoreObject;
    private GameObject _bonusNameObject;
    private GameObject _bonusValueObject;

    private MedalInfoPanel _medalInfoPanel;
    private MissionAwardPanel _missionAwardPanel;
    private ImagePrompt[] _prompts;
    private SoundFxPlayer _soundPlayer;
    private MusicPlayer _musicPlayer;
    private Bounds _sceneBounds;
    private Shake _shake;
    /// <summary>
    /// Set by the button handlers to ask for the next stage. Update only acts on it once the
    /// counted score has reached _newScoreAmount.
    /// </summary>
    private bool _updateNextState = false;
    /// <summary>
    /// Gates the button handlers. It is cleared while a stage is being built and set once that
    /// stage can be skipped or left.
    /// </summary>
    private bool _allowKeyPress = false;

    private LevelBonuses _bonuses;
    private bool _isLevelCompleted = false;
    private bool _isModesUnlocked = false;
    /// <summary>
    /// Level numbers returned by CheckSectorCompletion. It stays empty unless a first Arcade
    /// completion unlocks a sector, and DisplaySectorUnlockedMessage uses its first and last
    /// entries.
    /// </summary>
    private System.Collections.Generic.List<int> _sectorLevelsToUnlock = new System.Collections.Generic.List<int>();
    /// <summary>
    /// Set by whichever scene-leaving method runs first, so repeated presses cannot start a second
    /// load.
    /// </summary>
    private bool _closingScene = false;

    /// <summary>
    /// Counts bonuses with a non-zero value. It picks the rising bonus sound and decides whether
    /// DisplayFinalScore plays the hi-score sound.
    /// </summary>
    private int _bonusLevel = 0;
    /// <summary>
    /// Target score that Update counts the player's score towards. Each bonus stage adds its value
    /// to it.
    /// </summary>
    private int _newScoreAmount = 0;

    /// <summary>
    /// Time of the last Update that passed the throttle. Zero means no tick has happened yet.
    /// </summary>
    private float _LastUpdateTime = 0f;
    /// <summary>
    /// Minimum gap in seconds between score count-up ticks.
    /// </summary>
    float _scoreUpdateRate = 0.0175f;

    /// <summary>
    /// Digit count passed to GetIntAsSprite for the running and final score numbers. Bonus values
    /// pass 0 instead.
    /// </summary>
    public int ScoreDigitSize = 7;

    /// <summary>
    /// True on the first check, when _LastUpdateTime is still 0, and afterwards only once more than
    /// _scoreUpdateRate seconds have passed since the last tick.
    /// </summary>
    bool HasLastUpdateTimeElapsed
    {
        get
        {
            if (_LastUpdateTime == 0) { return true; }

            if (Time.time - _LastUpdateTime > _scoreUpdateRate)
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Looks up scene objects by name and caches components. The heading bar stays hidden until
    /// medals or the score heading need it.
    /// </summary>
    void Awake()
    {
        _headingBarObject = GameObject.Find("HeadingBar");
        if (_headingBarObject != null)
        {
            _headingBarObject.gameObject.SetActive(false);
        }

        GameObject go = GameObject.Find("MissionAwardPanel");
        if (go != null)
        {
            _missionAwardPanel = go.GetComponent<MissionAwardPanel>();
        }

        go = GameObject.Find("MedalInfoPanel");
        if (go != null)
        {
            _medalInfoPanel = go.GetComponent<MedalInfoPanel>();
        }

        _soundPlayer = AudioUtils.GetSoundFxPlayer();
        _musicPlayer = AudioUtils.GetMusicPlayer();
        Camera camera = CameraHelper.GetSceneCamera();
        if (camera != null)
        {
            _shake = camera.GetComponent<Shake>();
        }

        // Prompts are collected here so Start can hide them and SnapPrompts can bring them back
        // for the final score.
        _prompts = GetComponentsInChildren<ImagePrompt>();
    }

    // Start is called before the first frame update
    void Start()
    {
        // Order matters here. CheckLevelCompletion reads the stored completion flag before
        // SetLevelCompletion calls SetCurrentLevelCompleted, and CheckSectorCompletion relies on
        // _isLevelCompleted, which CheckLevelCompletion sets.
        HidePrompts();
        _sceneBounds = CameraHelper.SceneCameraBounds;

        _musicPlayer.Play("MusicLevelComplete", 1);
        _bonuses = PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).CalculateLevelBonuses();
        CheckLevelCompletion();
        SetLevelCompletion();
        CheckSectorCompletion();
        // The target starts equal to the current score, so Update has nothing to count until the
        // first bonus raises it.
        _newScoreAmount = PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).CurrentScore;
        _sceneState = LevelCompleteState.sceneStateDisplay;
        StartCoroutine(DisplayLevelComplete());
    }

    // Update is called once per frame
    void Update()
    {
        // Throttle: at most one count-up step or state request is handled per _scoreUpdateRate
        // seconds.
        if (HasLastUpdateTimeElapsed == false) { return; }

        // While the displayed score is behind the target, the count-up takes priority and any
        // pending state change waits until it catches up.
        if (PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).CurrentScore < _newScoreAmount)
        {
            UpdateScore();
        }
        else
        {
            if (_updateNextState == true)
            {
                // Clearing both flags first stops a second press from queuing another advance
                // during the 0.15s delay.
                _updateNextState = false;
                _allowKeyPress = false;
                DOVirtual.DelayedCall(0.15f, () => {
                    UpdateState();
                });
            }
        }

        // Only updated when the throttle lets the frame through, so the gap is measured between
        // ticks.
        _LastUpdateTime = Time.time;
    }

    /// <summary>
    /// Sets _isLevelCompleted when the stored mission record for this level, skill and mode is not
    /// yet completed. Only an Arcade first completion also sets _isModesUnlocked.
    /// </summary>
    private void CheckLevelCompletion()
    {
        HyperSentinel.PlayerSettings playerSetting = PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber);
        // CurrentLevel counts from 1 and the mission arrays from 0, so level 5 reads index 4.
        int level = playerSetting.CurrentLevel - 1;
        HSGlobals.GameGlobals.SkillLevel skill = playerSetting.SkillLevel;
        bool wasLevelPreviouslyCompleted = false;

        // A game mode not listed leaves wasLevelPreviouslyCompleted false, so it is treated as a
        // first completion.
        switch (playerSetting.GameMode)
        {
            case HSGlobals.GameGlobals.GameMode.Arcade:
                wasLevelPreviouslyCompleted = playerSetting.MissionRecords.ArcadeMissionData(skill)[level].IsCompleted;
                break;

            case HSGlobals.GameGlobals.GameMode.BossRun:
                wasLevelPreviouslyCompleted = playerSetting.MissionRecords.BossRunMissionData(skill)[level].IsCompleted;
                break;

            case HSGlobals.GameGlobals.GameMode.Horde:
                wasLevelPreviouslyCompleted = playerSetting.MissionRecords.HordeMissionData(skill)[level].IsCompleted;
                break;
        }

        if (wasLevelPreviouslyCompleted == false)
        {
            _isLevelCompleted = true;
            if (playerSetting.GameMode == HSGlobals.GameGlobals.GameMode.Arcade)
                _isModesUnlocked = true;
        }
    }

    /// <summary>
    /// Fills _sectorLevelsToUnlock only for a first completion in Arcade mode that is not the last
    /// level. In every other case the list stays empty and the sector message is skipped.
    /// </summary>
    private void CheckSectorCompletion()
    {
        HyperSentinel.PlayerSettings playerSetting = PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber);

        if (playerSetting.GameMode != HSGlobals.GameGlobals.GameMode.Arcade) { return; }

        if (_isLevelCompleted == true)
        {
            if (playerSetting.CurrentLevel != HSGlobals.GameGlobals.LevelNumber_Maximum)
            {
                _sectorLevelsToUnlock = playerSetting.MissionRecords.CheckSectorComplete(playerSetting.CurrentLevel, playerSetting.SkillLevel);
            }
        }
    }

    /// <summary>
    /// Marks the current level completed, then sends completion events when the skill-level percent
    /// or the total percent is exactly 100.
    /// </summary>
    private void SetLevelCompletion()
    {
        HyperSentinel.PlayerSettings playerSetting = PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber);
        playerSetting.SetCurrentLevelCompleted();
        if (HyperSentinel.PlayerCompletionStatus.GetSkillLevelCompletionPercent(HSGlobals.GameGlobals.PlayerNumber, playerSetting.SkillLevel) == 100)
            HSGlobals.GameGlobals.gameEvent.SendCompletionPercent100Event(playerSetting.SkillLevel);
        if (HyperSentinel.PlayerCompletionStatus.GetTotalCompletionPercent(HSGlobals.GameGlobals.PlayerNumber) == 100)
            HSGlobals.GameGlobals.gameEvent.SendHyperCompletionEvent();
    }

    /// <summary>
    /// One count-up tick. Example: score 1000 with target 1060 shows 1025, then 1050, then 1060,
    /// because each step adds 25 and is clamped to the target.
    /// </summary>
    void UpdateScore()
    {
        int scoreAmount = PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).CurrentScore + 25;
        if (scoreAmount > _newScoreAmount) { scoreAmount = _newScoreAmount; }
        PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).CurrentScore = scoreAmount;
        // Rebuilds the number sprite with no fade, so each tick shows at once.
        DisplayScore(0);
    }

    /// <summary>
    /// Runs the intro sequence. Each message coroutine runs alongside this one, so the waits here
    /// are what keep the messages from overlapping.
    /// </summary>
    IEnumerator DisplayLevelComplete()
    {
        float pauseTime = 0;

        // A first completion shows the mission award banner. A replayed level shows the two-line
        // cleared message instead.
        if (_isLevelCompleted == true)
        {
            pauseTime = 2;
            StartCoroutine(DisplayLevelCompleteMessage(pauseTime));
            // This wait is fixed at 3.75s whatever _levelClearedTransitionSpeed is set to.
            yield return new WaitForSeconds(3.75f);
        }
        else
        {
            pauseTime = 3;
            StartCoroutine(DisplayLevelClearedMessage(pauseTime));
            // Matches DisplayLevelClearedMessage exactly: one transition in, the pause, then one
            // transition out. With speed 0.5 and pause 3 that is 4s.
            yield return new WaitForSeconds(_levelClearedTransitionSpeed + pauseTime + _levelClearedTransitionSpeed);
        }

        if (_isModesUnlocked == true)
        {
            pauseTime = 2;
            StartCoroutine(DisplayModesUnlockedMessage(pauseTime));
            yield return new WaitForSeconds(4.5f);
        }

        // The list is only non-empty after a first Arcade completion below the last level, so
        // replays skip this step.
        if(_sectorLevelsToUnlock.Count > 0)
        {
            pauseTime = 3;
            StartCoroutine(DisplaySectorUnlockedMessage(pauseTime));
            yield return new WaitForSeconds(6.0f);
        }

        // The array is indexed by medal value; CountNewMedals and DisplayNewMedalAwards scan it
        // the same way.
        bool[] medals = PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).GetNewMedalsAchieved();
        int newMedalCount = CountNewMedals(medals);
        if (newMedalCount > 0)
        {
            DisplayNewMedalAwards(medals);
            // Each medal is given _MedalAchievedTransitionSpeed plus _MedalFadeOutSpeed, the same
            // step DisplayNewMedalAwards uses between medal starts. So two medals with 2 and 0.5
            // wait 5s.
            yield return new WaitForSeconds(newMedalCount * (_MedalAchievedTransitionSpeed + _MedalFadeOutSpeed));
        }

        // The score number fades in over 0.5s. The wait lets it finish before the first bonus
        // starts.
        DisplayScoreHeading();
        yield return new WaitForSeconds(0.5f);
        UpdateState();
    }


    /// <summary>
    /// Builds the yellow level-complete text at the top. It slides the text and the mission award
    /// panel in, awards the mission, then after pauseTime slides both out again.
    /// </summary>
    IEnumerator DisplayLevelCompleteMessage(float pauseTime)
    {
        float xPos = 0;
        float yPos = 0;
        Rect spriteSize;
        _topMessageObject = Charset.Instance.GetStringAsSprite(HyperSentinel.Localization.LocalizationManager.Instance.Value("levelcomplete"), out spriteSize, HSGlobals.GameGlobals.SortingLayers.Default, HSGlobals.GameGlobals.GameLayers.Default);
        _topMessageObject.transform.localScale = new Vector3(_completeMessageScale, _completeMessageScale, _completeMessageScale);
        Charset.ColourCharSetSprite(_topMessageObject, ColourHelper.YellowColour);
        Charset.SortingOrder(_topMessageObject, 1);
        // Starts the text at three times the bounds' minimum x and 40 units below the top. The
        // slide to local x 0 happens after one transition delay.
        xPos = _sceneBounds.min.x * 3;
        yPos = _sceneBounds.max.y - 40f;
        _topMessageObject.transform.position = new Vector3(xPos, yPos, 1);

        yield return new WaitForSeconds(_levelClearedTransitionSpeed);

        _topMessageObject.transform.DOLocalMoveX(0f, _levelClearedTransitionSpeed, false).SetEase(Ease.OutCubic);
        yPos = 10f;
        // The panel rises to local y 10 and later drops to y -350. AwardMission is called once it
        // has arrived.
        _missionAwardPanel.transform.DOLocalMoveY(yPos, _levelClearedTransitionSpeed, false).SetEase(Ease.OutCubic);

        yield return new WaitForSeconds(_levelClearedTransitionSpeed);
        _missionAwardPanel.AwardMission();

        yield return new WaitForSeconds(pauseTime);
        _topMessageObject.transform.DOLocalMoveX(_sceneBounds.max.x * 3, _levelClearedTransitionSpeed, false).SetEase(Ease.InOutCubic);
        _missionAwardPanel.transform.DOLocalMoveY(-350f, _levelClearedTransitionSpeed, false).SetEase(Ease.InOutCubic);
    }


    /// <summary>
    /// Follows the same path as DisplayLevelCompleteMessage with the modes-unlocked text, calling
    /// AwardModes. It holds 0.5s longer before sliding out.
    /// </summary>
    IEnumerator DisplayModesUnlockedMessage(float pauseTime)
    {
        float xPos = 0;
        float yPos = 0;
        Rect spriteSize;
        _topMessageObject = Charset.Instance.GetStringAsSprite(HyperSentinel.Localization.LocalizationManager.Instance.Value("modesunlocked"), out spriteSize, HSGlobals.GameGlobals.SortingLayers.Default, HSGlobals.GameGlobals.GameLayers.Default);
        _topMessageObject.transform.localScale = new Vector3(_completeMessageScale, _completeMessageScale, _completeMessageScale);
        Charset.ColourCharSetSprite(_topMessageObject, ColourHelper.YellowColour);
        Charset.SortingOrder(_topMessageObject, 1);
        xPos = _sceneBounds.min.x * 3;
        yPos = _sceneBounds.max.y - 40f;
        _topMessageObject.transform.position = new Vector3(xPos, yPos, 1);

        yield return new WaitForSeconds(_levelClearedTransitionSpeed);

        _topMessageObject.transform.DOLocalMoveX(0f, _levelClearedTransitionSpeed, false).SetEase(Ease.OutCubic);
        yPos = 10f;
        _missionAwardPanel.transform.DOLocalMoveY(yPos, _levelClearedTransitionSpeed, false).SetEase(Ease.OutCubic);

        yield return new WaitForSeconds(_levelClearedTransitionSpeed);
        _missionAwardPanel.AwardModes();

        yield return new WaitForSeconds(pauseTime + 0.5f);
        _topMessageObject.transform.DOLocalMoveX(_sceneBounds.max.x * 3, _levelClearedTransitionSpeed, false).SetEase(Ease.InOutCubic);
        _missionAwardPanel.transform.DOLocalMoveY(-350f, _levelClearedTransitionSpeed, false).SetEase(Ease.InOutCubic);
    }


    /// <summary>
    /// Follows the same path again with the sector-unlocked text, calling AwardSector. The panel is
    /// first built for the range of unlocked levels.
    /// </summary>
    IEnumerator DisplaySectorUnlockedMessage(float pauseTime)
    {
        float xPos = 0;
        float yPos = 0;
        Rect spriteSize;
        _topMessageObject = Charset.Instance.GetStringAsSprite(HyperSentinel.Localization.LocalizationManager.Instance.Value("sectorunlocked"), out spriteSize, HSGlobals.GameGlobals.SortingLayers.Default, HSGlobals.GameGlobals.GameLayers.Default);
        _topMessageObject.transform.localScale = new Vector3(_completeMessageScale, _completeMessageScale, _completeMessageScale);
        Charset.ColourCharSetSprite(_topMessageObject, ColourHelper.YellowColour);
        Charset.SortingOrder(_topMessageObject, 1);
        xPos = _sceneBounds.min.x * 3;
        yPos = _sceneBounds.max.y - 40f;
        _topMessageObject.transform.position = new Vector3(xPos, yPos, 1);

        yield return new WaitForSeconds(_levelClearedTransitionSpeed);

        _topMessageObject.transform.DOLocalMoveX(0f, _levelClearedTransitionSpeed, false).SetEase(Ease.OutCubic);

        // Passes the first and last unlocked level numbers. The caller only starts this coroutine
        // when the list has at least one entry, so both indexes are valid.
        _missionAwardPanel.BuildSector(_sectorLevelsToUnlock[0], _sectorLevelsToUnlock[_sectorLevelsToUnlock.Count-1]);
        yPos = 10f;
        _missionAwardPanel.transform.DOLocalMoveY(yPos, _levelClearedTransitionSpeed, false).SetEase(Ease.OutCubic);

        yield return new WaitForSeconds(_levelClearedTransitionSpeed);
        _missionAwardPanel.AwardSector();

        yield return new WaitForSeconds(pauseTime + 0.5f);
        _topMessageObject.transform.DOLocalMoveX(_sceneBounds.max.x * 3, _levelClearedTransitionSpeed, false).SetEase(Ease.InOutCubic);
        _missionAwardPanel.transform.DOLocalMoveY(-350f, _levelClearedTransitionSpeed, false).SetEase(Ease.InOutCubic);
    }

    /// <summary>
    /// Shows the two inspector-chosen localisation keys in green. The top line enters from the left
    /// at y 15 and the bottom line from the right at y -15, they meet at x 0, then after pauseTime
    /// they leave in opposite directions.
    /// </summary>
    IEnumerator DisplayLevelClearedMessage(float pauseTime)
    {
        float xPos = 0;
        float yPos = 0;
        Rect spriteSize;
        // The message is padded with a space on each side before it is turned into a sprite.
        _topMessageObject = Charset.Instance.GetStringAsSprite(" " + HyperSentinel.Localization.LocalizationManager.Instance.Value(_topMessage) + " ", out spriteSize, HSGlobals.GameGlobals.SortingLayers.Default, HSGlobals.GameGlobals.GameLayers.Default);
        _topMessageObject.transform.localPosition = new Vector3(0, 0);
        _topMessageObject.transform.localScale = new Vector3(_clearedMessageScale, _clearedMessageScale, _clearedMessageScale);
        Charset.ColourCharSetSprite(_topMessageObject, ColourHelper.GreenColour);
        Charset.SortingOrder(_topMessageObject, 1);
        xPos = _sceneBounds.min.x * 3;
        yPos = 15f;
        _topMessageObject.transform.position = new Vector3(xPos, yPos, 1);

        _bottomMessageObject = Charset.Instance.GetStringAsSprite(" " + HyperSentinel.Localization.LocalizationManager.Instance.Value(_bottomMessage) + " ", out spriteSize, HSGlobals.GameGlobals.SortingLayers.Default, HSGlobals.GameGlobals.GameLayers.Default);
        _bottomMessageObject.transform.localPosition = new Vector3(0, 0);
        _bottomMessageObject.transform.localScale = new Vector3(_clearedMessageScale, _clearedMessageScale, _clearedMessageScale);
        Charset.ColourCharSetSprite(_bottomMessageObject, ColourHelper.GreenColour);
        Charset.SortingOrder(_bottomMessageObject, 1);
        // Starts at three times the bounds' maximum x, the opposite side from the top line.
        xPos = _sceneBounds.max.x * 3;
        yPos = -15f;
        _bottomMessageObject.transform.position = new Vector3(xPos, yPos, 1);

        yield return new WaitForSeconds(_levelClearedTransitionSpeed);

        _topMessageObject.transform.DOLocalMoveX(0f, _levelClearedTransitionSpeed, false).SetEase(Ease.OutCubic);
        _bottomMessageObject.transform.DOLocalMoveX(0f, _levelClearedTransitionSpeed, false).SetEase(Ease.OutCubic);

        yield return new WaitForSeconds(pauseTime);
        // The exit uses the bounds' extents rather than min and max, moving the top line to
        // negative x and the bottom line to positive x.
        _topMessageObject.transform.DOLocalMoveX(-_sceneBounds.extents.x * 3, _levelClearedTransitionSpeed, false).SetEase(Ease.OutCubic);
        _bottomMessageObject.transform.DOLocalMoveX(_sceneBounds.extents.x * 3, _levelClearedTransitionSpeed, false).SetEase(Ease.OutCubic);
        yield return new WaitForSeconds(_levelClearedTransitionSpeed);
    }

    /// <summary>
    /// Counts true entries from Medal.Bronze up to but not including Medal.MedalCount. The array
    /// needs at least MedalCount entries, and entries below Bronze are not counted.
    /// </summary>
    private int CountNewMedals(bool[] newMedals)
    {
        int newMedalCount = 0;
        for (int medal = (int)Medal.Bronze; medal < (int)Medal.MedalCount; ++medal)
        {
            if (newMedals[medal] == true)
            {
                ++newMedalCount;
            }
        }

        return newMedalCount;
    }

    /// <summary>
    /// Shows the medals heading and then schedules one award per new medal, each starting after the
    /// previous award's full run.
    /// </summary>
    private void DisplayNewMedalAwards(bool[] newMedals)
    {
        if (_headingBarObject != null)
        {
            _headingBarObject.gameObject.SetActive(true);
        }

        if (_headingLabelObject != null)
        {
            Destroy(_headingLabelObject);
        }

        // Restores the panel to full opacity at once, since each award ends by fading it out.
        _medalInfoPanel.FadeTo(1f, 0f);
        _headingLabelObject = GetTextGameObject(HyperSentinel.Localization.LocalizationManager.Instance.Value("medalscomplete"), ColourHelper.YellowColour, 1.85f, 0.0f, _sceneBounds.extents.y - SafeAreaPaddingY, 0.5f);

        // Example: with _MedalAchievedTransitionSpeed 2 and _MedalFadeOutSpeed 0.5, new Bronze and
        // Gold medals start at 0s and 2.5s.
        float delay = 0f;
        for (int medal = (int)Medal.Bronze; medal < (int)Medal.MedalCount; ++medal)
        {
            if (newMedals[medal] == true)
            {
                AwardMedal(medal, delay);
                delay = delay + (_MedalAchievedTransitionSpeed + _MedalFadeOutSpeed);
            }
        }
    }

    /// <summary>
    /// Schedules the award through a DOTween delayed call, so DOTween.KillAll in the scene-leaving
    /// methods also cancels awards that have not started yet.
    /// </summary>
    private void AwardMedal(int medal, float delay)
    {
        DOVirtual.DelayedCall(delay, () => {
            // The panel's MedalIndex is one more than the medal value the loop passes in.
            int medalIndex = medal + 1;
            StartCoroutine(DisplayMedalAward(medalIndex));
        });
    }

    /// <summary>
    /// Fills the panel for this level and medal, then slides it in. It holds for
    /// _MedalAchievedTransitionSpeed, fades out over half of _MedalFadeOutSpeed, parks it at x 500
    /// and waits the other half. The total run equals the spacing DisplayNewMedalAwards uses.
    /// </summary>
    IEnumerator DisplayMedalAward(int medalIndex)
    {
        if (_medalInfoPanel == null)
        {
            yield return new WaitForEndOfFrame();
        }

        _medalInfoPanel.LevelNumber = PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).CurrentLevel;
        _medalInfoPanel.MedalIndex = medalIndex;
        _medalInfoPanel.UpdatePanel(true);
        // Centres the panel by placing its position half its width left of 0. The award animation
        // starts only once the slide completes.
        _medalInfoPanel.transform.DOMoveX(-(_medalInfoPanel.Width * 0.5f), 0.35f, false).SetEase(Ease.OutCubic).OnComplete(() =>
        {
            _medalInfoPanel.AnimateForMedalAward();
        });

        yield return new WaitForSeconds(_MedalAchievedTransitionSpeed);

        _medalInfoPanel.FadeTo(0f, (_MedalFadeOutSpeed * 0.5f));
        yield return new WaitForSeconds(_MedalFadeOutSpeed * 0.5f);
        _medalInfoPanel.transform.position = new Vector3(500f, _medalInfoPanel.transform.position.y, _medalInfoPanel.transform.position.z);
        // Opacity comes back at once while the panel is parked, so the next medal's slide-in is
        // visible.
        _medalInfoPanel.FadeTo(1f, 0f);
        yield return new WaitForSeconds(_MedalFadeOutSpeed * 0.5f);
    }

    /// <summary>
    /// Replaces the heading label with the bonus-scores title. It puts a score label 50 units above
    /// the bottom edge and the score number at 25 above it, fading in over 0.5s.
    /// </summary>
    private void DisplayScoreHeading()
    {
        if (_headingBarObject != null)
        {
            _headingBarObject.gameObject.SetActive(true);
        }

        if (_headingLabelObject != null)
        {
            Destroy(_headingLabelObject);
        }

        _headingLabelObject = GetTextGameObject(HyperSentinel.Localization.LocalizationManager.Instance.Value("bonusscores"), ColourHelper.MagentaColour, 1.85f, 0.0f, _sceneBounds.extents.y - SafeAreaPaddingY, 0.5f);
        _scoreLabelObject = GetTextGameObject(HyperSentinel.Localization.LocalizationManager.Instance.Value("score"), ColourHelper.YellowColour, 1.85f, 0.0f, -_sceneBounds.extents.y + 50, 0.5f);
        DisplayScore(0.5f);
    }

    /// <summary>
    /// Moves to the next stage and starts its display. Bonus stages show the level, formation, time
    /// and skill values in turn. Stepping past sceneStateFinalScore matches no case and does
    /// nothing.
    /// </summary>
    private void UpdateState()
    {
        _sceneState = _sceneState + 1;

        switch (_sceneState)
        {
            case LevelCompleteState.sceneStateLevelBonus:
                StartCoroutine(DisplayBonus("  " + HyperSentinel.Localization.LocalizationManager.Instance.Value("level") + "  ", _bonuses.Level, ColourHelper.RedColour));
                break;

            case LevelCompleteState.sceneStateFormationBonus:
                StartCoroutine(DisplayBonus("  " + HyperSentinel.Localization.LocalizationManager.Instance.Value("formation") + "  ", _bonuses.Formation, ColourHelper.OrangeColour));
                break;

            case LevelCompleteState.sceneStateTimeBonus:
                StartCoroutine(DisplayBonus("  " + HyperSentinel.Localization.LocalizationManager.Instance.Value("time") + "  ", _bonuses.Time, ColourHelper.RGBToUnity(0, 160, 255)));
                break;

            case LevelCompleteState.sceneStateSkillBonus:
                StartCoroutine(DisplayBonus("  " + HyperSentinel.Localization.LocalizationManager.Instance.Value("bonusskill") + "  ", _bonuses.Skill, ColourHelper.GreenColour));
                break;

            // Prompts are hidden from Start until here, so they only appear with the final score.
            case LevelCompleteState.sceneStateFinalScore:
                StartCoroutine(DisplayFinalScore());
                SnapPrompts();
                break;
        }
    }

    /// <summary>
    /// Shows one bonus and adds it to the target score. If no press has moved the stage on within
    /// about 2.45s, it skips ahead itself.
    /// </summary>
    private IEnumerator DisplayBonus(string bonusName, int bonusValue, Color textColour)
    {
        // The stage is captured so the timeout below can tell whether a press has already advanced
        // past this bonus.
        LevelCompleteState bonusState = _sceneState;
        _allowKeyPress = false;
        if (_bonusNameObject != null)
        {
            Destroy(_bonusNameObject);
        }

        if (_bonusValueObject != null)
        {
            Destroy(_bonusValueObject);
        }

        // The name starts two scene half-widths to the left and slides to x 0 in 0.15s. The value
        // appears 0.35s later.
        _bonusNameObject = GetTextGameObject(bonusName, textColour, 1.85f, 0.0f - (_sceneBounds.extents.x * 2), 40f, 0f);

        _bonusNameObject.transform.DOMoveX(0.0f, 0.15f, false);
        yield return new WaitForSeconds(0.35f);

        _bonusValueObject = GetNumberGameObject(bonusValue, ColourHelper.WhiteColour, 3.0f, 0.0f, 10f, 0f, 0);
        // Raising the target is what makes Update count the displayed score up by this bonus.
        _newScoreAmount = _newScoreAmount + bonusValue;

        // A zero bonus gets no shake. It also gets no sound, because PlayNextBonusScore returns
        // early.
        if ((bonusValue > 0) && (_shake != null))
        {
            _shake.AnimateShake(0.35f, 5, 25);
        }

        HyperSentinel.Controller.ControllerHelper.Base().VibrateStart(HyperSentinel.Controller.VibrateIntensity.Gentle);
        PlayNextBonusScore(bonusValue, 0);
        yield return new WaitForSeconds(0.35f);
        // Presses are only accepted 0.35s after the value appears, so one press cannot skip a
        // bonus before it is shown.
        _allowKeyPress = true;

        yield return new WaitForSeconds(1.75f);

        // ButtonAWasPressed snaps the score to the target and requests the next stage, as a real
        // press would. It is skipped if a press already moved _sceneState on or cleared
        // _allowKeyPress.
        if ((_allowKeyPress == true) && (_sceneState == bonusState))
        {
            ButtonAWasPressed();
        }
    }

    /// <summary>
    /// Plays Bonus1 to Bonus4 in turn for each non-zero bonus. DisplayBonus is the only caller and
    /// there are four bonus stages, so _bonusLevel reaches 4 only when every bonus was non-zero.
    /// </summary>
    void PlayNextBonusScore(int bonusValue, float delay)
    {
        if (bonusValue == 0)
        {
            return;
        }

        _bonusLevel++;

        switch (_bonusLevel)
        {
            case 1:
                _soundPlayer.Play("Bonus1", delay);
                break;

            case 2:
                _soundPlayer.Play("Bonus2", delay);
                break;

            case 3:
                _soundPlayer.Play("Bonus3", delay);
                break;

            case 4:
                _soundPlayer.Play("Bonus4", delay);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Clears the bonus and score sprites and builds new ones. The level score slides in from the
    /// right and the total score from the left, all reaching x 0 in 0.5s. Presses are allowed again
    /// after 2s.
    /// </summary>
    private IEnumerator DisplayFinalScore()
    {
        _allowKeyPress = false;
        _musicPlayer.Play("MusicLevelScores", 1);
        if (_bonusNameObject != null)
        {
            Destroy(_bonusNameObject);
        }

        if (_bonusValueObject != null)
        {
            Destroy(_bonusValueObject);
        }

        if (_scoreLabelObject != null)
        {
            Destroy(_scoreLabelObject);
        }

        if (_scoreObject != null)
        {
            Destroy(_scoreObject);
        }

        int levelScore = PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).CurrentLevelScore;
        // Both level-score objects are held only in locals, so nothing here destroys them later.
        GameObject levelScoreLabelObject = GetTextGameObject(HyperSentinel.Localization.LocalizationManager.Instance.Value("level"), ColourHelper.GreenColour, 1.85f, _sceneBounds.extents.x * 2, _sceneBounds.extents.y * 0.35f, 0f);
        GameObject levelScoreObject = GetNumberGameObject(levelScore, ColourHelper.WhiteColour, 2.5f, _sceneBounds.extents.x * 2, levelScoreLabelObject.transform.position.y - 20f, 0f, ScoreDigitSize);
        int currentScore = PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).CurrentScore;
        _scoreLabelObject = GetTextGameObject(HyperSentinel.Localization.LocalizationManager.Instance.Value("score"), ColourHelper.YellowColour, 1.85f, -_sceneBounds.extents.x * 2, -15f, 0f);
        _scoreObject = GetNumberGameObject(currentScore, ColourHelper.WhiteColour, 2.5f, -_sceneBounds.extents.x * 2, _scoreLabelObject.transform.position.y - 20f, 0f, ScoreDigitSize);

        float moveDuration = 0.5f;
        levelScoreLabelObject.transform.DOLocalMoveX(0f, moveDuration, false).SetEase(Ease.OutQuint);
        levelScoreObject.transform.DOLocalMoveX(0f, moveDuration, false).SetEase(Ease.OutQuint);
        _scoreLabelObject.transform.DOLocalMoveX(0f, moveDuration, false).SetEase(Ease.OutQuint);
        _scoreObject.transform.DOLocalMoveX(0f, moveDuration, false).SetEase(Ease.OutQuint);

        // Only true when all four bonuses were non-zero, as PlayNextBonusScore counts them. The
        // sound is delayed until the slide-in ends.
        if (_bonusLevel >= 4)
        {
            _soundPlayer.Play("HiScore", moveDuration);
        }

        // The displayed total is read above, before RefreshHiScore is called.
        PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).RefreshHiScore();
        yield return new WaitForSeconds(2);
        _allowKeyPress = true;
    }

    /// <summary>
    /// Creates a coloured text sprite at the given world position, fully transparent, then animates
    /// its alpha to 1 over fadeInTime.
    /// </summary>
    GameObject GetTextGameObject(string text, Color colour, float scale, float xPos, float yPos, float fadeInTime = 0.0f)
    {
        Rect spriteSize;
        GameObject gameObject = Charset.Instance.GetStringAsSprite(text, out spriteSize, HSGlobals.GameGlobals.SortingLayers.Default, HSGlobals.GameGlobals.GameLayers.Default);
        gameObject.transform.localPosition = new Vector3(0, 0);
        gameObject.transform.localScale = new Vector3(scale, scale, scale);
        Charset.ColourCharSetSprite(gameObject, colour);
        Charset.AlphaCharSetSprite(gameObject, 0f);
        gameObject.transform.position = new Vector3(xPos, yPos, 1);
        Charset.AnimateAlpha(gameObject, 1.0f, fadeInTime);
        return gameObject;
    }

    /// <summary>
    /// Creates a number sprite padded to the given digit count. Unlike the text helper, it only
    /// starts transparent and fades when fadeInTime is non-zero; otherwise it shows at full alpha
    /// at once.
    /// </summary>
    GameObject GetNumberGameObject(int number, Color colour, float scale, float xPos, float yPos, float fadeInTime = 0.0f, int digits = 0)
    {
        Rect spriteSize;
        GameObject gameObject = Charset.Instance.GetIntAsSprite(number, out spriteSize, digits, HSGlobals.GameGlobals.SortingLayers.Default, HSGlobals.GameGlobals.GameLayers.Default);
        gameObject.transform.localPosition = new Vector3(0, 0);
        gameObject.transform.localScale = new Vector3(scale, scale, scale);
        Charset.ColourCharSetSprite(gameObject, colour);
        if (fadeInTime != 0)
        {
            Charset.AlphaCharSetSprite(gameObject, 0f);
        }
        gameObject.transform.position = new Vector3(xPos, yPos, 1);
        if (fadeInTime != 0) { 
        Charset.AnimateAlpha(gameObject, 1.0f, fadeInTime);
        }
        return gameObject;
    }

    /// <summary>
    /// The previous score sprite is destroyed and a new one built on every call, including every
    /// count-up tick.
    /// </summary>
    void DisplayScore(float delay)
    {
        int score = PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).CurrentScore;

        if (_scoreObject != null)
        {
            Destroy(_scoreObject);
        }

        _scoreObject = GetNumberGameObject(score, ColourHelper.WhiteColour, 2.5f, 0.0f, -_sceneBounds.extents.y + 25, delay, ScoreDigitSize);
    }

    /// <summary>
    /// Tolerates a null array, though GetComponentsInChildren in Awake gives an array even when no
    /// prompts are found.
    /// </summary>
    private void HidePrompts()
    {
        if (_prompts == null)
        {
            return;
        }

        foreach (ImagePrompt prompt in _prompts)
        {
            prompt.Hide();
        }
    }

    /// <summary>
    /// Places each prompt at its final position and shows it. It is called only when the final
    /// score stage starts.
    /// </summary>
    private void SnapPrompts()
    {
        Debug.Log("SnapPrompts");
        if (_prompts == null)
        {
            return;
        }

        foreach (ImagePrompt prompt in _prompts)
        {
            prompt.SnapToPosition();
            prompt.Show();
        }
    }

    /// <summary>
    /// Ignored while a system prompt is up, while the scene is closing, or before the current stage
    /// allows presses.
    /// </summary>
    private void ButtonAWasPressed()
    {
        if (HSGlobals.GameGlobals.IsSystemPromptDisplayed) { return; }
        if (_closingScene == true) { return; }
        if (_allowKeyPress == false) { return; }

        // Before the final score, a press finishes the count-up at once by setting the score to
        // the target. Update then sees no gap and handles _updateNextState.
        if (_sceneState < LevelCompleteState.sceneStateFinalScore)
        {
            PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).CurrentScore = _newScoreAmount;
            DisplayScore(0);
            _updateNextState = true;
        }
        else
        {
            // On the final score stage, the confirm press leaves the screen for the next level or
            // the end-game scene.
            StartNextScene();
        }
    }

    /// <summary>
    /// Same skip behaviour as ButtonAWasPressed, but on the final score stage it always goes to the
    /// end-game scene.
    /// </summary>
    private void ButtonBWasPressed()
    {
        if (HSGlobals.GameGlobals.IsSystemPromptDisplayed) { return; }
        if (_closingScene == true) { return; }
        if (_allowKeyPress == false) { return; }

        if (_sceneState < LevelCompleteState.sceneStateFinalScore)
        {
            PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).CurrentScore = _newScoreAmount;
            DisplayScore(0);
            _updateNextState = true;
        }
        else
        {
            LoadEndGameScene();
        }
    }

    /// <summary>
    /// Chooses between the next level and the end-game scene. A game mode outside these three
    /// leaves the scene as it is and does not set _closingScene.
    /// </summary>
    private void StartNextScene()
    {
        HyperSentinel.PlayerSettings playerSetting = PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber);

        switch (playerSetting.GameMode)
        {
            case HSGlobals.GameGlobals.GameMode.Horde:
            case HSGlobals.GameGlobals.GameMode.BossRun:
                // Horde and BossRun also need the next level to be unlocked. Arcade only checks
                // that this is not the last level.
                if ((playerSetting.CurrentLevel < HSGlobals.GameGlobals.LevelNumber_Maximum) && (playerSetting.IsNextLevelUnlocked == true))
                {
                    StartNextLevel();
                }
                else
                {
                    LoadEndGameScene();
                }
                break;

            case HSGlobals.GameGlobals.GameMode.Arcade:
                if (playerSetting.CurrentLevel < HSGlobals.GameGlobals.LevelNumber_Maximum)
                {
                    StartNextLevel();
                }
                else
                {
                    LoadEndGameScene();
                }
                break;
        }
    }

    /// <summary>
    /// Advances the player and saves before leaving. Setting _closingScene first means a repeat
    /// call returns straight away.
    /// </summary>
    private void StartNextLevel()
    {
        if (_closingScene == true) { return; }

        _closingScene = true;

        PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).StartNextLevel();
        PlayerSettingManager.Instance.Save(HSGlobals.GameGlobals.PlayerNumber);

        // Kills every tween, including pending DOVirtual delayed calls, so no queued UpdateState
        // or medal award runs while the scene fades.
        DOTween.KillAll(false);

        // Zero-pads to two digits: level 7 gives "07" and Level07, while level 12 gives "012",
        // which is cut to "12", giving Level12.
        string levelCount = "0" + PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).CurrentLevel;
        levelCount = levelCount.Substring(levelCount.Length - 2);

        string nextLevelName = string.Format("Level{0}", levelCount);
        SceneFader.Instance.FadeToScene(nextLevelName);
    }

    /// <summary>
    /// Saves without advancing the level, stops all tweens and fades to the EndGameScore scene.
    /// _closingScene blocks a second call.
    /// </summary>
    private void LoadEndGameScene()
    {
        if (_closingScene == true) { return; }

        _closingScene = true;

        PlayerSettingManager.Instance.Save(HSGlobals.GameGlobals.PlayerNumber);

        DOTween.KillAll(false);

        HyperSentinel.PlayerSettings playerSetting = PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber);
        // Reaching this from the last level, or beyond it, flags the game as just completed before
        // the end-game scene loads.
        if (playerSetting.CurrentLevel >= HSGlobals.GameGlobals.LevelNumber_Maximum)
        {
            playerSetting.WasGameJustCompleted = true;
        }

        SceneFader.Instance.FadeToScene("EndGameScore");
    }
}
