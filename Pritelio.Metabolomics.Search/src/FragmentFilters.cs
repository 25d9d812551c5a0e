/*
 * Lazily keeps fragments whose m/z is at or below the maximum, which is included.
 */
using System.Collections.Generic;
using System.Linq;

namespace Pritelio.Metabolomics.Search
{
    public static class FragmentFilters
    {
        public static IEnumerable<T> HighMassFilter<T>(this IEnumerable<T> source, double maxFragmentMass) where T : MsmsFragment
        {
            return source.Where(x => x.MassOverCharge <= maxFragmentMass);
        }
    }
}
