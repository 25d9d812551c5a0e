using System.Collections.Generic;
using System.Linq;

namespace Pritelio.Metabolomics.Search
{
    /// <summary>
    /// Finds the database compounds whose neutral mass lies in the window around a searched mass.
    /// </summary>
    public class NeutralMassFinder
    {
        private readonly List<IPossibleCompoundIdentification> compounds;
        private readonly IRange range;

        public NeutralMassFinder(IEnumerable<IPossibleCompoundIdentification> compounds, IRange range)
        {
            this.compounds = compounds.ToList();
            this.range = range;
        }

        public IRange Range
        {
            get { return this.range; }
        }

        /// <summary>
        /// Compounds without a neutral mass are never found.
        /// </summary>
        public IEnumerable<IPossibleCompoundIdentification> Find(double mass)
        {
            return this.compounds.Where(c => c.NeutralMass.HasValue && this.range.WithinRange(c.NeutralMass.Value, mass));
        }
    }
}
