/*
 * Controls a multi-section enemy. Awake sorts its direct children by name into a body, gun shells,
 * side cannons and eyes, and collects every child with an Armour as a section. Each frame it turns
 * newly lost sections into one point of damage on its own Armour and unlocks a second stage once
 * every shell is gone. It also fires rear lasers while moving left near the sentinel, and lets the
 * stage-two side cannons fire only while moving right. Movement starts when MoveIntoView is
 * called: a slide to y 0, then an endless random back-and-forth DOTween sequence.
 */
using DG.Tweening;
using HSGlobals;
using static HSGlobals.GameGlobals;
using HyperSentinel.Controller;
using System.Collections.Generic;
using UnityEngine;

public class EnergizerControl : MonoBehaviour {
    private enum MoveState
    {
        Stationary,
        MoveIntoView,
        BackAndForward,
    }

    public ExplosionEffect _destroyedExplosionEffect = null;
    public ExplosionEffect ExplosionBlastPrefab = null;
    public float RearFireRate = 0.75f;
    public float DetectionRadius = 175.0f;

    /// <summary>
    /// Holds one entry per direct child that has an Armour component, whatever its name. The count
    /// sets how many hits this object's own Armour takes to kill.
    /// </summary>
    private List<Armour> _enemySections = new List<Armour>();
    private List<GameObject> _enemyShell = new List<GameObject>();
    private List<SideCannon> _sideCannons = new List<SideCannon>();
    private GameObject _body = null;
    private List<EnergizerEye> _eyes = new List<EnergizerEye>();
    private SpriteRenderer _renderer = null;
    private PoolBuilder _rearLazerPool = null;
    private SoundFxPlayer _soundPlayer;
    private GameplayManager _gameplayManager;
    private Armour _armour = null;
    /// <summary>
    /// Parallel to _enemySections by index. It marks sections already turned into damage, so each
    /// loss counts only once.
    /// </summary>
    private bool[] _sectionDestroyed = null;
    private Sequence _moveSequence = null;
    private MoveState _currentMoveState = MoveState.Stationary;
    private GameGlobals.HorizontalDirection _moveDirection = HorizontalDirection.Right;
    private float _NextRearFireRate = 0;
    private float _LastRearFireTime = 0;
    private bool _stage2Activated = false;

    private bool _isExploding = false;

    public int TotalSections { get { return _enemySections.Count; } }

    /// <summary>
    /// A zero last fire time means no rear shot has been taken yet, so the first shot is allowed
    /// immediately.
    /// </summary>
    private bool HasLastRearFireTimeElapsed
    {
        get
        {
            if (_LastRearFireTime == 0) { return true; }

            if (Time.time - _LastRearFireTime > _NextRearFireRate) { return true; }

            return false;
        }
    }

    private bool IsInRearDetectionRadius
    {
        get
        {
            if (_renderer == null || SentinelRender.instance == null)
            {
                return false;
            }

            float distance = SpriteHelper.DistanceToLocation(_renderer.transform, SentinelRender.instance.transform.position);
            return (distance < DetectionRadius);
        }
    }

    // Use this for initialization
    private void Awake()
    {
        // Iterates direct children only. The name checks are independent, so a child in a named
        // group is also added as a section if it has an Armour.
        foreach (Transform section in transform)
        {
            if (section.name == "Body")
            {
                _body = section.gameObject;
            }

            if (section.name == "Shell")
            {
                _enemyShell.Add(section.gameObject);
            }

            if (section.name == "SideCannon")
            {
                SideCannon sideCannon = section.GetComponent<SideCannon>();
                if (sideCannon != null)
                {
                    _sideCannons.Add(sideCannon);
                }
            }

            if (section.name == "Eye")
            {
                EnergizerEye eye = section.GetComponent<EnergizerEye>();
                if (eye != null)
                {
                    _eyes.Add(eye);
                }
            }

            Armour armour = section.GetComponent<Armour>();
            if (armour != null)
            {
                _enemySections.Add(armour);
            }
        }

        PoolBuilder[] poolBuilders = GetComponents<PoolBuilder>();
        foreach (PoolBuilder builder in poolBuilders)
        {
            // The pool is chosen by its prefab name; if several match, the last one found is used.
            if (builder._poolabeGameObject.name == "EnemyFireCurl")
            {
                _rearLazerPool = builder;
            }
        }

        // Gameplay manager
        GameObject gameplayObject = GameObject.FindGameObjectWithTag(GameGlobals.GameObjectTags.Game);
        if (gameplayObject != null)
        {
            _gameplayManager = gameplayObject.GetComponent<GameplayManager>();
        }

        _soundPlayer = AudioUtils.GetSoundFxPlayer();

        // Requires a child named Body, because the renderer taken from it is used for range
        // checks, rear-fire offsets and explosion placement.
        _renderer = _body.GetComponent<SpriteRenderer>();
        _armour = GetComponent<Armour>();
    }

