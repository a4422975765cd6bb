/*
 * Spawns pooled-prefab explosion sprites next to a source sprite and drives their Animator.
 * CreateBase instantiates the cached prefab at the source's position, or at a random point inside
 * its bounds. It places the explosion under the source's parent and raises its sorting layer for
 * level objects. The CreateExplosion overloads set the animation type and may add a shockwave or
 * wrap the explosion in a scaling parent that is destroyed after 1.5s. Each frame Update pushes
 * particleAnimationType into the Animator's "Type" integer.
 */
using System.Collections;
using DG.Tweening;
using static HSGlobals.GameGlobals;
using UnityEngine;

public class GroundExplosion : MonoBehaviour
{
  private Animator _animator;
  /// <summary>
  /// Cached after the first RetrievePrefab call and shared by every instance.
  /// </summary>
  private static GameObject _masterPrefab;

  public ParticleAnimationType particleAnimationType
  {
	get;
	set;
  }

  private static GroundExplosion CreateBase(SpriteRenderer parentRenderer, bool useRandomizedTransformPosition = false, float randomizedTransformPositionMultiplier = 1F)
  {
	GameObject prefab = RetrievePrefab();

	var instance = Instantiate(prefab, parentRenderer.transform.position, parentRenderer.transform.rotation); 

	// The random point spans plus or minus the renderer's extents times the multiplier on each
	// axis; at x = 10 with extents.x = 2 and a multiplier of 1.5, x falls in [7, 13].
	if (useRandomizedTransformPosition)
	{
	  float randX = UnityEngine.Random.Range(
		parentRenderer.transform.position.x - (parentRenderer.bounds.extents.x * randomizedTransformPositionMultiplier),
		parentRenderer.transform.position.x + (parentRenderer.bounds.extents.x * randomizedTransformPositionMultiplier)
	  );

	  float randY = UnityEngine.Random.Range(
		parentRenderer.transform.position.y - (parentRenderer.bounds.extents.y * randomizedTransformPositionMultiplier),
		parentRenderer.transform.position.y + (parentRenderer.bounds.extents.y * randomizedTransformPositionMultiplier)
	  );

	  var randomizedPosition = new Vector3(randX, randY, parentRenderer.transform.position.z);

	  instance.transform.position = randomizedPosition;
	}
	else
	{
	  instance.transform.position = parentRenderer.transform.position;
	}
	instance.transform.rotation = parentRenderer.transform.rotation;
	// Makes the explosion a sibling of the source rather than its child, so hiding the source does
	// not hide the explosion.
	instance.transform.parent = parentRenderer.transform.parent;

	SetGroundObjectExplosionSortingLayer(parentRenderer.gameObject, instance);
	
	GroundExplosion component = instance.GetComponent<GroundExplosion>();

	return component;
  }

  private static void SetGroundObjectExplosionSortingLayer(GameObject parentObject, GameObject explosionObject)
  {
	// Only sources carrying a LevelObject get the FurnitureExplosion layer at order 1; others keep
	// the prefab's sorting.
	if (SceneUtils.HasComponent<LevelObject>(parentObject))
	{
	  var sprite = explosionObject.GetComponent<SpriteRenderer>();
	  if (sprite != null)
	  {
		sprite.sortingLayerName = SortingLayers.FurnitureExplosion;
		sprite.sortingOrder = 1;
	  }
	}
  }

  public static GroundExplosion CreateExplosion(SpriteRenderer parentRenderer, ParticleAnimationType animationType, bool useRandomizedTransformPosition = false, float randomizedTransformPositionMultiplier = 1F)
  {
	var instance = CreateBase(parentRenderer, useRandomizedTransformPosition, randomizedTransformPositionMultiplier);
	instance.particleAnimationType = animationType;

	// Only the Explosion type adds a shockwave at the explosion's final position.
	if (animationType == ParticleAnimationType.Explosion)
	{
	  ShockWaveManager.CreateShockWave(instance.transform.position);
	}

	return instance;
  }

