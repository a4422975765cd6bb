using DG.Tweening;
using static HSGlobals.GameGlobals;
using UnityEngine;

/// <summary>
/// Renders the Sentinel each physics step: picks flip, spin or state sprites from SentinelMotion,
/// drives the shadow and damage smoke, and attaches Powerdroid prefabs by joints to the ship's
/// Rigidbody2D.
/// </summary>
[RequireComponent(typeof(SpriteRenderer))]
public class SentinelRender : MonoBehaviour
{
	/// <summary>
	/// Set by WeaponControl.Awake rather than by this class, so it stays null until a WeaponControl
	/// under this object has woken.
	/// </summary>
	public static SentinelRender instance { get; set; }

	/// <summary>
	/// Any object in the scene with the attachment tag counts, whether or not it is joined to this
	/// ship.
	/// </summary>
	public bool HasPowerdroidAttachments()
	{
		GameObject[] attachments = GameObject.FindGameObjectsWithTag (GameObjectTags.PowerdroidAttachment);                                                                          // Get all attachments.
		return attachments.GetLength(0) > 0;                                                                            // Return true/false attached state.
	} // HasPowerdroidAttachments()

	/// <summary>
	/// Removes every attachment of the given type, so duplicates of that type all go.
	/// </summary>
	public void RemovePowerdroidAttachment(PowerdroidTypes powerdroidType)
	{
		GameObject[] attachments = GameObject.FindGameObjectsWithTag (GameObjectTags.PowerdroidAttachment);                                                                          // Get all attachments.
		foreach (GameObject attachment in attachments) {                                                                // Process all attachments.
			if (attachment != null) {                                                                                   // Make sure the attachment is actually there.
				PowerdroidAttachment powerdroidAttachment = attachment.GetComponent<PowerdroidAttachment> ();           // Get the attachment component.
				if (powerdroidAttachment.PowerdroidType == powerdroidType) {                                            // Check for same type.
					powerdroidAttachment.RemoveAttachment ();                                                           // Remove from Sentinel.
				}
			}
		}
	} // RemovePowerdroidAttachment(powerdroidType)

	/// <summary>
	/// Unlike the typed removal there is no null check, and every tagged object is expected to
	/// carry a PowerdroidAttachment component.
	/// </summary>
	public void RemovePowerdroidAttachments()
	{
		GameObject[] attachments = GameObject.FindGameObjectsWithTag (GameObjectTags.PowerdroidAttachment);                                                                          // Get all attachments.
		foreach (GameObject attachment in attachments) {                                                                // Process all attachments.
			PowerdroidAttachment powerdroidAttachment = attachment.GetComponent<PowerdroidAttachment> ();               // Get the attachment component.
			powerdroidAttachment.RemoveAttachment ();                                                                   // Remove from Sentinel.
		}
	} // RemovePowerdroidAttachments()

	/// <summary>
	/// Stops at the first match; the result only says whether one or more of the type exist.
	/// </summary>
	public bool IsAttached(PowerdroidTypes powerdroidType)
	{
		bool isAttached = false;
		GameObject[] attachments = GameObject.FindGameObjectsWithTag (GameObjectTags.PowerdroidAttachment);                                                                          // Get all the attachments.
		foreach (GameObject attachment in attachments) {                                                                // Process them.
			if (attachment != null) {                                                                                   // Check they are there.
				PowerdroidAttachment powerdroidAttachment = attachment.GetComponent<PowerdroidAttachment> ();           // Get the attachment component.
				if (powerdroidAttachment.PowerdroidType == powerdroidType) {                                            // Check the type.
					isAttached = true;                                                                                  // State this type.
					break;                                                                                              // Stop loop.
				}
			}
		}

		return isAttached;                                                                                              // Say if this type is attached or not.
	} // IsAttached(powerdroidType)

	public ShipState CurrentShipState {
		get {
			return _currentShipState;
		}
		set {
			_currentShipState = value;
		}
	} // CurrentShipState{}

