/*
 * Runs a dual weapon: a continuous beam sprite kept at the front edge of the DualBeam child, plus
 * pooled HiddenLazer shots fired straight ahead at FireRate. Awake finds the child and the
 * PoolBuilder, and Start creates the beam under that child. Update fires when the time gate allows
 * and then re-aims the beam every frame, so the beam follows the child's flipX.
 */
using UnityEngine;

public class DualBeam : MonoBehaviour
{
    public GameObject LazerBeamPrefab;

    GameObject _dualBeam;

    SpriteRenderer _spriteRenderer;

    PoolBuilder _lazerPool;

    /// <summary>
    /// Null when LazerBeamPrefab is unset; UpdateLazerBeamDirection then does nothing.
    /// </summary>
    GameObject _lazerBeam;

    SpriteRenderer _lazerBeamRenderer;

    void Awake()
    {
        // Get DualBeam
        foreach (Transform child in transform)
        {
            var childName = child.name;

            if (childName == "DualBeam")
            {
                _dualBeam = child.gameObject;

                _spriteRenderer = _dualBeam.GetComponent<SpriteRenderer>();
            }
        }

        _lazerPool = GetComponent<PoolBuilder>();
    }

    // Use this for initialization
    void Start ()
    {
        if (LazerBeamPrefab != null)
        {
            // Parented to the DualBeam child, so the localPosition set each frame is relative to
            // that sprite.
            _lazerBeam = Instantiate(LazerBeamPrefab);

            _lazerBeam.transform.parent = _dualBeam.transform;

            _lazerBeamRenderer = _lazerBeam.GetComponent<SpriteRenderer>();
        }
    }

    private float _LastFireTime;

    public float FireRate = 0.1f;

    // Update is called once per frame
    void Update ()
    {
        if (HasLastFireTimeElapsed)
        {
            Fire();
        }

        UpdateLazerBeamDirection();
    }

    bool HasLastFireTimeElapsed
    {
        get
        {
            // Zero means no shot yet, so the first Update fires immediately.
            if (_LastFireTime == 0)
            {
                return true;
            }

            if (Time.time - _LastFireTime > FireRate)
            {
                return true;
            }

            return false;
        }
    }

    void Fire()
    {
        AnimateFire();

        // Stamped even when the pool gave nothing, so a blocked shot still waits a full FireRate.
        _LastFireTime = Time.time;
    }

    void AnimateFire()
    {
        if (_lazerPool._poolSize == 0)
        {
            return;
        }

        if (_lazerPool.IsAnyAvailable == false)
        {
            return;
        }

        FireLazer();
    }

    void FireLazer()
    {
        GameObject lazerObject = _lazerPool.GetObjectFromPool();

        if (lazerObject != null)
        {
            HiddenLazer hiddenLazer = lazerObject.GetComponent<HiddenLazer>();

            if (hiddenLazer != null)
            {
                var newY = transform.position.y;
                var newX = transform.position.x;
                var newZ = transform.position.z;

                // Example with extents.x of 10 at x 100: facing left spawns the shot at 84, facing
                // right at 116. The shot then travels along -x or +x with no vertical part.
                if (_spriteRenderer.flipX == true)
                {
                    newX -= _spriteRenderer.bounds.extents.x + 6;
                }
                else
                {                    
                    newX += _spriteRenderer.bounds.extents.x + 6;
                }

                Vector3 newPosition = new Vector3(newX, newY, newZ);
                lazerObject.transform.position = newPosition;

                Vector3 newDirection;
                
                if (_spriteRenderer.flipX == true)
                {
                    newDirection = new Vector3(-1.0f, 0f);
                }
                else
                {
                    newDirection = new Vector3(1.0f, 0f);
                }

                hiddenLazer.Fire(newDirection);
            }
        }
    }

    void UpdateLazerBeamDirection()
    {
        if (_lazerBeam == null)
        {
            return;
        }

        if (_lazerBeamRenderer == null)
        {
            return;
        }

        float gap = transform.position.x;

        // The beam sits at minus or plus half the sprite width from its centre, on the facing
        // side, with z 1 in local space. Its own flipX copies the child's.
        if (_spriteRenderer.flipX == true)
        {
            gap = -_spriteRenderer.bounds.extents.x;
            _lazerBeamRenderer.flipX = true;
        }
        else
        {
            gap = _spriteRenderer.bounds.extents.x;
            _lazerBeamRenderer.flipX = false;
        }

        _lazerBeam.transform.localPosition = new Vector3(gap, 0, 1);
    }
}
