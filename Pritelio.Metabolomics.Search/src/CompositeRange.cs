/*
 * Chains ranges so that each one adjusts the bound produced by the previous one, in the order
 * given. With no ranges, both bounds equal the target.
 */
using System.Collections.Generic;
using System.Linq;

namespace Pritelio.Metabolomics.Search
{
    public class CompositeRange : IRange
    {
        private readonly IEnumerable<IRange> ranges;

        public CompositeRange(params IRange[] ranges)
        {
            this.ranges = ranges;
        }

        public double Maximum(double target)
        {
            // For RelativeAndAbsolute, the relative range is applied to the target first, then
            // ±absolute is applied to that result.
            return this.ranges.Aggregate(target, (current, range) => range.Maximum(current));
        }
        public double Minimum(double target)
        {
            return this.ranges.Aggregate(target, (current, range) => range.Minimum(current));
        }
        public static IRange RelativeAndAbsolute(IRange relative, double absolute)
        {
            return new CompositeRange(relative, new PlusOrMinus(absolute));
        }
    }
}
