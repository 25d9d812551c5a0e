/*
 * Counts compounds and masses searched, using Interlocked increments so that concurrent searches
 * can each report progress without losing counts.
 */
using System.Threading;

namespace Pritelio.Metabolomics.Search
{
    public class SearchProgressTracker
    {
        private int compoundsSearched;
        public void CompoundSearched()
        {
            Interlocked.Increment(ref this.compoundsSearched);
        }
        public int CompoundsSearched
        {
            get { return this.compoundsSearched; }
        }

        private int massesSearched;
        public void MassSearched()
        {
            Interlocked.Increment(ref this.massesSearched);
        }
        public int MassesSearched
        {
            get { return this.massesSearched; }
        }
    }
}
