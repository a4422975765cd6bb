/*
 * Runs one enemy formation at a time through a small state machine polled in Update. While idle,
 * it waits for _nextFormationTime and then spawns a random formation at a screen edge. It
 * retargets the formation across the world once per attack pass, sends it off screen on the final
 * pass, and removes it three seconds later. Formation calls RemoveFormation when all of its
 * enemies are gone; that call resets the state to None and schedules the next spawn. A powerdroid
 * may ride as a child of each new formation and is either destroyed with it or detached to drift.
 * In surge mode with the mixer on, automatic spawns are pushed to int.MaxValue and
 * MixerLaunchFormation triggers them instead.
 */
using System;
using DG.Tweening;
using HyperSentinel.Mixer;
using static HSGlobals.GameGlobals;
using UnityEngine;
using Random = UnityEngine.Random;

public class AttackDirector : MonoBehaviour {
	public enum AttackDirection {
		LeftToRight,
		RightToLeft
	}

	private enum AttackState {
		None,
		FormationInProgress,
		FormationFinalPass,
		FormationExiting
	}

	/// <summary>
	/// Assigned in Awake, so it refers to the most recently awakened director.
	/// </summary>
	public static AttackDirector instance { get; set; }

	public AttackDirector() {
	}

	/// <summary>
	/// Speed for the entry move and the attack passes; the final pass switches the formation to
	/// _ExitSpeed.
	/// </summary>
	public EnemySpeeds _FormationSpeed = EnemySpeeds.Hyper;
	public float _NextFormationDelay = 10.0f;
	public float _LeftAttackStartPositionOffset;
	public float _RightAttackStartPositionOffset;
	/// <summary>
	/// Seconds a detached powerdroid stays in the world before its timeout runs out.
	/// </summary>
	public float PowerdroidTimeoutAfterFormationDestroyed = 5f;
	public EnemySpeeds _ExitSpeed = EnemySpeeds.Rocket;

	public Formation[] _Formations;
	public Powerdroid _PowerdroidPrefab;

	public void SetNextPowerdroidType( PowerdroidTypes powerdroidType ) {
		_forceNextPowerdroid = powerdroidType;
		Debug.Log( string.Format( "Next powerdroid set to: {0}", _forceNextPowerdroid ) );
	}

	/// <summary>
	/// Passing true destroys the powerdroid along with the formation, because it is parented under
	/// the formation; passing false lets it drift on its own.
	/// </summary>
	public void RemoveFormation( bool removePowerdroid ) {
		if ( _currentFormation == null ) {
			return;
		}

		// Check if the caller wants to remove the powerdroid;
		// or if we should detach the powerdroid so it drifts away
		if ( !removePowerdroid ) {
			// Must run before Destroy, otherwise the powerdroid would be destroyed as a child of
			// the formation.
			DetachPowerdroid();
		}

		// Set Attack State Back to None
		_attackState = AttackState.None;

		// Remove the Formation
		Destroy( _currentFormation.gameObject );
		// Clearing the reference makes later calls to this method, DetachPowerdroid and
		// ExplodeFormation return early.
		_currentFormation = null;

		// Select the time to start the next formation
		if ( _gameplayManager.IsSurgeMode ) {
			// Surge mode waits 0.05 to 1 second before the next formation, while other modes wait
			// 0.2 to 3 seconds, measured in fixed time.
			_nextFormationTime = Time.fixedTime + Random.Range( 0.05f, 1.0f );
		} else {
			_nextFormationTime = Time.fixedTime + Random.Range( 0.2f, 3f );
		}

		if ( _gameplayManager.IsSurgeMode && _gameplayManager.IsMixerOn ) {
			// Converted to a float, this time is never reached, so only MixerLaunchFormation can
			// start the next formation.
			_nextFormationTime = int.MaxValue;
		}
	}

	public void DetachPowerdroid() {
		if ( _currentFormation == null ) {
			return;
		}

		if ( _activePowerdroid == null ) {
			return;
		}

		if ( _activePowerdroid.gameObject == null ) {
			return;
		}

		// Reparents the powerdroid to the world so it survives the formation's Destroy; it stops
		// moving and times out after PowerdroidTimeoutAfterFormationDestroyed seconds.
		_activePowerdroid.transform.SetParent( GameWorld.instance.transform );
		_activePowerdroid.Stationary = true;
		_activePowerdroid.SetTimeout( PowerdroidTimeoutAfterFormationDestroyed );
		_activePowerdroid = null;
	}

