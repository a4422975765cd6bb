using UnityEngine;
using HSGlobals;
using DG.Tweening;

/// <summary>
/// Provides time handling functionality for the time display element in the UI.
/// </summary>
[RequireComponent(typeof(Camera))]
public class TimeHandler : MonoBehaviour
{
	/// <summary>
	/// An adapter for allowing game events to pull time from a time handler instance.
	/// </summary>
	public class GameEventTimeAdapter : GameEvent.ITimeProvider
	{
		/// <summary>
		/// Game events read the elapsed time from the player's stored timer, which Update keeps
		/// current, so this needs no reference to a handler instance.
		/// </summary>
		public float Time()
		{
			return PlayerSettingManager.Instance.Player(GameGlobals.PlayerNumber).CurrentTimer;
		}
		
		/// <summary>
		/// Intentionally empty: the timer is restarted by TimeHandler.Start, not through this
		/// adapter.
		/// </summary>
		public void Reset()
		{	
		}
	}

	public Color SurgeMinuteCountColour = ColourHelper.GreenColour;
	public Color TimerColour = ColourHelper.CyanColour;

	/// <summary>
	/// The start time of the timer.
	/// </summary>
	private float _startTime;
	
	/// <summary>
	/// The last display of minutes.
	/// </summary>
	private int _lastMins;
	
	/// <summary>
	/// The last display of seconds.
	/// </summary>
	private int _lastSecs;
	
	/// <summary>
	/// The game state.
	/// </summary>
	private GameplayManager _gameplayManager;

	/// <summary>
	/// The surge logic.
	/// </summary>
	private SurgeManager _surgeManager;
	
	/// <summary>
	/// The orthographic bounds of the camera used for drawing the HUD
	/// relative to screen space.
	/// </summary>
	private Bounds _ScreenBounds;
	
	/// <summary>
	/// The HUD camera.
	/// </summary>
	private Camera _HUDCamera;

	/// <summary>
	/// The sprite representing a seperator between minutes and seconds.
	/// </summary>
	private GameObject _seperatorSprite;

	/// <summary>
	/// The sprite representing minutes.
	/// </summary>
	private GameObject _MinsSprite;
	
	/// <summary>
	/// The sprite representing seconds.
	/// </summary>
	private GameObject _SecsSprite;

	/// <summary>
	/// The sprite representing the surge mode minutes count.
	/// </summary>
	private GameObject _SurgeMinsSprite;

	/// <summary>
	/// The sound fx player.
	/// </summary>
	private SoundFxPlayer _soundPlayer;

	/// <summary>
	/// The safe area padding X value.
	/// </summary>
	public float SafeAreaPaddingX = 15f;
	
	/// <summary>
	/// The safe area padding Y value.
	/// </summary>
	public float SafeAreaPaddingY = 15f;

	/// <summary>
	/// The image representing the seperator.
	/// </summary>
	public Texture2D _seperatorImage;

	/// <summary>
	/// Awake is called when the script instance is being loaded.
	/// </summary>
	void Awake()
	{
		// Get the game state.
		GameObject instance = GameObject.FindGameObjectWithTag(GameGlobals.GameObjectTags.Game);
		// Without a tagged game object both managers stay null and Start and Update will throw
		// when they read IsMixerOn.
		if (instance != null)
		{
			_gameplayManager = instance.GetComponent<GameplayManager>();
			_surgeManager = instance.GetComponent<SurgeManager>();
		}
		
		_HUDCamera = GetComponent<Camera>();
		// Cached once in Awake, so a later change to the HUD camera's size does not move the
		// timer.
		_ScreenBounds = _HUDCamera.OrthographicBounds();
		
		// Get a sound fx player.
		_soundPlayer = AudioUtils.GetSoundFxPlayer();
	}
	
	/// <summary>
	/// Use this for initialization
	/// </summary>
	void Start ()
	{
		// In mixer mode no sprites are created and the timer is never reset, so the stored timer
		// keeps its previous value.
		if (_gameplayManager.IsMixerOn)
			return;

		// Create a sprite for the seperator.
		_seperatorSprite = SpriteHelper.CreateGameObjectFromTexture("time-seperator", 
		                                                            _seperatorImage, 
		                                                            true);

		// Draw the sprites.
		DrawSeperator ();
		
		// Display the current time.
		RefreshDisplayTime(true);
		
		// Start the timer.
		PlayerSettingManager.Instance.Player(GameGlobals.PlayerNumber).CurrentTimer = 0f;
		// Elapsed time is measured from here; Update stores Time.time minus this, so scaled time
		// and pauses through timeScale carry through.
		_startTime = Time.time;
		
		// Reset the minute and second counters.
		_lastMins = 0;
		// Starting at zero means the surge celebration fires first when the display reaches one
		// minute, not at zero.
		_lastSecs = 0;
	}

