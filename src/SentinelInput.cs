/*
 * Turns keyboard, gamepad and touch input into per-frame commands on the SentinelActions component
 * on the same object. Start builds a ControlActions set and binds its defaults. Each Update first
 * points that set at the active device, then does nothing more while a system prompt is shown.
 * Otherwise it updates touch-control visibility, logs function keys and checks pause. Movement,
 * boost and fire are written to SentinelActions only on frames where this component did not just
 * pause the game. Boost turns on only after its input has been held for _BoostActivationTime
 * seconds.
 */
using UnityEngine;
using InControl;
using HSGlobals;
using DG.Tweening;

public class SentinelInput : MonoBehaviour
{
	/// <summary>
	/// Named actions plus two derived axes. InControl reports each axis as the positive action
	/// minus the negative one, so LeftRight runs from -1 (left) to 1 (right).
	/// </summary>
	public class ControlActions : PlayerActionSet
	{
		public PlayerAction			Function1;
		public PlayerAction			Function2;
		public PlayerAction			Function3;

		public PlayerAction			Left;
		public PlayerAction			Right;
		public PlayerOneAxisAction	LeftRight;

		public PlayerAction			Up;
		public PlayerAction			Down;
		public PlayerOneAxisAction	UpDown;

		public PlayerAction			Fire;
		public PlayerAction			Boost;

		public PlayerAction			Pause;


		public ControlActions()
		{
			Function1	= CreatePlayerAction( "Function1" );
			Function2	= CreatePlayerAction( "Function2" );
			Function3	= CreatePlayerAction( "Function3" );

			Left		= CreatePlayerAction( "Move Left" );
			Right		= CreatePlayerAction( "Move Right" );
			LeftRight	= CreateOneAxisPlayerAction( Left, Right );

			Up			= CreatePlayerAction( "Move Up" );
			Down		= CreatePlayerAction( "Move Down" );
			// Down is passed as the negative side, so pushing up gives a positive UpDown.
			UpDown		= CreateOneAxisPlayerAction( Down, Up );

			Fire		= CreatePlayerAction( "Fire" );
			Boost		= CreatePlayerAction( "Boost" );

			Pause		= CreatePlayerAction( "Pause" );
		}
	}


	GameplayManager				_gameplayManager;

	ControlActions				_controlActions;
	SentinelActions				_sentinelActions;
	/// <summary>
	/// Time at which a held boost input becomes an active boost, or 0 when no boost input is held.
	/// </summary>
	float						_boostTime;
	public float				_BoostActivationTime = 0.35f;


	void Awake()
	{
		// _gameplayManager stays null when no object carries the game tag; DetectPause checks for
		// that before using it.
		GameObject	game = GameObject.FindGameObjectWithTag( GameGlobals.GameObjectTags.Game );
		if ( game != null )
		{
			_gameplayManager = game.GetComponent<GameplayManager>();
		}

		_sentinelActions = GetComponent<SentinelActions>();
	}


