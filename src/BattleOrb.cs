/*
 * Drives an orb enemy. It glides vertically to y = 0, then loops forever along a closed oval path,
 * reacts to each hit with score, effects and drops, and plays a staged explosion when destroyed.
 * Awake collects the Body child's renderer and colour mask, plus scene objects found by tag.
 * MoveIntoView chains a DOTween Y move into the looping path, which is kept in _moveSequence so
 * MoveStop can kill it. The shared _isExploding flag makes OnTakeDamage and OnDestroyed return
 * early once destruction has begun. Destruction then runs as a coroutine that flashes the curtain,
 * spawns the final blast and removes the object.
 */
using DG.Tweening;
using HyperSentinel.Controller;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BattleOrb : MonoBehaviour
{
    public GameObject ExplosionBeamPrefab;
    public ExplosionEffect _explosionCirclePrefab;
    public GameObject _sentientPrefab;

    private GameObject _body;
    private GameObject _beamL;
    private GameObject _beamR;
    private Armour _armour;
    private SoundFxPlayer _soundPlayer;
    private EnemyGauge _enemyGauge;
    private SpriteRenderer _renderer;

    private GameplayManager _gameplayManager;
    private _2dxFX_Color _colourMask;
    private CurtainRender _curtainRender;
    private GameCamera _gameCamera;

    /// <summary>
    /// Holds only the looping circle path; the centre-line tween from MoveToCentreLine is not
    /// stored here.
    /// </summary>
    private Sequence _moveSequence;

    private HSGlobals.GameGlobals.HorizontalDirection _moveDirection;
    private enum MoveState { Stationary, MoveIntoView, MoveCircle}

    private bool _isExploding;

    /// <summary>
    /// Seconds used both for the move to y = 0 and for one full lap of the circle path.
    /// </summary>
    public float _moveTime = 3.5f;
    /// <summary>
    /// Horizontal offset of the first waypoint. The waypoints span 1.5 times this value across and
    /// exactly this value vertically, so 75 gives 112.5 by 75.
    /// </summary>
    public float _moveCircleDiameter = 75;

    public int HitScore = 2;

    public bool IsDestroyed { get { return _armour.destroyed; } }

    private void Awake()
    {
        // Iterating a Transform visits direct children only; if several are named Body, the last
        // one wins.
        foreach (Transform item in transform)
        {
            if (item.name == "Body")
            {
                _body = item.gameObject;
            }
        }
        _soundPlayer = AudioUtils.GetSoundFxPlayer();
        _armour = GetComponent<Armour>();
        _enemyGauge = GetComponent<EnemyGauge>();
        // A child named Body must exist, otherwise this GetComponent call on the null _body fails.
        _renderer = _body.GetComponent<SpriteRenderer>();

        _colourMask = _body.GetComponent<_2dxFX_Color>();

        // Each tag lookup may find nothing, leaving the curtain, camera or gameplay manager null.
        var curtainContainers = GameObject.FindGameObjectWithTag(HSGlobals.GameGlobals.GameObjectTags.Curtains);
        if (curtainContainers != null)
        {
            _curtainRender = curtainContainers.GetComponentInChildren<CurtainRender>();
        }

        var cam = GameObject.FindGameObjectWithTag(HSGlobals.GameGlobals.GameObjectTags.MainCamera);
        _gameCamera = cam == null ? null : cam.GetComponent<GameCamera>();

        var game = GameObject.FindGameObjectWithTag(HSGlobals.GameGlobals.GameObjectTags.Game);
        if (game != null) _gameplayManager = game.GetComponent<GameplayManager>();
    }

    void Start()
    {
        _isExploding = false;
        // No sequence exists yet, so this returns at once and the orb stays where it was placed
        // until MoveIntoView is called.
        SetNewMoveState(MoveState.Stationary);
    }

    private void LateUpdate()
    {
        if (_enemyGauge != null)
        {
            // LateUpdate runs after every Update, so the gauge follows the position after this
            // frame's movement.
            _enemyGauge.UpdatePosition(gameObject.transform.position);
        }
    }

    public void SetDirection(HSGlobals.GameGlobals.HorizontalDirection _direction)
    {
        // The direction is read when the circle path is built, so it must be set before the move
        // to the centre line completes.
        _moveDirection = _direction;

        // Only Left flips the sprite; Right leaves flipX as it already was.
        if (_renderer != null && _direction == HSGlobals.GameGlobals.HorizontalDirection.Left)
        {
            _renderer.flipX = true;
        }
    }

    public void MoveIntoView()
    {
        SetNewMoveState(MoveState.MoveIntoView);
    }


    private void SetNewMoveState(MoveState newState)
    {
        switch (newState)
        {
            case MoveState.Stationary: MoveStop(); break;
            case MoveState.MoveIntoView: MoveToCentreLine(); break;
            case MoveState.MoveCircle: MoveCircle(); break;
        }
    }

    private void MoveStop()
    {
        if (_moveSequence == null) return;
        // Killing with false stops the loop without jumping to its end, so the orb halts where it
        // is.
        _moveSequence.Kill(false);
    }

    private void MoveToCentreLine()
    {
        // OnComplete chains the looping circle once the orb reaches y = 0.
        this.transform.DOMoveY(0, _moveTime).OnComplete(() => { SetNewMoveState(MoveState.MoveCircle); });
    }

    private void MoveCircle()
    {
        var waypoints = new List<Vector3>();

        var posX = transform.position.x;
        var posY = transform.position.y;
        var posZ = transform.position.z;

        // The sign mirrors the whole path: Left loops to the right of the start point, Right loops
        // to the left.
        var directionModifier = _moveDirection == HSGlobals.GameGlobals.HorizontalDirection.Left ? 1f : -1f;
        var diameter = _moveCircleDiameter * directionModifier;
        
        //Position 1
        posX += diameter * 1f;
        // With Left and a diameter of 75, the waypoints from (x, y) are (x+75, y+37.5), (x+112.5,
        // y), (x+75, y-37.5), then (x, y).
        posY += diameter * 0.5f;
        waypoints.Add(new Vector3(posX, posY, posZ));

        //Position 2
        posX += diameter * 0.5f;
        posY -= diameter * 0.5f;
        waypoints.Add(new Vector3(posX, posY, posZ));

        //Position 3
        posX -= diameter * 0.5f;
        posY -= diameter * 0.5f;
        waypoints.Add(new Vector3(posX, posY, posZ));

        //Position 4
        posX -= diameter * 1f;
        // This waypoint lands exactly on the start point, so closing the path causes no jump
        // between laps.
        posY += diameter * 0.5f;
        waypoints.Add(new Vector3(posX, posY, posZ));

        
        _moveSequence = DOTween.Sequence();
        // A closed Catmull-Rom path with 10 samples per segment, eased in and out per lap;
        // SetLoops(-1) repeats the sequence until MoveStop kills it.
        _moveSequence.Append(transform.DOPath(waypoints.ToArray(), _moveTime, PathType.CatmullRom, PathMode.Full3D, 10).SetOptions(true, AxisConstraint.None, AxisConstraint.None).SetEase(Ease.InOutSine)).SetLoops(-1);
        
    }

    private void OnTakeDamage()
    {
        // Once the explosion has started, further hits add no score, effects or drops.
        if (_isExploding) return;

        if (_gameplayManager.CurrentState == GameplayManager.GameplayState.BossBattle)
        {
            // Hits count toward the player's multiplier only during a boss battle.
            PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).CurrentMultiplier.TargetDestroyed(1);
        }

        if (ScoreHandler.instance != null)
        {
            ScoreHandler.instance.UpdateScore(HitScore, false);
        }

        _soundPlayer.Play("Thud", 0f);
        AnimateHitExplosion();

        // Enables the colour mask for 0.2 seconds as a hit flash.
        StartCoroutine(AnimateHit(0.2f));

        if (_enemyGauge != null)
        {
            _enemyGauge.Display(_renderer.bounds, _armour.damagePercent);
        }

        CheckSpawnSentient();

		// Bonuses drop at each multiple of 10 below 100; for example, damagePercent 30 gives
		// valueLevel 3.
		if (_gameplayManager.IsBossRunMode && _armour.damagePercent < 100 && (_armour.damagePercent % 10) == 0)
		{
			GenerateBossRunBonus((int)(_armour.damagePercent*0.1f));
		}
    }

	private void GenerateBossRunBonus(int valueLevel)
	{
		// The integer Random.Range excludes its maximum, so 2 to 6 power-ups spawn.
		var count = Random.Range(2, 7);
		for (int i = 0; i < count; i++)
		{
			var obj = SpriteHelper.CreateGameObjectFromPrefabResource(GamePrefabs.instance.PowerUpBonus, transform.position);
			var powerUp = obj.GetComponent<PowerUp>();
			powerUp.BouncingPowerUp = true;
			powerUp.AllowCollectionDelay = 0.1f;
			powerUp.SetBossRunBouncingScore(valueLevel);
			powerUp.ApplyImpulse(500, 2000);
			powerUp.SetTimeout(7);
		}

		// Only levels 6 to 9 qualify, each with a one in three chance of an extra mega bonus.
		if (valueLevel > 5 && Random.Range(0, 3) == 0)
		{
			GenerateMegaBonus();
		}
	}

	public void GenerateMegaBonus()
	{
		var obj = SpriteHelper.CreateGameObjectFromPrefabResource(GamePrefabs.instance.PowerUpMegaBonus, transform.position);
		var powerUp = obj.GetComponent<PowerUp>();
		powerUp.BouncingPowerUp = true;
		powerUp.AllowCollectionDelay = 0.1f;
		powerUp.SetBouncingScore1000();
		powerUp.ApplyImpulse(500, 1000);
		powerUp.SetTimeout(10);
	}

    private void CheckSpawnSentient()
    {
        if (_sentientPrefab == null) return;
        // The cast truncates, so any damage from 50 up to just under 51 triggers the spawn.
        if ((int)_armour.damagePercent == 50)
        {
            //top
            var s1 = Instantiate(_sentientPrefab);
            // One sentient is placed at y = 125 and one at y = -125, both at the orb's current x.
            s1.transform.position = new Vector3(transform.position.x, 125, 0);
            //bottom
            var s2 = Instantiate(_sentientPrefab);
            s2.transform.position = new Vector3(transform.position.x, -125, 0);
        }
    }

    private void OnDestroyed()
    {
        if (_isExploding) return;
        // The flag is set first so a repeated call returns immediately.
        _isExploding = true;
        
        if (_gameplayManager.CurrentState == GameplayManager.GameplayState.BossBattle)
        {
            if (TargetHandler.instance != null) TargetHandler.instance.TargetDestroyed();
        }
        
        // Stops the circle loop so the orb stays in place while exploding.
        MoveStop();
        StartCoroutine(Explode());
        HSGlobals.GameGlobals.gameEvent.SendEnemyDestroyedEvent(this.transform.position, EntityType.BattleOrb);
    }

    //Hit animation (brief colour flash)
    private IEnumerator AnimateHit(float animTime)
    {
        // Without a colour mask the coroutine ends with no flash.
        if (_colourMask == null) yield break;
        _colourMask.enabled = true;
        yield return new WaitForSeconds(animTime);
        _colourMask.enabled = false;
    }

    private void AnimateHitExplosion()
    {
        // Half of all hits show no extra explosion.
        if (Random.Range(0, 2) == 0) return;

        var renderer = _renderer;
        // One or two bursts, each a random pick from three types.
        var count = Random.Range(1, 3);
        for (int i = 0; i < count; i++)
        {
            switch (Random.Range(0, 3))
            {
                case 0:
                    GroundExplosion.CreateExplosion(renderer, GroundExplosion.ParticleAnimationType.SingleRed, true, 1f);
                    break;
                case 1:
                    GroundExplosion.CreateExplosion(renderer, GroundExplosion.ParticleAnimationType.Smoke, true, 1f);
                    break;
                case 2:
                    GroundExplosion.CreateExplosion(renderer, GroundExplosion.ParticleAnimationType.Smoke3, true, 1f);
                    break;
            }
        }        
    }

    //Main Explosion Animation
    private IEnumerator Explode()
    {
        // Twenty large bursts at scale 4 cover the body before the screen flash.
        AnimateExpliosionSet(_renderer, 20);

        yield return new WaitForSeconds(0.5f);

        // After half a second the curtain fades to white, holds for 0.1 seconds, then fades back
        // in before the final blast.
        _curtainRender.FadeOut(.1f, .75f, ColourHelper.WhiteColour);

        yield return new WaitForSeconds(0.1f);

        _curtainRender.FadeIn(0.1f);

        AnimateExplosionEnd();

        Destroy(_beamL);
        Destroy(_beamR);
        // Unity defers Destroy to the end of the frame, so the lines after it still run.
        Destroy(gameObject);
        _enemyGauge.Destroy();
    }

    private void AnimateExpliosionSet(SpriteRenderer targetRenderer, int loops)
    {
        for (int i = 0; i < loops; i++)
        {
            switch (Random.Range(0, 3))
            {
                case 0:
                    GroundExplosion.CreateExplosion(targetRenderer, GroundExplosion.ParticleAnimationType.Smoke3, true, 4f);
                    break;
                case 1:
                    GroundExplosion.CreateExplosion(targetRenderer, GroundExplosion.ParticleAnimationType.FireSmall, true, 4f);
                    break;
                case 2:
                    GroundExplosion.CreateExplosion(targetRenderer, GroundExplosion.ParticleAnimationType.HunterHit, true, 4f);
                    break;
            }
        }
    }

    private void AnimateExplosionEnd()
    {
        //Circle
        var explosionCircle = Instantiate(_explosionCirclePrefab);
        // The circle is a separate, unparented instance, so it outlives the orb.
        explosionCircle.transform.position = transform.position;
        var circleScaler = explosionCircle.GetComponent<ExplosionCircleBlastAnimator>();
        circleScaler.CircleColour = ColourHelper.RedColour;
        circleScaler.ScaleXDuration = 0.75f;
        circleScaler.ScaleYDuration = 0.75f;
        circleScaler.ScaleXFrom = 0f;
        circleScaler.ScaleYFrom = 0f;
        circleScaler.ScaleXTo = 1.5f;
        circleScaler.ScaleYTo = 1.5f;
        // Scales the red circle from 0 to 1.5 on both axes over 0.75 seconds.
        circleScaler.Animate();

        //Set of bubbles
        EnemyExplosion.Create(transform, EnemyExplosion.EnemyExplosionTypes.StarRed);

        //Sound Effect
        _soundPlayer.Play("Explosion3", 0f);


        if (_gameCamera != null) _gameCamera.Shake(12f);
        
        //Destruction
        var explodable = (_body != null) ? _body.transform.GetComponent<Explodable>() : null;
        if (explodable != null)
        {
            explodable.explode(true, true);
        }

        ControllerHelper.Base().VibrateStart(VibrateIntensity.Extreme);

        Destroy(gameObject);

        if (_enemyGauge != null)
        {
            _enemyGauge.Destroy();
        }

        //Remove explosion circle
        DOVirtual.DelayedCall(0.5f, 
            delegate
            {
                // DOVirtual.DelayedCall runs on DOTween and ignores time scale, so the circle is
                // still removed after the orb itself is gone.
                Destroy(explosionCircle.gameObject);
            }, true);
    }

}
