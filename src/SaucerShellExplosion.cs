/*
 * Spawns the saucer shell explosion prefab at a transform's position and rotation. It triggers the
 * explosion animation in Start and destroys itself when Animator_Done is called.
 */
using UnityEngine;

public class SaucerShellExplosion : MonoBehaviour
{
  private Animator _animator;

  public static SaucerShellExplosion Create(Transform transform)
  {
	GameObject prefab = GamePrefabs.instance.SaucerShellExplosionPrefab;
	// The instance is not parented to the given transform, so it stays in place if that transform
	// moves.
	var instance = Instantiate(prefab, transform.position, transform.rotation);

	return instance.GetComponent<SaucerShellExplosion>();
  }

  // Use this for initialization
  private void Awake()
  {
	_animator = GetComponent<Animator>();
  }

  // Use this for initialization
  private void Start()
  {
	_animator.SetTrigger("AnimateExplosion");
  }

  public void Animator_Done()
  {
	Destroy(gameObject);
  }
}
