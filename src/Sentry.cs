/*
 * Runs a sweeping sentry that raycasts for anything on the Sentinel layer and answers with a timed
 * twin-beam attack. Awake finds the Body and Shadow children by name, and the two beam objects
 * under Body. Start enters Scan mode, which rotates body and shadow by random angles and schedules
 * the next sweep itself. Outside a boss battle, each frame's raycast can switch it to Fire mode,
 * which stops the sweep, runs the beam coroutine and then returns to Scan. _mode gates both
 * detection and sweep rescheduling.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using HSGlobals;
using Random = UnityEngine.Random;

public class Sentry : SolidObject
{

	/// <summary>
	/// Scan sweeps and raycasts; Fire runs the beam coroutine, and no detection happens until Fire
	/// finishes.
	/// </summary>
	private enum SentryMode
	{
		Scan,
		Fire
	}

	private SoundFxPlayer _soundPlayer;
	private SpriteRenderer _bodyRenderer;
	private GameObject _body;
	private GameObject _shadow;
	private GameObject _lazerTop;
	private GameObject _lazerBottom;

	private SentryMode _mode;
	private float _currentScanAngle;
	/// <summary>
	/// Pending delayed call that starts the next sweep; StopScanning kills it so a sweep cannot
	/// restart during Fire.
	/// </summary>
	private Tween _scanTween;

	private int _layerRaycastMask;

	public int SentinelHitAmount = 2;
	public float ScanSpeed = 2.5f;
	public float DetectionRayLength = 200f;
	public Color SentryColour = ColourHelper.WhiteColour;


	/// <summary>
	/// Body must be a direct child, and the beam objects must be children of Body, before the
	/// second loop and the GetComponent calls below can succeed.
	/// </summary>
	private void Awake()
	{
		// find sentry body and shadow from child objects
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
		// find sentry weapon from Body
		foreach (Transform t in _body.transform)
		{
			if (t.name == "SentryPlasmaBeamTop")
			{
				_lazerTop = t.gameObject;
			}

			if (t.name == "SentryPlasmaBeamBottom")
			{
				_lazerBottom = t.gameObject;
			}
		}

		_soundPlayer = AudioUtils.GetSoundFxPlayer();

		_bodyRenderer = _body.GetComponent<SpriteRenderer>();

		// _collider and _collisionSfx are not declared in this class and come from SolidObject.
		_collider = GetComponent<CircleCollider2D>();
		_collisionSfx = GetComponent<AudioSource>();

		GameObject gameStateObj = GameObject.FindGameObjectWithTag(GameGlobals.GameObjectTags.Game);
		if (gameStateObj != null)
		{
			_gameplayManager = gameStateObj.GetComponent<GameplayManager>();
		}
	}

	public override void Start()
	{
		_bodyRenderer.color = SentryColour;

		_collider.isTrigger = true;

		_layerRaycastMask = LayerMask.GetMask("Sentinel");
		RunMode(SentryMode.Scan);

	}

	private void Update()
	{
		// do not look for Sentry boss battle
		if (_gameplayManager.CurrentState == GameplayManager.GameplayState.BossBattle)
		{
			return;
		}

		DetectSentinel();
	}

	public override void AnimateHitParticles(Vector3 hitPosition, Color particleColour)
	{
		if (_HitParticles == null)
			return;

		// Only an ExplosionCircleBlastAnimator prefab offers the Colourize, Animate and
		// AnimateBack calls used below, so any other particle type is ignored.
		if (!(_HitParticles is ExplosionCircleBlastAnimator))
			return;

		var particles = Instantiate(_HitParticles) as ExplosionCircleBlastAnimator;
		if (particles == null)
			return;

		particles.transform.position = hitPosition;
		particles.Colourize(particleColour);
		particles.Animate();

		DOVirtual.DelayedCall(0.1f, () =>
		{
			particles.AnimateBack();
		});
	}

	public override void PlayCollisionSfx()
	{
		if (_collisionSfx != null)
		{
			_collisionSfx.Play();
		}
	}

	private void RunMode(SentryMode mode)
	{
		switch (mode)
		{
			case SentryMode.Scan:
				_mode = SentryMode.Scan;
				StartScanning(GetNewScanAngle());
				break;

			case SentryMode.Fire:
				_mode = SentryMode.Fire;
				StopScanning();
				StartCoroutine(AnimateFireBeam());
				break;
		}
	}

	private void DetectSentinel()
	{
		// While the game is paused with a time scale of 0, the sentry neither detects nor changes
		// mode.
		if (Time.timeScale == 0)
		{
			return;
		}

		if (_mode != SentryMode.Scan)
		{
			return;
		}

		// Casts along the body's local right axis in world space, so the ray follows the sweep
		// rotation.
		Vector3 detectDirection = _body.transform.TransformDirection(Vector3.right);

		// note: do not cast beyond the screen width range
		RaycastHit2D hit = Physics2D.Raycast(transform.position, detectDirection, DetectionRayLength, _layerRaycastMask);
		// check for the collider of the hit object
		if (hit && hit.collider != null)
		{
			_soundPlayer.Play("SentryDetect");
			RunMode(SentryMode.Fire);
		}
	}

	private float GetNewScanAngle()
	{
		// The turn is relative, and 315 degrees works as a 45 degree turn the other way, so each
		// sweep turns at least 45 degrees.
		_currentScanAngle = Random.Range(45f, 315f);
		return _currentScanAngle;
	}

	private void StartScanning(float scanAngle)
	{
		if (_mode != SentryMode.Scan)
		{
			return;
		}

		_body.GetComponent<SentryScan>().ScanStart(scanAngle, ScanSpeed);
		_shadow.GetComponent<SentryScan>().ScanStart(scanAngle, ScanSpeed);

		// new search pattern
		_scanTween = DOVirtual.DelayedCall(ScanSpeed + Random.Range(0.25f, 1.5f), () =>
		{
			if (_mode == SentryMode.Scan)
			{
				StartScanning(GetNewScanAngle());
			}
		}, false);
	}

	private void StopScanning()
	{
		if (_scanTween != null)
		{
			_scanTween.Kill();
			_scanTween = null;
		}
		_body.GetComponent<SentryScan>().ScanStop();
		_shadow.GetComponent<SentryScan>().ScanStop();
	}

	/// <summary>
	/// Turns red over 0.5 s, enables the beams, plays the laser sound 0.2 s later, and fires for 3
	/// s. It then fades back and resumes Scan, so detection is off for about 3.7 s.
	/// </summary>
	private IEnumerator AnimateFireBeam()
	{
		_bodyRenderer.DOColor(ColourHelper.RedColour, 0.5f);
		yield return new WaitForSeconds(0.5f);

		_lazerTop.SetActive(true);
		_lazerBottom.SetActive(true);

		_lazerTop.GetComponent<PlasmaBeamTrace>().Activate();
		_lazerBottom.GetComponent<PlasmaBeamTrace>().Activate();

		yield return new WaitForSeconds(0.2f);
		_soundPlayer.Play("SentryLazer");

		yield return new WaitForSeconds(3f);


		// return to scan mode
		_bodyRenderer.DOColor(SentryColour, 0.5f);
		_lazerTop.GetComponent<PlasmaBeamTrace>().Deactivate();
		_lazerBottom.GetComponent<PlasmaBeamTrace>().Deactivate();
		_lazerTop.SetActive(false);
		_lazerBottom.SetActive(false);
		RunMode(SentryMode.Scan);
	}
}