	public void ExplodeFormation() {
		if ( _currentFormation == null ) {
			return;
		}

		// Enemies explode without adding score, and the powerdroid is removed with the formation.
		_currentFormation.Explode();
		RemoveFormation( true );
	}

	private Formation InstantiateFormation( int formationElement, Vector2 startPos, AttackDirection startDirection ) {
		if ( formationElement >= _Formations.Length ) {
			return null;
		}

		var formationToAdd = Instantiate( _Formations[ formationElement ] );
		// Parented under the world and placed at the edge position chosen by
		// GetFormationStartParameters.
		formationToAdd.transform.parent = GameWorld.instance.transform;
		formationToAdd.transform.position = startPos;

		return formationToAdd;
	}

	/// <summary>
	/// Picks an index below the enum's member count (two here). Index 0 starts at the left bound
	/// plus its offset; any other value starts at the right bound plus its offset. y is always 0.
	/// </summary>
	private void GetFormationStartParameters( out Vector2 startPos, out AttackDirection startDirection ) {
		var attackEnumValues = Enum.GetValues( typeof( AttackDirection ) );
		var attackDirectionIndex = Random.Range( 0, attackEnumValues.Length );
		switch ( attackDirectionIndex ) {
			case 0:
				startPos.x = GameWorld.instance.minBounds.x + _LeftAttackStartPositionOffset;
				startPos.y = 0f;
				startDirection = AttackDirection.LeftToRight;
				break;
			default:
				startPos.x = GameWorld.instance.maxBounds.x + _RightAttackStartPositionOffset;
				startPos.y = 0f;
				startDirection = AttackDirection.RightToLeft;
				break;
		}
	}

	/// <summary>
	/// During an exit, x is 1.5 times the bound on the destination side so the formation leaves the
	/// world. Otherwise x is a random point between 65% and 85% of that bound; with maxBounds.x =
	/// 200, a left-to-right pass targets 130 to 170, and an exit targets 300.
	/// </summary>
	private void GetFormationAttackParameters( AttackDirection attackDirection, out Vector2 attackPos ) {
		attackPos = Vector2.zero;

		switch ( attackDirection ) {
			case AttackDirection.LeftToRight:
				if ( _attackState == AttackState.FormationExiting ) {
					attackPos.x = ( GameWorld.instance.maxBounds.x * 1.5f );
				} else {
					attackPos.x = Random.Range( GameWorld.instance.maxBounds.x * 0.65f, GameWorld.instance.maxBounds.x * 0.85f );
				}
				break;
			case AttackDirection.RightToLeft:
				if ( _attackState == AttackState.FormationExiting ) {
					attackPos.x = ( GameWorld.instance.minBounds.x * 1.5f );
				} else {
					attackPos.x = Random.Range( GameWorld.instance.minBounds.x * 0.65f, GameWorld.instance.minBounds.x * 0.85f );
				}
				break;
		}

		// Rounds the target to a whole world unit.
		attackPos.x = Mathf.RoundToInt( attackPos.x );
	}

	private void Awake() {
		instance = this;

		var gameGameObject = GameObject.FindGameObjectWithTag( GameObjectTags.Game );
		if ( gameGameObject != null ) {
			_gameplayManager = gameGameObject.GetComponent<GameplayManager>();
		}
	}

	/// <summary>
	/// The first formation appears _NextFormationDelay seconds (10 by default) after start.
	/// </summary>
	private void Start() {
		_nextFormationTime = Time.fixedTime + _NextFormationDelay;

		if ( _gameplayManager.IsSurgeMode && _gameplayManager.IsMixerOn ) {
			_nextFormationTime = int.MaxValue;
		}
	}

	/// <summary>
	/// Makes the next idle Update spawn immediately and records the player so the new formation
	/// credits its kills to them; nothing launches until the state is None.
	/// </summary>
	public void MixerLaunchFormation( MixerPlayerStat mixerPlayer ) {
		_nextFormationTime = Time.fixedTime;
		_mixerPlayer = mixerPlayer;
	}

	public bool canLaunchFormation {
		get { return _attackState == AttackState.None; }
	}


	private void Update() {
		switch ( _attackState ) {
			case AttackState.None:
				// No new formation is spawned during the destruct sequence; the schedule resumes
				// once that state ends.
				if ( Time.fixedTime >= _nextFormationTime && _gameplayManager.CurrentState != GameplayManager.GameplayState.DestructSequence ) {
					CreateNewFormation();
				}
				break;
			case AttackState.FormationInProgress:
				ProcessAttackPass();
				break;
			case AttackState.FormationFinalPass:
				ProcessFinalPass();
				break;
			// Nothing is done here; the delayed callback queued in ProcessFinalPass ends this
			// state through RemoveFormation.
			case AttackState.FormationExiting:
				break;
		}
	}

