using DG.Tweening;
using UnityEngine;
using System;
using System.Collections;
using HSGlobals;
using Random = UnityEngine.Random;

/// <summary>
/// Crawler that wanders on separate X and Y tweens, each picking a new target when it finishes.
/// </summary>
public class Spider : MonoBehaviour
{

	public GameObject ExplosionBeamPrefab;
	public SpiderManager TheSpiderManager;

	/// <summary>
	/// These are durations, so a larger value means slower movement.
	/// </summary>
	public float MinXMoveDuration = 15;  // max slower move speed
	public float MaxXMoveDuration = 20;  // min faster move speed
	public float MinXMoveDistance = 50;

	public float MinYMoveDuration = 3;   // max slower move speed
	public float MaxYMoveDuration = 6;   // min faster move speed
	public float MinYMoveDistance = 20;

	public int HitScore = 1;

	private GameObject _body;
	private GameObject _shadow;
	private GameObject _beamL;
	private GameObject _beamR;

	private GameplayManager _gameplayManager;
	private Armour _armour;
	private SoundFxPlayer _soundPlayer;

	private _2dxFX_Color _colourMask;


	public EnemyExplosion.EnemyExplosionTypes _ExplosionType = EnemyExplosion.EnemyExplosionTypes.StarRed;

	private bool _isExploding;
	private float _destinationX;
	private float _destinationY;
	
	private Tweener _moveX;
	private Tweener _moveY;

	/// <summary>
	/// Throws if the object has no Armour.
	/// </summary>
	public bool IsDestroyed => _armour.destroyed;
	
	private void Awake()
	{
		// find spider body and shadow from child objects
		foreach (Transform t in transform)
		{
			if (t.name == "Body")
			{
				_body = t.gameObject;
			}

			if (t.name == "Shadow")
			{
				_shadow = t.gameObject;
			}
		}


		GameObject gameStateObj = GameObject.FindGameObjectWithTag(GameGlobals.GameObjectTags.Game);
		if (gameStateObj != null)
		{
			_gameplayManager = gameStateObj.GetComponent<GameplayManager>();
		}

		_soundPlayer = AudioUtils.GetSoundFxPlayer();

		ScoreHandler.instance = FindObjectOfType<ScoreHandler>();

		_armour = GetComponent<Armour>();

		_colourMask = _body.GetComponent<_2dxFX_Color>();

	}

	private void Start()
	{
		_isExploding = false;
		SetNewDirectionX();
		SetNewDirectionY();
	}

	private void Update()
	{
		if (_isExploding)
			return;

		RotateToLocation(new Vector3(_destinationX,_destinationY));
	}

	/// <summary>
	/// set a new destination for the spider
	/// </summary>
	private void SetNewDirectionX()
	{
		// random speed
		var speed = Random.Range(MinXMoveDuration, MaxXMoveDuration);
		
		// random direction
		GameGlobals.HorizontalDirection direction = GameGlobals.HorizontalDirection.Left;

		// Past a quarter of the way to either edge it always heads back; inside that band it picks
		// a side at random.
		if (transform.position.x >= GameWorld.instance.maxBounds.x * 0.25f)
		{
			direction = GameGlobals.HorizontalDirection.Left;

		}
		else if (transform.position.x <= -(Mathf.Abs(GameWorld.instance.minBounds.x) * 0.25f))
		{
			direction = GameGlobals.HorizontalDirection.Right;
			
		}
		else
		{
			direction = (GameGlobals.HorizontalDirection)(Random.Range(0, 2) == 0 ? 1 : 0);
		}

		float x = 0f;
		if (direction == GameGlobals.HorizontalDirection.Right)
		{
			x = Random.Range(0f, GameWorld.instance.maxBounds.x);

			// if random number is too small, then make it a value that will ensure that the spider will not bunch up in center of the game best area
			if (x < MinXMoveDistance)
				x = MinXMoveDistance;
			// Duration scales with distance over the world width, e.g. 18s × (100 − 0)/400 = 4.5s.
			speed *= Mathf.Abs(x - transform.position.x) / GameWorld.instance.width;
		}
		else
		{
			x = Random.Range(0f, Mathf.Abs(GameWorld.instance.minBounds.x));
			
			// if random number is too small, then make it a value that will ensure that the spider will not bunch up in center of the game best area
			if (x < MinXMoveDistance)
				x = MinXMoveDistance;

			x = -x;
			// The target may lie on either side of the spider, so the distance is taken as absolute.
			speed *= Mathf.Abs(transform.position.x - x) / GameWorld.instance.width;
		}
		
		MoveToLocationX(x, speed);
	}

