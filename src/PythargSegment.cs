/*
 * Drives one segment of a multi-part boss. It moves the segment along a looping wave path and
 * switches its sorting layer, collider and glow as it rises above or drops below a height band. It
 * also steps the segment through a fixed chain of damage states, swapping sprites and reloading
 * the Armour hit count so one segment takes a shell phase and then a body phase. Awake caches the
 * components and tagged scene objects that every later method relies on. Hits add score, flesh
 * fire and flash effects, and termination plays timed explosions before destroying the game
 * object.
 */
using HyperSentinel.Controller;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System.Linq;

public class PythargSegment : MonoBehaviour
{
    /// <summary>
    /// Shell starts at 1 and SetNextSegmentState adds 1, so the declaration order is the exact
    /// order a segment passes through: Shell 1, ShellDestroyed 2, Body 3, Bone 4, Termination 5.
    /// </summary>
    public enum SegmentState { Shell = 1, ShellDestroyed, Body, Bone, Termination };
    /// <summary>
    /// InFront uses the enemy ship sorting layer and may enable collider and glow; Behind uses the
    /// background layer and disables both.
    /// </summary>
    public enum DisplayState {  InFront, Behind };

    public Sprite ShellDestroyed, Body, BodyDestroyed;
    public GameObject ShellDestroyedPrefab;
    public ExplosionEffect FleshExplosionBlastPrefab, DestroyedExplosionEffect;
    public GameObject ExplosionBeamPrefab;
    /// <summary>
    /// The shell count is loaded into Armour in Start, and the body count replaces it in
    /// TransformToBody.
    /// </summary>
    public int HitScore = 2, ShellArmourHitsToKill = 20, BodyArmourHitsToKill = 20;
    /// <summary>
    /// MoveTime is the duration of each half of the path loop; YCurveDistance is the vertical swing
    /// between neighbouring path nodes.
    /// </summary>
    public float MoveTime = 10, YCurveDistance = 150;
    public int NumberOfCurves = 9;
    public float VerticalDisplayStateDistance = 70;    // if the YPosition is above or below this number, the display state changes
    /// <summary>
    /// Seconds of delay before termination effects begin, used by both TransformToTermination and
    /// ExplodeHead.
    /// </summary>
    public float TerminationExplosionDelay;

    GameplayManager _gameplayManager;
    SoundFxPlayer _soundPlayer;
    _2dxFX_Color _colourMask;
    /// <summary>
    /// Holds the endlessly looping path tween so StopMove can kill it.
    /// </summary>
    Sequence _moveSequence;
    SpriteRenderer _segmentRenderer, _shadowRenderer;
    Light _glowLight;
    HSGlobals.GameGlobals.HorizontalDirection _currentDirection = HSGlobals.GameGlobals.HorizontalDirection.Left;
    Collider2D _collider;
    Armour _armour;
    PythargFlesh _pythargFlesh;
    GameCamera _gameCamera;
    /// <summary>
    /// Endless smoke loop started in the Bone state; it is killed in AnimateTermination just before
    /// the object is destroyed.
    /// </summary>
    Sequence _explosionSequence;
    CurtainRender _curtainRender;
    SegmentState _segmentState = SegmentState.Shell;
    DisplayState _displayState;
    /// <summary>
    /// Beams spawned during the head termination, all destroyed together at the final explosion.
    /// </summary>
    List<GameObject> _beams = new List<GameObject>();