	// Use this for initialization
	void Start()
	{
		// Touch controls start on only when the game is set to run from touch and the device
		// supports touch. UpdateTouchControlVisibility adjusts this every frame after that.
		InControl.TouchManager.ControlsEnabled = GameGlobals.RunFromTouch && Input.touchSupported;

		// The action set is built here rather than in Awake, so Update depends on Start having run
		// first.
		_controlActions = new ControlActions();

		_boostTime = 0.0f;

		_controlActions.Function1.AddDefaultBinding( Key.Key1 );
		_controlActions.Function2.AddDefaultBinding( Key.Key2 );
		_controlActions.Function3.AddDefaultBinding( Key.Key3 );

		_controlActions.Left.AddDefaultBinding( Key.LeftArrow );
		_controlActions.Left.AddDefaultBinding( Key.A );
		_controlActions.Left.AddDefaultBinding( InputControlType.LeftStickLeft );
		_controlActions.Left.AddDefaultBinding( InputControlType.DPadLeft );

		_controlActions.Right.AddDefaultBinding( Key.RightArrow );
		_controlActions.Right.AddDefaultBinding( Key.D );
		_controlActions.Right.AddDefaultBinding( InputControlType.LeftStickRight );
		_controlActions.Right.AddDefaultBinding( InputControlType.DPadRight );

		_controlActions.Up.AddDefaultBinding( Key.UpArrow );
		_controlActions.Up.AddDefaultBinding( Key.W );
		_controlActions.Up.AddDefaultBinding( InputControlType.LeftStickUp );
		_controlActions.Up.AddDefaultBinding( InputControlType.DPadUp );

		_controlActions.Down.AddDefaultBinding( Key.DownArrow );
		_controlActions.Down.AddDefaultBinding( Key.S );
		_controlActions.Down.AddDefaultBinding( InputControlType.LeftStickDown );
		_controlActions.Down.AddDefaultBinding( InputControlType.DPadDown );

		_controlActions.Fire.AddDefaultBinding( Key.Z );
		_controlActions.Fire.AddDefaultBinding( Key.M );
		_controlActions.Fire.AddDefaultBinding( Key.Space );
		_controlActions.Fire.AddDefaultBinding( GameGlobals.RemappedAction1 );
		_controlActions.Fire.AddDefaultBinding( GameGlobals.RemappedAction2 );
		// Action3 and Action4 are bound to both Fire and Boost. Holding one of them fires and,
		// after the activation delay, also boosts.
		_controlActions.Fire.AddDefaultBinding( InputControlType.Action3 );
		_controlActions.Fire.AddDefaultBinding( InputControlType.Action4 );
		_controlActions.Fire.AddDefaultBinding( InputControlType.RightStickX );
		_controlActions.Fire.AddDefaultBinding( InputControlType.RightStickY );
		_controlActions.Fire.AddDefaultBinding( InputControlType.RightBumper );

		_controlActions.Boost.AddDefaultBinding( InputControlType.Action3 );
		_controlActions.Boost.AddDefaultBinding( InputControlType.Action4 );
		_controlActions.Boost.AddDefaultBinding( InputControlType.RightTrigger );

		_controlActions.Pause.AddDefaultBinding( Key.P );
		_controlActions.Pause.AddDefaultBinding( Key.H );
		_controlActions.Pause.AddDefaultBinding( InputControlType.Command );
		_controlActions.Pause.AddDefaultBinding( InputControlType.Menu );
	}


	void OnDestroy()
	{
		// Guards against Start never having run, and against a second destroy.
		if ( _controlActions != null )
		{
			_controlActions.Destroy();
			_controlActions = null;
		}
	}


	private void UpdateTouchControlVisibility()
	{
		// Later checks override earlier ones. Touch input re-enables the controls after device
		// input hid them, and a device without touch support always ends up disabled.
		bool	enable = TouchManager.ControlsEnabled;

		float	moveDirection = Mathf.Abs(_controlActions.LeftRight + _controlActions.UpDown);
		if ( InputManager.ActiveDevice != null )
		{
			if ( InputManager.ActiveDevice.AnyButton.IsPressed == true || moveDirection > 0 )
			{
				enable = false;
			}	
		}

		if ( TouchManager.TouchCount != 0 )
		{
			enable = true;
		}

		if ( Input.touchSupported == false )
		{
			enable = false;
		}

		TouchManager.ControlsEnabled = enable;
	}


	// Update is called once per frame
	void Update()
	{
		// Set before the prompt check, so the action set keeps following the active device even
		// while a prompt is shown.
		_controlActions.Device = PlatformUserManager.GetActiveInputDevice();

		if ( GameGlobals.IsSystemPromptDisplayed )
		{
			return;
		}

		UpdateTouchControlVisibility();

		HandleFunctionKeyPress();
		
		// On the frame the game gets paused, move, boost and fire are skipped, so SentinelActions
		// keeps its previous values. DetectPause returns false when the game was already paused,
		// so these still run in that case.
		if ( !DetectPause() )
		{
			ProcessMove();
			DetectBoost();
			DetectFire();
		}
	}