	private void CreateNewFormation() {
		// Work out the details and start positions for the formation
		Vector2 startPos;
		AttackDirection startDirection;
		GetFormationStartParameters( out startPos, out startDirection );
		Vector2 attackPos;
		// The attack target is taken from the start direction, so a formation entering on the left
		// first flies to the right side.
		GetFormationAttackParameters( startDirection, out attackPos );

		// Pick a formation to create
		int formationToCreate = Random.Range( 0, _Formations.GetUpperBound( 0 ) + 1 );
		_currentFormation = InstantiateFormation( formationToCreate, startPos, startDirection );
		_currentFormation._AttackSpeed = _FormationSpeed;
		// Setting targetPosition also counts one attack pass inside Formation.
		_currentFormation.targetPosition = attackPos;
		_currentFormation.MoveToLocation();

		// Add Mixer to Formation
		// enables mixer to track formation destruced stats
		if ( _gameplayManager.IsMixerOn && _mixerPlayer != null ) {
			_currentFormation.SetMixerPlayer( _mixerPlayer );
		}

		// Set before attaching a powerdroid so the next Update starts processing attack passes.
		_attackState = AttackState.FormationInProgress;

		if ( IsPowerdroidAllowed() ) {
			AttachPowerdroid();
		}
	}

	/// <summary>
	/// In surge mode a powerdroid is allowed only without the mixer, and in boss-run mode it is
	/// never allowed. In other modes it is blocked while the sentinel already has powerdroid
	/// attachments or an object named "Powerdroid" is in the scene.
	/// </summary>
	private bool IsPowerdroidAllowed() {
		var result = true;

		if ( _gameplayManager.IsSurgeMode ) {
			result = !_gameplayManager.IsMixerOn;
		} else if ( _gameplayManager.IsBossRunMode ) {
			result = false;
		} else {
			if ( result && SentinelRender.instance.HasPowerdroidAttachments() ) {
				result = false;
				Debug.Log( "Powerdroid attached" );
			}


			if ( result ) {
				var powerdroidGo = GameObject.Find( "Powerdroid" );
				if ( powerdroidGo != null ) {
					result = false;
					Debug.Log( "Powerdroid in scene" );
				}
			}
		}

		return result;
	}

	private void AttachPowerdroid() {
		// A type forced by SetNextPowerdroidType is always attached, skipping the chance roll and
		// the ArcStreamer check.
		if ( _forceNextPowerdroid != PowerdroidTypes.None ) {
			var powerdroid = Instantiate( _PowerdroidPrefab );
			powerdroid.PowerdroidType = _forceNextPowerdroid;
			powerdroid.transform.parent = _currentFormation.transform;
			// Placed 10 units below the formation's origin as a child, so it travels with the
			// formation.
			powerdroid.transform.localPosition = new Vector3( 0, -10.0f, 0.0f );
			_activePowerdroid = powerdroid;
		} else {
			Boolean isPowerdroidWithFormation = false;
			if ( _gameplayManager.IsSurgeMode ) {
				isPowerdroidWithFormation = Random.Range( 0, 2 ) == 0;
			} else if ( _gameplayManager.IsBossRunMode ) {
				isPowerdroidWithFormation = Random.Range( 0, 2 ) == 0;
			} else if ( PlayerSettingManager.Instance.Player( HSGlobals.GameGlobals.PlayerNumber ).CurrentEnergy == DangerLevel ) {
				isPowerdroidWithFormation = true;
			} else {
				// Random.Range(0, 3) yields 0, 1 or 2, so a powerdroid comes with 2 in 3
				// formations; surge and boss-run modes use 1 in 2, and energy at DangerLevel makes
				// it certain.
				isPowerdroidWithFormation = !( Random.Range( 0, 3 ) == 0 );
			}

			if ( isPowerdroidWithFormation ) {
				Debug.Log( "Attaching Powerdroid" );

				// A None result means no type is available, and no powerdroid is created.
				PowerdroidTypes powerdroidType = Powerdroid.GetAvailableType();

				if ( powerdroidType != PowerdroidTypes.None ) {
					bool isValidPowerdroid = true;

					if ( powerdroidType == PowerdroidTypes.ArcStreamer ) {
						isValidPowerdroid = CheckArcStreamerPermission();
					}

					if ( isValidPowerdroid ) {
						var powerdroid = Instantiate( _PowerdroidPrefab );
						powerdroid.PowerdroidType = powerdroidType;
						powerdroid.transform.parent = _currentFormation.transform;
						powerdroid.transform.localPosition = new Vector3( 0, -10.0f, 0.0f );
						_activePowerdroid = powerdroid;
					}

				}
			}
		}

		// Ensure our powerdroid enum has been reset
		_forceNextPowerdroid = PowerdroidTypes.None;
	}

