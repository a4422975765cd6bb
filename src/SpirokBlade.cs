/*
 * Handles hits on one of the Spirok blades. When OnTakeDamage is received, it adds score and,
 * during a boss battle, multiplier progress, and tells parent objects through OnBladeTakeDamage.
 * It then plays a clank, random debris and a short colour flash, and in boss-run mode it may spill
 * bonus pickups. OnDestroyed relays OnBladeDestroyed upward and turns on the spin-out explosion.
 */
using UnityEngine;
using System.Collections;

public class SpirokBlade : MonoBehaviour 
{
	private SpriteRenderer  _renderer;
	private GameplayManager _gameplayManager;
	private Armour _armour;


	private SoundFxPlayer _soundPlayer;
	private _2dxFX_Color _colourMask;

	public int HitScore = 1;

	/// <summary>
	/// Without an Armour component, the blade never reports itself destroyed.
	/// </summary>
	public bool IsDestroyed
	{
		get
		{
			if (this.HasArmour)
				return this._armour.destroyed;
			else
				return false;
		}
	}

	public bool HasArmour
	{
		get
		{
			if (_armour == null)
				return false;
			else
				return true;
		}
	}

	void Awake () 
	{
		this._renderer = this.GetComponent<SpriteRenderer> ();
		this._soundPlayer = AudioUtils.GetSoundFxPlayer ();
		this._colourMask = this.GetComponent<_2dxFX_Color> ();
		this._armour = this.GetComponent<Armour> ();


		// _gameplayManager stays null if no object carries the game tag.
		GameObject gameMaster = GameObject.FindGameObjectWithTag(HSGlobals.GameGlobals.GameObjectTags.Game);
		if (gameMaster != null) {

			_gameplayManager = gameMaster.GetComponent<GameplayManager> ();

		}
	}

	void OnTakeDamage()
	{
		if (this._gameplayManager.CurrentState == GameplayManager.GameplayState.BossBattle)
		{
			PlayerSettingManager.Instance.Player (HSGlobals.GameGlobals.PlayerNumber).CurrentMultiplier.TargetDestroyed (1);
		}


		if (ScoreHandler.instance != null) {
			ScoreHandler.instance.UpdateScore (this.HitScore);
		}

		// SendMessageUpwards calls OnBladeTakeDamage by name on this object and its ancestors.
		SendMessageUpwards ("OnBladeTakeDamage");

		this._soundPlayer.Play ("BladeClank");

		AnimateHitExplosion ();

		StartCoroutine (this.AnimateHit (0.2f));


		// Check for BossRunMode Bonus
		if (_gameplayManager.IsBossRunMode && _armour.damagePercent < 100.0f && (_armour.damagePercent % 50f) == 0f) {

			GenerateBossRunBonus ((int)(_armour.damagePercent * 0.1f));

		}
	}

	private void GenerateBossRunBonus(int valueLevel) {

		// Integer Range excludes the top, so 2 or 3 pickups spawn; each bounces, can be collected
		// after 0.1 s and times out after 7 s.
		int bonusItems = UnityEngine.Random.Range (2, 4);
		for(int x = 0; x < bonusItems; x++) {
			
			GameObject powerUpBonusObj = SpriteHelper.CreateGameObjectFromPrefabResource (GamePrefabs.instance.PowerUpBonus, this.transform.position);

			PowerUp powerUpBonus = powerUpBonusObj.GetComponent<PowerUp> ();

			powerUpBonus.BouncingPowerUp = true;
			powerUpBonus.AllowCollectionDelay = 0.1f;
			powerUpBonus.SetBossRunBouncingScore (valueLevel);
			powerUpBonus.ApplyImpulse (500f, 2000f);

			powerUpBonus.SetTimeout(7f);

		}


		// Needs a level above 5; then Range(0, 6) == 0 gives a one-in-six chance.
		if (valueLevel > 5 && Random.Range(0, 6) == 0) {

			GenerateMegaBonus ();
		}
	}


	public void GenerateMegaBonus()
	{
		GameObject powerUpBonusObj = SpriteHelper.CreateGameObjectFromPrefabResource (GamePrefabs.instance.PowerUpMegaBonus, this.transform.position);

		PowerUp powerUpBonus = powerUpBonusObj.GetComponent<PowerUp> ();

		powerUpBonus.BouncingPowerUp = true;
		powerUpBonus.AllowCollectionDelay = 0.1f;
		powerUpBonus.SetBouncingScore1000 ();
		powerUpBonus.ApplyImpulse (500f, 1000f);

		powerUpBonus.SetTimeout(10f);
	}


	private void AnimateHitExplosion()
	{
		// Half the hits spawn no debris; otherwise 1 or 2 explosions appear, each small fire or
		// smoke at even odds.
		if (UnityEngine.Random.Range (0, 2) == 0) {
			return;
		}

		int numberOfGrounExplosion = UnityEngine.Random.Range (1, 3);

		for (int x = 0; x < numberOfGrounExplosion; x++) {

			switch (UnityEngine.Random.Range (0, 2)) {
			case 0:
				GroundExplosion.CreateExplosion (this._renderer, GroundExplosion.ParticleAnimationType.FireSmall);
                    break;

			case 1:
				GroundExplosion.CreateExplosion (this._renderer, GroundExplosion.ParticleAnimationType.Smoke3);

                    break;
			}
		}

	}

	/// <summary>
	/// Turns the colour mask on for animTime seconds as a hit flash; OnTakeDamage passes 0.2.
	/// </summary>
	private IEnumerator AnimateHit(float animTime) {
		if (this._colourMask == null) {
			yield return new WaitForEndOfFrame ();
		}

		this._colourMask.enabled = true;

		yield return new WaitForSeconds(animTime);

		this._colourMask.enabled = false;

	}

	private void OnDestroyed()
	{
		SendMessageUpwards ("OnBladeDestroyed");

		AnimateDestroyed ();
	}

	private void AnimateDestroyed()
	{
		// The destroyed look comes from enabling an ExplosionSpinOut on this object.
		ExplosionSpinOut explosionSpinOut = this.GetComponent<ExplosionSpinOut> ();
		explosionSpinOut.enabled = true;
	}
}
