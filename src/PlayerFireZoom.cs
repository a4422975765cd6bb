/*
 * Zooms the game camera in while the sentinel fires and back out to StandardSize when it stops,
 * only while the player has control. Both zooms are DOTween tweens tagged with GameCamera's action
 * keys. Each frame the code checks those ids so that it doesn't restart a running tween, and it
 * kills the opposite one.
 */
using UnityEngine;
using DG.Tweening;
using HSGlobals;

public class PlayerFireZoom : MonoBehaviour {

    // references
    private GameplayManager _gameplayManager;

    // retrieved
    private Camera _camera;
    private GameCamera _gameCamera;

	/// <summary>
	/// Percentage of StandardSize to zoom to; 80 with a StandardSize of 100 tweens to size 80 over
	/// 2 seconds.
	/// </summary>
	public float ZoomPercent;

    void Awake(){
        
        _camera = GetComponent<Camera> ();
        _gameCamera = GetComponent<GameCamera>();

        GameObject g = GameObject.FindGameObjectWithTag ("Game");

        if (g != null) {
            _gameplayManager = g.GetComponent<GameplayManager> ();
        }
    }


    // Update is called once per frame
    void Update () {

        if (_gameCamera == null)
            return;
        
        if (_camera == null)
            return;
        
        if (_gameplayManager.IsUnderPlayerControl == false)
            return;

		if (SentinelActions.instance.isFiring) {
			
			// zoom in
			if (DOTween.IsTweening (GameCamera.ActionKey_CameraZoomOut)) {
				DOTween.Kill (GameCamera.ActionKey_CameraZoomOut);
			}

			if (!DOTween.IsTweening (GameCamera.ActionKey_CameraZoomIn)) {
				_camera.DOOrthoSize (
					_gameCamera.StandardSize * (ZoomPercent / 100.0f), 2.0f)
					.SetId (GameCamera.ActionKey_CameraZoomIn);
			}
		}
		else{
			
			// kill zoom in if boosting
			if (SentinelActions.instance.boost && DOTween.IsTweening(GameCamera.ActionKey_CameraZoomIn)) {
				DOTween.Kill (GameCamera.ActionKey_CameraZoomIn);
			}

			// zoom out
			if (!DOTween.IsTweening(GameCamera.ActionKey_CameraZoomIn) && !DOTween.IsTweening(GameCamera.ActionKey_CameraZoomOut)) {
				_camera.DOOrthoSize (_gameCamera.StandardSize, 1.25f).SetId (GameCamera.ActionKey_CameraZoomOut);
			}
		}
	}
}
