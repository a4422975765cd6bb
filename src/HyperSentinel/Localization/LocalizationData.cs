/*
 * Holds every loaded text table, keyed first by locale name and then by lowercased text key.
 */
using System.Collections.Generic;

namespace HyperSentinel.Localization
{
    public class LocalizationData
    {

        public Dictionary<string, Dictionary<string, string>> Localizations = new Dictionary<string, Dictionary<string, string>>();

    }


}
