/*
 * Spawns power-up pickups and applies their effects when they are collected. Awake sets the static
 * instance and caches scene components found by tag or name, and Start caches the sound player and
 * the camera bounds. Drops appear either at a source object's position (DropPowerUp and
 * DropSmartBomb, each throttled by its own timestamp) or on the world's bottom edge near the
 * Sentinel (the surge and by-prefab variants). OnPowerUpCollected reads the pickup's PowerUpType,
 * then flashes the curtain, plays a sound and updates the player's settings. InvincibleEndTime is
 * shared between the Invincible and Energy cases, and the smart bomb case runs a tween sequence
 * plus the SmartBombScreen coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using HSGlobals;
using HyperSentinel;
using HyperSentinel.Controller;
using UnityEngine;

public class PowerUpManager : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake, so it holds whichever manager ran Awake last.
	/// </summary>
	public static PowerUpManager instance { get; set; }

	/// <summary>
	/// DropPowerUp rolls Random.Range(0, PowerUpChance) and only a 0 yields a level-based power-up,
	/// so 16 gives 1 chance in 16.
	/// </summary>
	public int PowerUpChance = 16;
	/// <summary>
	/// Minimum seconds between successful DropPowerUp drops, checked by HasLastPowerUpTimeElapsed.
	/// </summary>
	public float PowerUpRate = 8f;
	/// <summary>
	/// Minimum seconds between DropSmartBomb drops; the surge drop methods ignore it.
	/// </summary>
	public float SmartBombRate = 20f;
	public float InvincibleDuration = 15f;

	public GameObject PowerUpScore;
	public GameObject PowerUpEnergy;
	public GameObject PowerUpInvincible;
	public GameObject PowerUpSmartBomb;
	public GameObject PowerUpMultiplier;
	public GameObject PowerUpKickStarter;
	public GameObject SmartBomb;

	/// <summary>
	/// Time.time at which invincibility ends; the Energy case reads it to redraw the rainbow gauge
	/// with the seconds left.
	/// </summary>
	public float InvincibleEndTime;

	private CurtainRender _CurtainRender;
	private SoundFxPlayer _SoundPlayer;
	private SentinelMotion _sentinel;
	private SentinelCollider _SentinelCollider;
	private EnergyGauge _energyGauge;
	private GameplayManager _gameplayManager;
	private GameCamera _gameCamera;
	private Bounds _cameraBounds;

	/// <summary>
	/// A value of 0 means no drop has happened yet, and both elapsed properties treat it as ready.
	/// </summary>
	private float _LastSmartBombTime;
	private float _LastPowerUpTime;

	#region Init

	/// <summary>
	/// Each lookup is guarded, so a missing object leaves its field null. OnPowerUpCollected uses
	/// _CurtainRender, _energyGauge, _SentinelCollider and _gameplayManager without checks, so
	/// those objects must exist before anything is collected.
	/// </summary>
	void Awake ()
	{
		instance = this;

		GameObject curtainsObj = GameObject.FindGameObjectWithTag (GameGlobals.GameObjectTags.Curtains);
		if (curtainsObj != null) {
			_CurtainRender = curtainsObj.GetComponentInChildren<CurtainRender> ();
		}

		GameObject hudObj = GameObject.FindGameObjectWithTag (GameGlobals.GameObjectTags.HUD);
		if(hudObj != null) {
			_energyGauge = hudObj.GetComponentInChildren<EnergyGauge> ();
		}

		GameObject sentinelObj = GameObject.Find ("Sentinel");
		if(sentinelObj != null) {
			_sentinel = sentinelObj.GetComponent<SentinelMotion> ();
			_SentinelCollider = sentinelObj.GetComponent<SentinelCollider> ();
		}

		GameObject mainCamera = GameObject.FindGameObjectWithTag (GameGlobals.GameObjectTags.MainCamera);
		if(mainCamera != null) {
			_gameCamera = mainCamera.GetComponent<GameCamera> ();
		}

		GameObject game = GameObject.FindGameObjectWithTag (GameGlobals.GameObjectTags.Game);
		if(game != null) {
			_gameplayManager = game.GetComponent<GameplayManager> ();
		}
	}

	void Start () {
		_SoundPlayer = AudioUtils.GetSoundFxPlayer ();

		// The x extent, which is half the camera's width, sets how far from the Sentinel the surge
		// and prefab drops can land.
		_cameraBounds = CameraHelper.SceneCameraBounds;
	}

	#endregion


	#region Privates

	/// <summary>
	/// True before the first smart bomb, or once strictly more than SmartBombRate seconds have
	/// passed; with the last bomb at 10s and a rate of 20, the next is allowed after 30s.
	/// </summary>
	private bool HasLastSmartBombTimeElapsed {
		get {
			if (_LastSmartBombTime == 0) {
				return true;
			}

			if(Time.time - _LastSmartBombTime > this.SmartBombRate) {
				return true;
			}

			return false;
		}
	}

	/// <summary>
	/// Same rule as the smart bomb check, but using _LastPowerUpTime and PowerUpRate.
	/// </summary>
	private bool HasLastPowerUpTimeElapsed {
		get {
			if (_LastPowerUpTime == 0) {
				return true;
			}

			if(Time.time - _LastPowerUpTime > this.PowerUpRate) {
				return true;
			}

			return false;
		}
	}
	#endregion

	#region Publics

	/// <summary>
	/// Builds a new list on each read from the player's CurrentLevel: level 1 is empty, level 2 has
	/// energy and multiplier, level 3 adds invincible, and any other level gets all four. Score and
	/// KickStarter are never included.
	/// </summary>
	private List<GameObject> AvailablePowerUps {
		get {
			List<GameObject> list = new List<GameObject > ();
			switch (PlayerSettingManager.Instance.Player(GameGlobals.PlayerNumber).CurrentLevel) {
			case 1:
				break;
			case 2:
				list.Add(this.PowerUpEnergy);
				list.Add (this.PowerUpMultiplier);
				break;
			case 3:
				list.Add(this.PowerUpEnergy);
				list.Add (this.PowerUpMultiplier);
				list.Add (this.PowerUpInvincible);
				break;
			default:
				list.Add(this.PowerUpEnergy);
				list.Add (this.PowerUpMultiplier);
				list.Add (this.PowerUpInvincible);
				list.Add (this.PowerUpSmartBomb);
				break;
			}
			
			return list;
		}
	}

	/// <summary>
	/// The cooldown is restarted only after a bomb has actually been spawned at the source's
	/// position and rotation.
	/// </summary>
	public void DropSmartBomb(GameObject sourceObject) {
		if(!HasLastSmartBombTimeElapsed) {
			return;
		}

		GameObject smartBomb = (GameObject)GameObject.Instantiate (this.PowerUpSmartBomb, sourceObject.transform.position, sourceObject.transform.rotation);
		smartBomb.GetComponent<IPowerUpBehaviour>().Animate();

		_LastSmartBombTime = Time.time;
	}

	/// <summary>
	/// Has no cooldown. The x position is the Sentinel's x plus a random offset of up to half the
	/// camera width either way, clamped to the world; for example, at x=100 with extents 10 it
	/// lands in [90,110] on the bottom edge.
	/// </summary>
	public void DropSurgeSmartBomb() {
		if (_sentinel == null) {
			return;
		}

		float xPos = 0f;
		float yPos = 0f;

		yPos = GameWorld.instance.minBounds.y;
		xPos = _sentinel.transform.position.x + UnityEngine.Random.Range (-_cameraBounds.extents.x, _cameraBounds.extents.x);

		if (xPos < GameWorld.instance.minBounds.x) {
			xPos = GameWorld.instance.minBounds.x; 
		}
		if (xPos > GameWorld.instance.maxBounds.x) {
			xPos = GameWorld.instance.maxBounds.x;
		}

		Vector3 powerUpPos = new Vector3 (xPos, yPos, 0);
		GameObject powerUp = (GameObject)GameObject.Instantiate (this.PowerUpSmartBomb, powerUpPos, Quaternion.Euler(0, 0, 0));
		powerUp.GetComponent<IPowerUpBehaviour> ().Animate ();
	}

	/// <summary>
	/// Drops ahead of the Sentinel: facing left it lands 0 to half a camera width to the left,
	/// clamped to minBounds, and otherwise to the right, clamped to maxBounds. A null prefab spawns
	/// nothing.
	/// </summary>
	public void DropPowerUpByPrefab(GameObject powerUpPrefab, HyperSentinel.Mixer.MixerPlayerStat mixerPlayer = null) {
		if (_sentinel == null) {
			return;
		}


		float xPos = 0f;
		float yPos = 0f;

		yPos = GameWorld.instance.minBounds.y;

		if (_sentinel.CurrentDirection == SentinelMotion.Direction.Left) {
			xPos = _sentinel.transform.position.x - UnityEngine.Random.Range (0, _cameraBounds.extents.x);
			if (xPos < GameWorld.instance.minBounds.x) {
				xPos = GameWorld.instance.minBounds.x; 
			}
		} else {

			xPos = _sentinel.transform.position.x + UnityEngine.Random.Range (0, _cameraBounds.extents.x);
			if (xPos > GameWorld.instance.maxBounds.x) {
				xPos = GameWorld.instance.maxBounds.x;
			}
		}
		
		Vector3 powerUpPos = new Vector3 (xPos, yPos, 0);
		if (powerUpPrefab != null) {
			GameObject powerUp = (GameObject)GameObject.Instantiate (powerUpPrefab, powerUpPos, Quaternion.Euler (0, 0, 0));

			// The optional mixer player stat is passed to the spawned object only if it has an
			// IMixerTaggable component.
			IMixerTaggable taggable = powerUp.GetComponent<IMixerTaggable>();
			if (taggable != null) {
				taggable.PlayerStat = mixerPlayer;
			}


			IPowerUpBehaviour behaviour = powerUp.GetComponent<IPowerUpBehaviour> ();
			if (behaviour != null) {
				behaviour.Animate ();	
			}
		}
	}

	/// <summary>
	/// Uses the same facing-based placement as DropPowerUpByPrefab, but picks the prefab from the
	/// player's timer.
	/// </summary>
	public void DropSurgePowerUp() {
		if (_sentinel == null) {
			return;
		}
		

		float xPos = 0f;
		float yPos = 0f;
		
		yPos = GameWorld.instance.minBounds.y;
		
		if (_sentinel.CurrentDirection == SentinelMotion.Direction.Left) {
			xPos = _sentinel.transform.position.x - UnityEngine.Random.Range (0, _cameraBounds.extents.x);
			if (xPos < GameWorld.instance.minBounds.x) {
				xPos = GameWorld.instance.minBounds.x; 
			}
		} else {
			
			xPos = _sentinel.transform.position.x + UnityEngine.Random.Range (0, _cameraBounds.extents.x);
			if (xPos > GameWorld.instance.maxBounds.x) {
				xPos = GameWorld.instance.maxBounds.x;
			}
		}
		
		Vector3 powerUpPos = new Vector3 (xPos, yPos, 0);

		// A lower timer value makes a drop more likely. Integer Random.Range excludes its maximum,
		// so at 30 or below the 8 outcomes give 3/8 energy, 3/8 invincible, 1/8 smart bomb and 1/8
		// nothing.
		float currentTimerPercent = PlayerSettingManager.Instance.Player(GameGlobals.PlayerNumber).CurrentTimer;

		GameObject powerUpPrefab = null;
		if(currentTimerPercent <= 30) {
			int typeChance = UnityEngine.Random.Range (0, 8);
			switch (typeChance) {
				case 0:
				case 1:
				case 2:
					powerUpPrefab = this.PowerUpEnergy;
					break;
				case 3:
				case 4:
				case 5:
					powerUpPrefab = this.PowerUpInvincible;
					break;
				case 6:
					powerUpPrefab = this.PowerUpSmartBomb;
					break;
			}
		} else if(currentTimerPercent <= 50) {
			int typeChance = UnityEngine.Random.Range (0, 12);
			switch (typeChance) {
			case 0:
			case 1:
				powerUpPrefab = this.PowerUpEnergy;
				break;
			case 2:
			case 3:
				powerUpPrefab = this.PowerUpInvincible;
				break;
			case 4:
				powerUpPrefab = this.PowerUpSmartBomb;
				break;
			}
		}
		else if(currentTimerPercent <= 70) {
			int typeChance = UnityEngine.Random.Range (0, 18);
			switch (typeChance) {
			case 0:
				powerUpPrefab = this.PowerUpEnergy;
				break;
			case 1:
				powerUpPrefab = this.PowerUpInvincible;
				break;
			case 2:
			case 3:
				powerUpPrefab = this.PowerUpSmartBomb;
				break;
			}
		} else {
			int typeChance = UnityEngine.Random.Range (0, 22);
			switch (typeChance) {
			case 0:
				powerUpPrefab = this.PowerUpEnergy;
				break;
			case 1:
				powerUpPrefab = this.PowerUpInvincible;
				break;
			case 2:
				powerUpPrefab = this.PowerUpSmartBomb;
				break;
			}

		}

		// Rolls that hit no case leave the prefab null, so nothing spawns for them.
		if (powerUpPrefab != null) {
			GameObject powerUp = (GameObject)GameObject.Instantiate (powerUpPrefab, powerUpPos, Quaternion.Euler(0, 0, 0));
			powerUp.GetComponent<IPowerUpBehaviour> ().Animate ();
		}
	}

	/// <summary>
	/// A cooldown-gated drop at the source's position. A 1-in-PowerUpChance roll picks from
	/// AvailablePowerUps; otherwise a coin flip decides whether to drop a basic pickup. For
	/// example, with chance 16 and energy above the low level, a score pickup comes out 15/32 of
	/// the time.
	/// </summary>
	public void DropPowerUp(GameObject sourceObject) {
		if(!HasLastPowerUpTimeElapsed) {
			return;
		}

		bool dropped = false;
		Vector3 sourcePosition = sourceObject.transform.position;

		int availableChance = UnityEngine.Random.Range (0, this.PowerUpChance);
		// On level 1 the list is empty, so this roll drops nothing and does not fall through to
		// the basic pickup branch.
		if (availableChance == 0) {
			List<GameObject> availablePowerUps = this.AvailablePowerUps;

			if (availablePowerUps.Count > 0) {
				GameObject powerUpPrefab = availablePowerUps [UnityEngine.Random.Range (0, availablePowerUps.Count)];

				GameObject powerUp = (GameObject)GameObject.Instantiate (powerUpPrefab, sourcePosition, Quaternion.Euler (0, 0, 0));
				powerUp.GetComponent<IPowerUpBehaviour> ().Animate ();

				dropped = true;
			}

		} else if (UnityEngine.Random.Range (0, 2) == 0) {
			// just drop an pickup
			GameObject powerUp;
			// When energy is low, one third of basic drops are invincible and two thirds are
			// energy; otherwise the drop is a score pickup.
			if (PlayerSettingManager.Instance.Player(GameGlobals.PlayerNumber).CurrentEnergy <= GameGlobals.LowLevel) {
				if(UnityEngine.Random.Range(0, 3) == 0) {
					powerUp = (GameObject)GameObject.Instantiate (PowerUpInvincible, sourcePosition, Quaternion.Euler (0, 0, 0));					
				} else {
					powerUp = (GameObject)GameObject.Instantiate (PowerUpEnergy, sourcePosition, Quaternion.Euler (0, 0, 0));				
				}
			} else {
				powerUp = (GameObject)GameObject.Instantiate (PowerUpScore, sourcePosition, Quaternion.Euler (0, 0, 0));
			}

			powerUp.GetComponent<IPowerUpBehaviour>().Animate();
			dropped = true;		
		}

		// Only successful drops restart the cooldown, so a failed roll leaves the next call free
		// to try again.
		if (dropped) {
			_LastPowerUpTime = Time.time;
		}
	}

	/// <summary>
	/// Applies a collected pickup. An object without a PowerUp component is treated as None, so no
	/// case runs and only the Sentinel roll happens.
	/// </summary>
	private void OnPowerUpCollected(GameObject powerUpObject) {
		HSGlobals.GameGlobals.PowerUpTypes powerUpType = HSGlobals.GameGlobals.PowerUpTypes.None;

		PowerUp powerUp = powerUpObject.GetComponent<PowerUp> ();
		if (powerUp != null) {
			powerUpType = powerUp.PowerUpType;
			// Always called with 0 first; the Score case calls it again with the points awarded.
			powerUp.Collected(0);
		}

		switch(powerUpType) {
		case GameGlobals.PowerUpTypes.Energy:
			_CurtainRender.Flash (ColourHelper.BlueColour, 0.65f);
			_SoundPlayer.Play ("SpeechEnergyRecharge");

			// In surge mode energy rises by Energy_SurgeRecharge, capped at Energy_Maximum; in
			// other modes it is set straight to the maximum.
			if (_gameplayManager.IsSurgeMode) {
				int currentEnergy = PlayerSettingManager.Instance.Player (GameGlobals.PlayerNumber).CurrentEnergy;
				currentEnergy += GameGlobals.Energy_SurgeRecharge;
				if (currentEnergy > GameGlobals.Energy_Maximum) {
					currentEnergy = GameGlobals.Energy_Maximum;
				}
				PlayerSettingManager.Instance.Player (GameGlobals.PlayerNumber).CurrentEnergy = currentEnergy;
			}
			else {
				PlayerSettingManager.Instance.Player (GameGlobals.PlayerNumber).CurrentEnergy = GameGlobals.Energy_Maximum;
			}

			_energyGauge.PulseColour (ColourHelper.RGBToUnity (255, 255, 255, 180), 2);
			_energyGauge.DrawEnergyGauge ();

			// If invincibility is still running, the rainbow gauge is drawn with the time left;
			// with an end time of 40 and the time now 32, that is 8 seconds.
			if(Time.time < InvincibleEndTime ) {
				float timeRemaining = InvincibleEndTime - Time.time;
				_energyGauge.DrawRainbowGauge(timeRemaining);
			}
			break;
		case GameGlobals.PowerUpTypes.Invincible:
			// Stored so that a later Energy pickup can redraw the rainbow gauge with the correct
			// remaining time.
			this.InvincibleEndTime = Time.time + InvincibleDuration;

			_CurtainRender.Flash (ColourHelper.WhiteColour, 0.65f);
			_SoundPlayer.Play ("SpeechShields");
			_energyGauge.DrawRainbowGauge(InvincibleDuration);
			_SentinelCollider.MakeInvincible(InvincibleDuration, true);

			break;
		case GameGlobals.PowerUpTypes.Kickstarter:
			this._CurtainRender.Flash (ColourHelper.RGBToUnity(94, 200, 88), 0.65f);
			_SoundPlayer.Play ("PowerUp");

			Debug.Log ("Kickstarter PowerUp not implemented");
			break;
		case GameGlobals.PowerUpTypes.Multiplier:
			_CurtainRender.Flash (ColourHelper.YellowColour, 0.65f);
			_SoundPlayer.Play ("PowerUp");

			PlayerSettingManager.Instance.Player(GameGlobals.PlayerNumber).CurrentMultiplier.SetMax();
			break;
		case GameGlobals.PowerUpTypes.Score:
			_CurtainRender.Flash (ColourHelper.WhiteColour, 0.65f);
			_SoundPlayer.Play ("PowerUp");

			int pointsValue = 0;
			// A bouncing pickup carries its own score value; all others roll one from
			// GenerateScoreValue.
			if(powerUp.BouncingPowerUp) {
				pointsValue = powerUp.BouncingScoreValue;
			} else {
			 	pointsValue = GenerateScoreValue();
			}

			if(ScoreHandler.instance != null)
				ScoreHandler.instance.UpdateScore(pointsValue, true);

			powerUp.Collected(pointsValue);
			break;
		case GameGlobals.PowerUpTypes.SmartBomb:
			// Collecting a smart bomb during wave-clear time completes the wave clear.
			if(SurgeManager.instance.IsWaveClearTime) {
				SurgeManager.instance.WaveClearCompleted(true);
			}

			// Three orange flashes play 0.3 seconds apart, while the coroutine below runs at the
			// same time.
			Sequence mySequence = DOTween.Sequence();
			mySequence.AppendCallback( () => {
				_CurtainRender.Flash (ColourHelper.OrangeColour, 0.65f);
			});
			mySequence.AppendInterval(0.3f);
			mySequence.AppendCallback( () => {
				_CurtainRender.Flash (ColourHelper.OrangeColour, 0.65f);
			});
			mySequence.AppendInterval(0.3f);
			mySequence.AppendCallback( () => {
				_CurtainRender.Flash (ColourHelper.OrangeColour, 0.65f);
			});

			ControllerHelper.Base().VibrateStart(VibrateIntensity.Strong);
			// The blast starts at the pickup's x position with y set to 0.
			StartCoroutine( SmartBombScreen(new Vector3(powerUpObject.transform.position.x, 0)) );

			break;
			}

		// Runs after every collection, including the None case.
		if (_sentinel != null) {
			_sentinel.TryRoll ();
		}
	}

	/// <summary>
	/// Maps a roll of 0 to 19: 3/20 give 500, 5/20 give 200, 6/20 give 100, and the last 6/20 split
	/// evenly between 50 and 25.
	/// </summary>
	private int GenerateScoreValue() {
		int pointsValue = 0;
		int randomScore = UnityEngine.Random.Range (0, 20);	

		switch (randomScore) {
		case 0:
		case 1:
		case 2:
			pointsValue = 500;
			break;
		case 3:
		case 4:
		case 5:
		case 6:
		case 7:
			pointsValue = 200;
			break;
		case 8:
		case 9:
		case 10:
		case 11:
		case 12:
		case 13:
			pointsValue = 100;
			break;
		default:
			int bigBonus = UnityEngine.Random.Range (0, 2);
			if (bigBonus == 0) {
				pointsValue = 50;
			} else {
				pointsValue = 25;
			}

			break;
		}

		return pointsValue;
	}

	/// <summary>
	/// Shakes the camera and slows time to 0.65 while four coloured bomb pairs spawn 0.075 scaled
	/// seconds apart. Then time is restored, and after 1 more second every SmartBombDamage found in
	/// the scene takes damage.
	/// </summary>
	IEnumerator SmartBombScreen(Vector3 position) {
		_gameCamera.Shake (15f);

		Time.timeScale = .65f;
		CreateSmartBomb (position, ColourHelper.MagentaColour);
		yield return new WaitForSeconds(0.075f);
		CreateSmartBomb (position, ColourHelper.YellowColour);
		yield return new WaitForSeconds(0.075f);
		CreateSmartBomb (position, ColourHelper.OrangeColour);
		yield return new WaitForSeconds(0.075f);
		CreateSmartBomb (position, ColourHelper.RedColour);

		yield return new WaitForSeconds(0.075f);
			Time.timeScale = 1.0f;

		yield return new WaitForSeconds(1f);


		SmartBombDamage[] smartBombObjects = FindObjectsOfType (typeof(SmartBombDamage)) as SmartBombDamage[]; 
		foreach(SmartBombDamage smartBombDamage in smartBombObjects) {
			smartBombDamage.TakeDamage ();
		}

	}

	/// <summary>
	/// Spawns two bomb sprites at the same point, parents both to the camera, animates them in
	/// opposite directions and tints both with the given colour.
	/// </summary>
	private void CreateSmartBomb(Vector3 position, Color colour) {
		GameObject smartBombLeft = (GameObject)GameObject.Instantiate (this.SmartBomb, position, Quaternion.identity);
		smartBombLeft.transform.SetParent (_gameCamera.transform);
		SmartBomb smartBombComponentLeft = smartBombLeft.GetComponentInChildren<SmartBomb> ();
		if (smartBombComponentLeft != null) {
			smartBombComponentLeft.Animate (GameGlobals.HorizontalDirection.Right);
			smartBombComponentLeft.GetComponent<SpriteRenderer> ().color = colour;
		}

		GameObject smartBombRight = (GameObject)GameObject.Instantiate (this.SmartBomb, position, Quaternion.identity);
		smartBombRight.transform.SetParent (_gameCamera.transform);

		SmartBomb smartBombComponentRight = smartBombRight.GetComponentInChildren<SmartBomb> ();
		if (smartBombComponentRight != null) {
			smartBombComponentRight.Animate (GameGlobals.HorizontalDirection.Left);
			smartBombComponentRight.GetComponent<SpriteRenderer> ().color = colour;
		}
	}
	#endregion
}
