using System;
using System.Collections.Generic;
using DG.Tweening;
using HyperSentinel.Mixer;
using static HSGlobals.GameGlobals;
using UnityEngine;

/// <summary>
/// Moves as one unit between attack positions while its enemies move within it toward the points of
/// the current pattern.
/// </summary>
public class Formation : MonoBehaviour
{
	public EnemySpeeds _AttackSpeed;

	public FormationPattern[] _PatternTypes;
	public Enemy[] _EnemyTypes;

	public float _PatternDurationMax = 4.0f;
	public float _PatternDurationMin = 1.0f;
	public int _MaxAttackPasses = 3;
		
	public int attackPassesToGo {
		get {
			// With _MaxAttackPasses 3 and one set per pass, this reads 3, 2, 1, 0 after the first
			// to fourth target sets, then stays 0.
			if( _attackPassCount > _MaxAttackPasses ) {
				return 0;
			}
			return ( _MaxAttackPasses - _attackPassCount + 1 );
		}
	}

	public Vector2 targetPosition {
		get {
			return _targetPosition;
		}
		set {
			// every time we set the target position increment the number of attack passes
			_attackPassCount++;
			_targetPosition = value;
		}
	}

	public bool IsMoving {
		get {
			return _moving;
		}
	}

	public void FormationOut() {
		if( _enemies == null ) {
			return;
		}

		foreach( Enemy enemy in _enemies ) {
			if( enemy != null ) {
				// Work out the target
				Vector3 enemyPosition = enemy.transform.localPosition;
				// Enemies leave vertically toward the nearer top or bottom edge, twice past the
				// bound.
				float exitY = enemy.transform.localPosition.y >= 0.0f ? GameWorld.instance.maxBounds.y * 2.0f : GameWorld.instance.minBounds.y * 2.0f;
				enemy.formationTargetPosition = new Vector3( enemyPosition.x, exitY, enemyPosition.z );
			}
		}
	}

	private float CalculateNextPatternTime() {
		return Time.time + UnityEngine.Random.Range( _PatternDurationMin, _PatternDurationMax );
	}

	private void Awake()
	{
		_soundPlayer = AudioUtils.GetSoundFxPlayer();
		_sentinel = SentinelRender.instance;
		var directorGo = GameObject.FindGameObjectWithTag ( GameObjectTags.AttackDirector );
		if (directorGo != null)
		{
			_director = directorGo.GetComponent<AttackDirector>();
		}

		_attackPassCount = 0;
	}

	// Use this for initialization
	private void Start () {
		// Create a container to hold our enemies
		_enemies = new List<Enemy>();

		// Basic Error Checking
		if ( _PatternTypes.Length == 0 || _EnemyTypes.Length == 0 ) {
			Debug.LogError( "No Formation Patterns or Enemy Types" );
			return;
		}

		// Pick an attack pattern
		_patternIndex = 0;

		// Work out how many enemies we need
		int enemiesRequired = _PatternTypes[_patternIndex].transform.childCount;

		// Enemy count is fixed by the first pattern's children; types cycle, with 5 slots and 2
		// types giving 0,1,0,1,0.
		for( int i = 0; i < enemiesRequired; i++ ) {
			// Work out the enemy type to instantiate
			int enemyTypeIndex = i % _EnemyTypes.Length;

			// Work out the target we want to hit
			Vector3 targetPosition = _PatternTypes[_patternIndex].transform.GetChild(i).transform.localPosition;

			// Instantiate the enemy
			Enemy enemy = UnityEngine.Object.Instantiate(_EnemyTypes[enemyTypeIndex]) as Enemy;
			enemy.transform.parent = this.transform;
			enemy.formationTargetPosition = targetPosition;

			// If the player is on the mixer, give them credit for this. 
			if (_mixerPlayer != null)
			{
				Armour armourComponent = enemy.GetComponent<Armour>();
				if (armourComponent != null)
				{
					IMixerTaggable taggable = armourComponent as IMixerTaggable;
					if (taggable != null)
					{
						taggable.PlayerStat = _mixerPlayer;
					}
				}
			}

			// Move each enemy to top (or bottom) so they can all fly in
			float spawnPositionY = targetPosition.y >= 0.0f ? GameWorld.instance.maxBounds.y * 2.0f : GameWorld.instance.minBounds.y * 2.0f;
			enemy.transform.localPosition = new Vector3 (targetPosition.x, spawnPositionY, targetPosition.z);

			// Add this piece to the parent object
			_enemies.Add(enemy);
		}

		// Calculate the next time we should change the pattern
		_nextPatternTime = CalculateNextPatternTime();
	}

