using UnityEngine;

/// <summary>
/// F5SP particle system multiplier.
/// </summary>
public class F5SPParticleSystemMultiplier : MonoBehaviour
{
    public float multiplier = 1f;

	/// <summary>
	/// Start this instance.
	/// 
	/// Obtains all sub particle systems and adjusts their duration
	/// relative to the user provided multiplier.
	/// </summary>
	void Start()
    {
        var systems = GetComponentsInChildren<ParticleSystem>();
        foreach (var system in systems)
        {
            var main = system.main;
            // Size and speed scale fully, while lifetime scales halfway toward 1. For example,
            // multiplier 2 gives lifetime ×1.5.
            main.startSizeMultiplier *= multiplier;
            main.startSpeedMultiplier *= multiplier;
            // The scaling is applied once in Start, so later changes to multiplier have no effect.
            main.startLifetimeMultiplier *= Mathf.Lerp(multiplier,1f,.5f);
        }
    }
}
