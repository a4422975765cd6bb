/*
 * Drives an enemy that hunts the sentinel: each unpaused frame, while the sentinel is within
 * DetectionRadius, it turns its body and shadow to face it and, once MoveTimer seconds have passed
 * since the last launch, sets off towards a point within 25 units of it. Out of range, or when
 * running past the world bounds, it stops and resets its timer. Armour hits play a thud and flash
 * the colour mask; destruction runs once, stops the body, fires four beams and, after 0.5 s,
 * spawns the explosion, adds HitScore and destroys the beams and the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using HSGlobals;

public class Sentient : MonoBehaviour 
{    
    public GameObject ExplosionBeamPrefab;
    
    private GameObject _body, _shadow, _beam1, _beam2;
    private Rigidbody2D _rigidBody;
    private Armour _armour;
    private SoundFxPlayer _soundPlayer;
    private _2dxFX_Color _colourMask;

    private bool _isExploding;
    private float _LastMoveTime;

    public float DetectionRadius = 300f;
    public float Speed = 250f;
    public float MoveTimer = 2f;

    public int HitScore = 20;
    


    /// <summary>
    /// Holds all four beams made by CreateBeam so the delayed call in Explode can destroy them.
    /// </summary>
    private List<GameObject> _explodeBeam = new List<GameObject>();

    #region Properties
    private bool HasLastMoveTimeElapsed
    {
        get
        {
            // For example, with MoveTimer 2 a launch at 5 s allows the next one after 7 s; 0 means
            // no launch is pending, so the check passes at once.
            if (_LastMoveTime == 0f) return true;
            if (Time.time - _LastMoveTime > MoveTimer) return true;

            return false;
        }
    }

    private bool IsInDetectionRadius
    {
        get
        {
            // With no sentinel present, Update takes the out-of-range branch and keeps the enemy
            // still.
            if (SentinelRender.instance == null) return false;

            return SpriteHelper.DistanceToLocation(transform, SentinelRender.instance.transform.position) < DetectionRadius;
        }
    }

    public bool IsDestroyed
    {
        get { return _armour.destroyed;}
    }

    public bool IsInMotion
    {
        get
        {
            // Unlike Sauceroid, motion is read from the rigidbody's velocity rather than a flag.
            return ((_rigidBody.velocity.magnitude != 0) && (!_isExploding));            
        }
    }
    #endregion

    #region Unity
    private void Awake()
    {
        // Children are matched by exact name; _colourMask is read from "Body" on the last line, so
        // that child has to exist.
        foreach (Transform child in transform)
        {
            if (child.name == "Body")
                _body = child.gameObject;

            if (child.name == "Shadow")
                _shadow = child.gameObject;
        }

        _soundPlayer = AudioUtils.GetSoundFxPlayer();
        _rigidBody = GetComponent<Rigidbody2D>();
        _armour = GetComponent<Armour>();
        _colourMask = _body.GetComponent<_2dxFX_Color>();
    }

    void Start()
    {     
        _isExploding = false;
    }

    void Update()
    {
        // don't do anything on pause
        if (Time.timeScale == 0f) return;
        if (_isExploding) return;

        if (IsInDetectionRadius)
        {   
            // Bounds are enforced only in range; a stop here resets _LastMoveTime to 0, so the
            // check below relaunches towards the sentinel in the same frame.
            CheckWorldBounds();      
            RotateToLocation(SentinelRender.instance.transform.position);
            
            if (HasLastMoveTimeElapsed)
            {
                // The target is jittered by up to 25 units on each axis around the sentinel, while
                // z keeps the enemy's own depth.
                var x = SentinelRender.instance.transform.position.x + Random.Range(-25f, 25f);
                var y = SentinelRender.instance.transform.position.y + Random.Range(-25f, 25f);
                var z = transform.position.z;
                MoveToLocation(new Vector3(x, y, z));
            }
        }
        else
        {
            // Called every frame while out of range, which keeps _LastMoveTime at 0 so the first
            // frame back in range launches straight away.
            MoveStop();
        }       
	}
    #endregion
    
    private void CheckWorldBounds()
    {
        // if moving away from the world bounds - stop.
        if ((transform.position.x < GameWorld.instance.minBounds.x) && (_rigidBody.velocity.x < 0) ||
            (transform.position.x > GameWorld.instance.maxBounds.x) && (_rigidBody.velocity.x > 0) ||
            (transform.position.y < GameWorld.instance.minBounds.y) && (_rigidBody.velocity.y < 0) ||
            (transform.position.y > GameWorld.instance.maxBounds.y) && (_rigidBody.velocity.y > 0))
        {
            // Stops only when past a bound and still moving outward, so the body can come back in;
            // unlike Sauceroid these are the full bounds.
            MoveStop();
        }
    }

    private void RotateToLocation(Vector3 toLocation)
    {
        // Body and shadow are turned separately, each with a 0.3 s tween towards the target.
        if (_body != null) SpriteHelper.RotateToLocationTween(_body.transform, toLocation, 0.3f, 0f);
        if (_shadow != null) SpriteHelper.RotateToLocationTween(_shadow.transform, toLocation, 0.3f, 0f);
    }


    private void MoveToLocation(Vector3 toLocation)
    {
        // With Speed 250 the launch speed is between 175 and 325.
        var spd = Random.Range(Speed*.70f, Speed*1.3f);
        var dir = (toLocation - transform.position).normalized*spd;
        _rigidBody.velocity = dir;
        _LastMoveTime = Time.time;
    }

    private void MoveStop()
    {
        if (_rigidBody.velocity.magnitude != 0) _rigidBody.velocity = new Vector3(0, 0, 0);
        _LastMoveTime = 0f;
    }

    #region Armour Events
    /// <summary>
    /// Armour hit event.
    /// </summary>
    private void OnTakeDamage()
    {
        // Hits that land once the explosion has begun are ignored.
        if (_isExploding) return;

        // play hit noise
        _soundPlayer.Play("Thud");

        // Animate hit
        StartCoroutine(AnimateHit(0.2f));
    }

    /// <summary>
    /// Armour destroyed event.
    /// </summary>
    private void OnDestroyed()
    {
        // Guards against a second destroyed call; the flag also stops Update and further hit
        // handling.
        if (_isExploding) return;

        _isExploding = true;

        // stop movement 
        MoveStop();

        // explode
        Explode();

        // send destroyed event
        GameGlobals.gameEvent.SendEnemyDestroyedEvent(transform.position, EntityType.Sentient);
    }

    private IEnumerator AnimateHit(float animTime)
    {
        if (_colourMask == null) yield return new  WaitForEndOfFrame();
                
        _colourMask.enabled = true;
        yield return new WaitForSeconds(animTime);
        _colourMask.enabled = false;
    }
    #endregion


    #region Death Animation
    public void Explode()
    {
        // The object shrinks to 0.65 then grows to 1.35, 0.35 s each, while the beams fire; the
        // delayed call ends it after 0.5 s.
        var seq = DOTween.Sequence();
        const float scaleTime = 0.35f;
        seq.Append(transform.DOScale(new Vector3(0.65f, 0.65f, 0.65f), scaleTime));
        seq.Append(transform.DOScale(new Vector3(1.35f, 1.35f, 1.35f), scaleTime));        
        CreateBeam();

        float timedelay = 0.5f;

        DOVirtual.DelayedCall(timedelay, () =>
        {
            AnimateExplosionEnd();
            foreach (var beam in _explodeBeam)
            {                
                Destroy(beam);
            }          
            
            Destroy(gameObject);            
        });
    }

    private void AnimateExplosionEnd()
    {
        // Score is added here, when the explosion ends, not on each hit.
        EnemyExplosion.Create(transform, EnemyExplosion.EnemyExplosionTypes.StarRed);
        _soundPlayer.Play("ExplosionTechno");

        if (ScoreHandler.instance != null)
            ScoreHandler.instance.UpdateScore(HitScore);

        Destroy(gameObject);
    }

    private void CreateBeam()
    {
        

        // Each loop makes two beams at the enemy's position, one turning +180 and one -180 degrees
        // over 0.45 s; the first pair gets the L settings and the second the R settings, four
        // beams in all.
        for (int i = 0; i < 2; i++)
        {
            float rot_z = i == 0 ? 180f : -180f;

            var beam = Instantiate(ExplosionBeamPrefab);
            beam.transform.position = transform.position;                      

            beam.transform.DOLocalRotate(new Vector3(0f, 0f, rot_z), 0.45f, RotateMode.LocalAxisAdd);

            _explodeBeam.Add(beam);

            AnimateBeamL(beam);
        }
        
        for (int i = 0; i < 2; i++)
        {
            float rot_z = i == 0 ? 180f : -180f;

            var beam = Instantiate(ExplosionBeamPrefab);
            beam.transform.position = transform.position;

            beam.transform.DOLocalRotate(new Vector3(0f, 0f, rot_z), 0.45f, RotateMode.LocalAxisAdd);

            _explodeBeam.Add(beam);

            AnimateBeamR(beam);
        }
    }

    private void AnimateBeamL(GameObject beam)
    {
        var animator = beam.GetComponent<ExplosionBeamAnimator>();
        animator.BeamColour = ColourHelper.RGBToUnity(ColourHelper.RedColour);
        animator.ScaleXDuration = 0.25f;
        animator.ScaleYDuration = 0.2f;
        // The negative x and y targets are opposite in sign to those set in AnimateBeamR.
        animator.ScaleXTo = -CameraHelper.SceneCameraBounds.size.x;
        animator.ScaleYTo = -1.5f;
        animator.Animate();
        DOVirtual.DelayedCall(0.25f, () =>
        {
            animator.AnimateBack();
        });
    }

    private void AnimateBeamR(GameObject beam)
    {
        // Stretches to the camera width and 1.5 high, then retracts after 0.25 s.
        var animator = beam.GetComponent<ExplosionBeamAnimator>();
        animator.BeamColour = ColourHelper.RGBToUnity(ColourHelper.RedColour);
        animator.ScaleXDuration = 0.25f;
        animator.ScaleYDuration = 0.2f;
        animator.ScaleXTo = CameraHelper.SceneCameraBounds.size.x;
        animator.ScaleYTo = 1.5f;
        animator.Animate();
        DOVirtual.DelayedCall(0.25f, () =>
        {
            animator.AnimateBack();
        });
    }
    #endregion
}
