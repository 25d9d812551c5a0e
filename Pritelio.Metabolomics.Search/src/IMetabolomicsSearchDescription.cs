/*
 * Search settings as ordered key/value maps, naming the keys that usage tracking must leave out.
 */
using System.Collections.Generic;
using System.Collections.Specialized;

namespace Pritelio.Metabolomics.Search
{
    public interface IMetabolomicsSearchDescription
    {
        OrderedDictionary Description { get; }

        OrderedDictionary Details { get; }

        IEnumerable<string> SensitiveKeys { get; }
    }
}
