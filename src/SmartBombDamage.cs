using DG.Tweening;
using UnityEngine;

/// <summary>
/// Apply Smart Bomb damage to the target
/// </summary>
public class SmartBombDamage : MonoBehaviour
{
	private GameObject _DestroyedExplosionPrefab;
	private GameObject _ExplosionStar4Prefab;

	private Armour _armour;

	public int DamageLevel = 10;

	private void Awake()
	{
		_armour = gameObject.GetComponent<Armour>();
	}

	private void Start()
	{
		_ExplosionStar4Prefab = GamePrefabs.instance.ExplosionStar4;
		_DestroyedExplosionPrefab = GamePrefabs.instance.DestroyedExplosionPrefab;
	}

	/// <summary>
	/// Does nothing without Armour or once it is destroyed, so a target is not blown up twice.
	/// </summary>
	public void TakeDamage()
	{
		if (_armour == null)
		{
			return;
		}
				
		if (_armour.destroyed)
		{
			return;
		}
		
		SmartBombObjectExplosion();

		_armour.TakeDamage(DamageLevel);
	}

	private void SmartBombObjectExplosion()
	{
		// the renderer bounds give the area the stars are scattered over
		var hull = transform.GetComponent<SpriteRenderer>();
		// Without a SpriteRenderer there are no bounds to scatter over, so there is no explosion.
		if (hull == null)
			return;


		//create a small explosion to indicate that an enemy has been hit/destroyed
		var explosionObject = Instantiate(_DestroyedExplosionPrefab);
		explosionObject.transform.position = transform.position;
		var explosionAnim = explosionObject.gameObject.GetComponent<ExplosionCircleBlastAnimator>();
		explosionAnim.CircleColour = ColourHelper.RedColour;
		explosionAnim.SetScale(3);
		explosionAnim.Animate();

		// Three stars are placed at random inside the sprite bounds around the object's position.
		int starCount = 3;
		for (int i = 0; i < starCount; i++)
		{
			var x = Random.Range(transform.position.x - hull.bounds.extents.x, transform.position.x + hull.bounds.extents.x);
			var y = Random.Range(transform.position.y - hull.bounds.extents.y, transform.position.y + hull.bounds.extents.y);

			var pos = new Vector3(x, y, transform.position.z);

			var starObject = Instantiate(_ExplosionStar4Prefab);
			starObject.transform.position = pos;
			var animator = starObject.GetComponent<ExplosionParticles>();
			if (animator != null)
			{
				animator.RunAnimation("ExplosionStar4ColourCycle");
			}
		}

		EnemyExplosion.Create(transform, EnemyExplosion.EnemyExplosionTypes.StarRed);

		//kill the visual explosion instance after animation completes
		DOVirtual.DelayedCall(0.5f, () =>
		{
			Destroy(explosionObject.gameObject);
		});
	}
}
