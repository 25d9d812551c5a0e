/*
 * Wraps a Tolerance for retention-time filtering. Enabled passes the tolerance's switch straight
 * through.
 */
namespace Pritelio.Metabolomics.Search
{
    public class RetentionTimeSearchLimit
    {
        private readonly Tolerance tolerance;

        public RetentionTimeSearchLimit(Tolerance tolerance)
        {
            this.tolerance = tolerance;
        }

        public bool Enabled
        {
            get { return this.tolerance.Enabled; }
        }
    }
}
