/*
 * Plays the ship's warp-in and warp-out effects around the Animator triggers "WarpIn" and
 * "WarpOut". A warp-in spawns staggered wave-front effects, six horizontal zoom streaks, a short
 * push of the ship to the right, a blue curtain flash and, half a second later, a sound and a
 * beam. A warp-out spawns a trail of zooms in the facing direction, then a beam after the given
 * duration. IsWarping is true from each trigger until the matching done method runs; Awake must
 * have cached the components first.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

using static HSGlobals.GameGlobals;

public class SentinelWarp : MonoBehaviour {

    /// <summary>
    /// World units added to the ship's x over 0.2 seconds at warp-in; the blendable move lets other
    /// DOTween moves on the same transform add to it.
    /// </summary>
    private const float WarpInDistance = 45.0f;

	public SentinelWarpZoom WarpZoomPrefab;
    public GameObject WarpBeamInPrefab;
	public GameObject WarpInPrefab;
    /// <summary>
    /// X offset of the first wave front from the ship; each later front shifts by WarpInStepOffset
    /// and waits DelayIncrease longer.
    /// </summary>
    public float WarpInStartOffset;
    public float WarpInStepOffset;
    public int NumberOfWaveFronts;
    public float FirstWaveDelay;
    public float DelayIncrease;

    private Animator _animator;
    private SentinelMotion _sentinelMotion;

    private SoundFxPlayer _soundPlayer;                                             // Gameplay sound player.

    private GameplayManager _gameplayManager;
    private CurtainRender _curtainRender;                                           // Curtain graphics manager.

    bool _isWarping;
    public bool IsWarping
    {
        get
        {
            return _isWarping;
        }
    }

	void Awake()
	{
		_soundPlayer = AudioUtils.GetSoundFxPlayer();                               // Get the sound manager.

		GameObject curtains = GameObject.FindGameObjectWithTag (GameObjectTags.Curtains);               // Find GameObject with curtains.
		if (curtains != null) {                                                                         // If curtains available.
			_curtainRender = curtains.GetComponentInChildren<CurtainRender> ();                         // Get the curtain render component.
		}

        _animator = GetComponent<Animator>();
        _sentinelMotion = GetComponent<SentinelMotion>();

        GameObject gameController = GameObject.FindGameObjectWithTag(GameObjectTags.Game);              // Locate the game controller.
        if (gameController != null) {                                                                   // Check if found.
            _gameplayManager = gameController.GetComponent<GameplayManager>();                          // Get the game manager.
        }
	}

	// Use this for initialization
	void Start ()
	{
	}

    public void AnimateWarpIn()
    {
		
		// Animate the warp-in.
            float XPosition = transform.position.x + WarpInStartOffset;
            float delay = FirstWaveDelay;
            // With three fronts, offset 10, step 5, first delay 0.1 and increase 0.05, fronts sit
            // at x+10, x+15, x+20 with delays 0.1, 0.15, 0.2.
            for (int i = 0; i < NumberOfWaveFronts; i++)
            {
				WarpFX.CreateWarp (WarpInPrefab, new Vector2 (XPosition, transform.position.y), delay, true);
                XPosition += WarpInStepOffset;
                delay += DelayIncrease;
            }
		

        // Animate the motion in.
        _animator.SetTrigger("WarpIn");
        // Stays true until Animation_WarpInDone runs.
        _isWarping = true;

        GenerateWarpInZooms();

        _sentinelMotion.transform.DOBlendableMoveBy(new Vector3(WarpInDistance, 0.0f, 0.0f), 0.2f);

        // Uses the curtain render found in Awake.
        _curtainRender.AnimateBlue(10);
        DOVirtual.DelayedCall(0.5f, () =>
        {
            _soundPlayer.Play("WarpIn");
            AnimateBeamWarpIn();
        });
    }
    /// <summary>
    /// Boss run takes precedence over surge when choosing the speech clip, then the warp is marked
    /// finished.
    /// </summary>
    void Animation_WarpInDone()
    {
        if( _gameplayManager.IsBossRunMode) {
            _soundPlayer.Play("SpeechBossRun");
        } else if(_gameplayManager.IsSurgeMode){
            _soundPlayer.Play("SpeechSurge");
        }else{
            _soundPlayer.Play("SpeechEngageDestroyer");
        }


        _isWarping = false;
    }

    /// <summary>
    /// Three streaks above and three below the ship, released at 0.15, 0.25 and 0.35 seconds so
    /// they arrive in pairs.
    /// </summary>
    private void GenerateWarpInZooms()
    {
        StartCoroutine(AnimateWarpZoomIn(0.15f, 125.0f));
        StartCoroutine(AnimateWarpZoomIn(0.25f, 125.0f));
        StartCoroutine(AnimateWarpZoomIn(0.35f, 125.0f));
        StartCoroutine(AnimateWarpZoomIn(0.15f, -125.0f));
        StartCoroutine(AnimateWarpZoomIn(0.25f, -125.0f));
        StartCoroutine(AnimateWarpZoomIn(0.35f, -125.0f));
    }

    /// <summary>
    /// The y passed in is an absolute world position, not an offset from the ship.
    /// </summary>
    private IEnumerator AnimateWarpZoomIn(float pauseDuration, float yPos)
    {
        yield return new WaitForSeconds(pauseDuration);

        // The ship's x is read after the pause, so the streak starts 160 units behind where the
        // ship is then, not where it was when scheduled.
        float startXPos = _sentinelMotion.transform.position.x - 160.0f;
        SentinelWarpZoom wz = Instantiate(WarpZoomPrefab);
        
        wz.transform.position = new Vector3(startXPos, yPos, _sentinelMotion.transform.position.z);
        wz.Direction = HorizontalDirection.Right;
        wz.XDistance = 225.0f;
        wz.ScaleFrom = 0.2f;
        wz.ScaleTo = 1.0f;
        wz.ZoomDuration = 0.4f;
    }

    void AnimateBeamWarpIn()
    {
        // The beam appears 20 units ahead of the ship's x.
        float warpInXPosition = _sentinelMotion.transform.position.x + 20.0f;
        float warpInYPosition = _sentinelMotion.transform.position.y;
        GameObject beamWarpIn = Instantiate(WarpBeamInPrefab);
        beamWarpIn.transform.localScale = new Vector3(1.25f,1.25f, 1.25f);
        beamWarpIn.transform.position = new Vector2(warpInXPosition, warpInYPosition);
    }

    void AnimateBeamWarpOut()
    {
        float warpInXPosition = _sentinelMotion.transform.position.x;
        float warpInYPosition = _sentinelMotion.transform.position.y;
        GameObject beamWarpIn = Instantiate(WarpBeamInPrefab);

        // The beam is placed 50 units in front of the ship in its facing direction.
        if (_sentinelMotion.CurrentDirection == SentinelMotion.Direction.Right)
        {
            warpInXPosition += 50.0f;
        }
        else
        {
            warpInXPosition -= 50.0f;
        }

        beamWarpIn.transform.localScale = new Vector3(1.25f,1.25f, 1.25f);
        beamWarpIn.transform.position = new Vector2(warpInXPosition, warpInYPosition);
    }

    public void AnimateWarpOut(float warpDistance, float warpDuration)
    {
        _animator.SetTrigger("WarpOut");
        _isWarping = true;

        GenerateWarpOutZooms(warpDistance * 1.25f);

        // Scheduled through DOTween rather than a coroutine, so it fires after warpDuration
        // seconds.
        DOVirtual.DelayedCall(warpDuration, AnimateBeamWarpOut);
    }
    void Animation_WarpOutDone()
    {
        // Destroys the ship's whole game object, which holds this component too; Unity destroys it
        // at the end of the frame, so the flag below is still cleared.
        Destroy(_sentinelMotion.gameObject);
        _isWarping = false;
    }

    private void GenerateWarpOutZooms(float xDistance)
    {
        // Twenty zooms, each 0.015 seconds later and 20 units further along the facing direction;
        // the last one waits 0.285 seconds and sits 380 units from the start.
        float zoomCount = 20.0f;
        float pauseStep = 0.0f;
        float startXPosition = _sentinelMotion.transform.position.x;

        for (int i = 0; i < zoomCount; i++)
        {
            StartCoroutine(AnimateWarpZoomOut(pauseStep, startXPosition));
            pauseStep += 0.015f;
            if (_sentinelMotion.CurrentDirection == SentinelMotion.Direction.Right)
            {
                startXPosition += 20.0f;
            }
            else
            {
                startXPosition -= 20.0f;    
            }
        }
    }

    /// <summary>
    /// xPos is fixed when scheduled, but y, z and direction are read after the pause, so the zoom
    /// follows the ship vertically.
    /// </summary>
    private IEnumerator AnimateWarpZoomOut(float pauseDuration, float xPos)
    {
        yield return new WaitForSeconds(pauseDuration);

        float yPos = _sentinelMotion.transform.position.y;
        float zPos = _sentinelMotion.transform.position.z;

        SentinelWarpZoom zoom = Instantiate(WarpZoomPrefab);
        zoom.transform.position = new Vector3(xPos, yPos, zPos);
        if (_sentinelMotion.CurrentDirection == SentinelMotion.Direction.Right)
        {
            zoom.Direction = HorizontalDirection.Right;
            zoom.XDistance = 5.0f;
        }
        else
        {
            zoom.Direction = HorizontalDirection.Left;
            zoom.XDistance = -5.0f;
        }
        zoom.ScaleFrom = 1.0f;
        zoom.ScaleTo = 1.0f;
        zoom.ZoomDuration = 0.1f;
    }

}