	/// <summary>
	/// Update is called once per frame.
	/// </summary>
	void Update ()
	{
		if (_gameplayManager.IsMixerOn)
			return;
		
		// In these end states the timer freezes at its last value, so the final time stays on
		// screen and in the player's settings.
		if (_gameplayManager.CurrentState == GameplayManager.GameplayState.BossDestroyed ||
		    _gameplayManager.CurrentState == GameplayManager.GameplayState.WarpOut ||
			_gameplayManager.CurrentState == GameplayManager.GameplayState.DestructSequence ||
			_gameplayManager.CurrentState == GameplayManager.GameplayState.GameOver)
		{
			return;
		}
		
		// Update the timer value.
		PlayerSettingManager.Instance.Player(GameGlobals.PlayerNumber).CurrentTimer = Time.time - _startTime;
		
		// Display the current time.
		RefreshDisplayTime();
	}
	
	/// <summary>
	/// Refreshes the time display.
	/// </summary>
	private void RefreshDisplayTime(bool alwaysDraw = false)
	{
		// Get the time.
		int mins = 0;
		int secs = 0;
		// Minutes are capped at 99, so the display never needs more than two digits.
		CurrentLevelTime(out mins, out secs);

		// Update the display.
		if (alwaysDraw ||
		    _lastMins != mins ||
		    _lastSecs != secs)
		{
			// Redrawing destroys and rebuilds the digit sprites, so it only happens when a shown
			// value changes, about once per second.
			DrawTime(mins, secs);
		}
		
		// Celebrate elapsed minutes.
		if (_gameplayManager.IsSurgeMode &&
		    mins > 0 &&
		    _lastMins != mins)
		{
			// This runs once per new minute because the minute is compared with the value from the
			// previous frame before that value is overwritten.
			_soundPlayer.Play("Celebrate2");
			DrawSurgeModeTime(mins);
		}

		// Remember the previous time.
		_lastMins = mins;
		// These are updated after both checks above; updating them earlier would hide every change
		// and stop all redraws and celebrations.
		_lastSecs = secs;
	}

	/// <summary>
	/// Wraps a sprite object with one that represents the timer display's seperator.
	/// </summary>
	private void DrawSeperator()
	{
		// Check to see if we have a seperator.
		if (_seperatorSprite == null)
		{
			// Without the separator there is no anchor for the digits, so DrawTime also refuses to
			// draw.
			UnityEngine.Debug.Log("Time could not be displayed because a seperator sprite has not been set.");
			return;
		}
		
		// Draw the seperator left or central based on surge state.
		float xPos = _gameplayManager.IsSurgeMode ? 0f : _ScreenBounds.extents.x * 0.5f;
		
		// Get the sprite renderer for the seperator sprite.
		var sr = _seperatorSprite.GetComponent<SpriteRenderer>();
		
		// Increase the scale based on surge state.
		float scale = _gameplayManager.IsSurgeMode ? 1.5f : 1f;
		
		// Change the drawling parameters.
		_seperatorSprite.layer = (int)GameGlobals.GameLayers.HUD;
		_seperatorSprite.transform.parent = transform;
		// The z of 1 keeps the HUD sprites in front of a camera at the origin; the digits use the
		// same y so they sit on the separator's line.
		_seperatorSprite.transform.localPosition = new Vector3(xPos, _ScreenBounds.extents.y - SafeAreaPaddingY, 1f);
		_seperatorSprite.transform.localScale = new Vector3(scale, scale, scale);
		sr.color = TimerColour;
		sr.SetAlpha(0.75f);
		sr.sortingLayerName = GameGlobals.SortingLayers.Foreground;
	}
	
