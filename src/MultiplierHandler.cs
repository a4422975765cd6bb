/*
 * Draws and updates the score multiplier widget on the HUD camera outside surge mode. Awake
 * publishes the static instance and caches the camera bounds and the sound player. Start creates
 * the widget from the prefab. On each unpaused frame, Update draws the gauge and lowers the
 * player's multiplier level when its time has elapsed. When the level differs from the last one
 * seen, Update redraws the widget and starts or stops the maximum-level effects.
 */
using HSGlobals;
using UnityEngine;

public class MultiplierHandler : MonoBehaviour
{
    public GameObject MultiplierPrefab;
    public float SafeAreaPaddingX = 15f;
    public float SafeAreaPaddingY = 15f;
    private GameplayManager _gameplayManager;
    private Bounds _ScreenBounds;
    private Camera _HUDCamera;
    private ScoreMultiplier _multiplier;
    private SoundFxPlayer _soundPlayer;

    private int _lastMultiplierValue;

    public static MultiplierHandler instance { get; set; }

    public void RefreshMultiplierDisplay()
    {
        if (_multiplier == null)
        {
            return;
        }

        _multiplier.DrawMultiplier();
    }

    private void Awake()
    {
        instance = this;

        _HUDCamera = gameObject.GetComponent<Camera>(); // This MUST be on the HUD Camera
        // The bounds are read once here, so later changes to the camera size do not move the
        // widget.
        _ScreenBounds = _HUDCamera.OrthographicBounds();
        _soundPlayer = AudioUtils.GetSoundFxPlayer();

        // Get a reference to the Game controller.
        GameObject gamePlayControllerObject = GameObject.FindGameObjectWithTag (HSGlobals.GameGlobals.GameObjectTags.Game);
        if (gamePlayControllerObject != null)
        {
            _gameplayManager = gamePlayControllerObject.GetComponent <GameplayManager>();
        }
    }

    private void Start()
    {
        if (_gameplayManager.IsSurgeMode)
        {
            return;
        }

        DisplayMultiplier();
        RefreshMultiplierDisplay();
    }

    private void Update()
    {
        // A zero time scale skips everything, so the multiplier does not decay during a pause.
        if (Time.timeScale == 0)
        {
            return;
        }

        if (_gameplayManager.IsSurgeMode)
        {
            return;
       }

        _multiplier.DrawGauge();

        Multiplier currentMultiplier = PlayerSettingManager.Instance.Player(GameGlobals.PlayerNumber).CurrentMultiplier;
        if (currentMultiplier.HasMultiplierTimeElapsed)
        {
            currentMultiplier.DecreaseLevel();
        }

        // The stored value starts at 0, so the first frame with a non-zero level redraws. The
        // speech at MaximumLevel plays once, because the stored value then matches on later
        // frames.
        if (_lastMultiplierValue != currentMultiplier.MultiplierLevel)
        {
            if (currentMultiplier.MultiplierLevel == Multiplier.MaximumLevel)
            {
                _soundPlayer.Play("SpeechMaximumMultiplier", 0f);
                _multiplier.MaxMultiplierAnimateStart();
            }
            else
            {
                _multiplier.MaxMultiplierAnimateStop();    
            }
            
            RefreshMultiplierDisplay();
            _lastMultiplierValue = PlayerSettingManager.Instance.Player(GameGlobals.PlayerNumber).CurrentMultiplier.MultiplierLevel;
        }
    }

    private void DisplayMultiplier()
    {
        GameObject multiplier = Instantiate(MultiplierPrefab);
        SpriteRenderer mulitplierSprite = multiplier.GetComponent<SpriteRenderer>();
        // With extents of (200, 120) and a padding of 15, the widget sits at (-160, 105).
        float xPos = -(_ScreenBounds.extents.x * .8f);
        multiplier.layer = (int)GameGlobals.GameLayers.HUD;
        multiplier.transform.parent = transform;
        multiplier.transform.localPosition = new Vector3(xPos, _ScreenBounds.extents.y - SafeAreaPaddingY, 1f); 
        mulitplierSprite.sortingLayerName = GameGlobals.SortingLayers.Foreground;
        _multiplier = multiplier.GetComponent<ScoreMultiplier>();
    }
}
