/*
 * Spawns enemies, rockets, meteorites, power-ups and power droids, either on a timer from Update
 * or on demand through the public Mixer methods, which pass a MixerPlayerStat on to the spawned
 * object. Awake takes the horde and alienoid pools from a "SurgePooler" child and finds the
 * GameplayManager that Start and Update rely on. Each Update compares Time.time with
 * _nextSurgeTime, spawns by surge mode and CurrentState, then schedules the next spawn. WaveClear
 * slows the game and drops smart bombs until WaveClearCompleted restores normal speed, which can
 * also rebase the surge-mode pacing.
 */
using System;
using System.Collections;
using DG.Tweening;
using HyperSentinel.Localization;
using HyperSentinel.Mixer;
using UnityEngine;
using Object = UnityEngine.Object;

public class SurgeManager : MonoBehaviour
{
    public enum SurgeState
    {
        Single,
        Surge,
        AlienoidSurge,
        Disabled
    }

    /// <summary>
    /// Distance in world units between each world x edge and the column of stationary droids placed
    /// by GenerateInitialPowerdroids.
    /// </summary>
    const float InitialPowerdroidOffset = 300;
    /// <summary>
    /// Assigned in Awake, so the most recently awakened SurgeManager is the one other code reaches.
    /// </summary>
    public static SurgeManager instance { get; set; }
    public Powerdroid PowerdroidPrefab;
    public SpinnerRocket SurgeRocket;
    public Meteorite SurgeMeteorite;
    public Hunter HunterPrefab;
    public Sentient SentientPrefab;
    public Sauceroid SauceroidPrefab;

    /// <summary>
    /// Starts as Single, the enum's first value, unless Start switches it to Surge in surge mode.
    /// </summary>
    private SurgeState _state;
    private SoundFxPlayer _soundPlayer;
    private Bounds _cameraBounds;
    private GameplayManager _gameplayManager;
    private PoolBuilder _hordePooler;
    private PoolBuilder _alienoidPooler;

    /// <summary>
    /// Absolute Time.time after which Update may spawn again.
    /// </summary>
    private float _nextSurgeTime;
    private bool _waveClearTime;
    public float WaveClearSlowTimeDuration = 8f;
    /// <summary>
    /// Subtracted from the player's CurrentTimer in GetNextSurgeModeTimer; zero until the player
    /// clears a wave with a smart bomb.
    /// </summary>
    private float _waveCompletionAdjustTime = 0f;

    public bool IsWaveClearTime => _waveClearTime;

    public SurgeState CurrentState
    {
        get { return _state; }
        set { _state = value; }
    }

    private bool HasNextSurgeTimeElapsed
    {
        get
        {
            if (Time.time > _nextSurgeTime)
                return true;

            return false;
        }
    }

    private void Awake()
    {
        instance = this;

        // Needs a child named "SurgePooler"; each pool is matched by the name of the object it
        // pools, and a later match with the same name replaces an earlier one.
        var poolers = transform.Find("SurgePooler").GetComponents<PoolBuilder>();
        foreach (var oPool in poolers)
        {
            if (oPool._poolabeGameObject.name == "Horde")
                _hordePooler = oPool;
            if (oPool._poolabeGameObject.name == "AlienoidSurge")
                _alienoidPooler = oPool;
        }

        _soundPlayer = AudioUtils.GetSoundFxPlayer();

        var gameObj = GameObject.FindGameObjectWithTag(HSGlobals.GameGlobals.GameObjectTags.Game);
        if (gameObj != null)
            _gameplayManager = gameObj.GetComponent<GameplayManager>();
    }

    private void Start()
    {
        _cameraBounds = CameraHelper.SceneCameraBounds;
        // Runs before the state can change here, so the first delay uses the Single timing for the
        // current skill level.
        _nextSurgeTime = Time.time + GetNextSurgeTime();
        if (_gameplayManager.IsSurgeMode)
        {
            // initialise the surge!
            CurrentState = SurgeState.Surge;
            this.GenerateInitialPowerdroids();
        }
    }

    #region mixer commands