    private void Start()
    {
        // Each lost section deals exactly one damage, so this object dies once all sections are
        // gone; for example, 6 sections give 6 hits to kill.
        _armour._HitsToKill = TotalSections;

        // Allocated here from the list filled in Awake. The list does not change afterwards, so
        // the two arrays stay aligned by index.
        _sectionDestroyed = new bool[TotalSections];

        _isExploding = false;
    }

    // Update is called once per frame
    private void Update()
    {
        if (_isExploding) { return; }

        UpdateDestroyedState();

        CheckActivateStage2();

        // Rear lasers fire only while the pattern is moving left, with the sentinel within
        // DetectionRadius and the random wait elapsed.
        if (_currentMoveState == MoveState.BackAndForward &&
            _moveDirection == HorizontalDirection.Left &&
            IsInRearDetectionRadius && HasLastRearFireTimeElapsed)
        {
            RearFire();
        }

        if (_stage2Activated)
        {
            // After stage 2, side cannons may fire only during the rightward push of the pattern.
            bool allowSideCannonFire = (_currentMoveState == MoveState.BackAndForward && _moveDirection == HorizontalDirection.Right);
            _sideCannons.ForEach((c) =>
            {
                c.AllowFire = allowSideCannonFire;
            });
        }
    }

    public void MoveIntoView()
    {
        SetNewMoveState(MoveState.MoveIntoView);
    }

    private void SetNewMoveState(MoveState newState)
    {
        // State is set before the switch so the guard in MovePatternBackForward sees
        // BackAndForward.
        _currentMoveState = newState;
        switch (newState)
        {
            case MoveState.Stationary:
                MoveStop();
                break;

            case MoveState.MoveIntoView:
                MoveToCentreLine();
                break;

            case MoveState.BackAndForward:
                MovePatternBackForward();
                break;
        }
    }

    private void MoveStop()
    {
        if (_moveSequence == null) { return; }

        _moveSequence.Kill();
    }

    private void MoveToCentreLine()
    {
        // Slides to y 0 over 4 seconds, then starts the repeating pattern.
        transform.DOMoveY(0, 4).OnComplete(() => 
        {
            SetNewMoveState(MoveState.BackAndForward);
        });
    }

