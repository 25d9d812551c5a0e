using System.Collections;
using System.Linq;
using Pritelio.Metabolomics.Search;

namespace ExtensionMethods
{
    public static class MetabolomicsSearchDescriptionExtensions
    {
        /// <summary>
        /// The description's entries as "key=value" joined by "; ", leaving out the sensitive
        /// keys, for usage tracking.
        /// </summary>
        public static string ExperienceTrackingString(this IMetabolomicsSearchDescription description)
        {
            return string.Join("; ", description.Description.Cast<DictionaryEntry>()
                .Where(entry => !description.SensitiveKeys.Contains(entry.Key as string))
                .Select(entry => string.Format("{0}={1}", entry.Key, entry.Value)));
        }
    }
}
