/*
 * Xbox One rumble profile whose intensity and duration pairs equal GenericVibration's and
 * PS4Vibration's. They run from Gentle at 0.3 for 0.35 s to Extreme at 0.7 for 0.7 s, and each
 * read builds a new VibrationMap.
 */
namespace HyperSentinel.Controller
{
    public class XboxOneVibration : IPlatformVibration
    {
        public XboxOneVibration()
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