    private void MovePatternBackForward()
    {
        // Ends the loop once the state has changed, since OnComplete calls this method again.
        if (_currentMoveState != MoveState.BackAndForward)
        {
            return;
        }

        // Each cycle pushes right by a relative 200 to 450 units, then moves to an absolute x
        // between -200 and 0.
        float moveAmount = UnityEngine.Random.Range(200.0f, 450.0f);
        float goBackAmount = UnityEngine.Random.Range(-200.0f, 0.0f);
        float moveYAmount = 0;

        // The target y goes to the other side of the field. Above half the top bound it is picked
        // in the lower region, below half the bottom bound in the upper region, and otherwise in a
        // wide middle range. With bounds of ±200 and y at 150, the next y lies between -150 and 0.
        if (transform.position.y > GameWorld.instance.maxBounds.y * 0.5f)
        {
            moveYAmount = UnityEngine.Random.Range(GameWorld.instance.minBounds.y * 0.75f, 0.0f);
        }
        else if (transform.position.y < GameWorld.instance.minBounds.y * 0.5f)
        {
            moveYAmount = UnityEngine.Random.Range(0.0f, GameWorld.instance.maxBounds.y * 0.75f);
        }
        else
        {
            moveYAmount = UnityEngine.Random.Range(GameWorld.instance.minBounds.y * 0.5f, GameWorld.instance.maxBounds.y * 0.75f);
        }

        _moveSequence = DOTween.Sequence();
        // A random pause of 0.25 to 1 second comes before each push.
        _moveSequence.AppendInterval(UnityEngine.Random.Range(0.25f, 1.0f));

        _moveSequence.AppendCallback(() =>
        {
            _moveDirection = HorizontalDirection.Right;

            // Rotate the guns up all at the same time
            foreach (GameObject shell in _enemyShell)
            {
                if (shell != null)
                {
                    shell.transform.DOLocalRotate(new Vector3(0, 0, 0), 1.5f);
                }
            }
        });
        _moveSequence.Append(transform.DOBlendableLocalMoveBy(new Vector3(moveAmount, 0), 4.0f).SetEase(Ease.Linear));

        _moveSequence.AppendCallback(() =>
        {
            _moveDirection = HorizontalDirection.Left;
             
            // Then rotate the guns left
            foreach (GameObject shell in _enemyShell)
            {
                if (shell != null)
                {
                    // Shells flipped vertically (y scale -1) tilt to 20 degrees; the others tilt
                    // to -20.
                    shell.transform.DOLocalRotate(new Vector3(0, 0, (shell.transform.localScale.y == -1) ? 20 : -20), 0.1f);
                }
            }
        });

        _moveSequence.Append(transform.DOMove(new Vector3(goBackAmount, moveYAmount), 2.0f).SetEase(Ease.Linear));        

        // Loop back to moveback
        _moveSequence.OnComplete(() => 
        {
            MovePatternBackForward();
        });
    }

    private void UpdateDestroyedState()
    {
        // A section counts as lost when it is gone from the scene or its Armour reports destroyed.
        // Each loss deals one damage.
        for (int i = 0; i < _enemySections.Count; i++)
        {
            bool alreadyDestroyed = _sectionDestroyed[i];
            if (!alreadyDestroyed)
            {
                if (_enemySections[i] == null || _enemySections[i].destroyed)
                {
                    _sectionDestroyed[i] = true;
                    _armour.TakeDamage(1);
                }
            }
        }
    }

    private void CheckActivateStage2()
    {
        if (_stage2Activated) { return; }

        // Get all the shell covers
        int shellsDestroyed = 0;
        // Counts the shells that no longer exist. With no Shell children, 0 equals 0, so stage 2
        // begins on the first update.
        foreach (GameObject shell in _enemyShell)
        {
            // Destroyed
            if (shell == null) 
            { 
                shellsDestroyed++;
                continue; 
            }
            if (shell.gameObject == null) 
            { 
                shellsDestroyed++;
                continue; 
            }
        }

        // All shells destroyed activate
        if (shellsDestroyed == _enemyShell.Count)
        {
            // Remove the shield
            DeflectorShield shield = GetComponentInChildren<DeflectorShield>();
            if (shield != null) { shield.gameObject.SetActive(false); }

            // Activate the SideCannons
            _sideCannons[0].gameObject.SetActive(true);
            // Indexes the first two side cannons, so at least two must exist. They slide to local
            // y 25 and -25 over one second.
            _sideCannons[0].GetComponent<Collider2D>().enabled = true;
            _sideCannons[0].transform.DOLocalMoveY(25, 1.0f);

            _sideCannons[1].gameObject.SetActive(true);
            _sideCannons[1].GetComponent<Collider2D>().enabled = true;
            _sideCannons[1].transform.DOLocalMoveY(-25, 1.0f);

            // Eye colliders are enabled only at this point.
            _eyes.ForEach((e) => 
            {
                e.GetComponent<Collider2D>().enabled = true;
            });

            _stage2Activated = true;
        }
    }

    /// <summary>
    /// Not called from this class. The _isExploding flag makes repeat calls do nothing.
    /// </summary>
    private void OnDestroyed()
    {
        if (_isExploding) { return; }

        _isExploding = true;

        // The target is reported only in the BossBattle state. This relies on the GameplayManager
        // found in Awake.
        if (_gameplayManager.CurrentState == GameplayManager.GameplayState.BossBattle && TargetHandler.instance != null)
        {
            TargetHandler.instance.TargetDestroyed();
        }

        AnimateDestroyed();

        // The position is still readable here because Unity's Destroy takes effect only at the end
        // of the frame.
        GameGlobals.gameEvent.SendEnemyDestroyedEvent(transform.position, EntityType.EnergizerControl);
    }