	/// <summary>
	/// Spawns the grind effect half way from the centre to the sprite edge on the contact side;
	/// ContactNone spawns nothing.
	/// </summary>
	public void AnimateShipGrind(CollisionContact contactPosition)
	{
		if (_ShipGrind == null) {                                                       // Make sure there's a grind effect prefab.
			return;
		}

		if (contactPosition == CollisionContact.ContactNone) {                          // Check for no contact.
			return;
		}

		ExplosionEffect effect = Instantiate (_ShipGrind);                              // Create the grind effect.
		if (effect == null) {                                                           // Make sure it was created.
			return;
		}

		// Extents are already half the bounds, so the offsets below land at a quarter of the full
		// width or height. Example: a 40 wide sprite has extent 20, so a right contact sits 10
		// right of centre.
		float xWidth = _spriteRenderer.bounds.extents.x;                                // Get the Sentinel x width.
		float yHeight = _spriteRenderer.bounds.extents.y;                               // Get the Sentinel y height.

		switch (contactPosition) {
		case CollisionContact.ContactTop:                                               // Top.
			effect.transform.position = new Vector3 (transform.position.x, 
				transform.position.y + (yHeight * 0.5f), 0.0f);                         // Position it accordingly.
			break;

		case CollisionContact.ContactBottom:                                            // Bottom.
			effect.transform.position = new Vector3 (transform.position.x, 
				transform.position.y - (yHeight * 0.5f), 0.0f);                         // Position it accordingly.
			break;

		case CollisionContact.ContactLeft:                                              // Left.
			effect.transform.position = new Vector3 (transform.position.x - (xWidth * 0.5f), 
				transform.position.y, 0.0f);                                            // Position it accordingly.
			break;

		case CollisionContact.ContactRight:                                             // Right.
			effect.transform.position = new Vector3 (transform.position.x + (xWidth * 0.5f), 
				transform.position.y, 0.0f);                                            // Position it accordingly.
			break;

		case CollisionContact.ContactCentre:                                            // Centre.
			effect.transform.position = new Vector3 (transform.position.x, 
				transform.position.y, 0.0f);                                            // Position it accordingly.
			break;
		} // switch contactPosition

		effect.Animate ();                                                              // Animate the effect.
	} // AnimateShipGrind(contactPosition)

	#region Animations

	/// <summary>
	/// UpdateSprite reads this only while the ship is neither flipping nor spinning, so a state set
	/// mid-flip shows once the flip ends.
	/// </summary>
	public enum ShipState
	{
		Normal, // 0
		FurnitureCollision, // 1
		ElectricCollision, // 2
		Hit,	// 3
	}; // ShipState

	/// <summary>
	/// Shows the Hit sprite for 0.25 seconds, then forces Normal; any other state set during that
	/// window is overwritten when the sequence ends.
	/// </summary>
	public void AnimateCollision()
	{
		if (_curtainRender == null) {                                                   // Check the object's there.
			return;
		}

		// While invincible there is no flash and no Hit state; a missing collider does not block
		// the effect.
		if (_sentinelCollider != null && _sentinelCollider.IsInvincible) {              // Make sure collider's not disabled.
			return;
		}

		_curtainRender.Flash (ColourHelper.RedColour, 0.5f);                            // Flash the screen.

		Sequence hitSequence = DOTween.Sequence ();                                     // Create a sequence.
		hitSequence.AppendCallback (() => { CurrentShipState = ShipState.Hit; });       // Change state to show Hit.
		hitSequence.AppendInterval (0.25f);                                             // Pause.
		hitSequence.AppendCallback (() => { CurrentShipState = ShipState.Normal; });    // Change state back to normal.

		hitSequence.Play ();                                                            // Trigger our sequence.

	} // AnimateCollision()

	public void AnimateInvincible()
	{
		_2dxFX_PlasmaRainbow fx = gameObject.GetComponent<_2dxFX_PlasmaRainbow> ();                         // Get the ufx component.
		if (fx != null) {                                                                                   // Make sure we got it.
			fx.enabled = true;                                                                              // Enable the animation.
		}
	} // AnimateInvincible()

	public void ClearInvincible()
	{
		_2dxFX_PlasmaRainbow fx = gameObject.GetComponent<_2dxFX_PlasmaRainbow> ();                         // Get the ufx component.
		if (fx != null) {                                                                                   // Make sure we got it.
			fx.enabled = false;                                                                             // Disable the animation.
		}
	} // ClearInvincible()

	/// <summary>
	/// DOKill stops tweens on the renderer before the colour is reset, so a running colour tween
	/// cannot repaint it afterwards.
	/// </summary>
	public void ClearSpriteAnimations()
	{
		ClearInvincible ();
		_spriteRenderer.DOKill ();
		_spriteRenderer.color = ColourHelper.WhiteColour;
	} // ClearSpriteAnimations()

