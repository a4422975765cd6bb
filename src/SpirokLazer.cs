/*
 * Gives the boss a side-mounted laser gun that fires pooled shots whenever the player is within
 * range. Activate waits, turns the gun to face outward, tweens it to the left or right edge of the
 * boss body, and only then enables firing. Update gates each shot on the boss being alive, past
 * its blade phase, in range and off cooldown. Fire takes a shot from the pool, aims it along the
 * gun's outward axis and starts a short recoil tween.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class SpirokLazer : MonoBehaviour
{
	/// <summary>
	/// Each check draws a fresh threshold between these two values; with both at 0.5, a gun that
	/// fired at 10.0 s fails a check at 10.4 s and passes one at 10.6 s.
	/// </summary>
	public float MinimumFireRate = 0.5f;
	public float MaximumFireRate = 0.5f;
	public float DetectionRadius = 175.0f;

	public enum SpirokLazerPosition
	{
		Right,
		Left
	}
	
	private SpirokLazerPosition _lazerPosition = SpirokLazerPosition.Left;
    private SoundFxPlayer _soundPlayer;
    private SpriteRenderer _renderer;
	private PoolBuilder _lazerPool;
	private SpirokControl _spirokControl;

	/// <summary>
	/// Set only when the move-out tween completes, so the gun cannot fire while travelling.
	/// </summary>
	private bool _activated = false;

	private Sequence _recoilSequence;

	private float _LastFireTime;

	bool HasLastFireTimeElapsed
	{
		get {
			// Zero means no shot has been fired yet, so the first shot needs no wait.
			if ( _LastFireTime == 0.0f )
			{
				return true;
			}
			if ( Time.time - _LastFireTime > UnityEngine.Random.Range( MinimumFireRate, MaximumFireRate ) )
			{
				return true;
			}
			return false;
		}
	}

	bool IsInDetectionRadius
	{
		get{
			if ( _renderer == null || SentinelRender.instance == null )
			{
				return false;
			}
			return SpriteHelper.DistanceToLocation( _renderer.transform, SentinelRender.instance.transform.position ) < DetectionRadius;
		}
	}

	void Awake()
	{
        _soundPlayer = AudioUtils.GetSoundFxPlayer();
        _renderer = GetComponent<SpriteRenderer>();
		// Takes the first SpirokControl found in the scene, not the one that created this gun.
		_spirokControl  = FindObjectOfType<SpirokControl>();
		// The pool used is the one whose pooled object is named FireWide; with several the last
		// one wins, and with none Fire does nothing.
		PoolBuilder [] poolBuilders = GetComponents<PoolBuilder>();
		foreach ( PoolBuilder builder in poolBuilders )
		{
			if ( builder._poolabeGameObject.name == "FireWide" )
			{
				_lazerPool = builder;
			}
		}
	}

	public IEnumerator Activate( float afterDelay, SpirokLazerPosition lazerPosition )
	{
		yield return new WaitForSeconds( afterDelay );

        _soundPlayer.Play("RobotEngage", 0.0f );

		_lazerPosition = lazerPosition;

		Vector3 moveTo = new Vector3();
		float rotation = 0.0f;

		GameObject spirokBody = _spirokControl.Body;
		SpriteRenderer bodyRenderer = spirokBody.GetComponent<SpriteRenderer>();

		switch ( _lazerPosition )
		{
		case SpirokLazerPosition.Left:
			{
				// Renderer bounds are world-space and axis-aligned, read once when Activate runs,
				// and used here as a local X offset; the left gun is turned 180 degrees so its own
				// +X points outward.
				moveTo = new Vector3( -bodyRenderer.bounds.extents.x, 0.0f, 0.0f );
				rotation = 180.0f;
			}
			break;
		case SpirokLazerPosition.Right:
			{
				moveTo = new Vector3( bodyRenderer.bounds.extents.x, 0.0f, 0.0f );
				rotation = 0.0f;
			}
			break;
		}

		transform.localRotation = Quaternion.Euler( new Vector3( 0.0f, 0.0f, rotation ) );
		transform.DOLocalMove( moveTo, 1.0f, false ).OnComplete(() => {
				_activated = true;
			});
	}

	void Update () 
	{
		if ( !_activated )
		{
			return;
		}

		if ( _spirokControl.IsDestroyed )
		{
			return;
		}

		if ( _spirokControl.CurrentEnemyState == SpirokControl.EnemyState.Blades )
		{
			return;
		}

		if ( IsInDetectionRadius && HasLastFireTimeElapsed )
		{
			Fire();
		}
	}

	void Fire()
	{
		if ( _lazerPool == null )
		{
			return;
		}

		if ( _lazerPool._poolSize == 0 )
		{
			return;
		}

		if ( !_lazerPool.IsAnyAvailable )
		{
			return;
		}

		AnimateRecoil();

		_LastFireTime = Time.time;

		GameObject fire = _lazerPool.GetObjectFromPool();
		if ( fire != null )
		{
			// Clearing the trail stops a reused pooled shot from drawing a streak from its
			// previous position.
			TrailRenderer trail = fire.GetComponent<TrailRenderer>();
			if ( trail != null )
			{
				trail.Clear();
			}

			EnemyFire enemyFire = fire.GetComponent<EnemyFire>();
			if ( enemyFire != null )
			{
				float rotation = transform.rotation.eulerAngles.z;
				fire.transform.rotation = Quaternion.Euler( new Vector3(0.0f,0.0f,rotation));

				Vector3 origin = new Vector3();
				Vector3 originForwards = new Vector3();
				Vector3 fireDirection = new Vector3();

				// Both branches place the shot at 0.8 times the gun's offset and aim toward 1.5
				// times that offset along the gun's own outward axis, so shots leave away from the
				// body. If the offset X is exactly 0, origin and direction stay zero vectors.
				if ( transform.localPosition.x < 0 )
				{
					origin = transform.TransformPoint( transform.localPosition * -0.8f );
					originForwards = transform.TransformPoint( transform.localPosition * -1.5f );
				} 
				else if ( transform.localPosition.x > 0 )
				{
					origin = transform.TransformPoint( transform.localPosition * 0.8f );
					originForwards = transform.TransformPoint( transform.localPosition * 1.5f );
				}

				fire.transform.position = origin;
				fireDirection = originForwards - origin;
				enemyFire.Fire( fireDirection );

				_soundPlayer.Play( "Lazer5", 0.0f );
			}
		}
	}

	/// <summary>
	/// Jumps 10 units toward the body instantly, then moves back over 0.35 seconds; blendable moves
	/// add to the current position, so overlapping recoils still return the gun to rest.
	/// </summary>
	void AnimateRecoil()
	{
		_recoilSequence = DOTween.Sequence();

		float xMove = 0.0f;
		switch ( _lazerPosition )
		{
		case SpirokLazerPosition.Left:
			xMove = 10.0f;
			break;
		case SpirokLazerPosition.Right:
			xMove = -10.0f;
			break;
		}

		_recoilSequence.Append( transform.DOBlendableLocalMoveBy( new Vector3( xMove, 0.0f, 0.0f ), 0.0f ) );
		_recoilSequence.Append( transform.DOBlendableLocalMoveBy( new Vector3( -xMove, 0.0f, 0.0f ), 0.35f ) );
		_recoilSequence.SetEase( Ease.Linear );
	}
}
