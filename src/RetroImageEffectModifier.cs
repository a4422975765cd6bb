using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// RetroImageEffectModifier is a helper class that allows objects with lights, 
/// to be turned on and off on command (controlled by the RetroImageEffects class)
/// </summary>
public class RetroImageEffectModifier : MonoBehaviour
{
    private List<Light> _lights;
    private bool _lightingOn;
        
    void Start()
    {
        // The list is built in Start, so Update must not run on an object whose Start has not yet
        // run.
        _lights = new List<Light>();
        Light lightComponent = GetComponent<Light>();
        // GetComponentsInChildren also returns a Light on this object, so that light can appear
        // twice in the list; toggling it twice does no harm.
        Light[] childLights = GetComponentsInChildren<Light>();
        _lights.AddRange(childLights);
        if (lightComponent)
        {
            _lights.Add(lightComponent);
        }

        _lightingOn = true;
    }

    void Update()
    {
        // Lights are touched only when the global flag changes, not every frame.
        if (_lightingOn != RetroImageEffects.lightingAllowed)
        {
            _lightingOn = RetroImageEffects.lightingAllowed;
            foreach (Light l in _lights)
            {
                l.enabled = _lightingOn;
            }
        }
    }
}