	#endregion

	#region Powerdroids

	/// <summary>
	/// In Surge mode droids of other types stay and stack; otherwise every droid is cleared first,
	/// so only the new one remains.
	/// </summary>
	public void AttachPowerdroid(PowerdroidTypes powerdroid)
	{
		if (_gameplayManager.IsSurgeMode) {                                             // Check if in Surge.
			RemovePowerdroidAttachment (powerdroid);                                    // Remove specific Powerdroid.
		} else {
			RemovePowerdroidAttachments ();                                             // Remove current powerdroids.
		}

		switch (powerdroid) {
		case PowerdroidTypes.Buddy:                                                     // Powerdroid.
			ConfigurePowerdroidBuddy ();
			break;

		case PowerdroidTypes.DualBeam:                                                  // Dual Beam.
			ConfigurePowerdroidDualBeam ();
			break;

		case PowerdroidTypes.AstroMace:                                                 // Astro Mace.
			ConfigurePowerdroidAstroMace ();
			break;

		case PowerdroidTypes.DualLazer:                                                 // Dual Lazer.
			ConfigurePowerdroidDualLazer ();
			break;

		case PowerdroidTypes.ArcStreamer:                                               // Arc Streamer.
			ConfigureArcStreamer ();
			break;

		case PowerdroidTypes.PlasmaRifle:                                               // Plasma Rifle.
			ConfigurePowerdroidPlasmaRifle ();
			break;
		}
	} // AttachPowerdroid(powerdroidType)

	#endregion

	#region A.W.O.L

	/// <summary>
	/// Relies on a child named exactly "WarpOutHot"; if it is absent the glow is skipped with a log
	/// line.
	/// </summary>
	public void AnimateWarpOutHot(float duration)
	{
		Transform trans = transform.Find ("WarpOutHot");                                // Get the child object.
		if (trans == null) {                                                            // Make sure we got it.
			Debug.Log ("WarpOutHot child object could not be found");                   // Warn the user.
			return;
		}
		WarpOutHotGlow glow = trans.GetComponent<WarpOutHotGlow>();                     // Get the glow component.
		glow.AnimateGlow (duration);                                                    // Animate the glow.
	} // AnimateWarpOutHot()

	#endregion

	#region Configuration-Powerdroids

	/// <summary>
	/// Creates three maces on springs anchored 6 units above, below and left of the body, each kept
	/// at distance 40.
	/// </summary>
	private void ConfigurePowerdroidAstroMace()
	{
		if (PowerdroidAstroMace == null) {                                              // Make sure we're got the prefab.
			return;
		}

		for (int focusPoint = 0; focusPoint < 3; focusPoint++) {                        // Process all three focus points.
			float focusX = 0.0f;                                                        // x position.
			float focusY = 0.0f;                                                        // y position.
			float distance = 40.0f;                                                     // Distance of joint.

			switch (focusPoint) {
			case 0:                                                                     // Top.
				focusX = 0.0f;
				focusY = 6.0f;
				break;

			case 1:                                                                     // Bottom.
				focusX = 0.0f;
				focusY = -6.0f;
				break;

			case 2:                                                                     // Left.
				focusX = -6.0f;
				focusY = 0.0f;
				break;
			}

			// A mace without a SpringJoint2D is destroyed and only that focus point is skipped;
			// the others are still made.
			GameObject mace = Instantiate (PowerdroidAstroMace);                        // Create the mace prefab instance.
			SpringJoint2D springJoint = mace.GetComponent<SpringJoint2D> ();            // Get the join component of the instance.
			if (springJoint == null) {                                                  // Check for failure.
				Destroy (mace);                                                         // Remove it.
				continue;                                                               // Loop again.
			}
			springJoint.connectedAnchor = new Vector2 (focusX, focusY);                 // Position the connection.
			springJoint.connectedBody = _spriteBody;                                    // Mate to the sprite.
			springJoint.distance = distance;                                            // Position mace
			mace.transform.position = new Vector3 (transform.position.x, 
				transform.position.y, transform.position.z);                            // Position it centre.
		} // focusPoint

	} // ConfigurePowerdroidAstroMace

