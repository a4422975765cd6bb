/*
 * A pooled enemy shot whose speed is randomised per shot within a configured range. It flies in
 * the given direction and is pooled when its lifespan ends or when it touches a sentinel that is
 * not flipping.
 */
using UnityEngine;

public class EnemyFire : MonoBehaviour, IPoolableGameObject
{
    private Rigidbody2D _rigidBody;

    private float _timeToDie;

    public float _Speed = 300f;
    public float _LifeSpan = 1.5f;

    /// <summary>
    /// Multipliers applied to _Speed. Both default to 1, so speed is fixed unless they are changed;
    /// 0.5 and 1.5 would give a speed between 150 and 450.
    /// </summary>
    public float _SpeedRangeMin = 1f;
    public float _SpeedRangeMax = 1f;

    public bool IsAvailable
    {
        get
        {
            return !gameObject.activeSelf;
        }
    }

    public void ResetForPool()
    {
        _rigidBody.velocity = new Vector3(0, 0, 0);
        _timeToDie = 0;

        gameObject.SetActive(false);
    }

    public void RetrieveFromPool()
    {
        gameObject.SetActive(true);
    }

    void Awake()
    {
        _rigidBody = GetComponent<Rigidbody2D>();
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (_timeToDie != 0
            && Time.time > _timeToDie)
        {
            ResetForPool();
        }
    }

    public void Fire(Vector3 towardLocation)
    {
        // Float Random.Range can return either bound, so the multiplier lies anywhere in
        // [_SpeedRangeMin, _SpeedRangeMax].
        Vector3 velocity = towardLocation.normalized * (_Speed * Random.Range(_SpeedRangeMin, _SpeedRangeMax));
        _rigidBody.velocity = velocity;

        _timeToDie = Time.time + _LifeSpan;
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        SentinelMotion sentinelMotion = col.gameObject.GetComponent<SentinelMotion>();
        // While the sentinel is flipping the shot passes through it and keeps flying until its
        // deadline. Other colliders are ignored here.
        if (sentinelMotion != null && !sentinelMotion.IsFlipping)
        {
            ResetForPool();

            return;
        }
    }
}
