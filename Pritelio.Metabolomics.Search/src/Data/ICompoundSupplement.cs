using System.Collections.Generic;
using Pritelio.Metabolomics.Search;

namespace Pritelio.Metabolomics.Data
{
    /// <summary>
    /// A library entry with MS/MS peaks for one or more compounds.
    /// </summary>
    public interface ICompoundSupplement
    {
        /// <summary>
        /// The ids the entry gives in the named id field.
        /// </summary>
        IEnumerable<string> CompoundIds(string idFieldName);

        /// <summary>
        /// The adduct name of the spectrum, empty when unknown.
        /// </summary>
        string Adduct { get; }

        IEnumerable<DatabaseMsmsFragment> Peaks { get; }
    }
}
