/*
 * Spawns spiders at tagged door objects and counts their deaths against this object's Armour.
 * Start opens every door. A caller must then run StartSpawning, which places two spiders per door
 * and turns on timed spawns from random doors in Update. Each spider reports through
 * SpiderDestroyed, which costs one armour hit. Total spawns are capped at the armour's
 * hits-to-kill value.
 */
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;

public class SpiderManager : MonoBehaviour
{

	public Spider SpiderPrefab;
	public float MinSpawnTime = 3f;
	public float MaxSpawnTime = 8f;

	private GameObject[] _spiderDoors;

	/// <summary>
	/// Stores an absolute due time; for example, at Time.time 20 with a draw of 5, the next spawn
	/// is due after 25.
	/// </summary>
	private float GetNextSpawnTime()
	{
		float spawnIn = 10f;
		spawnIn = Random.Range(MinSpawnTime, MaxSpawnTime);

		_nextSpawnTime = Time.time + spawnIn;
		return _nextSpawnTime;
	}

	private bool HasNextSpawnTimeElapsed
	{
		get
		{
			if (Time.time > _nextSpawnTime)
			{
				return true;
			}

			return false;
		}
	}

	private float _nextSpawnTime;
	private int _totalSpidersSpawned;
	private bool _spawningEnabled;

	private Armour _armour;

	private void Awake()
	{
		_armour = GetComponent<Armour>();
	}

	private void Start()
	{
		OpenSpiderDoors();
	}

	private void Update()
	{
		// kick off spider squads
		if (_spawningEnabled && HasNextSpawnTimeElapsed)
		{
			SpawnSpider();
		}
	}

	/// <summary>
	/// _spiderDoors is filled in Start, so this coroutine must run after it. These first spawns
	/// skip the timer but still count toward the cap.
	/// </summary>
	public IEnumerator StartSpawning(float delay)
	{
		yield return new WaitForSeconds(delay);

		// GetUpperBound(0) + 1 is the door count, and each door gets two spiders.
		for(int i = 0; i < _spiderDoors.GetUpperBound(0) + 1; i++)
		{
			SpawnSpider(i);
			SpawnSpider(i);
		}

		_spawningEnabled = true;
	}

	/// <summary>
	/// Notification of spider has been destroyed
	/// </summary>
	public void SpiderDestroyed()
	{
		_armour.TakeDamage(1);

		if (TargetHandler.instance != null)
		{
			TargetHandler.instance.TargetDestroyed();
		}
	}

	private void OpenSpiderDoors()
	{
		_spiderDoors = GameObject.FindGameObjectsWithTag(HSGlobals.GameGlobals.GameObjectTags.SpiderDoors);

		foreach (GameObject door in _spiderDoors)
		{
			SpiderDoor spiderDoor = door.GetComponent<SpiderDoor>();
			if(spiderDoor != null)
				spiderDoor.OpenDoor();
		}
	}

	private void SpawnSpider()
	{
		int currentDoor = Random.Range(0, (_spiderDoors.GetUpperBound(0) + 1));

		SpawnSpider(currentDoor);

	}

	private void SpawnSpider(int fromDoorNumber)
	{
		if (SpiderPrefab == null)
			return;

		if (_spiderDoors == null)
			return;

		// spider door 0 is the end last floating door - not used in spider spawn
		if (_spiderDoors.GetUpperBound(0) == 0)
			return;

		// Once the spawn count reaches the armour's hit total, no more spiders spawn, either at
		// start or on the timer.
		if (_totalSpidersSpawned >= _armour._HitsToKill)
			return;

		// spawn a spider from the door - creates a squad
		GameObject door = _spiderDoors[fromDoorNumber];
		if (door != null)
		{
			GameObject gameObj = Instantiate(SpiderPrefab.gameObject);
			Spider spider = gameObj.GetComponent<Spider>();
			spider.TheSpiderManager = this;
			spider.transform.position = door.transform.position;

			_totalSpidersSpawned++;
		}

		// on to next spawn
		_nextSpawnTime = GetNextSpawnTime();
	}
}
