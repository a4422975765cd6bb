/*
 * Drops a meteorite from above the world's top bound to below its bottom bound near the player's
 * sentinel, and splits it into four smaller children when it is destroyed. Run picks a start on
 * the side the sentinel is heading, within two camera half-widths. It then drifts 50 to 250 units
 * sideways and moves linearly over 1 to 5 seconds, and the object is destroyed when that move
 * ends. Children fly from the parent's death position towards points on a circle and use
 * ChildDamageAmount as their hit count. IsAvailable reports an inactive object as free.
 */
using UnityEngine;
using DG.Tweening;

[RequireComponent(typeof(SpriteRenderer))]
public class Meteorite : MonoBehaviour, ISpawnable, IMixerTaggable
{
	const float BoundsOffset = 150f;

	public ExplosionEffect _HitParticles;
	public ExplosionEffect _BlastParticles;
	public Meteorite _ChildMeteoritePrefab;
	
	Armour _armour;
	Bounds _cameraBounds;
	
	Vector2 _targetPosition = new Vector2(0f, 0f);
	bool _isChild = false;

	public float RotateSpeedMin = 1f;
	public float RotateSpeedMax = 5f;
	public int ChildDamageAmount = 5;

	#region IMixerTaggable implementation

	public HyperSentinel.Mixer.MixerPlayerStat PlayerStat { get; set; }

	#endregion

	#region ISpawnable

	public bool IsAvailable
	{
		get { return !gameObject.activeSelf; }
	}
	#endregion

	void Awake()
	{
		_armour = GetComponent<Armour>();
		var rotators = GetComponentsInChildren<HyperSentinel.Rotate>();
		foreach (var r in rotators)
		{
			r.Speed = Random.Range(RotateSpeedMin, RotateSpeedMax);
		}
	}

	void Start()
	{
		// Run and GenerateMeteorite both read the extents of these camera bounds.
		_cameraBounds = CameraHelper.SceneCameraBounds;
	}

	public void Run()
	{
		if (SentinelMotion.instance == null) return;

		var fromPosX = 0f;
		var toPosX = 0f;
		var toPosY = 0f;
		var maxBoundY = GameWorld.instance.maxBounds.y + GameWorld.instance.VerticalBounds;
		var minBoundY = GameWorld.instance.minBounds.y - GameWorld.instance.VerticalBounds;
		if (SentinelMotion.instance.CurrentDirection == SentinelMotion.Direction.Left)
		{
			fromPosX = SentinelMotion.instance.transform.position.x - Random.Range(0, _cameraBounds.extents.x * 2f);
		}
		else
		{
			fromPosX = SentinelMotion.instance.transform.position.x + Random.Range(0, _cameraBounds.extents.x * 2f);
		}

		if (Random.Range(0, 2) == 0)
		{
			toPosX = fromPosX + Random.Range(50f, 250f);
		}
		else
		{
			toPosX = fromPosX - Random.Range(50f, 250f);
		}

		base.transform.position = new Vector3(fromPosX, maxBoundY, 0f);
		_targetPosition = new Vector3(toPosX, minBoundY, 0f);

		var animDuration = Random.Range(1f, 5f);
		StartMove(animDuration);
	}

	void RunChild(Vector3 position, float targetRadius, float targetAngle)
	{
		// The hit count is set before the move, so a child takes ChildDamageAmount hits. It then
		// flies from the parent's position to the point given for targetRadius and targetAngle,
		// over 1 to 3 seconds.
		_isChild = true;
		_armour._HitsToKill = ChildDamageAmount;

		//nest
		base.transform.position = position;
		_targetPosition = SpriteHelper.GetPositionOnCircle(base.transform.position, targetRadius, targetAngle);

		//animate
		var animDuration = Random.Range(1f, 3f);
		StartMove(animDuration);
	}

	void OnTakeDamage()
	{
		AnimateHitParticles(this.transform.position, Color.white);
	}

	void OnDestroyed()
	{
		// Children show a red blast and never split; a parent shows white hit particles and spawns
		// children.
		if (_isChild)
		{
			AnimateBlastParticles(this.transform.position, Color.red);
		}
		else
		{
			AnimateHitParticles(this.transform.position, Color.white);
		}

		if (!_isChild)
		{
			GenerateMeteorite();
		}

		// Tweens are killed before destruction so the move's completion callback does not run on
		// the removed object.
		DG.Tweening.ShortcutExtensions.DOKill(transform);
		Destroy(this.gameObject);
	}

	void StartMove(float duration)
	{
		var tween = transform.DOMove(_targetPosition, duration).SetEase(Ease.Linear);
		tween.OnComplete(() =>
		{
			Destroy(this.gameObject);
		});
	}

	void AnimateHitParticles(Vector3 hitPosition, Color particleColour)
	{
		if (_HitParticles == null) { return; }

		var ps = Instantiate<ExplosionEffect>(_HitParticles);
		if (ps == null) { return; }

		ps.transform.position = hitPosition;
		ps.Colourize(particleColour);
		ps.Animate();
	}

	void AnimateBlastParticles(Vector3 hitPosition, Color particleColour)
	{
		if (_BlastParticles == null) { return; }

		// Only a blast prefab that is an ExplosionCircleBlastAnimator is used. It expands, then
		// plays back 0.25 s later.
		if (!(_BlastParticles is ExplosionCircleBlastAnimator)) { return; }

		var particles = Instantiate<ExplosionEffect>(_BlastParticles) as ExplosionCircleBlastAnimator;
		if (particles == null) { return; }

		particles.transform.position = hitPosition;
		particles.Colourize(particleColour);
		particles.Animate();

		DG.Tweening.DOVirtual.DelayedCall(0.25f, () =>
		{
			particles.AnimateBack();
		});
	}

	void GenerateMeteorite()
	{
		if (_ChildMeteoritePrefab == null)
		{
			Debug.Log("_ChildMeteoritePrefab not set");
			return;
		}

		for (int i = 0; i<4; i++)
		{
			var child = Instantiate(_ChildMeteoritePrefab);
			if (child != null)
			{
				var scaleSize = Random.Range(1f, 1.5f);
				child.transform.localScale = new Vector3(scaleSize, scaleSize, scaleSize);

				// The angle grows with the index: child 0 always gets 0, while child 3 gets three
				// times a random 20 to 110, so between 60 and 330. Every child targets a radius of
				// 1.25 camera half-heights.
				var angle = (i * Random.Range(20f, 110f));
				var targetRadius = _cameraBounds.extents.y * 1.25f;
				child.RunChild(this.transform.position, targetRadius, angle);
			}
		}
	}

}