	/// <summary>
	/// Draws the time.
	/// </summary>
	/// <param name="mins">Mins - the number of elapsed minutes.</param>
	/// <param name="secs">Secs - the number of elapsed seconds.</param>
	private void DrawTime(int mins, int secs)
	{
		// Check to see if we have a seperator.
		if (_seperatorSprite == null)
		{
			UnityEngine.Debug.Log("Time could not be displayed because a seperator sprite has not been set.");
			return;
		}

		// Calculate the scale.
		float scale = _gameplayManager.IsSurgeMode ? 1.5f : 1f;

		// Destroy previous text.
		if (_MinsSprite != null)
		{
			Destroy(_MinsSprite);
		}
		
		if (_SecsSprite != null)
		{
			Destroy(_SecsSprite);
		}

		// Build the minutes text.
		Rect bounding;
		GameObject spr = Charset.Instance.GetIntAsSprite(mins,
		                                                 out bounding,
		                                                 2,
		                                                 GameGlobals.SortingLayers.Foreground,
		                                                 GameGlobals.GameLayers.HUD);
		Charset.ColourCharSetSprite (spr, 
		                             TimerColour);
		// Change the drawling parameters.
		spr.layer = (int)GameGlobals.GameLayers.HUD;
		spr.transform.parent = transform;
		// Minutes are centred half their scaled width plus a 3-unit scaled gap to the left of the
		// separator. For example, a 20-wide number at scale 1.5 is centred 18 units left of it.
		spr.transform.localPosition = new Vector3(_seperatorSprite.transform.localPosition.x - (bounding.width * 0.5f * scale) - (3f * scale), 
		                                          _ScreenBounds.extents.y - SafeAreaPaddingY,
		                                          1f);
		spr.transform.localScale = new Vector3(scale, scale, scale);

		// Assign the minute display.
		_MinsSprite = spr;

		// Build the seconds text.
		spr = Charset.Instance.GetIntAsSprite(secs,
		                                      out bounding,
		                                      2,
		                                      GameGlobals.SortingLayers.Foreground,
		                                      GameGlobals.GameLayers.HUD);
		Charset.ColourCharSetSprite(spr,
		                            TimerColour);
		
		// Change the drawing parameters.
		spr.layer = (int)GameGlobals.GameLayers.HUD;
		spr.transform.parent = transform;
		// Seconds mirror the minutes, to the right of the separator with the same gap.
		spr.transform.localPosition = new Vector3(_seperatorSprite.transform.localPosition.x + (bounding.width * 0.5f * scale) + (3f * scale), 
		                                          _ScreenBounds.extents.y - SafeAreaPaddingY, 
		                                          1f);
		spr.transform.localScale = new Vector3(scale, scale, scale);
		
		// Assign the second display.
		_SecsSprite = spr;
	}
	
	/// <summary>
	/// Draws the surge mode time.
	/// </summary>
	/// <param name="mins">The number of elapsed minutes.</param>
	private void DrawSurgeModeTime(int mins)
	{
		// Destroy previous text.
		if (_SurgeMinsSprite != null)
		{
			Destroy(_SurgeMinsSprite);
		}
		
		// Calculate the position of the minutes count
		float xPos = _ScreenBounds.extents.x * 0.75f;
		
		// Build the minutes text.
		Rect bounding;
		GameObject spr = Charset.Instance.GetIntAsSprite(mins,
		                                                 out bounding,
		                                                 1,
		                                                 GameGlobals.SortingLayers.Foreground,
		                                                 GameGlobals.GameLayers.HUD);
		Charset.ColourCharSetSprite (spr, 
		                             SurgeMinuteCountColour);
		
		// Change the drawing parameters.
		spr.layer = (int)GameGlobals.GameLayers.HUD;
		spr.transform.parent = transform;
		// The scale must start at 1, because the tween sequence below scales from whatever value
		// it finds.
		spr.transform.localScale = new Vector3(1f, 1f);
		spr.transform.localPosition = new Vector3(xPos + bounding.width, 
		                                          _ScreenBounds.extents.y - SafeAreaPaddingY, 
		                                          1f);
		
		// Assign the minute display.
		_SurgeMinsSprite = spr;

		// The count pulses twice, to 3.5 and back to 1.75, which takes 0.9 s in total and leaves
		// the count at 1.75 times its size.
		Sequence seq = DOTween.Sequence();
		seq.Append(spr.transform.DOScale(3.5f, 0.2f));
		seq.Append(spr.transform.DOScale(1.75f, 0.2f));
		seq.AppendInterval(0.1f);
		seq.Append(spr.transform.DOScale(3.5f, 0.2f));
		seq.Append(spr.transform.DOScale(1.75f, 0.2f));
		seq.SetEase(Ease.Linear);
	}
	
	/// <summary>
	/// Returns the number of minutes and seconds elapsed in the current level.
	/// </summary>
	/// <param name="minutes">Minutes.</param>
	/// <param name="seconds">Seconds.</param>
	private void CurrentLevelTime(out int minutes, out int seconds)
	{
		// Calculate the minutes and seconds from the current timer.
		float fTime = PlayerSettingManager.Instance.Player(GameGlobals.PlayerNumber).CurrentTimer;
		minutes = (int)(fTime / 60f);
		// The remainder is taken in floating point and then truncated, so 125.7 s gives 2 minutes
		// and 5 seconds.
		seconds = (int)(fTime % 60f);

		// Maintain upper boundary.
		if (minutes > 99)
		{
			// Past 99 minutes the display shows 99:99 as an overflow marker rather than a real
			// time.
			minutes = 99;
			seconds = 99;
		}
	} 
}
