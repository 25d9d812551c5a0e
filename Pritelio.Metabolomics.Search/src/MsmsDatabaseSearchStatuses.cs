/*
 * Flags for which adduct kinds MS/MS library spectra were found. Both can be set, giving 3.
 */
using System;

namespace Pritelio.Metabolomics.Search
{
    [Flags]
    public enum MsmsDatabaseSearchStatuses
    {
        NotAttempted = 0,
        SpectraFoundForExperimentalAdducts = 1,
        SpectraFoundForNonExperimentalAdducts = 2
    }
}