	private void SetNewDirectionY()
	{
		// random speed
		var speed = Random.Range(MinYMoveDuration, MaxYMoveDuration);
		
		// random direction
		GameGlobals.VerticalDirection direction = GameGlobals.VerticalDirection.Down;

		if (transform.position.y >= GameWorld.instance.maxBounds.y * 0.25f)
		{
			direction = GameGlobals.VerticalDirection.Down;

		}
		else if (transform.position.y <= -(Mathf.Abs(GameWorld.instance.minBounds.y) * 0.25f))
		{
			direction = GameGlobals.VerticalDirection.Up;
			
		}
		else
		{
			direction = (GameGlobals.VerticalDirection)(Random.Range(0, 2) == 0 ? 1 : 0);
		}

		float y = 0f;
		if (direction == GameGlobals.VerticalDirection.Up)
		{
			y = Random.Range(0f, GameWorld.instance.maxBounds.y);

			// if random number is too small, then make it a value that will ensure that the spider will not bunch up in center of the game best area
			if (y < MinYMoveDistance)
				y = MinYMoveDistance;
			// Same scaling as X, but over twice VerticalBounds.
			speed *= Mathf.Abs(y - transform.position.y) / (GameWorld.instance.VerticalBounds * 2);
		}
		else
		{
			y = Random.Range(0f, Mathf.Abs(GameWorld.instance.minBounds.y));
			
			// if random number is too small, then make it a value that will ensure that the spider will not bunch up in center of the game best area
			if (y < MinYMoveDistance)
				y = MinYMoveDistance;

			y = -y;
			speed *= Mathf.Abs(transform.position.y - y) / (GameWorld.instance.VerticalBounds * 2);
		}
		
		MoveToLocationY(y, speed);
	}
	
	private void MoveToLocationX(float xLocation, float duration)
	{
		_destinationX = xLocation;
				
		_moveX = transform.DOMoveX(xLocation, duration).SetEase(Ease.InOutQuad).OnComplete(() =>
		{
			SetNewDirectionX();
		});
	}

	private void MoveToLocationY(float yLocation, float duration)
	{
		_destinationY = yLocation;
				
		_moveY = transform.DOMoveY(yLocation, duration).SetEase(Ease.Linear).OnComplete(() =>
		{
			SetNewDirectionY();
		});
	}

	private void MoveStop()
	{
		if(_moveX != null)
			_moveX.Kill();

		if(_moveY != null)
			_moveY.Kill();
	}

	private void RotateToLocation(Vector3 toLocation)
	{
		if (_body != null)
		{
			SpriteHelper.RotateToLocationTween(_body.transform, toLocation, 0.3f, 0, RotateMode.Fast);
		}

		if (_shadow != null)
		{
			SpriteHelper.RotateToLocationTween(_shadow.transform, toLocation, 0.3f, 0, RotateMode.Fast);
		}
	}

	/// <summary>
	/// Plays a thud and flashes the colour mask for 0.2 seconds unless it is already exploding.
	/// </summary>
	private void OnTakeDamage()
	{
		if (_isExploding)
			return;
		
		// yes we was hit
		_soundPlayer.Play("Thud");
		StartCoroutine(AnimateHit(0.2f));
	}

	private void OnDestroyed()
	{
		if (_isExploding)
		{
			return;
		}
		
		// Set before exploding so a second destroy call does nothing and Update stops turning the
		// sprite.
		_isExploding = true;
		Explode();

		HSGlobals.GameGlobals.gameEvent.SendEnemyDestroyedEvent(transform.position, EntityType.Spider);

		// Boss run? drop bonus powerups
		if (_gameplayManager.IsBossRunMode)
		{
			GenerateBossRunBonus(5);
		}
	}

