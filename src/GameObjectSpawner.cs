/*
 * Instantiates GameObjectPrefab at random intervals of MinSpawnRate to MaxSpawnRate seconds while
 * AllowSpawn is set, and starts each copy through its ISpawnable Run method.
 */
using UnityEngine;

public class GameObjectSpawner : MonoBehaviour {
	public bool DisableForSurgeMode = true;
	public float MinSpawnRate = 8.0f;
	public float MaxSpawnRate = 10.0f;
	public GameObject GameObjectPrefab;
	public bool AllowSpawn;

	private float _nextSpawnTime;
	private GameplayManager _gameplayManager;

	private float GetNextSpawnTime() {
		return Time.time + UnityEngine.Random.Range(MinSpawnRate, MaxSpawnRate);
	}

	private bool HasNextSpawnTimeElapsed
	{
		get {
			if (Time.time > _nextSpawnTime)
			{
				return true;
			}
			return false;
		}
	}

	private void Awake()
	{
		var gameGameObject = GameObject.FindGameObjectWithTag( HSGlobals.GameGlobals.GameObjectTags.Game );
		if( gameGameObject != null ) {
			_gameplayManager = gameGameObject.GetComponent<GameplayManager>();
		}
	}

	private void Start () {
		// Horde mode turns spawning off for spawners that set DisableForSurgeMode.
		if( DisableForSurgeMode && PlayerSettingManager.Instance.Player( HSGlobals.GameGlobals.PlayerNumber ).GameMode == HSGlobals.GameGlobals.GameMode.Horde ) {
			AllowSpawn = false;
		}

		_nextSpawnTime = GetNextSpawnTime();
	}

	private void Update()
	{
		if (!AllowSpawn)
		{
			return;
		}

		// Paused during the destruct sequence; the timer is not reset, so a spawn happens right
		// after that state ends if the time has already passed.
		if (HasNextSpawnTimeElapsed && _gameplayManager.CurrentState != GameplayManager.GameplayState.DestructSequence)
		{
			var newGameObject = Instantiate(GameObjectPrefab) as GameObject;
			var spawnableGameObject = newGameObject.GetComponent<ISpawnable>();
			if (spawnableGameObject != null)
			{
				spawnableGameObject.Run();
				// The next spawn is scheduled only after a copy starts successfully.
				_nextSpawnTime = GetNextSpawnTime();
			}
			else
			{
				Debug.Log("GameObject being spawned is not ISpawnable");
			}
		}
	}
}