	private void ConfigurePowerdroidBuddy()
	{
		if (PowerdroidBuddy == null) {                                                  // Make sure we're got the prefab.
			return;
		}

		GameObject buddy = Instantiate (PowerdroidBuddy);                               // Create the buddy prefab instance.
		DistanceJoint2D distJoint = buddy.GetComponent<DistanceJoint2D> ();             // Get the join component of the instance.
		if (distJoint == null) {                                                        // Check for failure.
			Destroy (buddy);                                                            // Remove it.
			return;
		}
		distJoint.connectedBody = _spriteBody;                                          // Mate to sprite.
		buddy.transform.position = new Vector3 (transform.position.x, 
			transform.position.y, transform.position.z);                               // Position it centre.
	} // ConfigurePowerdroidBuddy()

	private void ConfigurePowerdroidDualBeam()
	{
		if (PowerdroidDualBeam == null) {                                               // Make sure we're got the prefab.
			return;
		}

		// Two beams anchored 13 units above and below. If the first lacks a FixedJoint2D the
		// method returns, so neither beam is made.
		for (int direction = 0; direction < 2; direction += 1) {                        // Process all directions
			GameObject beam = Instantiate (PowerdroidDualBeam);                         // Create the beam prefab instance.
			FixedJoint2D fixedJoint = beam.GetComponent<FixedJoint2D> ();               // Get the join component of the instance.
			if (fixedJoint == null) {                                                   // Check for failure.
				Destroy (beam);                                                         // Remove it.
				return;                                                                 // Stop.
			}
			fixedJoint.connectedBody = _spriteBody;                                     // Mate to sprite.
			fixedJoint.anchor = new Vector2 (0.0f, (direction == 0) ? 
				13.0f : -13.0f);                                                        // Position it up and down.
			beam.transform.position = new Vector3 (transform.position.x, 
				transform.position.y, transform.position.z);                            // Position it centre.
		} // direction
	} // ConfigurePowerdroidDualBeam()

	private void ConfigureArcStreamer()
	{
		if (PowerdroidArcStreamer == null) {                                            // Make sure we're got the prefab.
			return;
		}

		GameObject arcStr = Instantiate (PowerdroidArcStreamer);                        // Create the arc streamer prefab instance.
		DistanceJoint2D distJoint = arcStr.GetComponent<DistanceJoint2D> ();            // Get the join component of the instance.
		if (distJoint == null) {                                                        // Check for failure.
			Destroy (arcStr);                                                           // Remove it.
			return;
		}
		distJoint.connectedBody = _spriteBody;                                          // Mate to sprite.
		arcStr.transform.position = new Vector3 (transform.position.x, 
			transform.position.y, transform.position.z);                               // Position it centre.
	} // ConfigureArcStreamer()

	/// <summary>
	/// No joint is set here, so this droid is not tied to the ship's body by this method.
	/// </summary>
	private void ConfigurePowerdroidDualLazer()
	{
		if (PowerdroidDualLazer == null) {                                              // Make sure we're got the prefab.
			return;
		}

		GameObject lazerDroid = Instantiate (PowerdroidDualLazer);                      // Create the prefab instance.
		lazerDroid.transform.position = new Vector3 (transform.position.x, 
			transform.position.y, transform.position.z);                               // Position it centre.
	} // ConfigurePowerdroidDualLazer()

	private void ConfigurePowerdroidPlasmaRifle()
	{
		if (PowerdroidPlasmaRifle == null) {                                            // Make sure we're got the prefab.
			return;
		}

		GameObject rifleDroid = Instantiate (PowerdroidPlasmaRifle);                    // Create the prefab instance.
		rifleDroid.transform.position = new Vector3 (transform.position.x, 
			transform.position.y, transform.position.z);                               // Position it centre.
	} // ConfigurePowerdroidPlasmaRifle()

	#endregion
	#region Configuration-Sentinel
	/// <summary>
	/// Maps pitch 0..180 onto frame 0..count-1, truncated. Example: 90 with 11 frames gives (10 *
	/// 0.5) = frame 5.
	/// </summary>
	private int rightToLeftFrameFromPitch(float pitch) {
		float f = pitch / 180; // [0-1]
		int r = (int)((_rightToLeftFrameCount - 1) * f);
		return r;
	}
	/// <summary>
	/// Reverse mapping: pitch 180 gives frame 0 and pitch 0 gives the last frame.
	/// </summary>
	private int leftToRightFrameFromPitch(float pitch) {
		float f = 1.0f - (pitch / 180); // [0-1]
		int r = (int)((_leftToRightFrameCount - 1) * f);
		return r;
	}
	/// <summary>
	/// Uses count rather than count-1, so a roll of exactly 360 would index one past the end; roll
	/// is expected below 360.
	/// </summary>
	private int spinFromRoll(float roll) {
		float f = roll / 360; // [0-1]
		int r = (int) (_spinFrameCount * f);
		return r;
	}

