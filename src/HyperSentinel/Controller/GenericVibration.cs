/*
 * Default rumble profile used by ControllerHelper.Base. Each level builds a new VibrationMap of
 * intensity and then duration, from Gentle at 0.3 for 0.35 s up to Extreme at 0.7 for 0.7 s.
 */
namespace HyperSentinel.Controller
{
    public class GenericVibration : IPlatformVibration
    {
        public GenericVibration()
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