	private void GenerateBossRunBonus(int valueLevel)
	{
		// drop a new bonus item
		int numberOfBonuses = Random.Range(1, 3);

		for (int i = 0; i < numberOfBonuses; i++)
		{
			GameObject gameObj = SpriteHelper.CreateGameObjectFromPrefabResource(GamePrefabs.instance.PowerUpBonus, transform.position);

			PowerUp powerUp = gameObj.GetComponent<PowerUp>();
			powerUp.BouncingPowerUp = true;
			powerUp.AllowCollectionDelay = 0.1f;

			powerUp.SetBossRunBouncingScore(valueLevel);

			powerUp.ApplyImpulse(500f, 2000f);
			powerUp.SetTimeout(7.0f);
		}

		// A 1 IN 6 CHANCE A MEGA BONUS IS ALSO INCLUDED IF THE VALUE LEVEL IS GREATER THAN 5
		if (valueLevel > 5 && Random.Range(0, 6) == 0)
		{
			GenerateMegaBonus();
		}
	}

	public void GenerateMegaBonus()
	{
		// drop a new bonus item
		GameObject gameObj = SpriteHelper.CreateGameObjectFromPrefabResource(GamePrefabs.instance.PowerUpMegaBonus, transform.position);

		PowerUp powerUp = gameObj.GetComponent<PowerUp>();
		powerUp.BouncingPowerUp = true;
		powerUp.AllowCollectionDelay = 0.1f;

		// FORCE TO THIS SCORE
		powerUp.SetBouncingScore1000();

		powerUp.ApplyImpulse(500f, 1000f);
		powerUp.SetTimeout(10.0f);
	}

	private IEnumerator AnimateHit(float animTime)
	{
		if (_colourMask == null)
			yield break;

		_colourMask.enabled = true;
		yield return new WaitForSeconds(animTime);
		_colourMask.enabled = false;
	}

	/// <summary>
	/// Tweens are stopped first so movement callbacks don't run on an object about to be destroyed.
	/// </summary>
	public void Explode()
	{
		MoveStop();

		// play a sound
		CreateBeam();

		// The beams show for 0.5 seconds before the final explosion removes the beams and the
		// spider.
		DOVirtual.DelayedCall(0.5f, () =>
		{
			AnimateExplosionEnd();
			Destroy(_beamL);
			Destroy(_beamR);
			Destroy(gameObject);
		});

		// let parent manager know of event
		TheSpiderManager.SpiderDestroyed();
	}

	private void AnimateExplosionEnd()
	{
		EnemyExplosion.Create(transform, _ExplosionType);

		// play sound
		_soundPlayer.Play("Explosion5");

		// allow scoring
		if (ScoreHandler.instance != null)
		{
			ScoreHandler.instance.UpdateScore(HitScore, false);
		}
		// Destroying an object twice in the same frame has no added effect.
		Destroy(gameObject);
	}


	private void CreateBeam()
	{
		_beamL = Instantiate(ExplosionBeamPrefab);
		_beamR = Instantiate(ExplosionBeamPrefab);

		// The two beams are 180 degrees apart, so they form one line through the spider.
		float angle = 0;
		if (Random.Range(0, 2) == 0)
		{
			angle = Random.Range(10f, 80f);
		}
		else
		{
			angle = Random.Range(190f, -260f);
		}

		_beamL.transform.position = transform.position;
		_beamL.transform.Rotate(new Vector3(0, 0, 360 - angle));
		_beamR.transform.position = transform.position;
		_beamR.transform.Rotate(new Vector3(0, 0, 180 - angle));

		ExplosionBeamAnimator animatorL = _beamL.GetComponent<ExplosionBeamAnimator>();
		animatorL.BeamColour = ColourHelper.RGBToUnity(ColourHelper.RedColour, 150);
		animatorL.ScaleXDuration = 0.25f;
		animatorL.ScaleYDuration = 0.2f;
		animatorL.ScaleXTo = CameraHelper.SceneCameraBounds.size.x * 0.35f;
		animatorL.ScaleYTo = (0.75f);
		animatorL.PlayDefaultSound = false;

		ExplosionBeamAnimator animatorR = _beamR.GetComponent<ExplosionBeamAnimator>();
		animatorR.BeamColour = ColourHelper.RGBToUnity(ColourHelper.RedColour, 150);
		animatorR.ScaleXDuration = 0.25f;
		animatorR.ScaleYDuration = 0.2f;
		animatorR.ScaleXTo = CameraHelper.SceneCameraBounds.size.x * 0.35f;
		animatorR.ScaleYTo = (0.75f);
		animatorR.PlayDefaultSound = false;


		animatorL.Animate();
		animatorR.Animate();

		_soundPlayer.Play("ExplosionDestructBeam");

		DOVirtual.DelayedCall(0.25f, () =>
		{
			animatorL.AnimateBack();
			animatorR.AnimateBack();
		});
	}

}