	#endregion
	#region Shadow Methods
	/// <summary>
	/// Height is used as a 0..1 Lerp factor and clamped by Lerp; 0 gives scale 1 and 1 gives scale
	/// 2 with the defaults.
	/// </summary>
	private Vector3 scaleFromHeight(float height){
		float s = Mathf.Lerp (_MinHeightScale, _MaxHeightScale, height);
		return new Vector3 (s, s, 1.0f);
	}

	private Vector3 shadowOffsetFromheight(float height){
		float s = Mathf.Lerp (_MinShadowOffset, _MaxShadowOffset, height);		
		// Offset goes left and up by the same amount; with the defaults height 0.5 gives (-3, 3,
		// 0).
		return new Vector3 (-s, s, 0.0f);
	}
	private void UpdateShadowSprite() {
		// Update the shadow scale.
		_sentinelShadow.shadowHeightFactor = _sentinelMotion.height;
		_sentinelShadow.Redraw ();
	}
	#endregion
	private void UpdateSprite() {
		Sprite s = null;
		// Pitch is rounded to a whole degree so the exact 0 and 180 checks below can match.
		float rotationz = Mathf.RoundToInt(_sentinelMotion.pitch);

		// Flip frames take priority over spin frames, and either one hides the state sprite.
		if (_sentinelMotion.pitchSpeed != 0.0f) {
			// Rotation z is 0 only when facing right; the snap at the end sets 0 or 180.
			if (transform.rotation.eulerAngles.z == 0.0f) {
				// Facing right
				if (_sentinelMotion.pitchSpeed > 0.0f) {
					s = _FlipRightToLeft [rightToLeftFrameFromPitch (rotationz)];
				}
			} else {
				// Facing left
				if (_sentinelMotion.pitchSpeed < 0.0f) {
					// The left-facing flip also indexes the right-to-left array, with the reversed
					// frame order.
					s = _FlipRightToLeft [leftToRightFrameFromPitch (rotationz)];
				}
			}
		} else if (_sentinelMotion.rollSpeed != 0.0f) {
			s = _SpinRight [spinFromRoll (_sentinelMotion.roll)];
		} else {
			// None of the above, set orientation sprite based on current state.
			switch (_currentShipState) {
			case ShipState.Normal:
				s = _Right;
				_spriteRenderer.color = ColourHelper.WhiteColour;

				// Smoke is only started or stopped in the Normal state, so it keeps its last state
				// through collisions and hits.
				if (_energyGauge.CurrentEnergy <= DangerLevel) {
					SetSmokeState (true);
				} else {
					SetSmokeState (false);
				}
				break;

			case ShipState.FurnitureCollision:
				s = _ShellRight;
				_spriteRenderer.color = ColourHelper.WhiteColour;
				break;

			case ShipState.ElectricCollision:
				s = _ShellRight;
				_spriteRenderer.color = ColourHelper.RedColour;
				break;

			case ShipState.Hit:
				s = _HitRight;
				break;

			}
		}
		// Paths that choose no sprite leave s null, which clears the shown sprite for that step.
		_spriteRenderer.sprite = s;

		// The transform is snapped only at the two end pitches, so mid-flip frames draw without
		// rotating the object.
		if (rotationz == 0.0f || rotationz == 180.0f) {
			transform.rotation = Quaternion.Euler(0,0,rotationz);
		}
	}

	public Sprite _Left, _Right, _ShellLeft, _ShellRight, _HitRight;
	public ExplosionEffect _ShipGrind;
	// Animations
	public Sprite[] _FlipRightToLeft;
	public Sprite[] _FlipLeftToRight;
	public Sprite[] _SpinRight;
	public float _MinHeightScale = 1.0f;
	public float _MaxHeightScale = 2.0f;
	public float _MinShadowOffset = 1.0f;
	public float _MaxShadowOffset = 5.0f;

