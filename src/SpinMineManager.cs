/*
 * Spawns spin mines at SpawnRate intervals while AllowSpawnMines is set and fewer than
 * SpawnMaximum are alive. Each mine starts on the top or bottom edge and moves to a random height.
 * Mines report back through SpinMineDestroyed, which lowers the count.
 */
using System;
using UnityEngine;

public class SpinMineManager : MonoBehaviour
{
	public bool AllowSpawnMines;
	public float SpawnRate = 5f;
	public int SpawnMaximum = 30;
	public GameObject SpinMinePrefab;

	private float _nextSpawnTime;
	private int _spawnCount;

	#region Control
	/// <summary>
	/// The count is clamped at zero so that extra calls cannot push it negative.
	/// </summary>
	public void SpinMineDestroyed() {
		_spawnCount--;
		if (_spawnCount < 0) {
			_spawnCount = 0;
		}
	}
	#endregion

	#region Privates
	private float GetNextSpawnTime() {
		return Time.time + this.SpawnRate;
	}

	private bool HasNextSpawnTimeElapsed {
		get {
			if (Time.time > _nextSpawnTime) {
				return true;
			}

			return false;
		}
	}

	#endregion
	private GameplayManager _gameplayManager;

	void Awake() {
		GameObject game = GameObject.FindGameObjectWithTag (HSGlobals.GameGlobals.GameObjectTags.Game);
		if(game != null) {
			_gameplayManager = game.GetComponent<GameplayManager> ();
		}

		}

	void Start () {
		_nextSpawnTime = this.GetNextSpawnTime ();
		_spawnCount = 0;
	}
	
	// Update is called once per frame
	void Update () {
		if (!this.AllowSpawnMines) {
			return;
		}

		// While at the cap, the timer is pushed forward every frame, so after a mine dies the next
		// spawn waits a full SpawnRate.
		if (_spawnCount >= SpawnMaximum) {
			_nextSpawnTime = this.GetNextSpawnTime ();
			return;
		}

		// This needs _gameplayManager, which Awake finds by tag.
		if(this.HasNextSpawnTimeElapsed && _gameplayManager.CurrentState != GameplayManager.GameplayState.DestructSequence) {
				
			GameObject spinMineObject = (GameObject)GameObject.Instantiate (this.SpinMinePrefab);
			SpinMine spinMine = spinMineObject.GetComponent<SpinMine>();

			if(spinMine != null) {
				float yPos = 0;
				float xPos = 0;
				float yDest = 0;
				float height = GameWorld.instance.maxBounds.y - GameWorld.instance.minBounds.y;

				xPos = UnityEngine.Random.Range(GameWorld.instance.minBounds.x, GameWorld.instance.maxBounds.x);

				if(UnityEngine.Random.Range(0, 2) == 0) {
					yPos = GameWorld.instance.minBounds.y;
					// The target lies 15% to 85% of the world's height in from the starting edge;
					// with a height of 100 from the bottom, that is between min+15 and min+85.
					yDest = GameWorld.instance.minBounds.y + UnityEngine.Random.Range(height*.15f, height*.85f);
				} else {
					yPos = GameWorld.instance.maxBounds.y;
					yDest = GameWorld.instance.maxBounds.y - UnityEngine.Random.Range(height*.15f, height*.85f);
				}
			
				spinMine.gameObject.transform.position = new Vector3(xPos, yPos, 1f);
				spinMine.MoveToPosition(new Vector3(xPos, yDest, 1f));
				// Lets the mine call SpinMineDestroyed on this manager.
				spinMine.HostManager = this;
				_spawnCount++;

				_nextSpawnTime = this.GetNextSpawnTime ();
			}
		}	
	}
}