	/// <summary>
	/// ArcStreamer is refused only during a boss battle on level 8 or 9.
	/// </summary>
	private bool CheckArcStreamerPermission() {
		if ( _gameplayManager.CurrentState != GameplayManager.GameplayState.BossBattle ) {
			return true;
		}

		int currentLevel = PlayerSettingManager.Instance.Player( HSGlobals.GameGlobals.PlayerNumber ).CurrentLevel;
		if ( currentLevel == 8 || currentLevel == 9 ) {
			return false;
		}

		return true;
	}

	/// <summary>
	/// Acts only after the previous move's tween has finished. With _MaxAttackPasses = 3, the pass
	/// count is 1 after spawning; each crossing adds one, giving 3, 2, 1 and then 0 passes to go.
	/// </summary>
	private void ProcessAttackPass() {
		if ( _currentFormation == null ) {
			return;
		}

		// If the formation is still moving, don't send new commands
		if ( _currentFormation.IsMoving ) {
			return;
		}

		// If we have done our number of attack passes, start the final pass
		if ( _currentFormation.attackPassesToGo == 0 ) {
			// Reaching zero still sends one last crossing in this call, now at exit speed;
			// ProcessFinalPass runs after it ends.
			_currentFormation._AttackSpeed = _ExitSpeed;
			_attackState = AttackState.FormationFinalPass;
		}

		// Move the formation to a new attack position
		AttackDirection travelDirection;
		// A target on the positive side means the formation is now on the right, so the next pass
		// heads left.
		if ( _currentFormation.targetPosition.x > 0.0f ) {
			travelDirection = AttackDirection.RightToLeft;
		} else {
			travelDirection = AttackDirection.LeftToRight;
		}

		Vector2 attackPosition;
		GetFormationAttackParameters( travelDirection, out attackPosition );
		_currentFormation.targetPosition = attackPosition;
		_currentFormation.MoveToLocation();
	}

	private void ProcessFinalPass() {
		if ( _currentFormation == null ) {
			return;
		}

		// If the formation is still moving, don't send new commands
		if ( _currentFormation.IsMoving ) {
			return;
		}

		// Switches the state to exiting right away, so Update stops calling this method while the
		// cleanup delay runs.
		FormationOut();

		var attackCleanupSequence = DOTween.Sequence();
		// The formation gets 3 seconds to fly off before removal; nothing is removed if it is no
		// longer the current formation.
		var exitingFormation = _currentFormation;
		attackCleanupSequence.AppendInterval( 3.0f );
		attackCleanupSequence.AppendCallback( () => { if ( _currentFormation == exitingFormation ) { RemoveFormation( true ); } } );
		attackCleanupSequence.Play();
	}

	private void FormationOut() {
		if ( _currentFormation == null ) {
			return;
		}

		// Must be set before GetFormationAttackParameters so that it returns the off-world 1.5x
		// position.
		_attackState = AttackState.FormationExiting;

		Vector2 attackPosition;
		AttackDirection travelDirection;
		// Unlike an attack pass, the exit continues away from centre on the side the formation
		// already occupies.
		if ( _currentFormation.targetPosition.x > 0.0f ) {
			travelDirection = AttackDirection.LeftToRight;
		} else {
			travelDirection = AttackDirection.RightToLeft;
		}
		GetFormationAttackParameters( travelDirection, out attackPosition );

		_currentFormation.targetPosition = attackPosition;
		_currentFormation._AttackSpeed = _ExitSpeed;
		_currentFormation.MoveToLocation();
		// Also scatters each enemy vertically off the top or bottom of the world.
		_currentFormation.FormationOut();
	}

	private AttackState _attackState;
	private Powerdroid _activePowerdroid;
	private GameplayManager _gameplayManager;

	private Formation _currentFormation;
	/// <summary>
	/// Compared against Time.fixedTime in Update.
	/// </summary>
	private float _nextFormationTime;
	/// <summary>
	/// A one-shot override that AttachPowerdroid resets after every formation.
	/// </summary>
	private PowerdroidTypes _forceNextPowerdroid = PowerdroidTypes.None;

	private MixerPlayerStat _mixerPlayer;
}