	private GameplayManager _gameplayManager;
	private CurtainRender _curtainRender;                                               // Display effects manager.

	private SentinelMotion _sentinelMotion;
	private SentinelCollider _sentinelCollider;
	private Shadow _sentinelShadow;
	private SpriteRenderer _spriteRenderer;
	private Rigidbody2D _spriteBody;                                                    // Shortened reference, for Powerdroid attachments.
	private EnergyGauge _energyGauge;
	private ParticleSystem _sentinelSmoke;                                              // Damage smoke effect.

	public GameObject PowerdroidBuddy;
	public GameObject PowerdroidDualBeam;
	public GameObject PowerdroidArcStreamer;
	public GameObject PowerdroidPlasmaRifle;
	public GameObject PowerdroidAstroMace;
	public GameObject PowerdroidDualLazer;


	int _leftToRightFrameCount;
	int _rightToLeftFrameCount;
	int _spinFrameCount;
	int _flipFrame;

	private ShipState _currentShipState;

	/// <summary>
	/// Scene lookups by tag are optional and leave fields null when absent; methods that use them
	/// must check or tolerate that.
	/// </summary>
	void Awake() {
		GameObject curtains = GameObject.FindGameObjectWithTag (GameObjectTags.Curtains);               // Find GameObject with curtains.
		if (curtains != null) {                                                                         // If curtains available.
			_curtainRender = curtains.GetComponentInChildren<CurtainRender> ();                         // Get the curtain render component.
		}

		GameObject hud = GameObject.FindGameObjectWithTag (GameObjectTags.HUD);                         // Find the HUD object.
		if (hud != null) {                                                                              // Make sure we got it.
			_energyGauge = hud.GetComponentInChildren<EnergyGauge>();                                   // Get the gauge component.
		}

		GameObject gameController = GameObject.FindGameObjectWithTag(GameObjectTags.Game);              // Locate the game controller.
		if (gameController != null) {                                                                   // Check if found.
			_gameplayManager = gameController.GetComponent<GameplayManager>();                          // Get the game manager.
		}
		_spriteBody = GetComponent<Rigidbody2D>();                                                      // Get reference to Rigidbody2D component.
		_spriteRenderer = GetComponent<SpriteRenderer>();                                               // Get reference to SpriteRenderer component.
		_sentinelMotion = GetComponent<SentinelMotion>();                                               // Get reference to SentinelMotion component.
		_sentinelCollider = GetComponent<SentinelCollider> ();                                          // Get reference to SentinelCollider component.
		_sentinelShadow = GetComponentInChildren<Shadow>();                                             // Get reference to shadow sprite component.

		// Seek the damage effects.
		GameObject smokeObject = GameObject.FindGameObjectWithTag(GameObjectTags.SentinelSmoke);        // Find the object.
		if (smokeObject != null) {                                                                      // Make sure we got it.
			_sentinelSmoke = smokeObject.GetComponent<ParticleSystem>();                                // Get the particle system.
		}
	}

	private void SetSmokeState (bool active) {
		if (_sentinelSmoke == null) {                                                                   // Make sure theres a reference.
			return;
		}

		// Play and Stop are only called on a change of state, so calling this every physics step
		// does not restart the particle system.
		ParticleSystem particleSystem = _sentinelSmoke;                                                 // Make a shorter reference.

		if (active) {                                                                                   // Check for enable request.
			if (particleSystem.isStopped) {                                                             // Check.
				particleSystem.Play ();                                                                 // Enable the effect.
			}
		} else {                                                                                        // Check for disable request.
			if (particleSystem.isPlaying) {                                                             // Check.
				particleSystem.Stop ();                                                                 // Disable the effect.
			}
		}
	} // SetSmokeState

	// Use this for initialization
	void Start () {
		// Frame counts are cached once; replacing the sprite arrays after Start would leave the
		// counts stale.
		_leftToRightFrameCount = _FlipLeftToRight.Length;
		_rightToLeftFrameCount = _FlipRightToLeft.Length;
		_spinFrameCount = _SpinRight.Length;
	}
	
	/// <summary>
	/// Runs in FixedUpdate so sprite and shadow follow SentinelMotion at the physics rate.
	/// </summary>
	void FixedUpdate () {
		UpdateSprite ();
		UpdateShadowSprite ();
	}
}