    /// <summary>
    /// Each Mixer method spawns the same kind of object the timer would, but passes the player's
    /// stat through so the spawn can be credited to that player.
    /// </summary>
    public void MixerFireMeteorite(MixerPlayerStat mixerPlayer)
    {
        GenerateMeteorite(mixerPlayer);
    }

    public void MixerFireRocket(MixerPlayerStat mixerPlayer)
    {
        GenerateSpinnerRocket(mixerPlayer);
    }

    public void MixerFireHordeEnemy(MixerPlayerStat mixerPlayer)
    {
        GenerateHordeEnemy(mixerPlayer);
    }

    public void MixerFireHunter(MixerPlayerStat mixerPlayer)
    {
        GenerateHunter(mixerPlayer);
    }

    public void MixerFireSentient(MixerPlayerStat mixerPlayer)
    {
        GenerateSentient(mixerPlayer);
    }

    public void MixerFireSauceroid(MixerPlayerStat mixerPlayer)
    {
        GenerateSauceroid(mixerPlayer);
    }

    /// <summary>
    /// The power droid launches differ only in the droid type they pass to GeneratePowerDroid.
    /// </summary>
    public void MixerLaunchArcStreamer(MixerPlayerStat mixerPlayer)
    {
        this.GeneratePowerDroid(HSGlobals.GameGlobals.PowerdroidTypes.ArcStreamer, mixerPlayer);
    }

    public void MixerLaunchAstroMace(MixerPlayerStat mixerPlayer)
    {
        this.GeneratePowerDroid(HSGlobals.GameGlobals.PowerdroidTypes.AstroMace, mixerPlayer);
    }

    public void MixerLaunchBuddy(MixerPlayerStat mixerPlayer)
    {
        this.GeneratePowerDroid(HSGlobals.GameGlobals.PowerdroidTypes.Buddy, mixerPlayer);
    }

    public void MixerLaunchDualBeam(MixerPlayerStat mixerPlayer)
    {
        this.GeneratePowerDroid(HSGlobals.GameGlobals.PowerdroidTypes.DualBeam, mixerPlayer);
    }

    public void MixerLaunchDualLazer(MixerPlayerStat mixerPlayer)
    {
        this.GeneratePowerDroid(HSGlobals.GameGlobals.PowerdroidTypes.DualLazer, mixerPlayer);
    }

    public void MixerLaunchPlasmaRifle(MixerPlayerStat mixerPlayer)
    {
        this.GeneratePowerDroid(HSGlobals.GameGlobals.PowerdroidTypes.PlasmaRifle, mixerPlayer);
    }

    #endregion

    private void Update()
    {
        // With a zero horde pool size or the Disabled state nothing spawns and _nextSurgeTime is
        // not advanced.
        if (_hordePooler._poolSize == 0 || _state == SurgeState.Disabled)
        {
            return;
        }

        // Spawning pauses during the destruct sequence, but _nextSurgeTime is left as is, so a
        // spawn fires on the first frame after the state changes.
        bool gameInProgress = _gameplayManager.CurrentState != GameplayManager.GameplayState.DestructSequence;

        if (HasNextSurgeTimeElapsed && gameInProgress)
        {
            if (_gameplayManager.IsSurgeMode)
            {
                // With the mixer on, automatic spawns are skipped and only the timer is
                // rescheduled, leaving spawns to the Mixer methods.
                if (!_gameplayManager.IsMixerOn)
                {
                    // Integer Range excludes 12, giving 0 to 11: 2 in 12 meteorite, 1 in 12
                    // rocket, 1 in 12 power-up and 8 in 12 horde enemy.
                    int chooser = UnityEngine.Random.Range(0, 12);
                    switch (chooser)
                    {
                        case 0:
                        case 1:
                            GenerateMeteorite();
                            break;
                        case 2:
                            GenerateSpinnerRocket();
                            break;
                        case 3:
                            GeneratePowerUp();
                            break;
                        default:
                            GenerateHordeEnemy();
                            break;
                    }

                    // A second, independent roll over 0 to 29 adds a Hunter or a Sentient, each
                    // with a 1 in 30 chance, on top of the first spawn.
                    chooser = UnityEngine.Random.Range(0, 30);
                    switch (chooser)
                    {
                        case 0:
                            GenerateHunter();
                            break;
                        case 1:
                            GenerateSentient();
                            break;
                    }
                }

                _nextSurgeTime = Time.time + GetNextSurgeModeTimer();
            }
            else
            {
                // Outside surge mode the Single state spawns nothing here; it only sets the next
                // interval.
                if (_state == SurgeState.Surge)
                    GenerateHordeEnemy();
                else if (_state == SurgeState.AlienoidSurge)
                    GenerateAlienoidEnemy();
                _nextSurgeTime = Time.time + GetNextSurgeTime();
            }
        }
    }

