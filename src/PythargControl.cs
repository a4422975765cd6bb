using UnityEngine;

/// <summary>
/// Drives a segmented boss: spawns head, body and tail segments, then moves every segment through
/// its damage states together and reports the kill once all segments are gone.
/// </summary>
public class PythargControl : MonoBehaviour
{
    // References
    public GameObject PythargHead; // head prefab
    public GameObject PythargBody; // body prefab
    public GameObject PythargTail; // tail prefab

    private GameplayManager _gameplayManager;
    private SoundFxPlayer _soundFxPlayer;
    private Armour _armour;

    // current segments in play
    private PythargSegment _head;   // front segment
    private PythargSegment[] _body; // middle segments
    private PythargSegment _tail;   // end segment

    private bool _isDestroyed;

    // Configuration
    public Vector2 StartingPos = new Vector2();
    public float HorizontalMoveDuration = 12f;
    public int NumberOfBodySegments = 8;

    public bool IsDestroyed
    {
        get { return _isDestroyed; }
    }

    /// <summary>
    /// Counts body segments plus the tail only; the head is left out because the state checks never
    /// read its state, so with 8 body segments this is 9.
    /// </summary>
    public int TotalSegments
    {
        get
        {
            // tail + number of body segments
            return NumberOfBodySegments + 1;
        }
    }

    private void Awake()
    {
        // find game object
        GameObject go = GameObject.FindGameObjectWithTag(HSGlobals.GameGlobals.GameObjectTags.Game);
        if (go != null)
        {
            _gameplayManager = go.GetComponent<GameplayManager>();
        }

        // target handler
        TargetHandler.instance = FindObjectOfType<TargetHandler>();

        // Resource
        _soundFxPlayer = AudioUtils.GetSoundFxPlayer();

        // Components
        _armour = GetComponent<Armour>();
    }

    // Use this for initialization
    private void Start()
    {
        SetInitialDamageState();
        // The array must exist before CreatePytharg fills it, and its length fixes how many
        // segments the state checks iterate.
        _body = new PythargSegment[NumberOfBodySegments];
        CreatePytharg(NumberOfBodySegments);
    }

    private void SetInitialDamageState()
    {
        _armour.Reset();
        // One armour hit per counted segment, so the health bar refills to 9 with the default 8
        // body segments at the start and again after each state advance.
        _armour._HitsToKill = TotalSegments;
    }

    // Update is called once per frame
    private void Update()
    {
        CheckPythargState();
    }

    /// <summary>
    /// Create a Pytharg.
    /// Pass in just the number of body segments.
    /// </summary>
    private void CreatePytharg(int noOfSegments)
    {

        // vertical positional config for parts
        float verticalStartPosition = 0.5f;
        float verticalStepSize = 0.12f;

        // termination delays
        float terminationDelay = 1f;
        float terminationStepSize = 0.25f;

        // How vertical the pytarg will start
        float yCurveDistance = System.Math.Abs(transform.position.y) * 2f;

        // The point it is hidden/shown
        float verticalDisplayStateDistance = System.Math.Abs(transform.position.y) * 0.9f;

        // How curve the pytarg is
        int noOfJitterCurves = 10;

        /**************************************************
         * HEAD - head follows the same bezier path as the
         *        other pieces but will be rotated to point
         *        in the direction of the next bezier node
         */

        _head = Instantiate(PythargHead).GetComponent<PythargSegment>();
        _head.transform.position = transform.position;
        _head.YCurveDistance = yCurveDistance;
        _head.VerticalDisplayStateDistance = verticalDisplayStateDistance;
        _head.NumberOfCurves = noOfJitterCurves;
        _head.MoveTime = HorizontalMoveDuration;
        _head.TerminationExplosionDelay = terminationDelay;
        _head.MoveIntoView(StartingPos.x, verticalStartPosition);
        // Each later segment starts 0.12 higher, so with 8 body segments the body runs from 0.62
        // to 1.46 and the tail sits at 1.60.
        verticalStartPosition += verticalStepSize; // Move head up, so the body appears from behind
        verticalStepSize = 0.12f;       // for body, reset move up distance

        /**************************************************
         * BODY
         */

        for (int i = 0; i < noOfSegments; i++)
        {
            PythargSegment body = Instantiate(PythargBody).GetComponent<PythargSegment>();
            body.transform.position = transform.position;
            body.YCurveDistance = yCurveDistance;
            body.VerticalDisplayStateDistance = verticalDisplayStateDistance;
            body.NumberOfCurves = noOfJitterCurves;
            body.MoveTime = HorizontalMoveDuration;
            // Adds to the prefab's own delay rather than overwriting it; the step grows by 0.25
            // per segment, so explosions ripple down the body instead of firing at once.
            body.TerminationExplosionDelay += terminationStepSize;
            body.MoveIntoView(StartingPos.x, verticalStartPosition);
            _body[i] = body;
            verticalStartPosition += verticalStepSize;
            terminationStepSize += 0.25f;
        }

        // The extra 0.02 puts the tail just past the regular step so the last body piece is drawn
        // behind it.
        verticalStartPosition += 0.02f; // move end part up so last body part goes behind

        /**************************************************
         * TAIL
         */
        _tail = Instantiate(PythargTail).GetComponent<PythargSegment>();
        _tail.transform.position = transform.position;
        _tail.YCurveDistance = yCurveDistance;
        _tail.VerticalDisplayStateDistance = verticalDisplayStateDistance;
        _tail.NumberOfCurves = noOfJitterCurves;
        _tail.MoveTime = HorizontalMoveDuration;
        _tail.TerminationExplosionDelay += terminationStepSize;
        _tail.MoveIntoView(StartingPos.x, verticalStartPosition);
    }

