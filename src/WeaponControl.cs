using DG.Tweening;
using static HSGlobals.GameGlobals;
using UnityEngine;

/// <summary>
/// Gates firing by pitch, boost and separate cooldowns, and chooses Dual Lazer, Plasma Rifle or
/// single lazers from attached droids.
/// </summary>
public class WeaponControl : MonoBehaviour
{
	public GameObject PlasmaRiflePrefab;                                                // Plasma rifle graphic control.

	Lazer[] _lazers;
	SentinelMotion _sentinelMotion;                                                     // Graphic pitch, roll, etc.
	SentinelActions _sentinelActions;                                                   // Autofire watch.
    SpriteRenderer _sentinelSpriteRenderer;                                             // Sprite for the ship.

	float _nextFireTime;
	float _nextPlasmaFireTime;
	public float FireRate = 0.1f;
	public float AutoFireRate = 0.15f;
	public float PlasmaFireRate = 0.75f;

	void Awake()
	{
		_lazers = GetComponentsInChildren<Lazer>();
		_sentinelMotion = GetComponentInParent<SentinelMotion>();
		// Sets the shared SentinelRender instance that IsAttached below depends on; the line after
		// needs it to be found.
		SentinelRender.instance = GetComponentInParent<SentinelRender>();
		_sentinelActions = GetComponentInParent<SentinelActions>();
        _sentinelSpriteRenderer = SentinelRender.instance.GetComponent<SpriteRenderer>();
	}

	// Use this for initialization
	void Start ()
	{
		_nextFireTime = 0.0f;
		_nextPlasmaFireTime = 0.0f;
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	float AllowedStandardFireRate
	{
		get {
			if (_sentinelActions.autoFire) {                                            // Where we have autofire we can do something a different.
				return AutoFireRate;
			}
			return FireRate;
		}
	}

	float AllowedPlasmaBeamFireRate
	{
		get {
			return PlasmaFireRate;
		}
	}

	public void Fire()
	{
		if (_sentinelMotion == null) {                                                  // Check for no motion motion.
			return;
		}

		// Maps pitch 0..180 to 1..0; the window 0.35..0.65 blocks firing for pitches of about 63
		// to 117 degrees.
		float pitch = 1.0f - (_sentinelMotion.pitch / 180.0f);

		if (pitch > 0.35f && pitch < 0.65f) {                                           // When pointing up, block weapons.
			return;
		}

		if (_sentinelMotion.IsBoosting) {                                               // When boosting, block weapons.
			return;
		}

		// All conditions met, fire the lazer(s).
		if (IsAttached (PowerdroidTypes.DualLazer)) {                                   // Is Dual Lazer attached?
			FireDualLazer ();                                                           // Fire it.
		} else if (IsAttached (PowerdroidTypes.PlasmaRifle)) {                          // Or Plasma Rifle?
            FirePlasmaBeam ();                                                          // Fire it.
		} else {
			FireSingleLazer ();                                                         // Else fire standard.
		}
	}

	void FireSingleLazer()
	{
		if (Time.time < _nextFireTime) {                                                // Where the button can be held down, rate control.
			return;
		}

		// Standard and dual lazers share one cooldown, so switching between them does not reset
		// the timer.
		_nextFireTime = Time.time + AllowedStandardFireRate;                            // Calculate the next avaliable firing time.

		// Fire a lazer.
		foreach (Lazer lazer in _lazers) {
			if (!lazer.IsDualLazer) {                                                   // Check for standard lazer.
				lazer.Fire (false);
			}
		}
	}


	void FireDualLazer()
	{
		if (Time.time < _nextFireTime) {                                                // Where the button can be held down, rate control.
			return;
		}

		_nextFireTime = Time.time + AllowedStandardFireRate;                            // Calculate the next avaliable firing time.

		// Fire a lazer.
		foreach (Lazer lazer in _lazers) {
			lazer.Fire (true);                                                          // Rely on the lazer to use the right size selector.
		}
	}

	void FirePlasmaBeam()
	{
		if (Time.time < _nextPlasmaFireTime) {                                          // Check when we can fire again.
			return;
		}

		_nextPlasmaFireTime = Time.time + AllowedPlasmaBeamFireRate;                    // Calculate the next fire period.

		GameObject plasmaRifle = Instantiate (PlasmaRiflePrefab);                       // Start the plasma rifle graphics.

		// Half the sprite width, so the rifle sits at the nose edge for the facing direction.
		float spriteWidth = _sentinelSpriteRenderer.bounds.size.x * 0.5f;               // Main sprite width.

		float weaponXPos = SentinelRender.instance.transform.position.x;
		float weaponYPos = SentinelRender.instance.transform.position.y;
		float weaponZPos = SentinelRender.instance.transform.position.z;
		SentinelMotion.Direction direction = _sentinelMotion.CurrentDirection;
		if (direction == SentinelMotion.Direction.Left) {
			weaponXPos -= spriteWidth;
		} else {
			weaponXPos += spriteWidth; 
		}

		plasmaRifle.transform.position = new Vector3 (weaponXPos, weaponYPos, weaponZPos);

		// Get the bolt prefab bullet components and orient them.
		PlasmaBolt[] plasmaBolts = plasmaRifle.transform.GetComponentsInChildren<PlasmaBolt>();
		foreach (PlasmaBolt boltBullet in plasmaBolts) {
			// Bolt distances in the prefab point right; they are negated when facing left.
			boltBullet.XDistance = (direction == SentinelMotion.Direction.Right) ? boltBullet.XDistance : -boltBullet.XDistance; // Orient bolt bullet direction.
		}

		// The rifle object is destroyed after 5 seconds whatever its bolts are doing.
		DOVirtual.DelayedCall (5.0f, () =>                                                
			{
				Destroy (plasmaRifle.gameObject);                                            // Remove the beam.
			}
		);
	}

	bool IsAttached(PowerdroidTypes powerdroidType)
	{
		if (SentinelRender.instance == null) {                                          // Check for no sentinel render.
			return false;
		}

		return SentinelRender.instance.IsAttached (powerdroidType);                     // Return it's attached state.
	}
}
