/*
 * Wraps an Animator: RunAnimation sets the named bool parameter to true, and Animator_Done
 * destroys the object.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExplosionParticles : MonoBehaviour
{
	private Animator _animator;

	private void Awake()
	{
		_animator = GetComponent<Animator>();
	}

	public void RunAnimation(string animatorName)
	{
		_animator.SetBool(animatorName, true);
	}

	public void Animator_Done()
	{
		Destroy(gameObject);
	}
}
