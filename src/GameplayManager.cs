/*
 * Runs one level of play as a state machine: assigning CurrentState triggers the side effects for
 * that state, and Update advances play by checking energy, remaining targets and boss armour each
 * frame. A level starts with an animated title and a mode-specific banner, then a player warp-in
 * that leads into the Targets state. Clearing the targets, or starting in boss-run mode, leads to
 * a per-level boss entrance, and destroying every tracked boss Armour leads through a slowed
 * warp-out into the destruct sequence and the level-complete scene. Pause, music choice and the
 * game-over sequence share the same cached scene components and the global Time.timeScale.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using HyperSentinel;
using HyperSentinel.Controller;
using HyperSentinel.Localization;
using HyperSentinel.Mixer;

/// <summary>
/// MonoBehaviour that caches scene objects in Awake, starts the level in Start and polls win and
/// lose conditions in Update.
/// </summary>
public class GameplayManager : MonoBehaviour 
{
    // Class enums
    public enum GameplayState
    {
        /// <summary>
        /// Normal flow is LevelIntro, WarpIn, Targets, BossIntro, BossBattle, BossDestroyed,
        /// WarpOut, DestructSequence. GameOver can be entered from any state once energy reaches
        /// zero.
        /// </summary>
        LevelIntro,
        WarpIn,
        Targets,
        BossIntro,
        BossBattle,
        BossDestroyed,
        WarpOut,
        DestructSequence,
        GameOver
    }
    // Serialize fields
    [Header("GameOver Fields")]
    public float GameOverZoomPercent;
    /// <summary>
    /// The particle explosion prefab below is spawned alongside this one at the sentinel's death
    /// position.
    /// </summary>
    public GameObject _SentinelExplosionPrefab;
    public GameObject _SentinelExplosion2Prefab;
    /// <summary>
    /// Each prefab is instantiated by the matching AnimateBossEntranceLevelN coroutine, chosen by
    /// the player's CurrentLevel.
    /// </summary>
    [Header("Boss Fields")]
    public GameObject _Level1Boss;
    public GameObject _Level2Boss;
    public GameObject _Level3Boss; // Trianoid
    public GameObject _Level4Boss;
    public GameObject _Level5BossA;
    public GameObject _Level5BossB; // Viper
    public GameObject _Level6Boss; // Battle Orb
    public GameObject _Level7Boss; // Energizer
    public GameObject _Level8Boss; // Pytharg
    public GameObject _Level9Boss; // Spirok
    public GameObject _Level10Boss; // Blasterax
    public GameObject _Level11Boss; // Spider
    public GameObject _Level12Boss; // Mechoid
    [Header("Boss Lighting Fields")]
    public float BossLightingFadeDuration = 3.5f;
    /// <summary>
    /// Used as the night-light fade time when surge mode starts, while boss intros use
    /// BossLightingFadeDuration.
    /// </summary>
    public float SurgeLightingFadeDuration = 10f;
    [Header("Survival Fields")]
    public float SurvivalModeCompletionTimeGoal = 60f;
    // Non-public declarations
    private Camera _camera;
    /// <summary>
    /// Lookups in Awake are guarded by null checks, but later methods use these fields without
    /// them, so the tagged objects must exist in gameplay scenes.
    /// </summary>
    private GameCamera _gameCamera;
    private MessageBannerHandler _messageBannerHandler;
    private IList<MixerSidebar> _mixerSidebars = new List<MixerSidebar>();
    private SentinelWarp _playerWarp;
    private GameObject _destroyer;
    private SentinelMotion _sentinelMotion;
    private SentinelCollider _sentinelCollider;
    private EnergyGauge _energyGauge;
    private CurtainRender _curtainRender;
    private SoundFxPlayer _soundFxPlayer;
    private MusicPlayer _musicPlayer;
    private SceneLight _sceneLight;
    private MixerHostStat _mixerHostStat = new MixerHostStat();
    private DestructSequence _destructSequence;
    /// <summary>
    /// Armour components of the current boss or bosses, added by AddToBossList. Update compares how
    /// many are marked destroyed with the total, and the entrances use the count to build boss
    /// targets.
    /// </summary>
    private List<Armour> _bossObjects = new List<Armour>();
    /// <summary>
    /// Read and written through CurrentState so that the setter's side effects run.
    /// StartPlayerWarpIn writes it directly.
    /// </summary>
    private GameplayState _currentState;
    /// <summary>
    /// Set by DoPause and cleared by DoUnPause, so repeated pause or unpause requests are ignored.
    /// </summary>
    private bool _isPaused;
    /// <summary>
    /// Time.time of the last unpause. Zero means no unpause has happened yet, which
    /// HasLastPauseTimeElapsed treats as elapsed.
    /// </summary>
    private float _LastPauseTime;
    // Public properties
    public MixerHostStat MixerHostStat { get { return _mixerHostStat; } }
    /// <summary>
    /// Surge mode is the Horde game mode. Every mode flag re-reads the player settings on each
    /// access rather than caching them.
    /// </summary>
    public bool IsSurgeMode { get { return PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).GameMode == HSGlobals.GameGlobals.GameMode.Horde; } }
    public bool IsBossRunMode { get { return PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).GameMode == HSGlobals.GameGlobals.GameMode.BossRun; } }
    public bool IsArcadeMode { get { return PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).GameMode == HSGlobals.GameGlobals.GameMode.Arcade; } }
    /// <summary>
    /// The mixer can only be on in Horde mode, so IsMixerOn implies IsSurgeMode.
    /// </summary>
    public bool IsMixerOn { get { return PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).GameMode == HSGlobals.GameGlobals.GameMode.Horde && PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).MixerOn; } }
    /// <summary>
    /// Assigning the state runs its side effects every time, even if the value is unchanged.
    /// WarpIn, Targets, BossBattle and GameOver have no case and are only stored.
    /// </summary>
    public GameplayState CurrentState
    {
        get { return _currentState; }
        set
        {
            // The field is stored before the switch, so the started methods and coroutines already
            // see the new state.
            _currentState = value;
            switch (_currentState)
            {
                case GameplayState.LevelIntro:
                    Debug.Log("Level Intro");
                    AnimateLevelStart();
                    HSGlobals.GameGlobals.gameEvent.SendLevelStartEvent(PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).CurrentLevel);
                    SocialPresence.SetRichPresencePlaying(
                        PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).GameMode,
                        PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).SkillLevel,
                        PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).CurrentLevel
                    );
                    break;

                case GameplayState.BossIntro:
                    HSGlobals.GameGlobals.gameEvent.SendBossBattleEvent(GameEvent.Types.BossBattleEvent.Phase.Started);
                    Debug.Log("Boss Intro");
                    BossIntro();
                    break;

                case GameplayState.BossDestroyed:
                    Debug.Log("Boss Destroyed");
                    HSGlobals.GameGlobals.gameEvent.SendBossBattleEvent(GameEvent.Types.BossBattleEvent.Phase.Ended);
                    HSGlobals.GameGlobals.gameEvent.SendLevelCompleteEvent(
                        PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).CurrentLevel, 
                        PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).GameMode
                    );
                    // Slow motion for the boss kill. It stays at half speed until WarpOut resets
                    // it to 1.
                    Time.timeScale = 0.5f;
                    // The final true makes the delay ignore time scale, so WarpOut starts after
                    // one real second even though the game runs at 0.5.
                    DOVirtual.DelayedCall(1f, () => { CurrentState = GameplayState.WarpOut;}, true);
                    break;

                case GameplayState.WarpOut:
                    Debug.Log("Warp Out");
                    StartCoroutine(WarpOut());
                    break;

                case GameplayState.DestructSequence:
                    Debug.Log("Destruct Sequence");
                    StartCoroutine(StartDestructSequence(1f));
                    break;
            }
        }
    }
    public bool IsPaused { get { return _isPaused; } }
    /// <summary>
    /// Debounces pausing so that a pause press arriving less than half a second after an unpause is
    /// dropped. For example, unpausing at Time.time 10.0 and pressing pause at 10.3 gives 0.3,
    /// which is not above 0.5, so DoPause returns.
    /// </summary>
    private bool HasLastPauseTimeElapsed
    {
        get
        {
            // No unpause has been recorded yet, so the first pause is always allowed.
            if (_LastPauseTime == 0f)
            {
                return true;
            }
            else if (Time.time - _LastPauseTime > 0.5f)
            {
                return true;
            }
            return false;
        }
    }
    public List<Armour> BossObjects { get { return _bossObjects; } }
    /// <summary>
    /// Camera follows the sentinel from warp-in through warp-out, including WarpOut, where the
    /// sentinel is moved by tweens rather than by player motion.
    /// </summary>
    public bool IsSentinelCameraTrackingAllowed
    {
        get
        {
            bool returnVal = false;
            switch (CurrentState)
            {
                case GameplayState.WarpIn:
                case GameplayState.Targets:
                case GameplayState.BossBattle:
                case GameplayState.BossDestroyed:
                case GameplayState.WarpOut:
                    returnVal = true;
                    break;

                default:
                    returnVal = false;
                    break;
            }
            return returnVal;
        }
    }
    /// <summary>
    /// Same states as camera tracking minus WarpOut, so the warp-out tweens are not fought by
    /// sentinel motion.
    /// </summary>
    public bool IsSentinelMotionAllowed
    {
        get
        {
            bool returnVal = false;
            switch (CurrentState)
            {
                case GameplayState.WarpIn:
                case GameplayState.Targets:
                case GameplayState.BossBattle:
                case GameplayState.BossDestroyed:
                    returnVal = true;
                    break;

                default:
                    returnVal = false;
                    break;
            }

            return returnVal;
        }
    }
    /// <summary>
    /// Narrower than motion: WarpIn is excluded, so the sentinel can move during the warp-in
    /// animation but input is not accepted until Targets.
    /// </summary>
    public bool IsUnderPlayerControl
    {
        get
        {
            bool returnVal = false;
            switch (CurrentState)
            {
                case GameplayState.Targets:
                case GameplayState.BossBattle:
                case GameplayState.BossDestroyed:
                    returnVal = true;
                    break;

                default:
                    returnVal = false;
                    break;
            }
            return returnVal;
        }
    }
    // Public methods
    public void GamePause(bool pause)
    {
        // Each branch checks its own guards, so calling this twice with the same value has no
        // further effect.
        if (pause)
        {
            DoPause();
        }
        else
        {
            DoUnPause();
        }
    }
    /// <summary>
    /// Public entry point that ends the level by loading the level-complete scene.
    /// </summary>
    public void DestructSequenceComplete()
    {
        LoadLevelCompleteScene();
    }
    // Private methods
    void Awake()
    {
        // Caches audio players and tagged scene components once, in Awake, so they are available
        // before Start runs the level intro.
        _musicPlayer = AudioUtils.GetMusicPlayer();
        _soundFxPlayer = AudioUtils.GetSoundFxPlayer();

        var cameraObject = GameObject.FindGameObjectWithTag(HSGlobals.GameGlobals.GameObjectTags.MainCamera);
        if (cameraObject != null)
        {
            _camera = cameraObject.GetComponent<Camera>();
            _gameCamera = cameraObject.GetComponent<GameCamera>();
        }
        
        var canvasObject = GameObject.FindGameObjectWithTag(HSGlobals.GameGlobals.GameObjectTags.HUD);
        if(canvasObject != null) 
        { 
            _messageBannerHandler = canvasObject.GetComponent<MessageBannerHandler>();
            _energyGauge = canvasObject.GetComponentInChildren<EnergyGauge>();
        }
        
        // Every object tagged as a mixer sidebar is collected, so pause, unpause and surge start
        // show or hide them together.
        var mixerSidebarObjects = GameObject.FindGameObjectsWithTag(HSGlobals.GameGlobals.GameObjectTags.MixerSidebar);
        if (mixerSidebarObjects != null)
        {
            foreach(var sidebarObject in mixerSidebarObjects)
            {
                MixerSidebar mixerSidebar = sidebarObject.GetComponent<MixerSidebar>();
                _mixerSidebars.Add(mixerSidebar);
            }
        }

        var curtainObject = GameObject.FindGameObjectWithTag(HSGlobals.GameGlobals.GameObjectTags.Curtains);
        if(curtainObject != null)
        {
            _curtainRender = curtainObject.GetComponentInChildren<CurtainRender>();
        }

        var sentinelObject = GameObject.FindGameObjectWithTag(HSGlobals.GameGlobals.GameObjectTags.Sentinel);
        if(sentinelObject != null)
        {
            _playerWarp = sentinelObject.GetComponent<SentinelWarp>();
            SentinelRender.instance = sentinelObject.GetComponent<SentinelRender>();
            _sentinelMotion = sentinelObject.GetComponent<SentinelMotion>();
            _sentinelCollider = sentinelObject.GetComponent<SentinelCollider>();
        }

        _destroyer = GameObject.FindGameObjectWithTag(HSGlobals.GameGlobals.GameObjectTags.Destroyer);
        if(_destroyer != null)
        {
            _destructSequence = _destroyer.GetComponent<DestructSequence>();
        }

        var sceneLightObject = GameObject.FindGameObjectWithTag(HSGlobals.GameGlobals.GameObjectTags.SceneLight);
        if(sceneLightObject != null)
        {
            _sceneLight = sceneLightObject.GetComponent<SceneLight>();
        }

        // The mixer manager prefab is only created when the mixer is on, which requires Horde
        // mode.
        if (IsMixerOn)
        {
            CreateMixerObjects();
        }
    }
    /// <summary>
    /// Loads the MixerManager prefab from the mixer Resources folder and instantiates it. The
    /// returned object is not kept.
    /// </summary>
    private void CreateMixerObjects()
    {
        var mixerPrefabObj = Resources.Load<GameObject>(HSGlobals.GameGlobals.PrefabPaths.Mixer + "MixerManager");
        GameObject mixerObject = GameObject.Instantiate(mixerPrefabObj);
    }
    void Start() 
    {
        // Time.timeScale is global and persists across scene loads, so it is reset here from any
        // pause or slow-motion value left behind.
        Time.timeScale = 1f;
        // Setting LevelIntro runs AnimateLevelStart and sends the level-start event synchronously,
        // before player state is cleared below.
        CurrentState = GameplayState.LevelIntro;
        ClearPlayerState();
        ActivateArrowGuides();
        PlayGameplayMusic(1f);
    }
    /// <summary>
    /// Refills energy to the maximum and redraws the gauge. This must happen early, because Update
    /// triggers GameOver whenever energy is at or below zero.
    /// </summary>
    private void ClearPlayerState()
    {
        PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).CurrentEnergy = HSGlobals.GameGlobals.Energy_Maximum;
        _energyGauge.DrawEnergyGauge();
        _mixerHostStat.ClearStats();
    }
    /// <summary>
    /// In surge and boss-run modes every object tagged as a guide arrow is deactivated. In other
    /// modes they are left as they are.
    /// </summary>
    private void ActivateArrowGuides()
    {
        // GetLength(0) is the length of the one-dimensional array returned by the tag search.
        if (IsSurgeMode || IsBossRunMode)
        {
            var arrowGuideObjects = GameObject.FindGameObjectsWithTag(HSGlobals.GameGlobals.GameObjectTags.GuideArrow);
            int arraySize = arrowGuideObjects.GetLength(0);
            for (var c = 0; c < arraySize; c++)
            {
                arrowGuideObjects[c].SetActive(false);
            }
        }
    }
    /// <summary>
    /// Chooses boss music in boss-run mode or during the boss intro and battle, and sector music
    /// otherwise. Calling it after the state changes selects the right track.
    /// </summary>
    public void PlayLevelMusic(float volume)
    {
        if (IsBossRunMode ||
               _currentState == GameplayState.BossIntro ||
               _currentState == GameplayState.BossBattle)
        {
            PlayBossMusic(volume);
        }
        else
        {
            PlayGameplayMusic(volume);
        }
    }
    private void PlayBossMusic(float volume)
    {
        // Level 12 has its own boss track. All other levels share MusicBoss01.
        if (PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).CurrentLevel == 12)
        {
            _musicPlayer.Play("MusicBoss02", volume);
        }
        else
        {
            _musicPlayer.Play("MusicBoss01", volume);
        }
    }
    private void PlayGameplayMusic(float volume)
    {
        var music = "MusicGameplay01";
        // Sectors 1 to 5 map to gameplay tracks out of numeric order. Any other sector keeps the
        // default MusicGameplay01.
        switch (PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).CurrentSector)
        {
            case 1: music = "MusicGameplay01"; break;
            case 2: music = "MusicGameplay05"; break;
            case 3: music = "MusicGameplay03"; break;
            case 4: music = "MusicGameplay04"; break;
            case 5: music = "MusicGameplay02"; break;
        }
        _musicPlayer.Play(music, volume);
    }
    /// <summary>
    /// Pausing mutes rather than stops music, disables sound effects, freezes time and stops
    /// controller vibration, then hands control to the HUD's PauseHandler.
    /// </summary>
    private void DoPause()
    {
        if (_isPaused)
        {
            return;
        }
        // Blocks re-pausing within 0.5 s of the last unpause.
        if (!HasLastPauseTimeElapsed)
        {
            return;
        }
        _isPaused = true;
        if (IsMixerOn)
        {
            foreach (MixerSidebar sidebar in _mixerSidebars)
            {
                sidebar.Hide();
            }
        }
        _curtainRender.HideFabric();
        // A zero duration drops music to 0.2 at once. DoUnPause fades it back to 1 over 1.5 s.
        _musicPlayer.FadeToVolume(0.2f, 0f);
        _soundFxPlayer.enabled = false;
        GameHelper.SetTimeScale(0f);
        ControllerHelper.Base().VibrateStop();

        GameObject hudobj = GameObject.FindGameObjectWithTag(HSGlobals.GameGlobals.GameObjectTags.HUD);
        if (hudobj != null)
        {
            PauseHandler pause = hudobj.GetComponent<PauseHandler>();
            pause.Run();
        }
    }
    /// <summary>
    /// Restores what DoPause changed and records the unpause time that drives the re-pause
    /// cooldown.
    /// </summary>
    private void DoUnPause()
    {
        if (!_isPaused)
        {
            return;
        }
        // Read by HasLastPauseTimeElapsed on the next pause request.
        _LastPauseTime = Time.time;
        _isPaused = false;
        _energyGauge.UpdateEdgeFader();
        if (IsMixerOn)
        {
            foreach (MixerSidebar sidebar in _mixerSidebars)
            {
                sidebar.Show();
            }
        }
        GameHelper.SetTimeScale(1f);
        _musicPlayer.FadeToVolume(1f, 1.5f);
        _soundFxPlayer.enabled = true;
    }
    /// <summary>
    /// Each frame sends the survival-time event and then checks at most one transition. raiseEvent
    /// ensures that, once game over, boss intro or boss destroyed is triggered, no later check runs
    /// in the same frame.
    /// </summary>
    void Update () 
    {
        if (CurrentState != GameplayState.GameOver) 
        {
            HSGlobals.GameGlobals.gameEvent.SendSurvivalTimeEvent(PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).CurrentLevel, PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).GameMode);
        }
        var raiseEvent = false;
        if (!raiseEvent)
        {
            // Energy at or below zero ends the game. GameOver also guards against being entered
            // twice.
            if (CurrentState != GameplayState.GameOver && PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).CurrentEnergy <= 0)
            {
                GameOver();
                raiseEvent = true;
            }
        }
        if (!IsSurgeMode)
        {
            // Destroying all targets is the winning condition for all modes except for Surge
            if (!raiseEvent)
            {
                // Requires TargetHandler to exist. Once no targets remain, the boss intro starts.
                // Surge mode never takes this path.
                if (this.CurrentState == GameplayState.Targets && TargetHandler.instance != null && TargetHandler.instance.TargetsRemaining == 0)
                {
                    CurrentState = GameplayState.BossIntro;
                    raiseEvent = true;
                }
            }
            // Destroying all bossObjects is also a winning condition. Win condition is after each object is damaged enough so they are all marked as destroyed.
            if (!raiseEvent)
            {
                if (this.CurrentState == GameplayState.BossBattle)
                {
                    // Counts Armour entries flagged destroyed. For example, with two battle orbs
                    // and one destroyed, 1 is less than 2, so the battle continues.
                    int bossCount = this._bossObjects.Count;
                    int destroyedCount = 0;
                    foreach (Armour o in this._bossObjects)
                    {
                        if (o.destroyed)
                        {
                            destroyedCount++;
                        }
                    }
                    // The bossCount > 0 check stops an empty list, before any boss has been added,
                    // from counting as a win.
                    if (bossCount > 0 && destroyedCount >= bossCount)
                    {
                        // Makes the sentinel invincible for 999 seconds so that it cannot die
                        // during the boss-destroyed and warp-out sequence.
                        this._sentinelCollider.MakeInvincible(999f, false);
                        CurrentState = GameplayState.BossDestroyed;
                        raiseEvent = true;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Does nothing when no HUD banner handler was found. The banner is always shown at Y position
    /// 10.
    /// </summary>
    public void AnimateMessageBanner(string messageText, float displayDuration, Color colour)
    {
        if (_messageBannerHandler == null)
        {
            return;
        }
        _messageBannerHandler.MessageColour = colour;
        _messageBannerHandler.BannerYPos = 10f;
        _messageBannerHandler.ShowBannerMessage(messageText, displayDuration);
    }
    /// <summary>
    /// Plays the level title: a sprite slides from the left edge of the view to its centre and on
    /// to the right edge, fading and scaling as it goes. A mode-specific banner and the player
    /// warp-in are then queued on the same sequence.
    /// </summary>
    private void AnimateLevelStart()
    {
        // Moves the camera to y = 1000, so the title is shown away from the playfield before the
        // warp-in moves the camera to the sentinel.
        _camera.transform.position = new Vector3(_camera.transform.position.x, 1000, -10f);

        string levelMsg = string.Empty;
        float charScale = 1f;
        Color colour;

        if (IsSurgeMode)
        {
            if (IsMixerOn)
            {
                levelMsg = LocalizationManager.Instance.Value("mixer");
            }
            else
            {
                levelMsg = LocalizationManager.Instance.Value("survival");
            }
            charScale = 4f;
            colour = ColourHelper.RGBToUnity(0, 0, 150);
        }
        else if (IsBossRunMode)
        {
            levelMsg = LocalizationManager.Instance.Value("boss");
            charScale = 5f;
            colour = ColourHelper.RGBToUnity(175, 0, 0);
        }
        else
        {
            levelMsg = LevelMapper.CurrentLevelName;
            charScale = 7.75f;
            colour = ColourHelper.RGBToUnity(55, 55, 55);
        }
        // The title is built as a sprite from the character set, on the foreground sorting layer.
        GameObject levelSprite = Charset.Instance.GetStringAsSprite(levelMsg, out Rect charRect, 
            HSGlobals.GameGlobals.SortingLayers.Foreground, HSGlobals.GameGlobals.GameLayers.Default);
        // Starts at zero scale. The parallel segment2 grows it to charScale and back to 1.
        levelSprite.transform.localScale = new Vector3(0f, 0f, 0f);

        Bounds viewBounds = _camera.OrthographicBounds();
        // Places the sprite half a view width left of the camera, which is the left edge of the
        // orthographic view.
        levelSprite.transform.position = new Vector3(_camera.transform.position.x - (viewBounds.size.x * 0.5f), _camera.transform.position.y, 1f);
        Charset.ColourCharSetSprite(levelSprite, colour);

        // midPos is the camera's x and egressPos is the right edge. For a 200-unit-wide view with
        // the camera at x = 0, the sprite travels from −100 to 0 to 100.
        float midPos = levelSprite.transform.position.x + (viewBounds.size.x * 0.5f);
        float egressPos = levelSprite.transform.position.x + viewBounds.size.x;

        // Timeline: fade in and slide to the centre over 0.75 s, hold 0.5 s, fade out and slide
        // off over 0.75 s, for 2 s in total before the mode-specific steps.
        Sequence segment1 = DOTween.Sequence();
        segment1.AppendCallback(() => { Charset.AnimateAlpha(levelSprite, 0.75f, 0.75f); });
        segment1.Append(levelSprite.transform.DOMoveX(midPos, 0.75f));
        segment1.AppendInterval(0.5f);
        segment1.AppendCallback(() => { Charset.AnimateAlpha(levelSprite, 0f, 0.75f); });
        segment1.Append(levelSprite.transform.DOMoveX(egressPos, 0.75f));

        // Modes come from one GameMode value, so at most one of this block and the chain below
        // adds steps.
        if (IsArcadeMode)
        {
            segment1.AppendCallback(() => { Destroy(levelSprite); AnimateMessageBanner(LocalizationManager.Instance.Value("destroygroundtargets"), 0f, ColourHelper.GreenColour); });
            segment1.AppendInterval(3f);
            segment1.AppendCallback(StartPlayerWarpIn);
        }
        // Mixer surge mode goes straight to the warp-in after 1 s, with no goal banner.
        if (IsSurgeMode && IsMixerOn)
        {
            segment1.AppendInterval(1f);
            segment1.AppendCallback(StartPlayerWarpIn);
        }
        else if (IsSurgeMode && !IsMixerOn)
        {
            string messageVal = LocalizationManager.Instance.Value("survivalgoal");

            // Formats the goal as two-digit minutes and seconds. A 76 s goal gives 1 and 16, so
            // "01" and "16", and "01:16".
            int minVal = (int)SurvivalModeTimeGoal() / 60;
            int secVal = (int)SurvivalModeTimeGoal() % 60;
            // Prefixing "0" and keeping the last two characters zero-pads single digits: 5 gives
            // "05" and 12 gives "012", which becomes "12".
            string minText = "0" + minVal.ToString();
            string secText = "0" + secVal.ToString();
            minText = minText.Substring(minText.Length - 2);
            secText = secText.Substring(secText.Length - 2);

            segment1.AppendCallback(() => 
            { 
                Destroy(levelSprite);
                AnimateMessageBanner(string.Format("{0} {1}:{2}", messageVal, minText, secText), 0f, ColourHelper.GreenColour);
            });
            segment1.AppendInterval(3f);
            segment1.AppendCallback(StartPlayerWarpIn);
        }
        else if (IsBossRunMode)
        {
            segment1.AppendCallback(() => { Destroy(levelSprite); AnimateMessageBanner(LocalizationManager.Instance.Value("beattheguardian"), 0f, ColourHelper.GreenColour); });
            segment1.AppendInterval(3f);
            segment1.AppendCallback(StartPlayerWarpIn);
        }
        // segment2 is inserted at time 0, so its scale-up (0.75 s), hold (0.5 s) and scale-down
        // (0.75 s) run alongside the slide in segment1.
        Sequence segment2 = DOTween.Sequence();
        segment2.Append(levelSprite.transform.DOScale(charScale, 0.75f));
        segment2.AppendInterval(0.5f);
        segment2.Append(levelSprite.transform.DOScale(1f, 0.75f));
        // Inserting segment2 nests it in segment1, so both play as one sequence.
        segment1.Insert(0f, segment2);
    }
    /// <summary>
    /// Returns the configured goal, unless the stored best time for this mode, level and skill
    /// beats it, in which case the goal is one second longer than the best.
    /// </summary>
    public float SurvivalModeTimeGoal()
    {
        HyperSentinel.PlayerSettings ps = PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber);
        int bestTime = ps.GetBestSurvivalTime(ps.GameMode, ps.CurrentLevel, ps.SkillLevel);
        // With a goal of 60 and a best of 75, the result is 76. With a best of 45 or 60, the
        // result stays 60.
        return bestTime > this.SurvivalModeCompletionTimeGoal ? (float)(bestTime + 1) : this.SurvivalModeCompletionTimeGoal;
    }
    /// <summary>
    /// Pushes the mixer host's score to the score display. It does nothing outside mixer mode or
    /// when no ScoreHandler exists.
    /// </summary>
    public void MixerHostScoreUpdate()
    {
        if (!IsMixerOn)
        {
            return;
        }
        if (ScoreHandler.instance == null)
        {
            return;
        }
        ScoreHandler.instance.MixerHostDisplayScore(_mixerHostStat.Score);
    }
    /// <summary>
    /// Called at the end of the title sequence. It sets WarpIn directly, which has no setter side
    /// effects, moves the camera to the sentinel and plays the warp-in.
    /// </summary>
    private void StartPlayerWarpIn()
    {
        _currentState = GameplayState.WarpIn;
        _gameCamera.MoveToXPosition(_sentinelMotion.transform.position.x);
        _playerWarp.AnimateWarpIn();
        // The last argument is false, so this delay follows time scale. After 0.45 s the camera
        // shakes and play enters Targets.
        DOVirtual.DelayedCall(0.45f, () => 
        {
            _gameCamera.Shake(0.75f, 2f, 15);
            CurrentState = GameplayState.Targets;
            // Surge and boss-run modes clear the normal targets once play begins. Arcade keeps
            // them as its win condition.
            if (IsSurgeMode)
            {
                StartSurgeMode();
            }
            else if (IsBossRunMode)
            {
                StartBossMode();
            }
        }, false);
    }
    /// <summary>
    /// Prepares surge mode: night lighting, no targets, non-solid level objects removed, and mixer
    /// sidebars shown.
    /// </summary>
    private void StartSurgeMode()
    {
        if (_sceneLight != null)
        {
            _sceneLight.SetNightLight(SurgeLightingFadeDuration);
        }
        // Surge mode has no target win condition in Update, so the level's targets are simply
        // cleared.
        TargetHandler.instance.ClearAllTargets();
        // Only tagged objects without a SolidObject component are destroyed, so solid scenery
        // stays.
        var objects = GameObject.FindGameObjectsWithTag(HSGlobals.GameGlobals.GameObjectTags.LevelObject);
        foreach(GameObject o in objects)
        {
            if (o.GetComponent<SolidObject>() == null)
            {
                LevelObject lo = o.GetComponent<LevelObject>();
                if (lo != null)
                {
                    lo.DestroyNow();
                }
            }
        }
        if (IsMixerOn)
        {
            foreach (MixerSidebar sidebar in _mixerSidebars)
            {
                sidebar.Show();
            }
        }
    }
    /// <summary>
    /// Clears the targets in boss-run mode. If TargetsRemaining is then zero, Update's Targets
    /// check moves straight to BossIntro.
    /// </summary>
    private void StartBossMode()
    {
        TargetHandler.instance.ClearAllTargets();
    }
    /// <summary>
    /// Boss-run mode skips the guardian-detected cut-scene and goes straight to the boss entrance.
    /// </summary>
    private void BossIntro()
    {
        // In other modes music is stopped before the cut-scene, and AnimateBossIntro restarts it
        // as boss music.
        if (IsBossRunMode)
        {
            AnimateBossIntro();
            return;
        }

        _musicPlayer.Stop();
        StartCoroutine(AnimateCutToBoss());
    }
    /// <summary>
    /// Cut-scene before the boss: celebration sound and 500 points, curtain colour and attachment
    /// removal, speech, then a zoom to 110 with a banner. The boss entrance starts about 3.75 s in,
    /// and the zoom returns to 100 half a second later.
    /// </summary>
    private IEnumerator AnimateCutToBoss()
    {
        _soundFxPlayer.Play("Celebrate2");
        yield return new WaitForSeconds(0.25f);
        if (ScoreHandler.instance != null)
        {
            ScoreHandler.instance.UpdateScore(500);
        }
        yield return new WaitForSeconds(0.5f);
        // The boss entrance is still 3 s away here, including the 2.5 s wait after the zoom.
        _curtainRender.AnimateRandomColour(20);
        SentinelRender.instance.RemovePowerdroidAttachments();
        yield return new WaitForSeconds(0.25f);
        _soundFxPlayer.Play("SpeechGuardianDetected");
        yield return new WaitForSeconds(0.25f);
        _gameCamera.Zoom(0f, 110f, 2f);
        AnimateMessageBanner(LocalizationManager.Instance.Value("guardiandetected"), 0.35f, ColourHelper.GreenColour);
        // The zoom to 110 takes 2 s, so this wait lets it finish before the boss appears.
        yield return new WaitForSeconds(2.5f);
        AnimateBossIntro();
        yield return new WaitForSeconds(0.5f);
        _gameCamera.Zoom(0f, 100f, 5f);
    }
    /// <summary>
    /// Sets boss lighting, starts boss music from silence with a quick fade, and runs the entrance
    /// coroutine for the current level. Levels outside 1 to 12 get lighting and music but no boss.
    /// </summary>
    private void AnimateBossIntro()
    {
        if (_sceneLight != null)
        {
            _sceneLight.SetNightLight(BossLightingFadeDuration);
        }
        // The state is already BossIntro, or boss-run mode is on, so PlayLevelMusic picks boss
        // music. It starts at volume 0 and the next line fades it to 1 over 0.25 s.
        PlayLevelMusic(0f);
        _musicPlayer.FadeToVolume(1f, 0.25f);

        // Levels 1, 2, 4 and 5 spawn bosses at doors found in the scene. The others place their
        // boss off-screen and let its controller move it in.
        switch (PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).CurrentLevel)
        {
            case 1:
                var bossDoorObj = GameObject.Find("BossDoorLarge");
                if (bossDoorObj != null)
                {
                    StartCoroutine(AnimateBossEntranceLevel1(0f, bossDoorObj));
                }
                break;
            case 2:
                var saucerDoors2 = FindObjectsOfType<SaucerDoors>();
                if (saucerDoors2 != null)
                {
                    StartCoroutine(AnimateBossEntranceLevel2(0f, saucerDoors2));
                }
                break;
            case 3:
                StartCoroutine(AnimateBossEntranceLevel3(0f));
                break;
            case 4:
                var bossDoors4 = FindObjectsOfType<BossDoorLarge>();
                if (bossDoors4 != null)
                {
                    StartCoroutine(AnimateBossEntranceLevel4(0f, bossDoors4));
                }
                break;
            case 5:
                var saucerDoors5 = FindObjectsOfType<SaucerDoors>();
                if (saucerDoors5 != null)
                {
                    StartCoroutine(AnimateBossEntranceLevel5(0f, saucerDoors5));
                }
                break;
            case 6:
                StartCoroutine(AnimateBossEntranceLevel6(0f));
                break;
            case 7:
                StartCoroutine(AnimateBossEntranceLevel7(0f));
                break;
            case 8:
                StartCoroutine(AnimateBossEntranceLevel8(0f));
                break;
            case 9:
                StartCoroutine(AnimateBossEntranceLevel9(0f));
                break;
            case 10:
                StartCoroutine(AnimateBossEntranceLevel10(0f));
                break;
            case 11:
                StartCoroutine(AnimateBossEntranceLevel11(0f));
                break;
            case 12:
                StartCoroutine(AnimateBossEntranceLevel12(0f));
                break;
        }
    }
    /// <summary>
    /// Spawns the level 1 boss hidden at the large boss door, tours the camera from the door back
    /// to the sentinel, and enters BossBattle when the tour ends. The boss fades in 1.5 s after
    /// this.
    /// </summary>
    private IEnumerator AnimateBossEntranceLevel1(float delay, GameObject bossDoor)
    {
        yield return new WaitForSeconds(delay);
        bossDoor.GetComponent<BossDoorLarge>().Animate();
        GameObject bossObject = GameObject.Instantiate(_Level1Boss);
        var bossRenderer = bossObject.GetComponent<SpriteRenderer>();
        bossRenderer.enabled = false;
        SpriteHelper.SetAlpha(bossRenderer, 0f);
        bossObject.transform.position = bossDoor.transform.position;
        bossObject.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
        AddToBossList(bossObject);
        // Boss-run mode enters BossBattle immediately and yields one frame. The target build and
        // camera tour below still run after it, and the tour's callback sets BossBattle again.
        if (IsBossRunMode)
        {
            CurrentState = GameplayState.BossBattle;
            yield return null;
        }
        // One boss target is built per tracked Armour, so the count must be taken after
        // AddToBossList.
        TargetHandler.instance.BuildBossTargets(_bossObjects.Count);
        float camZ = _gameCamera.transform.position.z;
        var locations = new List<Vector3> {
            new Vector3(bossDoor.transform.position.x, 0f, camZ),
            new Vector3(SentinelRender.instance.transform.position.x, 0f, camZ)
        };
        // The camera tour's completion callback starts the battle, so the Update win check cannot
        // pass before the camera has returned to the sentinel.
        _gameCamera.MoveThroughLocationSet(locations, 0.5f, 1f, 2f, () => { CurrentState = GameplayState.BossBattle; });
        // The renderer was disabled with zero alpha above. The coroutine enables it and fades it
        // in after 1.5 s.
        StartCoroutine(AnimateBossTransformFadeIn(bossRenderer, 1.5f));
    }
    /// <summary>
    /// One level 2 boss is spawned at each saucer door found in the scene, so the boss count equals
    /// the door count.
    /// </summary>
    private IEnumerator AnimateBossEntranceLevel2(float delay, SaucerDoors[] bossDoors)
    {
        yield return new WaitForSeconds(delay);
        foreach(var door in bossDoors)
        {
            door.Open();
            GameObject bossObject = GameObject.Instantiate(_Level2Boss);
            var bossRenderer = bossObject.GetComponent<SpriteRenderer>();
            bossRenderer.enabled = false;
            SpriteHelper.SetAlpha(bossRenderer, 0f);
            bossObject.transform.position = door.transform.position;
            bossObject.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
            AddToBossList(bossObject);
        }
        if (IsBossRunMode)
        {
            CurrentState = GameplayState.BossBattle;
            yield return null;
        }
        // The count includes every saucer, because all were added in the loop above.
        TargetHandler.instance.BuildBossTargets(_bossObjects.Count);
        float camZ = _gameCamera.transform.position.z;
        var locations = new List<Vector3> { new Vector3(0f, 0f, camZ), new Vector3(SentinelRender.instance.transform.position.x, 0f, camZ) };
        _gameCamera.MoveThroughLocationSet(locations, 0.5f, 1f, 2f, () => { CurrentState = GameplayState.BossBattle; });
        // Fade-ins are started for every tracked Armour, using the SpriteRenderer on it or its
        // parents.
        foreach (var boss in _bossObjects)
        {
            var renderer = boss.GetComponentInParent<SpriteRenderer>();
            StartCoroutine(AnimateBossTransformFadeIn(renderer, 1.5f));
        }
    }
    /// <summary>
    /// The Trianoid is placed below the world, at 1.5 times the lower bound, and its controller
    /// moves it into view. It is not faded in.
    /// </summary>
    private IEnumerator AnimateBossEntranceLevel3(float delay)
    {
        yield return new WaitForSeconds(delay);
        GameObject trianoid = GameObject.Instantiate(_Level3Boss);
        // Negative y is below the playfield. For a maxBounds.y of 100, the start is y = −150.
        trianoid.transform.position = new Vector3(0f, -(GameWorld.instance.maxBounds.y * 1.5f), 1f);
        var controller = trianoid.GetComponent<TrianoidControl>();
        controller.MoveIntoView();
        AddToBossList(trianoid);
        if (IsBossRunMode)
        {
            CurrentState = GameplayState.BossBattle;
            yield return null;
        }
        TargetHandler.instance.BuildBossTargets(_bossObjects.Count);
        float camZ = _gameCamera.transform.position.z;
        var locations = new List<Vector3> { new Vector3(0f, 0f, camZ), new Vector3(SentinelRender.instance.transform.position.x, 0f, camZ) };
        _gameCamera.MoveThroughLocationSet(locations, 0.5f, 1f, 2f, () => { CurrentState = GameplayState.BossBattle; });
    }
    /// <summary>
    /// Like level 2, but with large boss doors, and each boss's fade-in is started inside the loop
    /// rather than after the camera tour is set up.
    /// </summary>
    private IEnumerator AnimateBossEntranceLevel4(float delay, BossDoorLarge[] bossDoors)
    {
        yield return new WaitForSeconds(delay);
        foreach (var door in bossDoors)
        {
            door.GetComponent<BossDoorLarge>().Animate();
            GameObject bossObject = GameObject.Instantiate(_Level4Boss);
            var bossRenderer = bossObject.GetComponent<SpriteRenderer>();
            bossRenderer.enabled = false;
            SpriteHelper.SetAlpha(bossRenderer, 0f);
            bossObject.transform.position = door.transform.position;
            bossObject.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
            AddToBossList(bossObject);
            // Started per boss here, so the fade-ins do not depend on the boss list order later.
            StartCoroutine(AnimateBossTransformFadeIn(bossRenderer, 1.5f));
        }
        if (IsBossRunMode)
        {
            CurrentState = GameplayState.BossBattle;
            yield return null;
        }
        TargetHandler.instance.BuildBossTargets(_bossObjects.Count);
        // The camera visits each boss's x in list order before returning to the sentinel.
        var locations = new List<Vector3>();
        foreach (var boss in _bossObjects)
        {
            locations.Add(new Vector3(boss.transform.position.x, 0f, _gameCamera.transform.position.z));
        }
        locations.Add(new Vector3(SentinelRender.instance.transform.position.x, 0f, _gameCamera.transform.position.z));
        _gameCamera.MoveThroughLocationSet(locations, 0.5f, 1f, 2f, () => { CurrentState = GameplayState.BossBattle; });
    }
    /// <summary>
    /// Spawns a saucer boss at each door plus one Viper that slides in from beyond the right edge.
    /// All of them count toward the win check.
    /// </summary>
    private IEnumerator AnimateBossEntranceLevel5(float delay, SaucerDoors[] bossDoors)
    {
        yield return new WaitForSeconds(delay);
        foreach (var door in bossDoors)
        {
            door.Open();
            GameObject bossObject = GameObject.Instantiate(_Level5BossA);
            var bossRenderer = bossObject.GetComponent<SpriteRenderer>();
            bossRenderer.enabled = false;
            SpriteHelper.SetAlpha(bossRenderer, 0f);
            bossObject.transform.position = door.transform.position;
            bossObject.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
            AddToBossList(bossObject);
        }

        // The Viper starts 250 units past the world's right bound at y = 30.
        GameObject viperObject = GameObject.Instantiate(_Level5BossB);
        viperObject.transform.position = new Vector3(GameWorld.instance.maxBounds.x + 250f, 30f, 1f);
        var viperContol = viperObject.GetComponent<ViperControl>();
        // It tweens to 130 units inside the right bound over 5 s, and only then does its
        // controller start its own movement.
        viperObject.transform.DOMoveX(GameWorld.instance.maxBounds.x - 130f, 5f).OnComplete(() => { viperContol.StartMove(); });
        AddToBossList(viperObject);
        if (IsBossRunMode)
        {
            CurrentState = GameplayState.BossBattle;
            yield return null;
        }
        TargetHandler.instance.BuildBossTargets(_bossObjects.Count);
        float camZ = _gameCamera.transform.position.z;
        var locations = new List<Vector3> { new Vector3(0f, 0f, camZ), new Vector3(GameWorld.instance.maxBounds.x - 150f, 0f, camZ), new Vector3(SentinelRender.instance.transform.position.x, 0f, camZ) };
        _gameCamera.MoveThroughLocationSet(locations, 0.5f, 1f, 2f, () => { CurrentState = GameplayState.BossBattle; });
        // This also starts a fade-in for the Viper, using whatever SpriteRenderer
        // GetComponentInParent finds from its Armour.
        foreach (var boss in _bossObjects)
        {
            var renderer = boss.GetComponentInParent<SpriteRenderer>();
            StartCoroutine(AnimateBossTransformFadeIn(renderer, 1.5f));
        }
    }
    /// <summary>
    /// Two Battle Orbs enter from opposite sides, the left one from below heading right and the
    /// right one from above heading left. Both must be destroyed to win.
    /// </summary>
    private IEnumerator AnimateBossEntranceLevel6(float delay)
    {
        yield return new WaitForSeconds(delay);
        GameObject leftBattleOrb = GameObject.Instantiate(_Level6Boss);
        // The left orb starts at x = −150, 1.5 times the bound below the world.
        leftBattleOrb.transform.position = new Vector3(-150f, -(GameWorld.instance.maxBounds.y * 1.5f), 1f);
        BattleOrb leftBattleOrbController = leftBattleOrb.GetComponent<BattleOrb>();
        leftBattleOrbController.SetDirection(HSGlobals.GameGlobals.HorizontalDirection.Right);
        leftBattleOrbController.MoveIntoView();

        GameObject rightBattleOrb = GameObject.Instantiate(_Level6Boss);
        // The right orb starts at x = 150, 1.5 times the bound above the world.
        rightBattleOrb.transform.position = new Vector3(150f, GameWorld.instance.maxBounds.y * 1.5f, 1f);
        BattleOrb rightBattleOrbController = rightBattleOrb.GetComponent<BattleOrb>();
        rightBattleOrbController.SetDirection(HSGlobals.GameGlobals.HorizontalDirection.Left);
        rightBattleOrbController.MoveIntoView();

        AddToBossList(leftBattleOrb);
        AddToBossList(rightBattleOrb);
        if (IsBossRunMode)
        {
            CurrentState = GameplayState.BossBattle;
            yield return null;
        }
        TargetHandler.instance.BuildBossTargets(_bossObjects.Count);
        float camZ = _gameCamera.transform.position.z;
        var locations = new List<Vector3> { 
            new Vector3(leftBattleOrb.transform.position.x, 0f, camZ), 
            new Vector3(rightBattleOrb.transform.position.x, 0f, camZ), 
            new Vector3(SentinelRender.instance.transform.position.x, 0f, camZ) };
        // A 0.25 dwell, rather than the 0.5 used elsewhere, is passed for this three-stop tour.
        _gameCamera.MoveThroughLocationSet(locations, 0.25f, 1f, 2f, () => { CurrentState = GameplayState.BossBattle; });
    }
    /// <summary>
    /// Same pattern as level 3: the Energizer starts below the world and its controller moves it
    /// into view.
    /// </summary>
    private IEnumerator AnimateBossEntranceLevel7(float delay)
    {
        yield return new WaitForSeconds(delay);
        GameObject energizer = GameObject.Instantiate(_Level7Boss);
        energizer.transform.position = new Vector3(0f, -(GameWorld.instance.maxBounds.y * 1.5f), 1f);
        var controller = energizer.GetComponent<EnergizerControl>();
        controller.MoveIntoView();
        AddToBossList(energizer);
        if (IsBossRunMode)
        {
            CurrentState = GameplayState.BossBattle;
            yield return null;
        }
        TargetHandler.instance.BuildBossTargets(_bossObjects.Count);
        float camZ = _gameCamera.transform.position.z;
        var locations = new List<Vector3> { new Vector3(0f, 0f, camZ), new Vector3(SentinelRender.instance.transform.position.x, 0f, camZ) };
        _gameCamera.MoveThroughLocationSet(locations, 0.5f, 1f, 2f, () => { CurrentState = GameplayState.BossBattle; });
    }
    /// <summary>
    /// The Pytharg starts off the right side, at 1.5 times maxBounds.x and y = −45. Its controller
    /// is given a starting position of (750, −45), and no MoveIntoView call is made.
    /// </summary>
    private IEnumerator AnimateBossEntranceLevel8(float delay)
    {
        yield return new WaitForSeconds(delay);
        float yStartPos = -45f;
        GameObject pytharg = GameObject.Instantiate(_Level8Boss);
        pytharg.transform.position = new Vector3(GameWorld.instance.maxBounds.x * 1.5f, yStartPos, 1f);
        var controller = pytharg.GetComponent<PythargControl>();
        // yStartPos keeps the placed y and the controller's starting y the same.
        controller.StartingPos = new Vector2(750f, yStartPos);
        AddToBossList(pytharg);
        if (IsBossRunMode)
        {
            CurrentState = GameplayState.BossBattle;
            yield return null;
        }
        TargetHandler.instance.BuildBossTargets(_bossObjects.Count);
        float camZ = _gameCamera.transform.position.z;
        var locations = new List<Vector3> { new Vector3(GameWorld.instance.maxBounds.x - 150f, 0f, camZ), new Vector3(SentinelRender.instance.transform.position.x, 0f, camZ) };
        _gameCamera.MoveThroughLocationSet(locations, 0.5f, 1f, 2f, () => { CurrentState = GameplayState.BossBattle; });
    }
    /// <summary>
    /// Same pattern as level 3: the Spirok starts below the world and moves into view.
    /// </summary>
    private IEnumerator AnimateBossEntranceLevel9(float delay)
    {
        yield return new WaitForSeconds(delay);
        GameObject spirok = GameObject.Instantiate(_Level9Boss);
        spirok.transform.position = new Vector3(0f, -(GameWorld.instance.maxBounds.y * 1.5f), 1f);
        var controller = spirok.GetComponent<SpirokControl>();
        controller.MoveIntoView();
        AddToBossList(spirok);
        if (IsBossRunMode)
        {
            CurrentState = GameplayState.BossBattle;
            yield return null;
        }
        TargetHandler.instance.BuildBossTargets(_bossObjects.Count);
        float camZ = _gameCamera.transform.position.z;
        var locations = new List<Vector3> { new Vector3(0f, 0f, camZ), new Vector3(SentinelRender.instance.transform.position.x, 0f, camZ) };
        _gameCamera.MoveThroughLocationSet(locations, 0.5f, 1f, 2f, () => { CurrentState = GameplayState.BossBattle; });
    }
    /// <summary>
    /// Same pattern as level 3, but the Blasterax is placed at z = 0.75 instead of 1.
    /// </summary>
    private IEnumerator AnimateBossEntranceLevel10(float delay)
    {
        yield return new WaitForSeconds(delay);
        GameObject blasterax = GameObject.Instantiate(_Level10Boss);
        blasterax.transform.position = new Vector3(0f, -(GameWorld.instance.maxBounds.y * 1.5f), 0.75f);

        var controller = blasterax.GetComponent<BlasteraxControl>();
        controller.MoveIntoView();
        AddToBossList(blasterax);
        if (IsBossRunMode)
        {
            CurrentState = GameplayState.BossBattle;
            yield return null;
        }
        TargetHandler.instance.BuildBossTargets(_bossObjects.Count);
        float camZ = _gameCamera.transform.position.z;
        var locations = new List<Vector3> { new Vector3(0f, 0f, camZ), new Vector3(SentinelRender.instance.transform.position.x, 0f, camZ) };
        _gameCamera.MoveThroughLocationSet(locations, 0.5f, 1f, 2f, () => { CurrentState = GameplayState.BossBattle; });
    }
    /// <summary>
    /// The spider manager object is the single tracked Armour, and the spiders are spawned by the
    /// manager after a 1 s delay.
    /// </summary>
    private IEnumerator AnimateBossEntranceLevel11(float delay)
    {
        yield return new WaitForSeconds(delay);
        GameObject spiderManagerObject = GameObject.Instantiate(_Level11Boss);
        var spiderManager = spiderManagerObject.GetComponent<SpiderManager>();
        AddToBossList(spiderManagerObject);
        if (IsBossRunMode)
        {
            CurrentState = GameplayState.BossBattle;
            yield return null;
        }
        // Unlike the other levels, the target count is the manager Armour's _HitsToKill rather
        // than the boss list count.
        TargetHandler.instance.BuildBossTargets(spiderManagerObject.GetComponent<Armour>()._HitsToKill);
        float camZ = _gameCamera.transform.position.z;
        var locations = new List<Vector3> { new Vector3(175f, 0f, camZ), new Vector3(SentinelRender.instance.transform.position.x, 0f, camZ) };
        // Spawning starts alongside the camera tour rather than after it.
        StartCoroutine(spiderManager.StartSpawning(1f));
        _gameCamera.MoveThroughLocationSet(locations, 0.5f, 1f, 2f, () => { CurrentState = GameplayState.BossBattle; });
    }
    /// <summary>
    /// Same pattern as level 10: the Mechoid is placed below the world at z = 0.75 and moves into
    /// view.
    /// </summary>
    private IEnumerator AnimateBossEntranceLevel12(float delay)
    {
        yield return new WaitForSeconds(delay);
        GameObject mechoid = GameObject.Instantiate(_Level12Boss);
        mechoid.transform.position = new Vector3(0f, -(GameWorld.instance.maxBounds.y * 1.5f), 0.75f);
        var controller = mechoid.GetComponent<MechoidControl>();
        controller.MoveIntoView();
        AddToBossList(mechoid);
        if (IsBossRunMode)
        {
            CurrentState = GameplayState.BossBattle;
            yield return null;
        }
        TargetHandler.instance.BuildBossTargets(_bossObjects.Count);
        float camZ = _gameCamera.transform.position.z;
        var locations = new List<Vector3> { new Vector3(0f, 0f, camZ), new Vector3(SentinelRender.instance.transform.position.x, 0f, camZ) };
        _gameCamera.MoveThroughLocationSet(locations, 0.5f, 1f, 2f, () => { CurrentState = GameplayState.BossBattle; });
    }
    /// <summary>
    /// Waits delay seconds, enables the renderer and plays a fade-in-from-scale over animDuration.
    /// After that finishes, any child named Shadow is set to 0.8 alpha.
    /// </summary>
    private IEnumerator AnimateBossTransformFadeIn(SpriteRenderer renderer, float delay, float animDuration = 1.5f)
    {
        yield return new WaitForSeconds(delay);
        renderer.enabled = true;
        SpriteHelper.AnimateFadeInFromScale(renderer, animDuration);
        yield return new WaitForSeconds(animDuration);
        // Searched on the renderer's own transform, so the shadow must be a direct child of the
        // sprite object.
        var shadowChild = renderer.transform.Find("Shadow");
        if (shadowChild != null)
        {
            var shadowRenderer = shadowChild.GetComponent<SpriteRenderer>();
            SpriteHelper.SetAlpha(shadowRenderer, 0.8f);
        }
    }
    /// <summary>
    /// The early return makes the game over run once, even though Update can call it again before
    /// the state is read.
    /// </summary>
    private void GameOver()
    {
        if (CurrentState == GameplayState.GameOver)
            return;
        // GameOver has no case in the setter. Storing it stops the survival-time event and the
        // energy check in Update.
        CurrentState = GameplayState.GameOver;
        _musicPlayer.Stop();
        _soundFxPlayer.Play("Explosion3");
        SentinelRender.instance.RemovePowerdroidAttachments();
        // The position is read before the sentinel is deactivated below. The explosion uses the
        // transform of the inactive object.
        Vector3 zoomTo = SentinelRender.instance.transform.position;
        _gameCamera.ZoomToLocation(zoomTo, 0f, this.GameOverZoomPercent, 0.3f);
        SentinelRender.instance.gameObject.SetActive(false);
        // Slow motion at 0.35. The 1.5 s WaitForSeconds in AnimateGameOverEnding is scaled, so the
        // HUD game-over appears about 4.3 real seconds later.
        GameHelper.SetTimeScale(0.35f);
        AnimateSentinelExplosion(SentinelRender.instance.transform.position);
        // The ending coroutine raises time to 0.5 before running the HUD GameOverHandler.
        StartCoroutine(AnimateGameOverEnding(1.5f));
    }
    /// <summary>
    /// Spawns the two explosion prefabs at the given x and y with z = 1, and runs each animation if
    /// its component is present. Nothing is spawned when the first prefab is unset.
    /// </summary>
    private void AnimateSentinelExplosion(Vector3 location)
    {
        if (_SentinelExplosionPrefab == null)
        {
            return;
        }
        GameObject explosionObject1 = GameObject.Instantiate(_SentinelExplosionPrefab);
        explosionObject1.transform.position = new Vector3(location.x, location.y, 1f);
        ExplosionHyper explosion1 = explosionObject1.GetComponent<ExplosionHyper>();
        if (explosion1 != null)
        {
            explosion1.RunAnimation();
        }
        // The particle explosion is given the ExplosionStar4 animation name.
        GameObject explosionObject2 = GameObject.Instantiate(_SentinelExplosion2Prefab);
        explosionObject2.transform.position = new Vector3(location.x, location.y, 1f);
        ExplosionParticles explosion2 = explosionObject2.GetComponent<ExplosionParticles>();
        if (explosion2 != null)
        {
            explosion2.RunAnimation("ExplosionStar4");
        }
    }
    /// <summary>
    /// Runs after the slow-motion explosion, then hands over to the HUD's GameOverHandler if the
    /// HUD exists.
    /// </summary>
    private IEnumerator AnimateGameOverEnding(float delaySeconds)
    {
        yield return new WaitForSeconds(delaySeconds);
        // Raises the time scale from the 0.35 set in GameOver to 0.5 while the game-over screen
        // runs.
        GameHelper.SetTimeScale(0.5f);
        var hudobj = GameObject.FindGameObjectWithTag(HSGlobals.GameGlobals.GameObjectTags.HUD);
        if (hudobj != null)
        {
            GameOverHandler gameOver = hudobj.GetComponent<GameOverHandler>();
            gameOver.Run();
        }
    }
    /// <summary>
    /// Warp-out after a boss kill: zoom out and stop music, heat up the sentinel, then dash it and
    /// the camera 350 units in its facing direction. Afterwards the curtain flashes and the screen
    /// shakes, and the state moves to DestructSequence.
    /// </summary>
    private IEnumerator WarpOut()
    {
        float warpBuildUpDelay = 1f;
        float warpDistance = 350f;
        float warpDuration = 0.35f;
        SentinelRender.instance.RemovePowerdroidAttachments();
        SentinelRender.instance.ClearSpriteAnimations();
        _gameCamera.Zoom(0f, 120f, warpBuildUpDelay);
        _musicPlayer.Stop();
        // Time scale is still 0.5 from BossDestroyed, so this 0.75 s wait takes 1.5 real seconds.
        yield return new WaitForSeconds(0.75f);

        SentinelRender.instance.AnimateWarpOutHot(warpBuildUpDelay);
        _soundFxPlayer.Play("EngineWarp");
        // 1.15 scaled seconds, or 2.3 real seconds at half speed, covering the 1 s heat-up
        // animation.
        yield return new WaitForSeconds(warpBuildUpDelay + 0.15f);
        // Normal speed is restored just before the dash, so the 0.35 s move runs in real time.
        Time.timeScale = 1f;
        _playerWarp.AnimateWarpOut(warpDistance, warpDuration);

        // The offset is +350 when the sentinel faces right and −350 otherwise.
        Vector3 moveBy = new Vector3();
        if (_sentinelMotion.CurrentDirection == SentinelMotion.Direction.Right)
        {
            moveBy = new Vector3(warpDistance, 0f, 0f);
        }
        else
        {
            moveBy = new Vector3(-warpDistance, 0f, 0f);
        }
        // The sentinel and camera get the same blendable offset over the same duration, so the
        // sentinel stays framed. Blendable moves also combine with other tweens on these
        // transforms.
        SentinelRender.instance.transform.DOBlendableMoveBy(moveBy, warpDuration);
        _gameCamera.transform.DOBlendableMoveBy(moveBy, warpDuration);
        _soundFxPlayer.Play("ZoomOut", 0.1f);
        yield return new WaitForSeconds(warpDuration);
        _curtainRender.AnimateBlue(10);
        _gameCamera.Shake(12f);
        // The strong vibration started here is stopped elsewhere, for example by DoPause.
        ControllerHelper.Base().VibrateStart(VibrateIntensity.Strong);
        yield return new WaitForSeconds(0.5f);
        // The setter starts StartDestructSequence with a 1 s delay.
        CurrentState = GameplayState.DestructSequence;
    }
    /// <summary>
    /// Fades the music and curtains to black, switches the scene back to daylight, and starts the
    /// destroyer's sequence, which can later call DestructSequenceComplete.
    /// </summary>
    private IEnumerator StartDestructSequence(float delaySeconds)
    {
        yield return new WaitForSeconds(delaySeconds);
        float fadeDuration = 1f;
        _musicPlayer.FadeToVolume(0f, 0.25f);
        // The music fades over 0.25 s while the curtain fades for fadeDuration. The wait below
        // lets the screen reach black before the lighting changes.
        _curtainRender.FadeOut(fadeDuration, 1f, ColourHelper.BlackColour);
        yield return new WaitForSeconds(fadeDuration);
        if (_sceneLight != null)
        {
            _sceneLight.SetDayLight();
        }
        if (_destructSequence != null)
        {
            _destructSequence.StartSequence();
        }
    }
    /// <summary>
    /// Registers a boss by its Armour, looking on the root first and then in the children. An
    /// object with neither is not tracked and so does not count toward the win check.
    /// </summary>
    private void AddToBossList(GameObject boss)
    {
        // Level 11's manager and the composite bosses can carry their Armour on a child, hence the
        // fallback search.
        Armour b = boss.GetComponent<Armour>();
        if (b == null)
        {
            b = boss.GetComponentInChildren<Armour>();
        }
        // Only found Armour components are added, so the boss count can be lower than the number
        // of objects spawned.
        if (b != null)
        {
            _bossObjects.Add(b);
        }
    }
    /// <summary>
    /// Ends the level by fading to the LevelComplete scene.
    /// </summary>
    private void LoadLevelCompleteScene()
    {
        // All tweens are killed without completing, so delayed calls such as state-change
        // callbacks cannot fire during or after the scene change.
        DOTween.KillAll(false);
        SceneFader.Instance.FadeToScene("LevelComplete");
    }
}
