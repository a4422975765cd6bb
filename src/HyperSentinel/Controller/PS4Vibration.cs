/*
 * PS4 rumble profile that builds a new VibrationMap for each level. Every intensity and duration
 * pair matches GenericVibration and XboxOneVibration, from 0.3 for 0.35 s at Gentle to 0.7 for 0.7
 * s at Extreme.
 */
namespace HyperSentinel.Controller
{
    public class PS4Vibration : IPlatformVibration
    {
        public PS4Vibration()
        {
        }

        public VibrationMap Extreme
        {
            get
            {
                return new VibrationMap(0.7f, 0.7f);
            }
        }

        public VibrationMap Strong
        {
            get
            {
                return new VibrationMap(0.5f, 0.65f);
            }
        }

        public VibrationMap Moderate
        {
            get
            {
                return new VibrationMap(0.4f, 0.4f);
            }
        }

        public VibrationMap Gentle
        {
            get
            {
                return new VibrationMap(0.3f, 0.35f);
            }
        }
    }
}
