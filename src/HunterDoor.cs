/*
 * Runs a door that launches one hunter at a time, but only while the gameplay state is Targets.
 * Closed, it waits out its closed duration and then opens when the sentinel comes within the
 * detection radius, spawning a hunter beside the door. Open, it closes once the open duration
 * elapses, terminating a hunter still present, or as soon as the spawned hunter is gone. The open
 * state lives in the animator's Open parameter, which Open and Close set.
 */
using UnityEngine;

public class HunterDoor : MonoBehaviour
{
	#region Properties
    public Hunter _hunterPrefab;

	public float _openDuration = 30.0f;	// 30 seconds
	public float _closedDuration = 5.0f;
    public float _detectionRadius = 50.0f;
	#endregion

	#region Instance Objects
	private SpriteRenderer _spriteRenderer;
	private Animator _animator;
	private GameplayManager _gameplayManager;
	private SoundFxPlayer _soundPlayer;
    private Hunter _hunter;
	#endregion

	#region Properties
	private float _OpenTime = 0.0f;
    private float _ClosedTime = 0.0f;
	#endregion

	#region Public Properties and Methods
    private bool HasOpenTimeElapsed {
        get {
            // A zero open time means the door has never opened, so it cannot count as elapsed.
            if (_OpenTime == 0.0f) {
                return false;
			}

            if (Time.time - _OpenTime > _openDuration) {
                return true;
            }

            return false;
        }
    }

    private bool HasClosedTimeElapsed {
        get {
            if (_ClosedTime == 0.0f) {
                // A zero closed time counts as elapsed.
                return true;
            }

            if (Time.time - _ClosedTime > _closedDuration) {
                return true;
            }

            return false;
        }
    }

    private bool IsInDetectionRadius {
        get {
            return SpriteHelper.DistanceToLocation(_spriteRenderer.transform, SentinelRender.instance.transform.position) < _detectionRadius;
        }
    }
	public bool IsOpen
	{
		get { return _animator.GetBool("Open"); }
	}
	#endregion

	#region Event Methods
	#region Unity MonoBehaviour Methods
	void Awake() {
		_spriteRenderer = GetComponent<SpriteRenderer>();
		_animator = GetComponent<Animator>();
        _soundPlayer = AudioUtils.GetSoundFxPlayer();

		GameObject gameObject = GameObject.FindGameObjectWithTag(HSGlobals.GameGlobals.GameObjectTags.Game);
		if (gameObject != null) {
			_gameplayManager = gameObject.GetComponent<GameplayManager>();
		}
	}

	void Start() {
        _ClosedTime = Time.time;
	}

	void Update() {
		if (_gameplayManager.CurrentState != GameplayManager.GameplayState.Targets) {
			return;
		}

		if (IsOpen) {
			// A timeout closes the door and terminates the hunter; a hunter already gone only
			// closes the door, which restarts the closed timer.
			if (HasOpenTimeElapsed) {
                Close();
                TerminateHunter();
			} else if (_hunter == null) {
                Close();
            }
		} else {
			if (HasClosedTimeElapsed) {
                if ( IsInDetectionRadius ) {
                    Open();
                }
			}
		}
	}

    public void Open() {
        _OpenTime = Time.time;
        _animator.SetBool("Open", true);
        _soundPlayer.Play("HunterLaunch");
        SpawnHunter();
    }

    public void Close() {
        _ClosedTime = Time.time;
        _animator.SetBool("Open", false);
        _soundPlayer.Play("Disabled");
    }

    void SpawnHunter() {

        GameObject gameObject = GameObject.Instantiate<GameObject>(_hunterPrefab.gameObject);
    
        // Spawns 2 units left of the door at the same height.
        gameObject.transform.position = new Vector3(this.transform.position.x - 2.0f, this.transform.position.y, this.transform.position.z);
        _hunter = gameObject.GetComponent<Hunter>();
        _hunter.Launch();
    }

    void TerminateHunter() {
        if (_hunter == null) {
            return;
        }

        _hunter.Explode(Hunter.HunterExplosionType.Termination);
        // Clearing the reference lets Update's null check treat the door as empty from now on.
        _hunter = null;
    }

	#endregion
	#endregion
}