	public void SetMixerPlayer(MixerPlayerStat mixerPlayer)
	{
		_mixerPlayer = mixerPlayer;
	}

	private FormationPattern GetNextPattern()
	{
		// Advance our pattern index
		_patternIndex = (_patternIndex + 1) % _PatternTypes.Length;

		return _PatternTypes[_patternIndex];
	}

	private void FormPattern( FormationPattern pattern ) {
		int patternPointCount = pattern.transform.childCount;

		for (int i = 0; i < _enemies.Count; i++)
		{
			// Patterns with fewer points than enemies reuse points by wrapping; points past the
			// enemy count stay empty.
			int targetIndex = i % patternPointCount;
			_enemies[i].formationTargetPosition = pattern.transform.GetChild(targetIndex).transform.localPosition;
		}
	}

	public void MoveToLocation() {
		_moving = true;

		var attackSpeed = HSGlobals.GameGlobals.ToFormationSpeed( GameWorld.instance.width, _AttackSpeed );
		// The tween sets _moving back to false on completion, which the director waits for before
		// the next command.
		transform.DOMove( targetPosition, attackSpeed, false ).SetEase( Ease.Linear ).OnComplete( () => _moving = false );
	}

	public void Explode()
	{
		foreach (Enemy enemy in _enemies)
		{
			if( enemy != null ) {
				enemy.Explode( false );
			}
		}
	}

	// Update is called once per frame
	private void Update() {
		// Check if its time to advance the pattern
		if (attackPassesToGo > 0 && Time.time > _nextPatternTime)
		{
			FormPattern(GetNextPattern());

			// Calculate the next time we should change the pattern
			_nextPatternTime = CalculateNextPatternTime();
		}

		CheckEnemyDirections();

		CheckDeadFormation();

		CheckIfPlayerIsInRange();
	}

	private void CheckEnemyDirections()
	{
		foreach (Enemy enemy in _enemies)
		{
			if( enemy != null ) {
				enemy.CheckDirection( _targetPosition );
			}
		}
	}

	private void CheckDeadFormation()
	{
		if (_director == null)
		{
			return;
		}

		// Guards against reporting the same destruction twice; destroyed enemies compare equal to
		// null in Unity.
		if( formationDown ) {
			return;
		}

		var enemyExists = _enemies.Find( e => e != null );
		if( enemyExists == null ) {
			PlayerSettingManager.Instance.Player( HSGlobals.GameGlobals.PlayerNumber ).CurrentLevelAggregates.FormationsDestroyed++;
			HSGlobals.GameGlobals.gameEvent.SendFormationDestroyedEvent();
			_director.RemoveFormation( false );
			formationDown = true;
		}
	}

	private void CheckIfPlayerIsInRange()
	{
		if (_sentinel == null)
		{
			return;
		}

		if (!_sentinel.isActiveAndEnabled)
		{
			return;
		}

		float range = SceneUtils.DistanceBetweenObjects(this.gameObject, _sentinel.gameObject);

		// Plays the fly-by sound every frame while within 25 units.
		if (range <= 25)
		{
			_soundPlayer.Play("FlyBy", false, 0);
		}
	}

	private SoundFxPlayer _soundPlayer;
	private AttackDirector _director;
	private SentinelRender _sentinel;

	private float _nextPatternTime;
	private int _patternIndex;
	private int _attackPassCount;
	private List<Enemy> _enemies;

	private bool _moving;

	private Vector2 _targetPosition;
	private bool formationDown = false;

	private MixerPlayerStat _mixerPlayer;
}