    private void CheckPythargState()
    {
        /*
         * Segment state: 
         * 
         * Segment's can only advance if all other segments for a given state
         * are also in that same state.
         * Because of this, we iterrate all segments and advance them all
         * together based on state of all segments. 
         * 
         * E.g. If all segments are a Shell, then all segments are advanced to the next
         * state of Skeleton, and the same occurs when all segments report they're a
         * Skeleton. 
         * 
         * Once all Segments have a Death state, then the seh pytharg can be destroyed.
         */

        // locally maintain it until all segments have died
        bool isDestroyed = false;

        // Only one stage transition is handled per frame: a successful shell or bone advance
        // returns true and skips the later checks until the next Update.
        if (!isDestroyed)
        {
            isDestroyed = CheckAllSegmentShellsDestroyed();
        }

        if (!isDestroyed)
        {
            isDestroyed = CheckAllSegmentBodyDestroyed();
        }

        if (!isDestroyed)
        {
            CheckDestroyedState();
        }
    }

    private bool CheckAllSegmentShellsDestroyed()
    {
        // count how many segments have their shell destroyed
        int count = 0;
        for (int i = 0; i < NumberOfBodySegments; i++)
        {
            if (_body[i].CurrentSegmentState == PythargSegment.SegmentState.ShellDestroyed)
            {
                count += 1;
            }
        }

        // The head's state is never counted, so the boss advances purely on body and tail
        // progress.
        if (_tail.CurrentSegmentState == PythargSegment.SegmentState.ShellDestroyed)
        {
            count += 1;
        }

        // if count == total segments, advance next
        if (count == TotalSegments)
        {
            // advance
            for (int i = 0; i < NumberOfBodySegments; i++)
            {
                _body[i].SetNextSegmentState();
            }
            _tail.SetNextSegmentState();

            // Armour is refilled after each advance so the health bar restarts for the new stage.
            SetInitialDamageState();

            _soundFxPlayer.Play("SirenAlert", 0f);

            return true;
        }

        return false;
    }

    private bool CheckAllSegmentBodyDestroyed()
    {
        // count how many segments are in the Skeleton state
        int count = 0;
        for (int i = 0; i < NumberOfBodySegments; i++)
        {
            if (_body[i].CurrentSegmentState == PythargSegment.SegmentState.Bone)
            {
                count += 1;
            }
        }

        if (_tail.CurrentSegmentState == PythargSegment.SegmentState.Bone)
        {
            count += 1;
        }

        // if count == total segments, advance next
        if (count == TotalSegments)
        {
            // advance
            for (int i = 0; i < NumberOfBodySegments; i++)
            {
                _body[i].SetNextSegmentState();
            }
            _tail.SetNextSegmentState();

            // The head is only exploded here, so it disappears only once every body and tail piece
            // has lost its bones.
            _head.ExplodeHead();
            SetInitialDamageState();

            return true;
        }

        return false;
    }

    private void CheckDestroyedState()
    {
        int count = 0;
        for (int i = 0; i < NumberOfBodySegments; i++)
        {
            // Destroyed segments compare equal to null through Unity's overloaded equality, which
            // is what this count relies on.
            if (_body[i] == null)
            {
                count += 1;
            }
        }

        if (_tail == null)
        {
            count += 1;
        }

        if (_head == null)
        {
            count += 1;
        }

        // Counts body, tail and head, one more than TotalSegments: the kill is reported once, when
        // at most one piece is left.
        if (!_isDestroyed && count >= TotalSegments)
        {
            _armour.MarkAsDestroyed(); // for health bar
            OnDestroyed();
        }
    }

    private void OnDestroyed()
    {
        // Set before notifying others so any segment or lazer reading IsDestroyed stops acting
        // straight away.
        _isDestroyed = true;

        // The boss health bar target is only cleared while the game is in the boss battle state;
        // the enemy-destroyed event is sent either way.
        if (_gameplayManager.CurrentState == GameplayManager.GameplayState.BossBattle)
        {
            if (TargetHandler.instance != null)
            {
                TargetHandler.instance.TargetDestroyed(); // for boss health bar to die
            }
        }


        HSGlobals.GameGlobals.gameEvent.SendEnemyDestroyedEvent(transform.position, EntityType.PythargControl);
    }
}
