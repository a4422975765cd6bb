// Tests for controller rumble: ControllerHelper vibrates the active device at the platform map's intensity, then stops it.
using HyperSentinel.Controller;
using InControl;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Two rumble behaviours are checked: rumble at the map's strength ends on its own after the
    /// map's duration, and VibrateStop ends it at once. Readings come straight from the active
    /// device, compared to three decimal places.
    /// </summary>
    public class RumbleTests
    {
        [Fact]
        public void VibratesForTheMapsDurationThenStops()
        {
            UnityHost.Reset();
            InputDevice device = InputManager.ActiveDevice;
            // The expected strength and duration come from the generic map's Strong entry.
            VibrationMap map = new GenericVibration().Strong;

            ControllerHelper.Base().VibrateStart(VibrateIntensity.Strong);
            // The strength is set as soon as VibrateStart returns, before any frame runs.
            Assert.Equal(map.Intensity, device.LastVibration, 3);

            // Halfway through the duration the rumble still holds at full strength.
            UnityHost.RunSeconds(map.Duration * 0.5f);
            Assert.Equal(map.Intensity, device.LastVibration, 3);

            // Another full duration takes the total to 1.5 times the duration, past its end, so
            // the device must read zero.
            UnityHost.RunSeconds(map.Duration);
            Assert.Equal(0f, device.LastVibration, 3);
        }

        [Fact]
        public void VibrateStopEndsRumbleAtOnce()
        {
            UnityHost.Reset();
            InputDevice device = InputManager.ActiveDevice;
            ControllerHelper helper = ControllerHelper.Base();

            helper.VibrateStart(VibrateIntensity.Gentle);
            Assert.Equal(new GenericVibration().Gentle.Intensity, device.LastVibration, 3);

            // Stopping zeroes the device without waiting, and the 0.1 s that follows shows nothing
            // turns it back on.
            helper.VibrateStop();
            Assert.Equal(0f, device.LastVibration, 3);
            UnityHost.RunSeconds(0.1f);
            Assert.Equal(0f, device.LastVibration, 3);
        }
    }
}