  /// <summary>
  /// The explosion is not scaled directly: it is reparented under a new object whose localScale is
  /// the given scale. With localPosition zeroed, it grows about its own centre. The source is
  /// hidden even when it has no SpriteRenderer. The wrapper, and the explosion with it, is
  /// destroyed 1.5s later. An empty soundFx plays no sound.
  /// </summary>
  public static void CreateExplosion(GameObject parentObject, ParticleAnimationType explosionType, float scale, string soundFx = "")
  {
	GameObject parentScaleObject = null;

	var renderer = parentObject.GetComponent<SpriteRenderer>();
	if (renderer != null)
	{
	  GroundExplosion instance = GroundExplosion.CreateExplosion(renderer, explosionType);

	  parentScaleObject = new GameObject();
	  parentScaleObject.name = "ExplosionParentScaler";
	  parentScaleObject.transform.position = instance.transform.position;
	  parentScaleObject.transform.localScale = new Vector2(scale, scale);

	  instance.transform.parent = parentScaleObject.transform;
	  instance.transform.localPosition = new Vector2(0, 0);

	  parentScaleObject.SetActive(true);

	  if (soundFx != string.Empty)
	  {
		AudioUtils.GetSoundFxPlayer().Play(soundFx);
	  }
	}
	
	parentObject.SetActive(false);

	DOVirtual.DelayedCall(1.5F, () =>
	{
	  if (parentScaleObject != null)
	  {
		Destroy(parentScaleObject);
	  }
	});
  }

  /// <summary>
  /// Same as the overload above, but it first waits delay seconds, so the caller must run it with
  /// StartCoroutine. A source with a PlatformSpinOut is animated out instead of hidden.
  /// </summary>
  public static IEnumerator CreateExplosion(GameObject parentObject, ParticleAnimationType explosionType, float scale, float delay, string soundFx = "")
  {
	yield return new WaitForSeconds(delay);
	GameObject parentScaleObject = null;

	var renderer = parentObject.GetComponent<SpriteRenderer>();
	if (renderer != null)
	{
	  GroundExplosion instance = GroundExplosion.CreateExplosion(renderer, explosionType);

	  parentScaleObject = new GameObject();
	  parentScaleObject.name = "ExplosionParentScaler";
	  parentScaleObject.transform.position = instance.transform.position;
	  parentScaleObject.transform.localScale = new Vector2(scale, scale);

	  instance.transform.parent = parentScaleObject.transform;
	  instance.transform.localPosition = new Vector2(0, 0);

	  parentScaleObject.SetActive(true);

	  if (soundFx != string.Empty)
	  {
		AudioUtils.GetSoundFxPlayer().Play(soundFx);
	  }
	}

	PlatformSpinOut spinOut = parentObject.GetComponent<PlatformSpinOut>();
	if (spinOut != null)
	{
	  spinOut.Animate();
	}
	else
	{
	  parentObject.SetActive(false);
	}

	yield return new WaitForSeconds(1.5F);

	if (parentScaleObject != null)
	{
	  Destroy(parentScaleObject);
	}
  }

  /// <summary>
  /// Reads GamePrefabs.instance only once; later calls return the cached prefab.
  /// </summary>
  private static GameObject RetrievePrefab()
  {
	if (_masterPrefab != null)
	{
	  return _masterPrefab;
	}

	_masterPrefab = GamePrefabs.instance.ExplosionObject;

	return _masterPrefab;
  }

  /// <summary>
  /// Removes the explosion object; this is the only place the class destroys an explosion that is
  /// not under a scaling wrapper.
  /// </summary>
  public void Animator_Done()
  {
	Destroy(gameObject);
  }

  // Use this for initialization
  private void Awake()
  {
	_animator = GetComponent<Animator>();
  }

  // Use this for initialization
  private void Start()
  {
  }

  // Update is called once per frame
  private void Update()
  {
	// Set every frame, so a type assigned after instantiation, as CreateExplosion does, still
	// reaches the Animator.
	_animator.SetInteger("Type", (int)particleAnimationType);
  }

  public enum ParticleAnimationType
  {
	None = 0,
	Explosion = 1,
	Smoke = 2,
	Smoke2 = 3,
	FireSmall = 4,
	Smoke3 = 5,
	SingleRed = 6,
	Star4 = 7,
	Fire = 8,
	Circle = 9,
	HunterHit = 10,
  }
}
