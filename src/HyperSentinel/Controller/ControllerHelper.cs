/*
 * Turns an intensity level into controller rumble. VibrateStart picks a VibrationMap from a
 * platform profile, and Vibrate drives InControl's active device at that strength for the map's
 * duration using a DOTween virtual tween; the tween's completion stops the device. The tween
 * handle is static and so shared by all instances.
 */
using UnityEngine;
using DG.Tweening;

namespace HyperSentinel.Controller
{
    public class ControllerHelper
    {
        private IPlatformVibration _PlatformVibration;
        static Tween vibrationTween;

        private ControllerHelper(IPlatformVibration platformVibration)
        {
            this._PlatformVibration = platformVibration;
        }

        /// <summary>
        /// The constructor is private, so this is the only way to get an instance, and it uses
        /// GenericVibration.
        /// </summary>
        public static ControllerHelper Base()
        {
            return new ControllerHelper(new HyperSentinel.Controller.GenericVibration());
        }

        public void VibrateStart(VibrateIntensity intensity)
        {
            VibrationMap map = null;

            switch (intensity)
            {
                case VibrateIntensity.Extreme:
                    map = this._PlatformVibration.Extreme;
                    break;
                case VibrateIntensity.Strong:
                    map = this._PlatformVibration.Strong;
                    break;
                case VibrateIntensity.Moderate:
                    map = this._PlatformVibration.Moderate;
                    break;
                case VibrateIntensity.Gentle:
                    map = this._PlatformVibration.Gentle;
                    break;
            }

            // An intensity that no case matches leaves map null, so nothing vibrates.
            if (map == null)
                return;

            this.Vibrate(map.Intensity, map.Duration);
        }

        void Vibrate(float intensity, float duration)
        {
            if (intensity > 1.0f)
                intensity = 1.0f;

            var device = InControl.InputManager.ActiveDevice;
            device.Vibrate(intensity);

            // The tween holds the same value from start to end and re-sends it on each update. The
            // device is captured here, so completion stops this device even if another one has
            // become active.
            vibrationTween = DOVirtual.Float(intensity, intensity, duration, (x) => { device.Vibrate(x); }).OnComplete(() => { VibrateStop(device); });
        }

        public void VibrateStop()
        {
            if (vibrationTween != null)
            {
                // Completing the tween runs its OnComplete, which stops the captured device before
                // the active device is stopped below.
                vibrationTween.Complete();
            }

            InControl.InputManager.ActiveDevice.StopVibration();
        }

        void VibrateStop(InControl.InputDevice device)
        {
            if (vibrationTween != null)
            {
                vibrationTween.Complete();
            }

            device.StopVibration();
        }
    }
}