    private void AnimateDestroyed()
    {
        // Kills the movement sequence before the object is destroyed.
        MoveStop();

        CreateExplosion();
        CreateExplosionLarge(1.0f);

        Explodable explodable = null;
        if (_body != null)
        {
            explodable = _body.transform.GetComponent<Explodable>();
        }
        if (explodable != null)
        {
            explodable.explode(true, true);
        }

        ControllerHelper.Base().VibrateStart(VibrateIntensity.Extreme);

        // The explosion objects are separate instances, so they outlive this object and are
        // removed by their own delayed calls.
        Destroy(gameObject);
    }

    private void CreateExplosion()
    {
        ExplosionEffect explosionObject = Instantiate(_destroyedExplosionEffect) as ExplosionEffect;
        explosionObject.transform.position = transform.position;
        explosionObject.SetScale(2.0f);
        explosionObject.Animate();

        _soundPlayer.Play("ExplosionBig");

        // The effect is scaled 2x and removed after half a second.
        DOVirtual.DelayedCall(0.5f, () => { Destroy(explosionObject.gameObject); });
    }

    private void CreateExplosionLarge(float blastDuration)
    {
        // Places three red blast circles at random points inside the body sprite's bounds. Each
        // grows to 1.5 and is removed after blastDuration.
        for (int i = 0; i < 3; i++)
        {
            ExplosionEffect blast = Instantiate(ExplosionBlastPrefab) as ExplosionEffect;
            float xPos = UnityEngine.Random.Range(_renderer.transform.position.x - _renderer.bounds.extents.x, _renderer.transform.position.x + _renderer.bounds.extents.x);
            float yPos = UnityEngine.Random.Range(_renderer.transform.position.y - _renderer.bounds.extents.y, _renderer.transform.position.y + _renderer.bounds.extents.y);

            blast.transform.position = new Vector3(xPos, yPos, _renderer.transform.position.z);

            ExplosionCircleBlastAnimator bodyAnim = blast.GetComponent<ExplosionCircleBlastAnimator>();
            bodyAnim.CircleColour = ColourHelper.RedColour;
            bodyAnim.ScaleXDuration = blastDuration;
            bodyAnim.ScaleYDuration = blastDuration;
            bodyAnim.ScaleXFrom = 0;
            bodyAnim.ScaleYFrom = 0;
            bodyAnim.ScaleXTo = 1.5f;
            bodyAnim.ScaleYTo = 1.5f;
            bodyAnim.Animate();

            DOVirtual.DelayedCall(blastDuration, () => { Destroy(blast.gameObject); });
        }
    }

    private void RearFire()
    {
        if (_rearLazerPool == null) { return; }

        // Skips when the pool is missing, empty or fully in use. The fire time is stored only when
        // a shot can be taken.
        if (_rearLazerPool._poolSize == 0) { return; }

        if (!_rearLazerPool.IsAnyAvailable) { return; }

        _LastRearFireTime = Time.time;

        GameObject poolableGameObject = _rearLazerPool.GetObjectFromPool();
        if (poolableGameObject != null)
        {
            EnemyFire lazerFire = poolableGameObject.GetComponent<EnemyFire>();
            if (lazerFire != null)
            {
                // The shot spawns 13 units above or below centre at random. Its x sits behind the
                // body: the position x plus 15, plus the sprite half-width, plus 2.
                float posYMine = (UnityEngine.Random.Range(0, 2) == 0) ? transform.position.y + 13.0f : transform.position.y - 13.0f;
                float startBackX = transform.position.x + 15.0f;
                float zPos = transform.position.z;

                startBackX += _renderer.bounds.extents.x + 2.0f;

                Vector3 fireFrom = new Vector3(startBackX, posYMine, zPos);
                poolableGameObject.transform.position = fireFrom;

                _soundPlayer.Play("Lazer6");

                lazerFire.Fire(Vector3.right);

                // The next wait is random from 0 to 1.75 times RearFireRate; with 0.75 that is 0
                // to 1.3125 seconds.
                _NextRearFireRate = UnityEngine.Random.Range(0.0f, RearFireRate * 1.75f);
            }
        }
    }
}
