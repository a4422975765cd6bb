/*
 * Switch rumble profile. Its intensities are half of GenericVibration's at each level, such as
 * Extreme at 0.35 against 0.7. Durations match except at Gentle, which lasts 0.2 s instead of 0.35
 * s.
 */
namespace HyperSentinel.Controller
{
    public class SwitchVibration : IPlatformVibration
    {
        public SwitchVibration()
        {
        }

        public VibrationMap Extreme
        {
            get
            {
                return new VibrationMap(0.35f, 0.7f);
            }
        }

        public VibrationMap Strong
        {
            get
            {
                return new VibrationMap(0.25f, 0.65f);
            }
        }

        public VibrationMap Moderate
        {
            get
            {
                return new VibrationMap(0.2f, 0.4f);
            }
        }

        public VibrationMap Gentle
        {
            get
            {
                return new VibrationMap(0.15f, 0.2f);
            }
        }
    }
}
