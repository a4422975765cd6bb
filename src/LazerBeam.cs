/*
 * Each frame it stretches a beam sprite horizontally to the first Obstacle-layer collider in its
 * facing direction, or to a maximum length. During a boss battle or surge mode the raycast is
 * skipped and the beam always takes the maximum length.
 */
using UnityEngine;

public class LazerBeam : MonoBehaviour
{
    private GameplayManager _gameplayManager;

    /// <summary>
    /// Set in Start to 1.2 times the camera's half-width, so a half-width of 400 gives a maximum of
    /// 480.
    /// </summary>
    private float _maxmimumBeamWidth;
    private SpriteRenderer _renderer;

    private int _layerRaycastMask;

    void Awake()
    {
        GameObject gameObj = GameObject.FindGameObjectWithTag(HSGlobals.GameGlobals.GameObjectTags.Game);
        if (gameObj != null)
        {
            _gameplayManager = gameObj.GetComponent<GameplayManager>();
        }

        _renderer = GetComponent<SpriteRenderer>();
    }

    // Use this for initialization
    void Start()
    {
        // Only colliders on the Obstacle layer can cut the beam short.
        _layerRaycastMask = LayerMask.GetMask("Obstacle");

        _maxmimumBeamWidth = CameraHelper.SceneCameraBounds.extents.x * 1.2f;
    }

    // Update is called once per frame
    void Update()
    {
        SizeBeam();
    }

    private bool CanCollideWithSolidObjects()
    {
        GameplayManager.GameplayState currentState = _gameplayManager.CurrentState;

        if (currentState == GameplayManager.GameplayState.BossBattle)
        {
            return false;
        }

        if (_gameplayManager.IsSurgeMode)
        {
            return false;
        }

        return true;
    }

    private void SizeBeam()
    {
        // A flipped sprite casts the ray and extends the beam to the left.
        Vector2 directionVector = _renderer.flipX ? -Vector2.right : Vector2.right;

        float distance = _maxmimumBeamWidth;
        if(CanCollideWithSolidObjects())
        {
            RaycastHit2D hit = Physics2D.Raycast(transform.position, directionVector, _maxmimumBeamWidth, _layerRaycastMask);
            if (hit.collider != null)
            {
                distance = hit.distance;
            }   
        }

        // The x scale is the distance itself, so a hit 120 units away gives a scale of (120,1,1).
        transform.localScale = new Vector3(distance, 1, 1);
    }
}
