/*
 * Drives a companion that fires three pooled BuddyLazer shots at a time in the direction its Buddy
 * child sprite faces. Awake finds the child named Buddy plus the Rigidbody2D and the PoolBuilder,
 * and Start records a start time. Update waits out the initial delay and the fire rate before
 * calling Fire. A volley also needs the sentinel to be present and not flipping, and this body to
 * be moving.
 */
using UnityEngine;

public class Buddy : MonoBehaviour
{
    GameObject _buddy;

    SpriteRenderer _spriteRenderer;

    Rigidbody2D _rigidBody;

    PoolBuilder _lazerPool;

    void Awake()
    {
        // Get Buddy
        foreach (Transform child in transform)
        {
            // Only a child named exactly Buddy is used; if several match, the last one wins.
            var childName = child.name;

            if (childName == "Buddy")
            {
                _buddy = child.gameObject;

                _spriteRenderer = _buddy.GetComponent<SpriteRenderer>();
            }
        }

        _rigidBody = GetComponent<Rigidbody2D>();

        _lazerPool = GetComponent<PoolBuilder>();
    }

    // Use this for initialization
    void Start ()
    {
        _StartTime = Time.time;
    }

    private float _StartTime;

    private float _LastFireTime;

    public float _fireRate = 1.0f;

    public float _initialDelay = 1.5f;

    // Update is called once per frame
    void Update ()
    {
        // Example: started at 0.4 with a delay of 1.5, a frame at 1.8 gives 1.4 and returns;
        // firing can begin after 1.9.
        if (Time.time - _StartTime < _initialDelay)
        {
            return;
        }

        if (HasLastFireTimeElapsed)
        {
            Fire();
        }
    }

    bool HasLastFireTimeElapsed
    {
        get
        {
            if (_LastFireTime == 0)
            {
                return true;
            }

            if (Time.time - _LastFireTime > _fireRate)
            {
                return true;
            }

            return false;
        }
    }

    void Fire()
    {
        AnimateFire();

        // Set even when no volley went out, so the next try waits a full _fireRate.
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
        if (SentinelMotion.instance == null)
        {
            return;
        }

        if (SentinelMotion.instance.IsFlipping == true)
        {
            return;
        }

        // A body at rest fires nothing.
        if (_rigidBody.velocity.magnitude == 0)
        {
            return;
        }

        for (int i = 0; i < 3; i++)
        {
            // Each pass takes its own pool object; a null result skips that shot, so fewer than
            // three may fire.
            GameObject lazerObject = _lazerPool.GetObjectFromPool();

            if (lazerObject != null)
            {
                BuddyLazer buddyLazer = lazerObject.GetComponent<BuddyLazer>();

                if (buddyLazer != null)
                {
                    var newY = transform.position.y;
                    var newX = transform.position.x;
                    var newZ = transform.position.z;

                    // Example with extents.x of 10 at x 100: facing left spawns the shot at 84,
                    // facing right at 113.
                    if (_spriteRenderer.flipX == true)
                    {
                        newX -= _spriteRenderer.bounds.extents.x + 6;
                    }
                    else
                    {                        
                        newX += _spriteRenderer.bounds.extents.x + 3;
                    }

                    // Slight offset to fire lazers at different positions of y-axis
                    if (i == 0)
                    {
                        // Shot 0 starts extents.y + 3 above centre, shot 1 starts extents.y - 1
                        // below, and shot 2 starts two units above.
                        newY += _spriteRenderer.bounds.extents.y + 3;
                    }
                    else if (i == 1)
                    {
                        newY -= _spriteRenderer.bounds.extents.y - 1;
                    }
                    else
                    {
                        newY += 2;
                    }

                    Vector3 newPosition = new Vector3(newX, newY, newZ);

                    lazerObject.transform.position = newPosition;

                    Vector3 newDirection;

                    float newDirectionY = 0;

                    // Shot 0 heads diagonally up, shot 1 diagonally down and shot 2 straight
                    // ahead, matching their start offsets.
                    if (i == 0)
                    {
                        newDirectionY = 1.0f;
                    }
                    else if (i == 1)
                    {
                        newDirectionY = -1.0f;
                    }
                                        
                    if (_spriteRenderer.flipX == true)
                    {
                        newDirection = new Vector3(-1.0f, newDirectionY);
                    }
                    else
                    {
                        newDirection = new Vector3(1.0f, newDirectionY);
                    }

                    buddyLazer.Fire(newDirection);
                }
            }
        }
    }
}