    public DisplayState CurrentDisplayState { get { return _displayState; } }
    public SegmentState CurrentSegmentState { get { return _segmentState; } }
    public HSGlobals.GameGlobals.HorizontalDirection CurrentDirection { get { return _currentDirection; } }
    /// <summary>
    /// Reports false when there is no Armour component, so armour-less segments never count as
    /// destroyed.
    /// </summary>
    public bool IsDestroyed
    {
        get
        {
            if (HasArmour)
            {
                return _armour.destroyed;
            }
            return false;
        }
    }
    public bool HasArmour
    {
        get
        {
            if (_armour == null)
            {
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Shadow and Glow children are matched by exact name, and Update, the state transforms and
    /// SetDisplayeState use them directly, so the segment prefab needs both children.
    /// </summary>
    void Awake()
    {
        _segmentRenderer = GetComponent<SpriteRenderer>();
        foreach (Transform child in transform)
        {
            if (child.name == "Shadow")
            {
                _shadowRenderer = child.gameObject.GetComponent<SpriteRenderer>();
            }
            if (child.name == "Glow")
            {
                _glowLight = child.gameObject.GetComponent<Light>();
            }
        }
        _collider = GetComponent<Collider2D>();
        _soundPlayer = AudioUtils.GetSoundFxPlayer();
        _colourMask = GetComponent<_2dxFX_Color>();
        _armour = GetComponent<Armour>();
        _pythargFlesh = GetComponent<PythargFlesh>();
        // Each tagged lookup leaves its field null when no object carries the tag.
        GameObject curtainObject = GameObject.FindGameObjectWithTag(HSGlobals.GameGlobals.GameObjectTags.Curtains);
        if (curtainObject != null)
        {
            _curtainRender = curtainObject.GetComponentInChildren<CurtainRender>();
        }
        GameObject gameGameObject = GameObject.FindGameObjectWithTag(HSGlobals.GameGlobals.GameObjectTags.Game);
        if (gameGameObject != null)
        {
            _gameplayManager = gameGameObject.GetComponent<GameplayManager>();
        }
        GameObject mainCamera = GameObject.FindGameObjectWithTag(HSGlobals.GameGlobals.GameObjectTags.MainCamera);
        if (mainCamera != null)
        {
            _gameCamera = mainCamera.GetComponent<GameCamera>();
        }
    }

    /// <summary>
    /// Runs after Awake, so _armour is already cached when the shell hit count is applied.
    /// </summary>
    void Start()
    {
        if (_armour != null)
        {
            _armour._HitsToKill = ShellArmourHitsToKill;
        }
    }

    /// <summary>
    /// The display switch uses two thresholds. With VerticalDisplayStateDistance 70, rising to y=80
    /// switches to Behind, falling back to y=0 stays Behind, and only y&lt;=-70 returns to InFront.
    /// </summary>
    void Update()
    {
        // change display state based on YPosition
        if (transform.position.y >= VerticalDisplayStateDistance && _displayState == DisplayState.InFront)
        {
            SetDisplayeState(DisplayState.Behind);
        }
        else if(transform.position.y <= -VerticalDisplayStateDistance && _displayState == DisplayState.Behind) {
            SetDisplayeState(DisplayState.InFront);
        }

        // update horizontal flip for shadow
        if (CurrentDirection == HSGlobals.GameGlobals.HorizontalDirection.Left)
        {
            if (_segmentRenderer.flipX == false)
            {
                _shadowRenderer.flipX = true;
                _segmentRenderer.flipX = true;
            }
        }
        else
        {
            if (_segmentRenderer.flipX == true)
            {
                _shadowRenderer.flipX = false;
                _segmentRenderer.flipX = false;
            }
        }
    } 

    /// <summary>
    /// The guard stops the state at Termination, since adding 1 to it would give 6, a value no
    /// switch case handles. Example: Body (3) advances to Bone (4).
    /// </summary>
    public void SetNextSegmentState()
    {
        if (_segmentState == SegmentState.Termination)
        {
            return;
        }
        SetSegmentState(_segmentState + 1);
    }

    /// <summary>
    /// Each case runs its visual transform before storing the new state, while Shell only records
    /// the state.
    /// </summary>
    void SetSegmentState(SegmentState newState)
    {
        switch(newState)
        {
            case SegmentState.Shell:
                _segmentState = newState;
                break;
            case SegmentState.ShellDestroyed:
                TransformToShellDestroyed();
                _segmentState = newState;
                break;
            case SegmentState.Body:
                TransformToBody();
                _segmentState = newState;
                break;
            case SegmentState.Bone:
                TransformToBones();
                _segmentState = newState;
                break;
            case SegmentState.Termination:
                TransformToTermination();
                _segmentState = newState;
                break;
        }
    }

    /// <summary>
    /// Disabling the collider makes the segment unhittable until TransformToBody turns it back on.
    /// </summary>
    public void TransformToShellDestroyed()
    {
        _segmentRenderer.sprite = ShellDestroyed;
        _shadowRenderer.sprite = ShellDestroyed;
        _collider.enabled = false;
    }

    /// <summary>
    /// Leaves a separate destroyed-shell object at the current position, then re-arms Armour with
    /// the body hit count and resets it so body damage starts from zero.
    /// </summary>
    public void TransformToBody()
    {
        GameObject shell = Instantiate(ShellDestroyedPrefab);
        shell.transform.position = transform.position;
        _segmentRenderer.sprite = Body;
        _shadowRenderer.sprite = Body;
        _collider.enabled = true;
        if (_armour != null)
        {
            _armour._HitsToKill = BodyArmourHitsToKill;
            _armour.Reset();
        }
    }

    /// <summary>
    /// The random interval is picked once when the sequence is built, so every loop of the smoke
    /// puff repeats with the same gap of 0.35 to 1 second.
    /// </summary>
    public void TransformToBones()
    {
        CreateFleshExplosion(1);
        _segmentRenderer.sprite = BodyDestroyed;
        _shadowRenderer.sprite = BodyDestroyed;
        _glowLight.enabled = false;
        _collider.enabled = false;

        _explosionSequence = DOTween.Sequence();

        _explosionSequence.AppendCallback(() =>
        {
            GroundExplosion.CreateExplosion(_segmentRenderer, GroundExplosion.ParticleAnimationType.Smoke, true, 1);
        });
        _explosionSequence.AppendInterval(Random.Range(0.35f, 1));
        _explosionSequence.SetLoops(-1, LoopType.Restart);
    }

    /// <summary>
    /// Armour drops to a single hit and movement stops. The final explosion is scheduled after
    /// TerminationExplosionDelay, and the true argument makes the delay ignore time scale.
    /// </summary>
    public void TransformToTermination()
    {
        if (_armour != null)
        {
            _armour._HitsToKill = 1;
            _armour.Reset();
        }
        StopMove();

        DOVirtual.DelayedCall(TerminationExplosionDelay, AnimateTermination, true);
    }

    /// <summary>
    /// Bypasses SetSegmentState; the coroutine writes Termination itself after its delay.
    /// </summary>
    public void ExplodeHead()
    {
        StopMove();
        StartCoroutine(AnimateHeadTermination(TerminationExplosionDelay));
    }

    /// <summary>
    /// Move the enemy into view on the X axis only, then start the main movement sequence
    /// </summary>
    /// <param name="moveToXPosition"></param>
    /// <param name="duration"></param>
    public void MoveIntoView(float moveToXPosition, float duration)
    {
        // Only X is tweened, so StartMove builds its path from the X reached here and the Y the
        // segment already had.
        transform.DOMoveX(moveToXPosition, duration, false)
            .SetEase(Ease.Linear)
            .OnComplete(StartMove); // start full movement sequence when move into view is complete
    }

    /// <summary>
    /// Path is mirrored about x=0. Starting at x=450, y=0 with NumberOfCurves 9 and YCurveDistance
    /// 150, xStep is 900/9=100. The first loop alternates y between 150 and 0 while x falls to
    /// -450, ending at y=150. The second loop alternates 0 and 150 while x climbs back, ending at
    /// (450, 0), so with an odd curve count the loop closes where it began.
    /// </summary>
    public void StartMove()
    {
        List<Vector3> nodes = new List<Vector3>();
        List<Vector3> nodes2 = new List<Vector3>();

        float xPos = transform.position.x;
        float yPos = transform.position.y;
        float zPos = transform.position.z;
        float leftXBound = transform.position.x;
        float rightXBound = -transform.position.x;
        float xStep = (leftXBound - rightXBound) / NumberOfCurves;
        float yStep = YCurveDistance;

        // Left Node
        nodes.Add(new Vector3(leftXBound, yPos, zPos));

        // Create left side up sin curve (9 peaks/troughs)
        for (var i = 0; i < NumberOfCurves; i++)
        {
            yStep *= -1;
            yPos -= yStep;
            xPos -= xStep;
            nodes.Add(new Vector3(xPos, yPos, zPos));
        }

        // Right Node
        nodes.Add(new Vector3(rightXBound, yPos, zPos));

        // Create right side up sin curve (9 peaks/troughs)
        for (var i = 0; i < NumberOfCurves; i++)
        {
            yStep *= -1;
            yPos -= yStep;
            xPos += xStep;
            nodes2.Add(new Vector3(xPos, yPos, zPos));
        }
        nodes2.Add(new Vector3(leftXBound, yPos, zPos));

        // Sequence order is outbound path, direction flip, return path, direction flip, then
        // restart forever. Each path takes MoveTime seconds with linear easing.
        _moveSequence = DOTween.Sequence();

        _moveSequence.Append(transform.DOLocalPath(nodes.ToArray(), MoveTime, PathType.CatmullRom, PathMode.Full3D, 10)
            .SetEase(Ease.Linear));
        // Toggling the direction here is what Update turns into the sprite and shadow flip.
        _moveSequence.AppendCallback(() => { SetDirection(_currentDirection == HSGlobals.GameGlobals.HorizontalDirection.Left ? HSGlobals.GameGlobals.HorizontalDirection.Right : HSGlobals.GameGlobals.HorizontalDirection.Left); });
        _moveSequence.Append(transform.DOLocalPath(nodes2.ToArray(), MoveTime, PathType.CatmullRom, PathMode.Full3D, 10)
            .SetEase(Ease.Linear));
        _moveSequence.AppendCallback(() => { SetDirection(_currentDirection == HSGlobals.GameGlobals.HorizontalDirection.Left ? HSGlobals.GameGlobals.HorizontalDirection.Right : HSGlobals.GameGlobals.HorizontalDirection.Left); });
        _moveSequence.SetLoops(-1, LoopType.Restart);
    }

    public void StopMove()
    {
        _moveSequence.Kill();
    }

    /// <summary>
    /// The smoke loop is killed before Destroy so its callback stops using the renderer of the
    /// removed object.
    /// </summary>
    void AnimateTermination()
    {
        GroundExplosion.CreateExplosion(_segmentRenderer.gameObject, GroundExplosion.ParticleAnimationType.HunterHit, 1.75f, "ExplosionHunter");
        DOVirtual.DelayedCall(1.5f, () =>
        {
            _explosionSequence.Kill();
            Destroy(gameObject);
        }, true);
    }

    /// <summary>
    /// Timeline: wait for the delay, then shake for 3.5 s while six beams spawn 0.45 s apart. The
    /// last beam appears at 2.25 s, before the 2.5 s wait ends. The curtain then fades to white,
    /// and 0.75 s later the final explosion fires, the beams are removed and the curtain fades
    /// back.
    /// </summary>
    IEnumerator AnimateHeadTermination(float delay)
    {
        yield return new WaitForSeconds(delay);
        float shakeDuration = 3.5f;
        // Setting Termination directly makes any later SetNextSegmentState call return early.
        _segmentState = SegmentState.Termination;
        SetDisplayeState(DisplayState.InFront);
        transform.DOShakePosition(shakeDuration, new Vector3(1.25f, 1.25f), 15, 90, false, false);
        transform.DOShakeScale(shakeDuration, new Vector3(0.35f, 0.35f), 10, 90, false);
        CreateBeams();
        if (_colourMask != null)
        {
            _colourMask.enabled = true;
        }
        yield return new WaitForSeconds(2.5f);
        _curtainRender.FadeOut(0.2f, 0.75f, ColourHelper.WhiteColour);
        yield return new WaitForSeconds(0.75f);
        CreateFinalExplosion();
        _beams.ForEach(b => Destroy(b));
        _curtainRender.FadeIn(0.1f);
    }

    /// <summary>
    /// The explosion is scaled 2x. The segment is destroyed 0.1 s later and the effect object 0.5 s
    /// later, both ignoring time scale.
    /// </summary>
    void CreateFinalExplosion()
    {
        ExplosionEffect finalExplosion = Instantiate(DestroyedExplosionEffect) as ExplosionEffect;
        finalExplosion.transform.position = transform.position;
        finalExplosion.SetScale(2);
        finalExplosion.Animate();
        _soundPlayer.Play("ExplosionTechno");
        DOVirtual.DelayedCall(0.1f, () => { Destroy(gameObject); }, true);
        DOVirtual.DelayedCall(0.5f, () => { Destroy(finalExplosion.gameObject); }, true);
    }

    void CreateBeams()
    {
        // Loop count 6 matches the six angles; start delays run 0, 0.45, 0.9, 1.35, 1.8 and 2.25
        // s.
        float[] angles = { 0, 35, 100, 180, 230, 272 };
        float waitDuration = 0;
        for (var i = 0; i < 6; i++)
        {
            StartCoroutine(CreateBeam(waitDuration, angles[i]));
            waitDuration += 0.45f;
        }
    }

    IEnumerator CreateBeam(float waitDuration, float angle)
    {
        yield return new WaitForSeconds(waitDuration);
        GameObject beam = Instantiate(ExplosionBeamPrefab) as GameObject;
        beam.transform.position = transform.position;
        // A zero-duration LocalAxisAdd rotation adds the angle to the prefab's current rotation
        // instead of replacing it.
        beam.transform.DOLocalRotate(new Vector3(0, 0, angle), 0, RotateMode.LocalAxisAdd);
        ExplosionBeamAnimator animator = beam.GetComponent<ExplosionBeamAnimator>();
        animator.BeamColour = ColourHelper.WhiteColour;
        animator.ScaleXDuration = 0.35f;
        animator.ScaleYDuration = 0;
        // Beam length is stretched to the full camera width over 0.35 s, while its height is set
        // to 1.5 immediately.
        animator.ScaleXTo = CameraHelper.SceneCameraBounds.size.x;
        animator.ScaleYTo = 1.5f;
        animator.Animate();
        _beams.Add(beam);
    }

    // handles the left/right states
    void SetDirection(HSGlobals.GameGlobals.HorizontalDirection newDirection)
    {
        _currentDirection = newDirection;
    }

    /// <summary>
    /// _displayState is stored before the collider and glow are recomputed, because both properties
    /// read it; they also read the segment state, so the result depends on both.
    /// </summary>
    void SetDisplayeState(DisplayState displayState)
    {
        switch(displayState) {
            case DisplayState.InFront:
                _segmentRenderer.sortingLayerName = HSGlobals.GameGlobals.SortingLayers.EnemyShip;
                _shadowRenderer.sortingLayerName = HSGlobals.GameGlobals.SortingLayers.EnemyShip;
                break;
            case DisplayState.Behind:
                _segmentRenderer.sortingLayerName = HSGlobals.GameGlobals.SortingLayers.Background;
                _shadowRenderer.sortingLayerName = HSGlobals.GameGlobals.SortingLayers.Background;
                break;
        }
        _displayState = displayState;
        _collider.enabled = IsColliderAllowed;
        // Glow also needs the global lighting flag, on top of the display and segment checks.
        _glowLight.enabled = IsGlowLightAllowed && RetroImageEffects.lightingAllowed;
    }

    /// <summary>
    /// Allowed only when in front and in the Shell, Body or Termination state.
    /// </summary>
    bool IsColliderAllowed
    {
        get
        {
            if (_displayState == DisplayState.Behind)
            {
                return false;
            }
            if (_collider == null)
            {
                return false;
            }
            if (_segmentState == SegmentState.ShellDestroyed || _segmentState == SegmentState.Bone)
            {
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Allowed only when in front and not in the Bone state.
    /// </summary>
    bool IsGlowLightAllowed
    {
        get
        {
            if (_displayState == DisplayState.Behind)
            {
                return false;
            }
            if (_glowLight == null)
            {
                return false;
            }
            if (_segmentState == SegmentState.Bone)
            {
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// The multiplier counts only during the boss battle state. Body hits fire flesh, and other
    /// states play a thud.
    /// </summary>
    void OnTakeDamage()
    {
        if (_gameplayManager.CurrentState == GameplayManager.GameplayState.BossBattle) {
            PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).CurrentMultiplier.TargetDestroyed(1);
        }
        if (ScoreHandler.instance != null)
        {
            ScoreHandler.instance.UpdateScore(HitScore, false);
        }
        if (CurrentSegmentState == SegmentState.Body)
        {
            FireFlesh();
        }
        else
        {
            _soundPlayer.Play("Thud");
        }
        AnimateHitExplosion();
        StartCoroutine(AnimateHit(0.2f));
        // In boss run mode a bonus drops whenever damagePercent sits exactly on a multiple of 30
        // below 100. Example: 30 gives value level 3 and 60 gives 6.
        if (_gameplayManager.IsBossRunMode && _armour.damagePercent < 100 && _armour.damagePercent % 30 == 0)
        {
            GenerateBossRunBonus((int)(_armour.damagePercent * 0.1f));
        }
    }

    void GenerateBossRunBonus(int valueLevel)
    {
        // The integer Range excludes its upper bound, so this spawns 2 or 3 power-ups.
        int number = Random.Range(2, 4);
        for (var i = 0; i < number; i++)
        {
            GameObject powerUpObject = SpriteHelper.CreateGameObjectFromPrefabResource(GamePrefabs.instance.PowerUpBonus, transform.position);
            PowerUp powerUp = powerUpObject.GetComponent<PowerUp>();
            powerUp.BouncingPowerUp = true;
            powerUp.AllowCollectionDelay = 0.1f;
            powerUp.SetBossRunBouncingScore(valueLevel);
            powerUp.ApplyImpulse(500, 2000);
            powerUp.SetTimeout(7);
        }
        // Only levels above 5 qualify (60 and 90 percent from OnTakeDamage), and then with a 1 in
        // 3 chance.
        if (valueLevel > 5 && Random.Range(0,3) == 0)
        {
            GenerateMegaBonus();
        }
    }

    /// <summary>
    /// Spawns one bouncing bonus with a fixed score, a smaller upward impulse than the regular
    /// bonus and a 10 s timeout.
    /// </summary>
    public void GenerateMegaBonus()
    {
        GameObject powerUpObject = SpriteHelper.CreateGameObjectFromPrefabResource(GamePrefabs.instance.PowerUpMegaBonus, transform.position);
        PowerUp powerUp = powerUpObject.GetComponent<PowerUp>();
        powerUp.BouncingPowerUp = true;
        powerUp.AllowCollectionDelay = 0.1f;
        powerUp.SetBouncingScore1000();
        powerUp.ApplyImpulse(500, 1000);
        powerUp.SetTimeout(10);
    }

    /// <summary>
    /// Half of all hits show nothing; otherwise 1 or 2 particles of a random type appear.
    /// </summary>
    void AnimateHitExplosion()
    {
        if (Random.Range(0, 2) == 0)
        {
            return;
        }
        SpriteRenderer renderer = _segmentRenderer;
        int particleCount = Random.Range(1, 3);
        for (var i = 0; i < particleCount; i++)
        {
            switch (Random.Range(0, 3))
            {
                case 0:
                    GroundExplosion.CreateExplosion(renderer, GroundExplosion.ParticleAnimationType.Explosion, true);
                    break;
                case 1:
                    GroundExplosion.CreateExplosion(renderer, GroundExplosion.ParticleAnimationType.Smoke3, true);
                    break;
                case 2:
                    GroundExplosion.CreateExplosion(renderer, GroundExplosion.ParticleAnimationType.FireSmall, true);
                    break;
            }
        }
    }

    /// <summary>
    /// The flesh only fires once its own cooldown has elapsed, but the sound plays on every call
    /// that passes the state and null checks.
    /// </summary>
    void FireFlesh()
    {
        if (CurrentSegmentState != SegmentState.Body)
        {
            return;
        }
        if (_pythargFlesh == null)
        {
            return;
        }
        if (_pythargFlesh.HasLastFireTimeElapsed)
        {
            _pythargFlesh.Fire();
        }
        _soundPlayer.Play("LazerSwirl");
    }

    /// <summary>
    /// Flashes the colour mask for animTime seconds; without a mask the coroutine ends at once.
    /// </summary>
    IEnumerator AnimateHit(float animTime)
    {
        if (_colourMask == null)
        {
            yield break;
        }
        _colourMask.enabled = true;
        yield return new WaitForSeconds(animTime);
        _colourMask.enabled = false;
    }

    /// <summary>
    /// Shakes the camera, vibrates the controller and grows a red circle from scale 0 to 1 over
    /// blastDuration. The blast object is destroyed as soon as that scaling ends.
    /// </summary>
    void CreateFleshExplosion(float blastDuration)
    {
        if (_gameCamera != null)
        {
            _gameCamera.Shake(8);
        }
        ControllerHelper.Base().VibrateStart(VibrateIntensity.Moderate);
        _soundPlayer.Play("ExplosionMine");
        ExplosionEffect blast = Instantiate(FleshExplosionBlastPrefab);
        blast.transform.position = transform.position;
        ExplosionCircleBlastAnimator animator = blast.GetComponent<ExplosionCircleBlastAnimator>();
        animator.CircleColour = ColourHelper.RedColour;
        animator.ScaleXDuration = blastDuration;
        animator.ScaleYDuration = blastDuration;
        animator.ScaleXFrom = 0;
        animator.ScaleYFrom = 0;
        animator.ScaleXTo = 1f;
        animator.ScaleYTo = 1f;
        animator.Animate();
        DOVirtual.DelayedCall(blastDuration, () => { Destroy(blast.gameObject); }, true);
    }

    /// <summary>
    /// Each destruction advances the segment one state, so a destroyed Shell becomes
    /// ShellDestroyed.
    /// </summary>
    void OnDestroyed()
    {
        SetNextSegmentState();
        _soundPlayer.Play("Explosion8");
        HSGlobals.GameGlobals.gameEvent.SendEnemyDestroyedEvent(transform.position, EntityType.PythargSegment);
    }
}