	bool DetectPause()
	{
		bool	pause = false;

		if ( _controlActions.Pause.IsPressed )
		{
			pause = true;
		}

		// Only pauses a running game; a press while already paused does nothing here.
		if ( _gameplayManager != null && !_gameplayManager.IsPaused && pause )
		{
			_gameplayManager.GamePause( true );
			return true;
		}

		return false;
	}


	void ProcessMove()
	{
		_sentinelActions.moveHorizontal = _controlActions.LeftRight;
		_sentinelActions.moveVertical = _controlActions.UpDown;
	}


	// returns true if attacking
	bool DetectFire()
	{
		// WasPressed is true only on the first frame of a press, which gives a single shot. Later
		// held frames switch to autoFire, and the release frame clears both flags. Frames with no
		// fire input leave the flags as they were.
		if ( _controlActions.Fire.WasPressed )
		{
			_sentinelActions.fire = true;
			_sentinelActions.autoFire = false;
		}
		else
		{
			if ( _controlActions.Fire.IsPressed )
			{
				_sentinelActions.fire = false;
				_sentinelActions.autoFire = true;
			}
			else
			{
				if ( _controlActions.Fire.WasReleased )
				{
					_sentinelActions.fire = false;
					_sentinelActions.autoFire = false;
				}
			}
		}

		return _sentinelActions.isFiring;
	}


	bool DetectBoost()
	{
		InputDevice		inputDevice = InputManager.ActiveDevice;
		bool			boost = false;

		if ( _controlActions.Boost.IsPressed )
		{
			boost = true;
		}
		else
		{
			// Without the boost button, holding horizontal movement also boosts, but only from
			// keys. Any left or right input from the stick or d-pad on the active device cancels
			// it.
			if ( _controlActions.LeftRight.IsPressed )
			{
				boost = true;

				if ( inputDevice.GetControl( InputControlType.LeftStickLeft ).IsPressed ||
					 inputDevice.GetControl( InputControlType.LeftStickRight ).IsPressed ||
					 inputDevice.GetControl( InputControlType.DPadLeft ).IsPressed ||
					 inputDevice.GetControl( InputControlType.DPadRight ).IsPressed )
				{
					boost = false;
				}
			}
		}

		if ( boost )
		{
			// Example: holding boost from t = 10.0 sets _boostTime to 10.35. Boost turns on at the
			// first frame after 10.35 and stays on until the input stops, which resets the timer
			// to 0.
			if ( _boostTime == 0.0f )
			{
				_boostTime = Time.time + _BoostActivationTime;
				_sentinelActions.boost = false;
			}
			else
			{
				if( Time.time > _boostTime )
				{
					// This runs on every frame past the threshold; SpeedBoosts grows only on the
					// first such frame, so once per boost.
					if ( !_sentinelActions.boost )
					{
						PlayerSettingManager.Instance.Player( GameGlobals.PlayerNumber ).CurrentLevelAggregates.SpeedBoosts++;
					}
					_sentinelActions.boost = true;
				}
			}
		}
		else
		{
			_sentinelActions.boost = false;
			_boostTime = 0.0f;
		}

		return boost;
	}


	private void HandleFunctionKeyPress()
	{
		// An else-if chain, so at most one function key is logged per frame, checked in the order
		// 1, 2, 3.
		if ( _controlActions.Function1.WasPressed )
		{
			Debug.Log( "F1 Pressed" );
		}
		else if ( _controlActions.Function2.WasPressed )
		{
			Debug.Log( "F2 Pressed" );
		}
		else if (_controlActions.Function3.WasPressed )
		{
			Debug.Log( "F3 Pressed" );
		}
	}
}
