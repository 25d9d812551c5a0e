namespace Pritelio.Metabolomics.Search
{
    /// <summary>
    /// A window around a target value.
    /// </summary>
    public interface IRange
    {
        double Maximum(double target);

        double Minimum(double target);
    }

    public static class RangeExtensions
    {
        /// <summary>
        /// True when the value lies in the window around the target, bounds included.
        /// </summary>
        public static bool WithinRange(this IRange range, double value, double target)
        {
            return range.Minimum(target) <= value && value <= range.Maximum(target);
        }
    }
}
