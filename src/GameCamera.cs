/*
 * Drives the orthographic game camera: it follows the sentinel, shakes, zooms and moves through
 * waypoints with DOTween. Awake gets the Camera, Shake and gameplay manager, and Start fixes the
 * size to StandardSize and records the bounds. LateUpdate follows the sentinel exactly in x and
 * with an eased drift in y, when the gameplay manager allows tracking. Shakes, ZoomToLocation and
 * MoveThroughLocationSet set _cameraMotionApplied and clear it when they finish. Shake won't start
 * while the flag is set, and Zoom leaves it alone.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using HSGlobals;


public class GameCamera : MonoBehaviour {

    // Camera Motion Action Keys
	public const string ActionKey_CameraZoomIn = "CameraZoomIn";
    public const string ActionKey_CameraZoomOut = "CameraZoomOut";
    public const string ActionKey_CameraMoveSet = "CameraMoveSet";

    public const string ActionKey_CameraYDrift = "CameraYDrift";


    // references
    private GameplayManager _gameplayManager;

    // retrieved
    private SentinelMotion _sentinel;
    private Camera _camera;

    // instance vars
    private Shake _shake;
    private Bounds _cameraBounds;

    // state
    private bool _cameraMotionApplied;

    /// <summary>
    /// Maximum vertical drift in units per second, used by YDriftPosition.
    /// </summary>
    public float DriftSpeed = 3.5f;
	/// <summary>
	/// Fraction of the sentinel's y that the camera aims for; 0.2 with the sentinel at y 50 targets
	/// y 10.
	/// </summary>
	public float DriftDistance = 0.2f;
	public float StandardSize = 100.0f;

    // read-only
    public bool IsAnyCameraMotionApplied { get { return _cameraMotionApplied; } }

    public Bounds CameraBounds { get { return _cameraBounds; } }

    // -----------------------------
    // PUBLIC
    // -----------------------------
    public void MoveToXPosition(float xPos){
        // Also resets y to 0 and z to -20.
        transform.position =  new Vector3(xPos, 0.0f, -20.0f);
    }
    public void Shake(float strength){

        // A shake asked for while another shake or a zoom or move sequence is running is dropped,
        // not queued.
        if (IsAnyCameraMotionApplied == true)
            return;

        _cameraMotionApplied = true;
        _shake.AnimateShake(strength,
            delegate (){
                        _cameraMotionApplied = false;
                    });
    }
    public void Shake(float duration, float strength, int vibrato){

        if (IsAnyCameraMotionApplied == true)
            return;

        _cameraMotionApplied = true;
        _shake.AnimateShake(duration, strength, vibrato,
            delegate (){
                        _cameraMotionApplied = false;
                    });
    }

	public void ZoomToLocation(Vector3 position, float afterDelay, float zoomToPercent, float duration) {

        // kill other effects
        _shake.KillShake ();
		// Kills tweens on the transform and camera, and any zoom-in tween by id (PlayerFireZoom's
		// included), so nothing competes with the new sequence.
		transform.DOKill ();
		_camera.DOKill ();
		DOTween.Kill (ActionKey_CameraZoomIn);

		_cameraMotionApplied = true;

		//----
		// Make move
		//----
		Sequence motionSequence = DOTween.Sequence ();
		// The move is joined into the zoom sequence below, so it also waits for afterDelay and
		// runs alongside the zoom.
		motionSequence.Append (_camera.transform.DOMove (position, duration));

		//----

		// zoom
		Sequence zoomSequence = DOTween.Sequence ();
		zoomSequence.SetDelay (afterDelay);
		zoomSequence.SetId (ActionKey_CameraZoomIn);
		// The percentage is of StandardSize: 50 with a StandardSize of 100 gives an orthographic
		// size of 50, half the visible height.
		zoomSequence.Append (_camera.DOOrthoSize (StandardSize * (zoomToPercent / 100.0f), duration));
		zoomSequence.Join (motionSequence);
		zoomSequence.Play ().OnComplete (delegate () {
			this._cameraMotionApplied = false;
		});
    }

    /// <summary>
    /// Like ZoomToLocation but with no move and no motion flag, so shakes can run again during or
    /// after it.
    /// </summary>
    public void Zoom(float afterDelay, float zoomToPercent, float duration) {

        _shake.KillShake ();
		transform.DOKill ();
		_camera.DOKill ();
		DOTween.Kill (ActionKey_CameraZoomIn);

		//----
		// zoom
		//----
		Sequence zoomSequence = DOTween.Sequence ();
		zoomSequence.SetDelay (afterDelay);
		zoomSequence.SetId (ActionKey_CameraZoomIn);
        zoomSequence.Append(_camera.DOOrthoSize (StandardSize * (zoomToPercent / 100.0f), duration));
		zoomSequence.Play();
    }

	public void MoveThroughLocationSet(
			List<Vector3> locations, float afterDelay,
			float moveStepDuration, float stepDelay,
			HSGlobals.VoidCallback completionHandler)
	{
		// Only transform tweens are killed here; a running zoom keeps going.
		transform.DOKill ();
		_cameraMotionApplied = true;

		//----

		Sequence moveThroughSet = DOTween.Sequence ();

		if (afterDelay > 0.0f) {
			moveThroughSet.SetDelay (afterDelay);
		}
		moveThroughSet.SetId (ActionKey_CameraMoveSet);
			
		for (int c=0; c<locations.Count; c++) {
			Vector3 location = locations [c];
			moveThroughSet.Append (_camera.transform.DOMove (location, moveStepDuration).SetEase(Ease.OutCubic));


			// Pauses go between steps only. Three locations with 1-second steps and a 0.5 delay
			// take 4 seconds after afterDelay.
			if (stepDelay > 0.0f && c < locations.Count - 1) {
				moveThroughSet.AppendInterval (stepDelay);
			}
		}
			
		moveThroughSet.Play ().OnComplete (delegate () {
			this._cameraMotionApplied = false;
			// Called with no null check, so callers must pass a handler.
			completionHandler ();
		});
	}

    // -----------------------------
    // PRIVATE
    // -----------------------------
    void Awake(){
        
        _camera = GetComponent<Camera> ();
        _shake = GetComponent<Shake>();

        GameObject g = GameObject.FindGameObjectWithTag (GameGlobals.GameObjectTags.Game);
        if (g != null) {
            _gameplayManager = g.GetComponent<GameplayManager> ();
        }
    }

    void Start() {

        // just horizontal to stop horizontal aspect from affecting vertical size
        _camera.orthographicSize = StandardSize;
        _cameraBounds = CameraExtensions.OrthographicBounds(_camera);
    }

    // track sentinel in the y direction
	void LateUpdate(){

		// Skips following when no sentinel instance exists.
		if (SentinelMotion.instance == null) {
			return;
		}

        if (_gameplayManager.IsSentinelCameraTrackingAllowed == false)
            return;
        
		// The target is the scaled sentinel y. MoveTowards limits the change per frame, so at 3.5
		// and 60 fps the camera moves about 0.058 units a frame.
		float sentinelYPos = 
			YDriftPosition (SentinelMotion.instance.transform.position.y * DriftDistance);
		
		// x snaps straight to the sentinel; z is left as it is.
		transform.position = new Vector3 (SentinelMotion.instance.transform.position.x, sentinelYPos, transform.position.z);
	}

	/// <summary>
	/// Returns the next y one frame's drift step toward toYPos, never overshooting it.
	/// </summary>
	public float YDriftPosition(float toYPos) {
		Vector3 move = 
			Vector3.MoveTowards(
				transform.position, 
				new Vector3 (transform.position.x, toYPos, transform.position.z), 
				Time.deltaTime * DriftSpeed);
		
		return move.y;
	}

}