    /// <summary>
    /// Runs as a coroutine; IsWaveClearTime stays true from here until WaveClearCompleted, whether
    /// the player triggers that or the timeout below does.
    /// </summary>
    public IEnumerator WaveClear()
    {
        _waveClearTime = true;
        // WaitForSeconds uses scaled time, so at 0.65 the default 8 second wait lasts about 12.3
        // real seconds.
        Time.timeScale = .65f;
        for (var _cnt = 0; _cnt < 3; _cnt++)
        {
            GenerateSmartBomb();
        }

        yield return new WaitForSeconds(WaveClearSlowTimeDuration);
        
        // If WaveClearCompleted already ended the wave, the timeout leaves time scale and state
        // alone.
        if(IsWaveClearTime)
        {
            WaveClearCompleted(false);
        }
    }

    public void WaveClearCompleted(bool didPlayerSmartBomb)
    {
        // WaveClear calls this on timeout with false, which only restores normal speed; true also
        // plays the cleared sound, shows the banner after one second and rebases the surge-mode
        // pacing.
        Time.timeScale = 1;
        _waveClearTime = false;
        if (didPlayerSmartBomb)
        {
            _soundPlayer.Play("LevelCleared");

            // Makes the pacing see a timer of 25 right after the clear; e.g. CurrentTimer 100
            // stores 75, so GetNextSurgeModeTimer sees 25 and its upper bound becomes about 1.31.
            _waveCompletionAdjustTime = PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).CurrentTimer - 25f;
            DOVirtual.DelayedCall(1f, () =>
            {
                _gameplayManager.AnimateMessageBanner(LocalizationManager.Instance.Value("wavecomplete"), 1f, ColourHelper.YellowColour);
            });
        }
    }

    float GetNextSurgeTime()
    {
        // Skill levels without a case keep this 10 second default.
        var surgeTimer = 10f;
        switch (_state)
        {
            case SurgeState.Disabled:
                // So large that the Disabled state in effect never spawns.
                surgeTimer = 99999f;
                break;
            case SurgeState.Single:
                switch (PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).SkillLevel)
                {
                    case HSGlobals.GameGlobals.SkillLevel.QALevelPlusInvincible:
                    case HSGlobals.GameGlobals.SkillLevel.Normal:
                    case HSGlobals.GameGlobals.SkillLevel.QALevels:
                        surgeTimer = UnityEngine.Random.Range(6f, 8f);
                        break;
                    case HSGlobals.GameGlobals.SkillLevel.Hard:
                        surgeTimer = UnityEngine.Random.Range(4f, 6f);
                        break;
                    case HSGlobals.GameGlobals.SkillLevel.Retrogamer:
                        surgeTimer = UnityEngine.Random.Range(2f, 4f);
                        break;
                }

                break;
            case SurgeState.Surge:
                // Surge spawns every 0.2 to 0.5 seconds; AlienoidSurge every 0.5 to 0.75.
                surgeTimer = UnityEngine.Random.Range(0.2f, 0.5f);
                break;
            case SurgeState.AlienoidSurge:
                surgeTimer = UnityEngine.Random.Range(0.5f, 0.75f);
                break;
        }

        return surgeTimer;
    }

    float GetNextSurgeModeTimer()
    {
        float timer = .5f;
        // The upper bound falls from 2 by currTimer/36 and stops at 0.2; e.g. currTimer 36 gives
        // 1, so the delay is 0.1 to 1, and from 64.8 upward it is 0.1 to 0.2.
        float currTimer = PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).CurrentTimer - this._waveCompletionAdjustTime;
        float min = 2f;
        float mod = currTimer / 6 / 6;
        min -= mod;
        if (min < .2f)
            min = .2f;
        timer = UnityEngine.Random.Range(.1f, min);
        return timer;
    }

    private void GeneratePowerDroid(HSGlobals.GameGlobals.PowerdroidTypes powerDroidType, MixerPlayerStat mixerPlayer = null)
    {
        // Unity's bool conversion also treats a destroyed SentinelMotion as absent.
        if (!SentinelMotion.instance)
            return;

        var newDroid = Instantiate(PowerdroidPrefab);
        newDroid.PowerdroidType = powerDroidType;
        ((IMixerTaggable)newDroid).PlayerStat = mixerPlayer;
        float rndX;

        // Places the droid up to half a camera width from the sentinel on the side it is moving
        // toward, clamped to the world's x bounds.
        if (SentinelMotion.instance.CurrentDirection == SentinelMotion.Direction.Left)
        {
            rndX = SentinelMotion.instance.transform.position.x - UnityEngine.Random.Range(0, _cameraBounds.extents.x);
            if (rndX < GameWorld.instance.minBounds.x)
                rndX = GameWorld.instance.minBounds.x;
        }
        else
        {
            rndX = SentinelMotion.instance.transform.position.x + UnityEngine.Random.Range(0, _cameraBounds.extents.x);
            if (rndX > GameWorld.instance.maxBounds.x)
                rndX = GameWorld.instance.maxBounds.x;
        }

        // Float Range, so y can fall anywhere over the full world height.
        var rndY = UnityEngine.Random.Range(GameWorld.instance.minBounds.y, GameWorld.instance.maxBounds.y);
        newDroid.transform.position = new Vector3(rndX, rndY, 0);
    }

    private void GenerateInitialPowerdroids()
    {
        if (_gameplayManager.IsMixerOn)
        {
            return;
        }

        if (this.PowerdroidPrefab == null)
            return;

        // Builds two columns of three rows, one InitialPowerdroidOffset in from each world x edge.
        const int totalPerSide = 2;
        for (var gridPointerNum = 0; gridPointerNum < totalPerSide; gridPointerNum++)
        {
            const int rows = 3;
            // Rows are a third of the full world height apart; e.g. VerticalBounds 300 gives 200
            // and rows at 195, -5 and -205.
            var verticalSeperator = GameWorld.instance.VerticalBounds * 2 / rows;
            float xPos = gridPointerNum == 0 ? GameWorld.instance.minBounds.x + InitialPowerdroidOffset : GameWorld.instance.maxBounds.x - InitialPowerdroidOffset;
            var yPos = verticalSeperator - 5;
            for (var i = 0; i < rows; i++)
            {
                var type = Powerdroid.GetAvailableType();
                // A None type leaves that slot empty but still moves down to the next row.
                if (type != HSGlobals.GameGlobals.PowerdroidTypes.None)
                {
                    var newDroid = Instantiate(PowerdroidPrefab);
                    newDroid.PowerdroidType = type;
                    newDroid.Stationary = true;
                    newDroid.transform.position = new Vector3(xPos, yPos, 0);
                }

                yPos -= verticalSeperator;
            }
        }
    }

    private void GenerateHordeEnemy(MixerPlayerStat mixerPlayer = null)
    {
        // The pool returns null when no object is free, and then nothing spawns.
        var oH = _hordePooler.GetObjectFromPool();
        if (oH != null)
        {
            var oHorde = oH.GetComponent<Horde>();
            if (oHorde != null)
            {
                ((IMixerTaggable)oHorde).PlayerStat = mixerPlayer;
                oHorde._HitScore = 1;
                oHorde._ExplosionType = EnemyExplosion.EnemyExplosionTypes.PurpleBlast;
                // With the mixer on, hordes launch relative to the sentinel rather than the
                // carrier.
                oHorde._launchType = _gameplayManager.IsMixerOn ? Horde.LaunchType.SentinelRelative : Horde.LaunchType.CarrierRelative;
                oHorde.Run();
            }
        }
    }

    private void GenerateAlienoidEnemy()
    {
        var oA = _alienoidPooler.GetObjectFromPool();
        if (oA != null)
        {
            // Alienoid surge spawns get no mixer stat, since only Update creates them.
            var oAlien = oA.GetComponent<AlienoidSurge>();
            if (oAlien != null)
            {
                oAlien._HitScore = 1;
                oAlien._ExplosionType = EnemyExplosion.EnemyExplosionTypes.StarRed;
                oAlien.Run();
            }
        }
    }

    private void GenerateSpinnerRocket(MixerPlayerStat mixerPlayer = null)
    {
        var newRocket = Instantiate(SurgeRocket);
        if (newRocket != null)
        {
            ((IMixerTaggable)newRocket).PlayerStat = mixerPlayer;
            newRocket._launchType = _gameplayManager.IsMixerOn ? SpinnerRocket.LaunchType.SentinelRelative : SpinnerRocket.LaunchType.CarrierRelative;
            newRocket.Run();
        }
    }

    private void GenerateMeteorite(MixerPlayerStat mixerPlayer = null)
    {
        var newMeteorite = Instantiate(this.SurgeMeteorite);
        if (newMeteorite != null)
        {
            ((IMixerTaggable)newMeteorite).PlayerStat = mixerPlayer;
            newMeteorite.Run();
        }
    }

    /// <summary>
    /// Logs and skips when no PowerUpManager exists.
    /// </summary>
    private void GeneratePowerUp()
    {
        if (PowerUpManager.instance == null)
        {
            Debug.Log("PowerUpManager.instance not defined");
            return;
        }

        PowerUpManager.instance.DropSurgePowerUp();
    }

    private void GenerateSmartBomb()
    {
        if (PowerUpManager.instance == null)
        {
            Debug.Log("PowerUpManager.instance not defined");
            return;
        }

        PowerUpManager.instance.DropSurgeSmartBomb();
    }

    /// <summary>
    /// The four MixerDrop methods differ only in which PowerUpManager prefab they drop, each
    /// passing the player's stat along.
    /// </summary>
    public void MixerDropPowerUpScore(MixerPlayerStat mixerPlayer = null)
    {
        PowerUpManager.instance.DropPowerUpByPrefab(PowerUpManager.instance.PowerUpScore, mixerPlayer);
    }

    public void MixerDropPowerUpEnergy(MixerPlayerStat mixerPlayer = null)
    {
        PowerUpManager.instance.DropPowerUpByPrefab(PowerUpManager.instance.PowerUpEnergy, mixerPlayer);
    }

    public void MixerDropPowerUpInvincible(MixerPlayerStat mixerPlayer = null)
    {
        PowerUpManager.instance.DropPowerUpByPrefab(PowerUpManager.instance.PowerUpInvincible, mixerPlayer);
    }

    public void MixerDropPowerUpSmartBomb(MixerPlayerStat mixerPlayer = null)
    {
        PowerUpManager.instance.DropPowerUpByPrefab(PowerUpManager.instance.PowerUpSmartBomb, mixerPlayer);
    }

    private void GenerateHunter(MixerPlayerStat mixerPlayer = null)
    {
        if (HunterPrefab == null)
            return;

        if (!SentinelMotion.instance)
            return;

        // Without the mixer only one Hunter may exist at a time; with the mixer on that limit is
        // lifted.
        if (!_gameplayManager.IsMixerOn && GameObject.FindObjectOfType<Hunter>())
            return;

        var newEnemy = Instantiate(HunterPrefab);
        ((IMixerTaggable)newEnemy).PlayerStat = mixerPlayer;
        // The x offset can reach a full camera width toward the sentinel's direction and is not
        // clamped to the world bounds.
        var xPos = 0f;
        if (SentinelMotion.instance.CurrentDirection == SentinelMotion.Direction.Left)
            xPos = SentinelMotion.instance.transform.position.x - UnityEngine.Random.Range(0, _cameraBounds.extents.x * 2f);
        else
            xPos = SentinelMotion.instance.transform.position.x + UnityEngine.Random.Range(0, _cameraBounds.extents.x * 2f);

        // y is chosen between -VerticalBounds and VerticalBounds.
        var yPos = UnityEngine.Random.Range(-GameWorld.instance.VerticalBounds, GameWorld.instance.VerticalBounds);
        newEnemy.transform.position = new Vector3(xPos, yPos, 0);
        // Plays the entry effect at twice normal scale with no added delay.
        StartCoroutine(AnimateSpecialEnemyEntry(newEnemy.GetComponentInChildren<SpriteRenderer>(), 2f, 0f));
    }

    private void GenerateSentient(MixerPlayerStat mixerPlayer = null)
    {
        if (SentientPrefab == null)
            return;

        if (!SentinelMotion.instance)
            return;

        if (!_gameplayManager.IsMixerOn && GameObject.FindObjectOfType<Sentient>())
            return;

        var newEnemy = Instantiate(SentientPrefab);
        // The Sentient's mixer stat is set on its Armour component instead of on the enemy itself.
        var armour = newEnemy.GetComponent<Armour>();
        if (armour != null)
            ((IMixerTaggable)armour).PlayerStat = mixerPlayer;

        var xPos = 0f;
        if (SentinelMotion.instance.CurrentDirection == SentinelMotion.Direction.Left)
            xPos = SentinelMotion.instance.transform.position.x - UnityEngine.Random.Range(0, _cameraBounds.extents.x * 2f);
        else
            xPos = SentinelMotion.instance.transform.position.x + UnityEngine.Random.Range(0, _cameraBounds.extents.x * 2f);

        var yPos = UnityEngine.Random.Range(-GameWorld.instance.VerticalBounds, GameWorld.instance.VerticalBounds);
        newEnemy.transform.position = new Vector3(xPos, yPos, 0);
        StartCoroutine(AnimateSpecialEnemyEntry(newEnemy.GetComponentInChildren<SpriteRenderer>(), 2f, 0f));
    }
    private void GenerateSauceroid(MixerPlayerStat mixerPlayer = null)
    {
        if (SauceroidPrefab == null)
            return;

        if (!SentinelMotion.instance)
            return;

        // Unlike Hunter and Sentient, any number of Sauceroids may exist at once.
        var newEnemy = Instantiate(SauceroidPrefab);
        var armour = newEnemy.GetComponent<Armour>();
        if (armour != null)
            ((IMixerTaggable)armour).PlayerStat = mixerPlayer;
        var xPos = 0f;
        if (SentinelMotion.instance.CurrentDirection == SentinelMotion.Direction.Left)
            xPos = SentinelMotion.instance.transform.position.x - UnityEngine.Random.Range(0, _cameraBounds.extents.x * 2f);
        else
            xPos = SentinelMotion.instance.transform.position.x + UnityEngine.Random.Range(0, _cameraBounds.extents.x * 2f);

        var yPos = UnityEngine.Random.Range(-GameWorld.instance.VerticalBounds, GameWorld.instance.VerticalBounds);
        newEnemy.transform.position = new Vector3(xPos, yPos, 0);
        StartCoroutine(AnimateSpecialEnemyEntry(newEnemy.GetComponentInChildren<SpriteRenderer>(), 2f, 0f));
    }

    private IEnumerator AnimateSpecialEnemyEntry(SpriteRenderer enemyRenderer, float scale, float delay)
    {
        // wait before animating
        yield return new WaitForSeconds(delay);

        GameObject parentScaleObject = null;

        GroundExplosion explosionObject = GroundExplosion.CreateExplosion(enemyRenderer, GroundExplosion.ParticleAnimationType.Circle, false, 1);

        // The explosion is parented under a new object so that the parent's scale enlarges it;
        // resetting its local position keeps it centred on the parent.
        parentScaleObject = new GameObject();
        parentScaleObject.name = "ExplosionParentScaler";
        parentScaleObject.transform.position = explosionObject.transform.position;
        parentScaleObject.transform.localScale = new Vector2(scale, scale);

        explosionObject.transform.parent = parentScaleObject.transform;
        explosionObject.transform.localPosition = new Vector2(0, 0);

        parentScaleObject.SetActive(true);

        _soundPlayer.Play("SurgeDread");
        // Destroying the parent after one second also removes the explosion beneath it.
        yield return new WaitForSeconds(1f);

        // Unity's overloaded comparison also treats an object already destroyed elsewhere as null.
        if (parentScaleObject != null)
        {
            Destroy(parentScaleObject);
        }
    }
}
