/*
 * Handles hits on the Spirok body with the same scoring, multiplier, upward messaging, flash and
 * boss-run bonus flow as the blade, but with heavier effects. Its collider is switched off in
 * Start and comes back only when Activate is called, so the body cannot take hits before then.
 * Each hit also shakes the body and vibrates the controller. WhiteOut turns the colour mask on
 * with no timer.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class SpirokBody : MonoBehaviour 
{
	private SpriteRenderer  _renderer;
	private GameplayManager _gameplayManager;
	private Armour _armour;


	private SoundFxPlayer _soundPlayer;
	private _2dxFX_Color _colourMask;
	private Collider2D _collider;


	public int HitScore = 1;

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
		this._collider = this.GetComponent<Collider2D> ();


		GameObject gameMaster = GameObject.FindGameObjectWithTag(HSGlobals.GameGlobals.GameObjectTags.Game);
		if (gameMaster != null) {

			_gameplayManager = gameMaster.GetComponent<GameplayManager> ();

		}
	}

	void Start()
	{
        // Runs after Awake has cached the collider; Activate re-enables it.
        this._collider.enabled = false;
	}

	public void Activate()
	{
		this._collider.enabled = true;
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

		// Parent objects receive this as OnBodyTakeDamage.
		SendMessageUpwards ("OnBodyTakeDamage");

        this._soundPlayer.Play ("Thud");

		AnimateHitExplosion ();

		StartCoroutine (this.AnimateHit (0.2f));


		// Check for BossRunMode Bonus
		if (_gameplayManager.IsBossRunMode && _armour.damagePercent < 100.0f && (_armour.damagePercent % 30f) == 0f) {

			GenerateBossRunBonus ((int)(_armour.damagePercent * 0.1f));

		}
	}


	private void GenerateBossRunBonus(int valueLevel) {

		// Range(2, 7) yields 2 to 6 pickups.
		int bonusItems = UnityEngine.Random.Range (2, 7);
		for(int x = 0; x < bonusItems; x++) {

			GameObject powerUpBonusObj = SpriteHelper.CreateGameObjectFromPrefabResource (GamePrefabs.instance.PowerUpBonus, this.transform.position);

			PowerUp powerUpBonus = powerUpBonusObj.GetComponent<PowerUp> ();

			powerUpBonus.BouncingPowerUp = true;
			powerUpBonus.AllowCollectionDelay = 0.1f;
			powerUpBonus.SetBossRunBouncingScore (valueLevel);
			powerUpBonus.ApplyImpulse (500f, 2000f);

			powerUpBonus.SetTimeout(7f);

		}

		// One-in-three chance, only for levels above 5, i.e. at 60 and 90 percent damage.
		if (valueLevel > 5 && Random.Range(0, 3) == 0) {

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
		// The shake and vibration run on every hit, before the coin flip that may skip the debris.
		this.transform.DOShakePosition (0.25f, 3f, 15, 90f);
 		
		HyperSentinel.Controller.ControllerHelper.Base ().VibrateStart (HyperSentinel.Controller.VibrateIntensity.Extreme);
	
		if (UnityEngine.Random.Range (0, 2) == 0) {
			return;
		}

		// 1 or 2 explosions appear, each fire or a full explosion at even odds.
		int numberOfGrounExplosion = UnityEngine.Random.Range (1, 3);

		for (int x = 0; x < numberOfGrounExplosion; x++) {

			switch (UnityEngine.Random.Range (0, 2)) {
			case 0:
				GroundExplosion.CreateExplosion (this._renderer, GroundExplosion.ParticleAnimationType.Fire);
                    break;

			case 1:
				GroundExplosion.CreateExplosion (this._renderer, GroundExplosion.ParticleAnimationType.Explosion);

                    break;
			}
		}

	}

	private IEnumerator AnimateHit(float animTime) {
		if (this._colourMask == null) {
			yield return new WaitForEndOfFrame ();
		}

		this._colourMask.enabled = true;

		yield return new WaitForSeconds(animTime);

		this._colourMask.enabled = false;
	}

	/// <summary>
	/// Leaves the flash mask on; nothing in this class turns it off again.
	/// </summary>
	public void WhiteOut()
	{
		this._colourMask.enabled = true;
	}
}
