using UnityEngine;

/// <summary>
/// Destroy a game object on AnimationComplete event
/// </summary>
public class BasicAnimationDestroy : MonoBehaviour
{
	/// <summary>
	/// Destroys the gameobject that the animation is attached to.
	/// </summary>
	private void AnimationComplete()
	{
		// Called by name from an animation event, so renaming this method stops the destroy from
		// happening.
		Destroy(gameObject);
	}
}
