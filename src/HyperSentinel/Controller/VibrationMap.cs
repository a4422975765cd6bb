/*
 * Immutable pair of rumble strength and length in seconds. ControllerHelper.Vibrate caps the
 * strength at 1 and holds it for the whole duration.
 */
using UnityEngine;

namespace HyperSentinel.Controller
{
    public class VibrationMap
    {
        private readonly float _intensity;
        private readonly float _duration;

        public VibrationMap(float intensity, float duration)
        {
            _intensity = intensity;
            _duration = duration;
        }

        public float Intensity { get { return this._intensity; } }
        public float Duration { get { return this._duration; } }
    }

}
