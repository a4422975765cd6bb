/*
 * Each frame, lights the spotlight only while the parent SentinelMotion is not flipping and
 * RetroImageEffects allows lighting; if either component is missing, nothing changes.
 */
using UnityEngine;

public class SentinelSpotlight : MonoBehaviour
{
    private SentinelMotion _sentinelMotion;
    private Light _spotlight;

    void Start()
    {
        _sentinelMotion = GetComponentInParent<SentinelMotion>();
        _spotlight = GetComponent<Light>();
    }

    void Update()
    {
        if (_sentinelMotion == null)
            return;

        if (_spotlight == null)
            return;

        _spotlight.enabled = !_sentinelMotion.IsFlipping && RetroImageEffects.lightingAllowed;
    }
}
